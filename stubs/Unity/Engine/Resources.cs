// Stand-in of the engine's Resources loading, ScriptableObject and TextAsset. Assets are read from
// EngineHost.ResourcesFolder (default: "Resources" beside the entry assembly's binaries). A path loads once;
// later loads return the same asset.
//   TextAsset          <path>.json | <path>.txt | <path>.bytes | <path>
//   ScriptableObject   <path>.json: the type's fields (public or [SerializeField], base classes included;
//                      members marked [JsonProperty]) filled by Newtonsoft.Json.
//   GameObject/Component ("prefab", kept out of the scene until Instantiate) <path>.prefab.json:
//     { "name": "Root",                 optional, default the file name
//       "active": true, "rect": false (true = RectTransform),
//       "components": [ { "type": "Full.Type.Name", "fields": { "field": value, ... } } ],
//       "children": [ { ...same shape... } ] }
//     Field values are plain JSON. Nested objects may carry "$type": "Full.Type.Name" for a subclass.
//     A field typed as an engine Object takes a string: "" is the prefab root, "Child/Grandchild" a path below
//     it (the GameObject, or its component of the field's type); other strings are loaded as resources, and
//     art (sprites, textures, materials, meshes, clips...) that isn't found is a blank asset of that name.
//   LoadAll<T>(folder): the files in the folder and its subfolders that give a T.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
	}

	public class TextAsset : Object
	{
		internal TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] TextExtensions = { ".json", ".txt", ".bytes", "" };
		const string PrefabExtension = ".prefab.json";

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		static Object Load(string path, Type type)
		{
			path = path.Replace('\\', '/').Trim('/');
			var file = Path.Combine(EngineHost.ResourcesFolder, path);
			if (typeof(ScriptableObject).IsAssignableFrom(type))
				return File.Exists(file + ".json") ? Cached(file + ".json#" + type.FullName, () => LoadScriptable(file + ".json", type)) : null;
			if (File.Exists(file + PrefabExtension) && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsInterface))
				return (Object)Pick(Cached(file + PrefabExtension, () => LoadPrefab(file + PrefabExtension)), type);
			if (type == typeof(Object) || type == typeof(TextAsset))
				foreach (var ext in TextExtensions)
					if (File.Exists(file + ext) && !(file + ext).EndsWith(PrefabExtension))
						return Cached(file + ext, () => new TextAsset(System.Text.Encoding.UTF8.GetString(File.ReadAllBytes(file + ext))) { name = Path.GetFileName(path) });
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			var dir = Path.Combine(EngineHost.ResourcesFolder, path.Replace('\\', '/').Trim('/'));
			if (!Directory.Exists(dir)) return Array.Empty<T>();
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Path.GetRelativePath(EngineHost.ResourcesFolder, f).Replace('\\', '/'))
				.Select(f => f.EndsWith(PrefabExtension) ? f.Substring(0, f.Length - PrefabExtension.Length) : Path.ChangeExtension(f, null))
				.Distinct().Select(n => Load(n, typeof(T))).OfType<T>().ToArray();
		}

		static Object Cached(string key, Func<Object> load) => loaded.TryGetValue(key, out var o) && o ? o : loaded[key] = load();

		static object Pick(Object o, Type type)
		{
			if (type.IsInstanceOfType(o)) return o;
			return o is GameObject g && type != typeof(GameObject) ? g.GetComponent(type) : null;
		}

		// ---- JSON: fields as the engine serializes them, engine Object references by path ----

		static readonly ContractResolver resolver = new ContractResolver();

		static JsonSerializer Serializer(GameObject root) => JsonSerializer.Create(new JsonSerializerSettings
		{
			ContractResolver = resolver,
			TypeNameHandling = TypeNameHandling.Auto,
			SerializationBinder = new TypeBinder(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			Converters = { new ObjectReference(root) },
		});

		static Object LoadScriptable(string file, Type type)
		{
			var so = ScriptableObject.CreateInstance(type);
			so.name = Path.GetFileName(file).Replace(".json", "");
			using (var reader = new JsonTextReader(new StringReader(File.ReadAllText(file))))
				Serializer(null).Populate(reader, so);
			return so;
		}

		static GameObject LoadPrefab(string file)
		{
			var pending = new List<(Component, JToken)>();
			var root = Build(JObject.Parse(File.ReadAllText(file)), Path.GetFileName(file).Replace(PrefabExtension, ""), pending);
			var serializer = Serializer(root);
			foreach (var (component, fields) in pending)
				using (var reader = fields.CreateReader())
					serializer.Populate(reader, component);
			return root;
		}

		static GameObject Build(JObject j, string defaultName, List<(Component, JToken)> pending)
		{
			var g = new GameObject((string)j["name"] ?? defaultName, false);
			if ((bool?)j["rect"] == true) g.AddComponent<RectTransform>();
			var t = g.transform;
			if ((bool?)j["active"] == false) g.SetActive(false);
			var claimed = new HashSet<Component> { t };
			foreach (var cj in j["components"] ?? new JArray())
			{
				var typeName = (string)cj["type"];
				var type = TypeBinder.Find(typeName) ?? throw new InvalidDataException($"Prefab '{defaultName}': unknown component type '{typeName}'");
				var c = g.components.FirstOrDefault(x => x.GetType() == type && !claimed.Contains(x)) ?? g.AddComponent(type);
				claimed.Add(c);
				if (cj["fields"] != null) pending.Add((c, cj["fields"]));
			}
			foreach (JObject child in j["children"] ?? new JArray())
				Build(child, "GameObject", pending).transform.SetParent(t, false);
			return g;
		}

		sealed class ContractResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type t)
			{
				if (!Cloner.FieldsSerialized(t)) return base.GetSerializableMembers(t);
				var members = Cloner.SerializedFields(t).Cast<MemberInfo>().ToList();
				for (var b = t; b != null && b != typeof(object); b = b.BaseType)
					members.AddRange(b.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.IsDefined(typeof(JsonPropertyAttribute)) && !members.Contains(m)));
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				var p = base.CreateProperty(member, memberSerialization);
				if (member is FieldInfo) p.Readable = p.Writable = true;
				return p;
			}
		}

		/// <summary>Types by full name from any loaded assembly (the assembly part of a name is optional).</summary>
		internal sealed class TypeBinder : DefaultSerializationBinder
		{
			static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

			internal static Type Find(string name)
			{
				lock (types)
				{
					if (!types.TryGetValue(name, out var t))
						types[name] = t = Type.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
					return t;
				}
			}

			public override Type BindToType(string assemblyName, string typeName)
				=> (assemblyName == null ? null : Type.GetType(typeName + ", " + assemblyName)) ?? Find(typeName) ?? base.BindToType(assemblyName, typeName);
		}

		/// <summary>Reads engine Object fields from strings: a path in the prefab, else a resource, else blank art.</summary>
		sealed class ObjectReference : JsonConverter
		{
			readonly GameObject root;
			public ObjectReference(GameObject root) { this.root = root; }

			public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
			public override bool CanWrite => false;
			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

			public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer serializer)
			{
				if (reader.TokenType == JsonToken.Null) return null;
				var path = (string)JToken.Load(reader);
				if (root != null)
				{
					var t = path == "" ? root.transform : root.transform.Find(path);
					if (t != null && Pick(t.gameObject, type) is Object inPrefab) return inPrefab;
				}
				var res = Load(path, type);
				if (res != null || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
					return res;
				var blank = (Object)Activator.CreateInstance(type, true);
				blank.name = path;
				return blank;
			}
		}
	}
}
