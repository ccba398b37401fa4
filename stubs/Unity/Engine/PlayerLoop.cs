// Stand-in of the engine's player loop: Time, coroutines and their yield instructions, the loop's
// SynchronizationContext (async continuations run during frames on the loop's thread), and one frame:
// Start, Update, coroutines, posted continuations, LateUpdate, end-of-frame destruction (OnDestroy).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
	/// <summary>Game time, driven by the player loop (EngineHost.Frame). realtimeSinceStartup is the unscaled time run so far.</summary>
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup => unscaledTime;
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Yielded by a coroutine: it resumes once the predicate is true (asked each frame).</summary>
	public sealed class WaitUntil : IEnumerator
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public object Current => null;
		public bool MoveNext() => !predicate();
		public void Reset() { }
	}

	/// <summary>A running coroutine: a stack of nested enumerators and what the top one waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly IEnumerator Root;
		bool waiting, done;
		object wait;
		int waitFrame;
		float until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			Root = routine;
			stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		bool Ready => !waiting || wait switch
		{
			WaitForSeconds _ => Time.time >= until && Time.frameCount > waitFrame,
			Coroutine c => c.done,
			_ => Time.frameCount > waitFrame,
		};

		internal void Step()
		{
			while (!done && Ready)
			{
				waiting = false;
				var top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Stop(); return; }
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) Stop();
					continue;
				}
				var current = top.Current;
				if (current is IEnumerator nested) { stack.Push(nested); continue; }
				waiting = true;
				wait = current;
				waitFrame = Time.frameCount;
				if (current is WaitForSeconds w) until = Time.time + w.seconds;
			}
		}
	}

	/// <summary>The loop thread's context: posted callbacks run at the next frame.</summary>
	internal sealed class LoopContext : SynchronizationContext
	{
		readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

		public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));

		internal void Drain()
		{
			for (int n = queue.Count; n > 0 && queue.TryDequeue(out var item); n--)
			{
				try { item.Item1(item.Item2); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}

	internal static class PlayerLoop
	{
		internal static Thread thread;
		internal static LoopContext context = new LoopContext();
		static readonly List<Object> destroyQueue = new List<Object>();

		/// <summary>Makes the calling thread the loop's thread (first caller wins until Reset) and installs the context.</summary>
		internal static void EnsureContext()
		{
			thread ??= Thread.CurrentThread;
			if (Thread.CurrentThread == thread && SynchronizationContext.Current != context)
				SynchronizationContext.SetSynchronizationContext(context);
		}

		internal static void Reset()
		{
			foreach (var root in World.All.Where(g => g.transform.parent == null).ToList()) Lifecycle.DestroyNow(root);
			World.All.Clear();
			destroyQueue.Clear();
			context = new LoopContext();
			thread = null;
			Time.time = Time.deltaTime = Time.unscaledTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			EnsureContext();
		}

		internal static void ScheduleDestroy(Object obj) => destroyQueue.Add(obj);

		static IEnumerable<MonoBehaviour> Live() => World.All.ToArray()
			.SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().Where(b => b.live).ToList();

		internal static void Frame(float dt)
		{
			EnsureContext();
			Time.frameCount++;
			Time.unscaledTime += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;

			var behaviours = Live();
			foreach (var b in behaviours)
				if (b.live && !b.started) { b.started = true; Messages.Send(b, "Start"); }
			foreach (var b in behaviours)
				if (b.live) Messages.Send(b, "Update");
			foreach (var c in behaviours.SelectMany(b => b.coroutines.ToArray()).ToList()) c.Step();
			context.Drain();
			foreach (var b in behaviours)
				if (b.live) Messages.Send(b, "LateUpdate");

			while (destroyQueue.Count > 0)
			{
				var due = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (var o in due) Lifecycle.DestroyNow(o);
			}
		}

		/// <summary>Sends an application message to every live behaviour.</summary>
		internal static void Broadcast(string message, object arg)
		{
			EnsureContext();
			foreach (var b in Live()) Messages.Send(b, message, arg);
		}
	}
}
