namespace RalnoVan.Controller
{
	/// <summary>
	/// The marker moves while the track bar is dragged: the head (or tail) follows the mouse's offset from
	/// where it was pressed, as GetCurrentHeadPosition and GetCurrentTailPosition work it out while their
	/// flag is set (the updates of played data leave a marker that is being dragged alone).
	/// </summary>
	public partial class HorizontalPlaybackController
	{
		private void HandlePlayTrackBarHeadChange()
		{
			ItsPlayTrackBar.ItsHeadPosition = GetCurrentHeadPosition();
			ItsPlayTrackBar.Invalidate();
		}

		private void HandlePlayTrackBarTailChange()
		{
			ItsPlayTrackBar.ItsTailPosition = GetCurrentTailPosition();
			ItsPlayTrackBar.Invalidate();
		}
	}
}
