namespace RalnoVan.View
{
    public partial struct SessionViewData
    {
		/// <summary>
		/// The session's frequency range as shown in its block; set by SessionManagerController.
		/// </summary>
		public string ItsFrequencyRange;
    }
}
