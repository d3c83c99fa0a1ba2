namespace RalnoVan.View
{
  /// <summary>
  /// The names 026's middle-generation PlaybackController sets the buttons by after it has told the player:
  /// each shows the state it names, as SetPlayerState does.
  /// </summary>
  public partial class PlaybackUserControl
  {
    public void SetButtonState_Pause()
    {
      SetPlayerState(PlayerState.Pause);
    }

    public void SetButtonState_Play()
    {
      SetPlayerState(PlayerState.Play);
    }

    public void SetButtonState_FastForward()
    {
      SetPlayerState(PlayerState.FastForward);
    }

    public void SetButtonState_Rewind()
    {
      SetPlayerState(PlayerState.Rewind);
    }
  }
}
