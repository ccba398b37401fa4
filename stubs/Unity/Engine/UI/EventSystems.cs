// Stand-in of the engine's UnityEngine.EventSystems: EventTrigger holding entries (event type + callback)
// that a pointer event invokes (EngineHost.Click sends PointerClick), and the event data passed to them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerClick = 4 }

	public class BaseEventData { }

	public class EventTrigger : MonoBehaviour
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();
	}
}
