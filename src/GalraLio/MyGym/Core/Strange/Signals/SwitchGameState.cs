namespace GalraLio.MyGym.Core.Strange.Signals {
	using strange.extensions.signal.impl;

	/// <summary>
	/// The whole game enters another state.
	/// </summary>
	[Implements]
	public class SwitchGameState : Signal<GameState> { }
}
