namespace RalnoVan.View
{
	/// <summary>
	/// This is a structure to hold the values for the Session View table.
	/// </summary>
    public partial struct SessionViewData
    {
		/// <summary>
		/// This is a struct, so it is copied on assignment and edits to a copy never reach the
		/// table row.
		/// </summary>
		public int ItsSessionId;
		public string ItsSessionName;
        public string ItsTimeSpan;
		public string ItsDuration;
		public string ItsDeviceName;
		public string ItsDataPoints;
        public bool ItsIsLiveDataFlag;
        public bool ItsIsDeletable;
    }
}
