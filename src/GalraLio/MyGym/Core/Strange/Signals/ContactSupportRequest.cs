namespace GalraLio.MyGym.Core.Strange.Signals {
	using strange.extensions.signal.impl;
	using GalraLio.MyGym.Core.Network.Requests;

	/// <summary>
	/// Writes to the support team.
	/// </summary>
	[Implements]
	public class ContactSupportRequest : Signal<SupportRequest> { }
}
