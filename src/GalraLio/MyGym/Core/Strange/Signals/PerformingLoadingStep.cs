namespace GalraLio.MyGym.Core.Strange.Signals {
	using strange.extensions.signal.impl;

	/// <summary>
	/// The startup step now running, for the splash.
	/// </summary>
	[Implements]
	public class PerformingLoadingStep : Signal<LoadingStep> { }
}
