/*
 * Declares a strange signal with no payload, bound through its Implements attribute.
 */
namespace GalraLio.MyGym.Core.Strange.Signals {
	using strange.extensions.signal.impl;

	[Implements]
	public class WheelOfFortuneSpinFinished : Signal { }
}
