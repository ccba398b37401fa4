// Stand-in of the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
// One live scene (World.All); messages are delivered by Lifecycle (Lifecycle.cs) and the player loop (PlayerLoop.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string ownName;
		internal bool destroyed;

		public virtual string name { get => ownName; set => ownName = value; }
		public override string ToString() => $"{name} ({GetType().Name})";

		static bool Alive(Object o) => o is not null && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && !Alive(this);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>Clones a GameObject hierarchy (or a component's object); the clone joins the scene.</summary>
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, true);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
			=> (T)Cloner.Clone(original, parent, worldPositionStays);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
			=> (T)Cloner.Clone(original, null, true, c => { c.transform.position = position; c.transform.rotation = rotation; });

		/// <summary>Destroyed at the end of the current frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj) PlayerLoop.ScheduleDestroy(obj);
		}

		/// <summary>
		/// T is unconstrained here, unlike Unity's generic versions, which require an Object type,
		/// so an interface finds every active component that implements it.
		/// </summary>
		public static T FindObjectOfType<T>() => World.FindAll(typeof(T)).Cast<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() => World.FindAll(typeof(T)).Cast<T>().ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		bool activeOwn = true;
		Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool scene)
		{
			this.name = name;
			tr = new Transform();
			Attach(tr);
			if (scene) { PlayerLoop.EnsureContext(); inScene = true; World.All.Add(this); }
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is accepted, whereas Unity throws when the tag is not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => activeOwn;
		public bool activeInHierarchy => activeOwn && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (activeOwn == value) return;
			activeOwn = value;
			Lifecycle.Refresh(this);
		}

		void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}
		internal void ReplaceTransform(Transform t)
		{
			t.CopyFrom(tr);
			components[components.IndexOf(tr)] = t;
			t.go = this;
			tr.destroyed = true;
			tr = t;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) && tr is RectTransform) return tr;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { req.m_Type0, req.m_Type1 })
					if (rt != null && GetComponent(rt) == null) AddComponent(rt);
			var c = (Component)Activator.CreateInstance(type, true);
			if (c is RectTransform rect) { ReplaceTransform(rect); return rect; }
			Attach(c);
			Lifecycle.Refresh(this, c);
			return c;
		}
		internal void RemoveComponent(Component c) => components.Remove(c);

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
			=> SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		public T GetComponentInParent<T>()
		{
			for (var t = tr; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found) return found;
			return default;
		}

		internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive = true)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var child in tr.children.ToArray())
				foreach (var g in child.gameObject.SelfAndDescendants(includeInactive)) yield return g;
		}

		/// <summary>Active object by name, or by path "Root/Child/..." from a root object.</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				var root = World.All.FirstOrDefault(g => g.tr.parent == null && g.name == parts[0] && g.activeInHierarchy);
				var found = root == null ? null : parts.Length == 1 ? root.tr : root.tr.Find(parts[1]);
				return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
			}
			return World.All.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindGameObjectWithTag(string tag) => World.All.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;

		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go?.name; set => go.name = value; }
		public bool CompareTag(string t) => go.CompareTag(t);

		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		bool enabledOwn = true;
		internal bool live; // OnEnable delivered, OnDisable not yet

		public bool enabled
		{
			get => enabledOwn;
			set
			{
				if (enabledOwn == value) return;
				enabledOwn = value;
				if (go != null) Lifecycle.Refresh(go, this);
			}
		}
		public bool isActiveAndEnabled => live;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (go == null || !go.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopCoroutine(Coroutine routine) => routine?.Stop();
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in coroutines.Where(c => c.Root == routine).ToArray()) c.Stop();
		}
		public void StopAllCoroutines()
		{
			foreach (var c in coroutines.ToArray()) c.Stop();
		}
	}
}
