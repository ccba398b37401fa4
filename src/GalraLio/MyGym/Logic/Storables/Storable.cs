using System;
using Newtonsoft.Json;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Storables
{
	/// <summary>
	/// A kind of thing the storage holds, known by name (a material class name, or a fruit, juice
	/// or sport resource named in the data). Written to JSON as its name.
	/// </summary>
	[JsonConverter(typeof(StorableTypeConverter))]
	public sealed class StorableType : IEquatable<StorableType>
	{
		public StorableType(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public bool Equals(StorableType other)
		{
			return !ReferenceEquals(other, null) && other.Name == Name;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as StorableType);
		}

		public override int GetHashCode()
		{
			return Name != null ? Name.GetHashCode() : 0;
		}

		public override string ToString()
		{
			return Name;
		}

		private class StorableTypeConverter : JsonConverter<StorableType>
		{
			public override void WriteJson(JsonWriter writer, StorableType value, JsonSerializer serializer)
			{
				writer.WriteValue(value.Name);
			}

			public override StorableType ReadJson(JsonReader reader, Type objectType, StorableType existingValue, bool hasExistingValue, JsonSerializer serializer)
			{
				return reader.Value == null ? null : new StorableType((string)reader.Value);
			}
		}
	}

	/// <summary>
	/// Base of the material kinds; a kind's StorableType is named after its class.
	/// </summary>
	public abstract class Storable
	{
		public static StorableType OfType<T>() where T : Storable
		{
			return new StorableType(typeof(T).Name);
		}

		/// <summary>
		/// The icon at Resources/Icons/Storables/&lt;name&gt;, blank (one per kind) when not shipped.
		/// </summary>
		public static Sprite GetIcon(StorableType type)
		{
			return View.UI.Icons.IconSprites.Get("Storables/" + type.Name);
		}
	}

	public class Brick : Storable { }
	public class Cement : Storable { }
	public class Drill : Storable { }
	public class Ruler : Storable { }
	public class Saw : Storable { }
	public class ProductionHelmet : Storable { }
	public class Ink : Storable { }
	public class Hammer : Storable { }
	public class Wrench : Storable { }
}
