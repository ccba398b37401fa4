namespace GalraLio.MyGym.Core.Strange.Signals {
	using strange.extensions.signal.impl;

	/// <summary>
	/// The save is loaded and the game runs; true for a first (initial) save.
	/// </summary>
	[Implements]
	public class GameStarted : Signal<bool> { }
}
