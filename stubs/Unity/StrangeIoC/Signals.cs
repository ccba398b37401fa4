// Stand-in for StrangeIoC signals: Signal, Signal<T>, Signal<T,U>. Listeners run in the order they
// were added, then the commands bound to the signal through a command binder. AddListener adds even
// a listener already there (it then runs twice); TryAddListener adds it only if it is not there yet.
using System;
using System.Collections.Generic;
using System.Linq;

namespace strange.extensions.signal.impl
{
	public abstract class BaseSignal
	{
		/// <summary>Raised after the listeners with the dispatched values; the command binder's hook.</summary>
		internal event Action<object[]> Dispatched;

		/// <summary>The payload types, in order (a command bound to the signal is injected by these).</summary>
		internal Type[] GetTypes()
		{
			var t = GetType();
			while (!t.IsGenericType || t.GetGenericTypeDefinition() != typeof(BaseSignal<>)) t = t.BaseType;
			return t.GetGenericArguments()[0].GetGenericArguments();
		}

		protected void Raise(object[] values) => Dispatched?.Invoke(values);
	}

	public abstract class BaseSignal<TListener> : BaseSignal where TListener : Delegate
	{
		readonly List<TListener> listeners = new List<TListener>();

		public void AddListener(TListener listener) => listeners.Add(listener);
		public void TryAddListener(TListener listener)
		{
			if (!listeners.Contains(listener)) listeners.Add(listener);
		}
		public void RemoveListener(TListener listener)
		{
			listeners.Remove(listener);
		}

		protected void Fire(Action<TListener> call, params object[] values)
		{
			foreach (var listener in listeners.ToArray()) call(listener);
			Raise(values);
		}
	}

	public class Signal : BaseSignal<Action>
	{
		public void Dispatch() => Fire(l => l());
	}

	public class Signal<T> : BaseSignal<Action<T>>
	{
		public void Dispatch(T value) => Fire(l => l(value), value);
	}

	public class Signal<T, U> : BaseSignal<Action<T, U>>
	{
		public void Dispatch(T value1, U value2) => Fire(l => l(value1, value2), value1, value2);
	}
}
