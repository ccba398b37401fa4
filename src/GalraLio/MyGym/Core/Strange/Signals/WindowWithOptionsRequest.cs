namespace GalraLio.MyGym.Core.Strange.Signals {
	using strange.extensions.signal.impl;
	using GalraLio.MyGym.View.UI;

	/// <summary>
	/// Opens the window of the given type with the options it takes.
	/// </summary>
	[Implements]
	public class WindowWithOptionsRequest : Signal<WindowType, object> { }
}
