// Stand-in for the AsyncTools helper: `await AsyncTools.ToMainThread()` continues on the engine
// loop's thread (at once when already there, else at the next frame through the loop's
// SynchronizationContext).
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

public static class AsyncTools
{
	public static MainThreadAwaiter ToMainThread() => new MainThreadAwaiter();

	public struct MainThreadAwaiter : INotifyCompletion
	{
		public MainThreadAwaiter GetAwaiter() => this;
		public bool IsCompleted => Thread.CurrentThread == PlayerLoop.thread;
		public void OnCompleted(Action continuation) => PlayerLoop.context.Post(_ => continuation(), null);
		public void GetResult() { }
	}
}
