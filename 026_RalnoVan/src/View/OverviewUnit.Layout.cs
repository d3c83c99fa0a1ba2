namespace RalnoVan.View
{
	/// <summary>
	/// What the main form calls when it closes: the overview keeps its splitter position in the
	/// settings, as Dispose does.
	/// </summary>
	public partial class OverviewUnit
	{
		public void SaveLayout()
		{
			this.SaveSplitterRatio();
		}
	}
}
