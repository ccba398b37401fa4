namespace GalraLio.MyGym.Core.Strange.Signals {
	using strange.extensions.signal.impl;

	/// <summary>
	/// The engine's OnApplicationPause: true when the app goes to the background.
	/// </summary>
	[Implements]
	public class ApplicationPausedSignal : Signal<bool> { }
}
