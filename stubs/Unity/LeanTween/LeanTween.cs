// Stand-in for the LeanTween tweening library: LeanTween (init, move along an LTSpline, moveLocal,
// moveLocalY, scale, alphaCanvas; tweensRunning, maxSimulataneousTweens, maxSearch), LTDescr
// (setDelay, setEase with a LeanTweenType or an AnimationCurve, setEaseOutBack, setFrom,
// setOnComplete), LeanTweenType and LTSpline. Tweens live in a fixed pool, the private static array
// `tweens` of init(size) descriptors (400 when init was not called); a slot in use has toggle set,
// maxSearch is the highest slot index in use (-1: none). They are ticked with the game's deltaTime
// by a hidden runner object ("[LeanTween]") created on demand; a new runner (the scene was reset)
// empties the pool. A tween takes its start value when its delay is over (unless setFrom gave one)
// and eases linearly unless set otherwise.
using System;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuad, easeOutBack }

public class LTDescr
{
	public bool toggle;
	public Transform trans;
	public RectTransform rectTransform;

	internal float time, delay, passed;
	internal bool started, hasFrom;
	internal Vector3 from;
	internal Func<float, float> ease;
	internal Func<Action<float>> begin;
	internal Action<float> apply;
	internal Action onComplete;

	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setFrom(Vector3 from) { this.from = from; hasFrom = true; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setEase(AnimationCurve curve) { ease = curve.Evaluate; return this; }
	public LTDescr setEaseOutBack() => setEase(LeanTweenType.easeOutBack);
	public LTDescr setEase(LeanTweenType type)
	{
		ease = type switch
		{
			LeanTweenType.easeOutQuad => t => t * (2 - t),
			LeanTweenType.easeOutBack => t => { t -= 1; return t * t * (2.70158f * t + 1.70158f) + 1; },
			_ => t => t,
		};
		return this;
	}

	/// <summary>Advances the tween; true when it has ended.</summary>
	internal bool Tick(float dt)
	{
		if (delay > 0) { delay -= dt; if (delay > 0) return false; dt = -delay; }
		if (!started) { started = true; apply = begin(); }
		passed += dt;
		var ratio = time > 0 ? Math.Min(passed / time, 1f) : 1f;
		apply(ease(ratio));
		return ratio >= 1f;
	}
}

/// <summary>A smooth path through the given points; the first and the last point only shape the
/// ends (the path runs from the second point to the one before the last).</summary>
public class LTSpline
{
	readonly Vector3[] pts;

	public LTSpline(Vector3[] pts) { this.pts = pts; }

	/// <summary>The point at ratio 0..1 of the path (Catmull-Rom, each segment an equal share).</summary>
	public Vector3 point(float ratio)
	{
		var segments = pts.Length - 3;
		var i = Math.Min((int)(ratio * segments), segments - 1);
		var u = ratio * segments - i;
		Vector3 p0 = pts[i], p1 = pts[i + 1], p2 = pts[i + 2], p3 = pts[i + 3];
		return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
	}
}

public static class LeanTween
{
	static LTDescr[] tweens;
	static LeanTweenRunner runner;

	public static int maxSimulataneousTweens { get; private set; }
	public static int maxSearch { get; private set; } = -1;
	public static int tweensRunning { get; private set; }

	public static void init(int maxSimultaneousTweens)
	{
		maxSimulataneousTweens = maxSimultaneousTweens;
		tweens = new LTDescr[maxSimultaneousTweens];
		for (var i = 0; i < tweens.Length; i++) tweens[i] = new LTDescr();
		maxSearch = -1;
		tweensRunning = 0;
	}

	public static LTDescr move(GameObject gameObject, LTSpline spline, float time) =>
		Add(gameObject.transform, time, d => e => d.trans.position = spline.point(e));

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) =>
		Lerp(gameObject.transform, time, to, t => t.localPosition, (t, v) => t.localPosition = v);

	/// <summary>Only y of the value (and of setFrom's) counts.</summary>
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) =>
		Lerp(gameObject.transform, time, new Vector3(0, to, 0), t => t.localPosition,
			(t, v) => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z));

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) =>
		Lerp(gameObject.transform, time, to, t => t.localScale, (t, v) => t.localScale = v);

	/// <summary>The alpha is x of the value (and of setFrom's).</summary>
	public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time) =>
		Lerp(canvasGroup.transform, time, new Vector3(to, 0, 0), t => new Vector3(canvasGroup.alpha, 0, 0), (t, v) => canvasGroup.alpha = v.x);

	/// <summary>A tween of a value read by get and written by set, from its value when the delay is over
	/// (or setFrom's) to `to`.</summary>
	static LTDescr Lerp(Transform trans, float time, Vector3 to, Func<Transform, Vector3> get, Action<Transform, Vector3> set) =>
		Add(trans, time, d =>
		{
			var from = d.hasFrom ? d.from : get(d.trans);
			return e => set(d.trans, from + (to - from) * e);
		});

	/// <summary>Takes a free pool slot; begin makes, when the delay is over, the step for an eased ratio.</summary>
	static LTDescr Add(Transform trans, float time, Func<LTDescr, Action<float>> begin)
	{
		if (runner == null)
		{
			init(tweens?.Length ?? 400);
			runner = new GameObject("[LeanTween]").AddComponent<LeanTweenRunner>();
		}
		var index = Array.FindIndex(tweens, t => !t.toggle);
		if (index < 0)
		{
			Debug.LogError($"LeanTween: all {tweens.Length} tween slots are in use; raise the count given to init.");
			return new LTDescr();
		}
		var d = tweens[index] = new LTDescr { toggle = true, trans = trans, rectTransform = trans as RectTransform, time = time };
		d.setEase(LeanTweenType.linear);
		d.begin = () => begin(d);
		tweensRunning++;
		maxSearch = Math.Max(maxSearch, index);
		return d;
	}

	internal static void Update(float dt)
	{
		for (var i = 0; i <= maxSearch; i++)
		{
			var d = tweens[i];
			if (!d.toggle || !d.Tick(dt)) continue;
			d.toggle = false;
			tweensRunning--;
			d.onComplete?.Invoke();
		}
		while (maxSearch >= 0 && !tweens[maxSearch].toggle) maxSearch--;
	}
}

/// <summary>The hidden scene object whose Update ticks LeanTween's pool.</summary>
internal class LeanTweenRunner : MonoBehaviour
{
	void Update() => LeanTween.Update(Time.deltaTime);
}
