namespace GalraLio.MyGym.Core.Strange.Signals {
	using strange.extensions.signal.impl;
	using GalraLio.MyGym.Core.Network.Friends;

	/// <summary>
	/// The player moved to the gym of the given player.
	/// </summary>
	[Implements]
	public class SwitchToAnotherGym : Signal<Player> { }
}
