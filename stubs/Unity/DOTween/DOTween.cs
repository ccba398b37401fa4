// Stand-in for the DOTween tweening library: DOTween.To, DOTween.Sequence, DOVirtual.Float/DelayedCall,
// Tween/Tweener/Sequence with Play, Insert, OnComplete, IsComplete and Kill. Tweens start playing
// when made and are ticked with the game's deltaTime by a hidden runner object ("[DOTween]") that is
// created on demand; a tween takes its start value on its first tick, eases out-quad (the library's
// default) and is dropped when complete or killed. A tween inserted into a sequence is played by the
// sequence, on the sequence's time line.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal float duration, elapsed;
		internal bool complete, killed;
		internal Sequence sequence;
		/// <summary>Called when the tween completes (OnComplete sets it; more can be added with +=).</summary>
		public Action onComplete;

		protected Tween(float duration)
		{
			this.duration = duration;
			TweenRunner.Add(this);
		}

		public bool IsComplete() => complete;

		public Tween OnComplete(Action action)
		{
			onComplete = action;
			return this;
		}

		/// <summary>Stops the tween; with complete it first jumps to its end (and calls OnComplete).</summary>
		public void Kill(bool complete = false)
		{
			if (killed) return;
			if (complete && !this.complete) { Goto(duration); Complete(); }
			killed = true;
		}

		/// <summary>Returns true when the tween is done (complete or killed).</summary>
		internal bool Tick(float dt)
		{
			if (killed || sequence != null) return true;
			elapsed += dt;
			Goto(Math.Min(elapsed, duration));
			if (elapsed >= duration) Complete();
			return complete;
		}

		internal void Complete()
		{
			complete = true;
			onComplete?.Invoke();
		}

		/// <summary>Sets the tween's state at this time (0..duration).</summary>
		internal abstract void Goto(float time);
	}

	public class Tweener : Tween
	{
		readonly Func<float> getter;
		readonly Action<float> setter;
		readonly float endValue;
		float startValue;
		bool started;

		internal Tweener(Func<float> getter, Action<float> setter, float endValue, float duration) : base(duration)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
		}

		internal override void Goto(float time)
		{
			if (setter == null) return;
			if (!started) { startValue = getter(); started = true; }
			var t = duration > 0 ? time / duration : 1f;
			setter(startValue + (endValue - startValue) * t * (2 - t));
		}
	}

	public class Sequence : Tween
	{
		readonly List<(float at, Tween tween)> children = new List<(float, Tween)>();

		internal Sequence() : base(0) { }

		public Sequence Insert(float atPosition, Tween tween)
		{
			tween.sequence = this;
			children.Add((atPosition, tween));
			duration = Math.Max(duration, atPosition + tween.duration);
			return this;
		}

		/// <summary>A sequence plays from when it is made, like every tween.</summary>
		public Sequence Play() => this;

		internal override void Goto(float time)
		{
			foreach (var (at, tween) in children.ToArray())
			{
				if (time < at || tween.killed || tween.complete) continue;
				tween.Goto(Math.Min(time - at, tween.duration));
				if (time - at >= tween.duration) tween.Complete();
			}
		}
	}

	public static class DOTween
	{
		public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
			new Tweener(getter, setter, endValue, duration);

		public static Sequence Sequence() => new Sequence();
	}

	public static class DOVirtual
	{
		public static Tweener Float(float from, float to, float duration, Action<float> onVirtualUpdate) =>
			new Tweener(() => from, onVirtualUpdate, to, duration);

		public static Tween DelayedCall(float delay, Action callback) => new Tweener(null, null, 0, delay).OnComplete(callback);
	}

	/// <summary>The hidden scene object whose Update ticks the playing tweens.</summary>
	internal class TweenRunner : MonoBehaviour
	{
		static TweenRunner instance;
		readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween tween)
		{
			if (instance == null) instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
			instance.tweens.Add(tween);
		}

		void Update()
		{
			foreach (var tween in tweens.ToArray())
				if (tween.Tick(Time.deltaTime)) tweens.Remove(tween);
		}
	}
}
