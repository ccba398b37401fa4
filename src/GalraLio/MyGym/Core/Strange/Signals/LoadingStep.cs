namespace GalraLio.MyGym.Core.Strange.Signals {
	/// <summary>
	/// Startup steps in the order they run.
	/// </summary>
	public enum LoadingStep {
		Connecting,
		Connected,
		Launching,
	}
}
