namespace GalraLio.MyGym.Core.Strange.Signals {
	using strange.extensions.signal.impl;
	using GalraLio.MyGym.View.UI;

	/// <summary>
	/// Opens the window of the given type with its default options.
	/// </summary>
	[Implements]
	public class WindowRequestSignal : Signal<WindowType> { }
}
