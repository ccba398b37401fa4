namespace GalraLio.MyGym.Core.Strange.Signals {
	using strange.extensions.signal.impl;

	/// <summary>
	/// The current game mode's context is gone; its listeners clean up.
	/// </summary>
	[Implements]
	public class GameModeContextRemoved : Signal { }
}
