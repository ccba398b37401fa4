namespace GalraLio.MyGym.Core.Strange.Signals {
	using strange.extensions.signal.impl;

	/// <summary>
	/// The player reached the given level.
	/// </summary>
	[Implements]
	public class LevelUpSignal : Signal<int> { }
}
