// Stand-in of the engine's UnityEngine.Events: UnityAction delegates and UnityEvent(s) that keep runtime
// listeners and invoke them in order (listeners added during Invoke wait for the next Invoke).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		[NonSerialized] readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void RemoveAllListeners() => calls.Clear();
		public void Invoke()
		{
			foreach (var call in calls.ToArray()) call();
		}
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		[NonSerialized] readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
		public void Invoke(T0 arg0)
		{
			foreach (var call in calls.ToArray()) call(arg0);
		}
	}
}
