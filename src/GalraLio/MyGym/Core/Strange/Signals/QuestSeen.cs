namespace GalraLio.MyGym.Core.Strange.Signals {
	using strange.extensions.signal.impl;

	/// <summary>
	/// The player looked at a quest; TData names the quest's data type, so each quest kind gets
	/// its own signal.
	/// </summary>
	public class QuestSeen<TQuest, TData> : Signal<TQuest> { }
}
