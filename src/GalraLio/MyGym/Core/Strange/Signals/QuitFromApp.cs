namespace GalraLio.MyGym.Core.Strange.Signals {
	using strange.extensions.signal.impl;

	/// <summary>
	/// Asks to close the application; every caller passes false.
	/// </summary>
	[Implements]
	public class QuitFromApp : Signal<bool> { }
}
