namespace GalraLio.MyGym.Core.Strange.Signals {
	using strange.extensions.signal.impl;

	/// <summary>
	/// The engine's OnApplicationFocus: true when the app gets the focus back.
	/// </summary>
	[Implements]
	public class ApplicationFocusSignal : Signal<bool> { }
}
