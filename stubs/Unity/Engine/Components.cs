// Stand-in of the engine's scene components without a screen: Camera (main = first enabled camera tagged
// MainCamera), Animator (parameters by name or hash, played state, speed, culling, controller and
// override clips), renderers and their materials, ParticleSystem emission, RectTransformUtility.
// Nothing is drawn; each keeps what is set so the program and tests can read it back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public static Camera main => World.FindAll(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
	}

	public class Material : Object { }

	public sealed class MaterialPropertyBlock
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public void Clear() => values.Clear();
		public void SetTexture(string name, Texture value) => values[name] = value;
		public Texture GetTexture(string name) => values.TryGetValue(name, out var v) ? v as Texture : null;
		internal MaterialPropertyBlock Copy()
		{
			var copy = new MaterialPropertyBlock();
			foreach (var pair in values) copy.values[pair.Key] = pair.Value;
			return copy;
		}
	}

	public sealed class Mesh : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>Sets the renderer's material (one material per renderer here).</summary>
		public Material material { set => sharedMaterial = value; }
		/// <summary>A copy of the block last set (the renderer keeps the values, not the block).</summary>
		public MaterialPropertyBlock propertyBlock { get; private set; }
		public void SetPropertyBlock(MaterialPropertyBlock properties) => propertyBlock = properties.Copy();
	}

	public sealed class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Bounds localBounds;
		public bool updateWhenOffscreen;
	}

	public sealed class ParticleSystem : Component
	{
		[Serializable]
		public struct MinMaxCurve
		{
			public float constant, curveMultiplier;
			public AnimationCurve curve;
			public MinMaxCurve(float constant) { this.constant = constant; curveMultiplier = 1; curve = null; }
			/// <summary>The constant, or the curve at time t times the multiplier.</summary>
			public float Evaluate(float time) => curve == null ? constant : curve.Evaluate(time) * curveMultiplier;
			public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
		}

		/// <summary>A view of the system's emission settings: writes go to the system.</summary>
		public struct EmissionModule
		{
			readonly ParticleSystem system;
			internal EmissionModule(ParticleSystem system) { this.system = system; }
			public MinMaxCurve rateOverTime { get => system.rateOverTime; set => system.rateOverTime = value; }
		}

		public MinMaxCurve rateOverTime = new MinMaxCurve(10);
		public EmissionModule emission => new EmissionModule(this);
	}

	public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

	public class RuntimeAnimatorController : Object { }

	public sealed class AnimationClip : Object { }

	/// <summary>A controller whose clips can be replaced by the name of the clip they stand for.</summary>
	public sealed class AnimatorOverrideController : RuntimeAnimatorController
	{
		[NonSerialized] readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();
		public AnimationClip this[string name]
		{
			get => overrides.TryGetValue(name, out var c) ? c : null;
			set => overrides[name] = value;
		}
	}

	/// <summary>Parameters (bool/int/trigger) by name or hash and the state last played; no state machine runs.</summary>
	public sealed class Animator : Behaviour
	{
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		public AnimatorCullingMode cullingMode;
		/// <summary>Hash of the state passed to Play (0 = the default state).</summary>
		public int playingStateHash { get; private set; }

		/// <summary>Stable hash of a name (FNV-1a), the same for a name in every run.</summary>
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint h = 2166136261;
				foreach (var ch in name) h = (h ^ ch) * 16777619;
				return (int)h;
			}
		}

		T Get<T>(int id) => parameters.TryGetValue(id, out var v) && v is T t ? t : default;
		public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
		public bool GetBool(string name) => Get<bool>(StringToHash(name));
		public void SetInteger(int id, int value) => parameters[id] = value;
		public int GetInteger(int id) => Get<int>(id);
		public void SetTrigger(int id) => parameters[id] = true;
		public void ResetTrigger(int id) => parameters[id] = false;
		public void Play(int stateNameHash) => playingStateHash = stateNameHash;
		/// <summary>Back to the default state; parameter values are kept.</summary>
		public void Rebind() => playingStateHash = 0;
	}

	public static class RectTransformUtility
	{
		/// <summary>Screen point to the rect's local space; screen and canvas units are taken as the same
		/// (the camera adds no projection here).</summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = rect.InverseTransformPoint(screenPoint);
			return true;
		}
	}
}
