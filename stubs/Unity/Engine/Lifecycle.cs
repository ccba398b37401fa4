// Stand-in of the engine's scene bookkeeping: the live scene's object list, message lookup by
// reflection (any access level, base classes included), Awake/OnEnable/OnDisable/OnDestroy delivery,
// destruction and Instantiate's cloning (serialized fields copied, references inside the clone remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal static readonly List<GameObject> All = new List<GameObject>();

		/// <summary>Active scene objects and their components assignable to t (interfaces included).</summary>
		internal static IEnumerable<Object> FindAll(Type t)
		{
			foreach (var g in All.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				if (t.IsInstanceOfType(g)) yield return g;
				foreach (var c in g.components.ToArray())
					if (!c.destroyed && t.IsInstanceOfType(c)) yield return c;
			}
		}
	}

	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static MethodInfo Find(Type type, string name)
		{
			lock (cache)
			{
				if (cache.TryGetValue((type, name), out var m)) return m;
				for (var t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
					m = t.GetMethods(Flags).Where(x => x.Name == name && x.GetParameters().Length <= 1)
						.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
				return cache[(type, name)] = m;
			}
		}

		/// <summary>Calls the message if the component's class has it; exceptions are logged, as the engine does.</summary>
		internal static void Send(Component c, string name, object arg = null)
		{
			var m = Find(c.GetType(), name);
			if (m == null) return;
			try { m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}

	internal static class Lifecycle
	{
		internal static void JoinScene(GameObject root)
		{
			foreach (var g in root.SelfAndDescendants())
				if (!g.inScene) { g.inScene = true; World.All.Add(g); }
		}

		/// <summary>Brings components in line with their object's state: Awake once active, OnEnable/OnDisable on change.</summary>
		internal static void Refresh(GameObject root, Component only = null)
		{
			foreach (var g in only == null ? root.SelfAndDescendants().ToList() : new List<GameObject> { root })
				foreach (var c in only == null ? g.components.ToArray() : new[] { only })
				{
					if (c.destroyed) continue;
					if (!c.awoken && g.inScene && g.activeInHierarchy) { c.awoken = true; Messages.Send(c, "Awake"); }
					bool active = g.inScene && g.activeInHierarchy && !c.destroyed;
					if (c is Behaviour b)
					{
						bool want = active && b.enabled;
						if (want && !b.live) { b.live = true; Messages.Send(b, "OnEnable"); }
						else if (!want && b.live) { b.live = false; Messages.Send(b, "OnDisable"); }
					}
					if (!active && c is MonoBehaviour m) m.StopAllCoroutines();
				}
		}

		/// <summary>
		/// A Transform is only flagged destroyed here, with its object and components left alone,
		/// whereas Unity refuses to destroy a Transform and logs an error.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is GameObject g)
			{
				var all = g.SelfAndDescendants().ToList();
				g.transform.parent?.children.Remove(g.transform);
				foreach (var x in all)
					foreach (var c in x.components.ToArray()) Retire(c);
				foreach (var x in all) { x.destroyed = true; World.All.Remove(x); }
			}
			else if (o is Component c && !(c is Transform))
			{
				Retire(c);
				c.gameObject.RemoveComponent(c);
			}
			else o.destroyed = true;
		}

		static void Retire(Component c)
		{
			if (c is Behaviour b && b.live) { b.live = false; Messages.Send(b, "OnDisable"); }
			if (c is MonoBehaviour m) m.StopAllCoroutines();
			if (c.awoken) Messages.Send(c, "OnDestroy");
			c.destroyed = true;
		}
	}

	/// <summary>Instantiate of a GameObject or component: copies what the engine would serialize (public or [SerializeField] fields; all fields
	/// of engine/library types), deep-copying [Serializable] classes and lists, remapping references inside the clone.</summary>
	internal static class Cloner
	{
		static readonly object Skip = new object();
		static readonly Assembly EngineAssembly = typeof(Object).Assembly;

		internal static Object Clone(Object original, Transform parent, bool worldStays, Action<GameObject> place = null)
		{
			var map = new Dictionary<Object, Object>();
			var srcRoot = original as GameObject ?? ((Component)original).gameObject;
			var root = Build(srcRoot, map);
			root.name = srcRoot.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
			place?.Invoke(root);
			if (parent != null) root.transform.SetParent(parent, worldStays);
			if (parent == null || parent.gameObject.inScene)
			{
				Lifecycle.JoinScene(root);
				Lifecycle.Refresh(root);
			}
			return map[original];
		}

		static GameObject Build(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			if (!src.activeSelf) g.SetActive(false);
			map[src] = g;
			if (src.transform is RectTransform srt)
			{
				var rt = new RectTransform { sizeDelta = srt.sizeDelta };
				g.ReplaceTransform(rt);
			}
			var t = g.transform;
			t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
			map[src.transform] = t;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = g;
				g.components.Add(copy);
				if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
				map[c] = copy;
			}
			foreach (var child in src.transform.children)
			{
				var cg = Build(child.gameObject, map);
				cg.transform.SetParent(t, false);
			}
			return g;
		}

		/// <summary>Declared in, or derived from a class of, the engine/library stand-ins.</summary>
		internal static bool IsEngineDerived(Type t)
		{
			for (; t != null && t != typeof(object); t = t.BaseType)
				if (t.Assembly == EngineAssembly) return true;
			return false;
		}

		/// <summary>Classes whose fields are serialized: [Serializable] ones outside the base library, and engine/library ones.</summary>
		internal static bool FieldsSerialized(Type t) => IsEngineDerived(t) || t.IsSerializable && t.Assembly != typeof(object).Assembly;

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour)
				&& t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly && (t.Assembly == EngineAssembly || f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
						yield return f;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (var f in SerializedFields(src.GetType()))
			{
				var v = Copy(f.GetValue(src), map);
				if (v != Skip) f.SetValue(dst, v);
			}
		}

		static object Copy(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object u: return map.TryGetValue(u, out var m) ? m : u;
				case string _: return v;
				case Delegate _: return Skip;
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) { var e = Copy(a.GetValue(i), map); arr.SetValue(e == Skip ? null : e, i); }
					return arr;
			}
			var type = v.GetType();
			if (type.IsValueType) return v;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var e in (IList)v) { var x = Copy(e, map); list.Add(x == Skip ? null : x); }
				return list;
			}
			if (!FieldsSerialized(type)) return Skip;
			var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(v, copy, map);
			return copy;
		}
	}
}
