namespace RalnoVan.View
{
	/// <summary>
	/// This is the enumeration for the PlayerState.  It identifies what the current state of the player is.
	/// </summary>
	public enum PlayerState
	{
		/// <summary>
		/// Values are explicit, so any stored or compared states keep their meaning.
		/// </summary>
		Playing = 0,
		FastForward = 1,
		Paused = 2,
		Stopped = 3,
		SettingTimeSpan = 4,
		MovingHead = 5,
		ResettingTail = 6,
		Rewinding = 7,
		Play = Playing,
		Pause = Paused,
		Rewind = Rewinding,
		PlayToCurrent = 8,
		Resume = 9,
		Refresh = 10,
		// 026's middle-generation player: Stop, FastForwarding and FastForwardPlay are its names of Stopped and FastForward;
		// Slower (moving the head) and UpdateWindowTimes are the states of its MoveHead and UpdateDataWindowTimes commands.
		Stop = Stopped,
		FastForwarding = FastForward,
		FastForwardPlay = FastForward,
		Slower = 11,
		UpdateWindowTimes = 12
	}
}
