using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Data
{
	/// <summary>
	/// Fills registered objects from the fetched config pairs (key -> JSON text): every property
	/// marked [ConfigJsonProperty(Key = ...)] gets the value of its key, then its PostProcessor
	/// runs. Objects are configured on registration if configs were already fetched, and again
	/// whenever a fetcher completes.
	/// </summary>
	public class RemoteConfiguration
	{
		public enum FetcherOrigin
		{
			Local,
			Remote,
		}

		[AttributeUsage(AttributeTargets.Property)]
		public class ConfigJsonProperty : Attribute
		{
			public string Key { get; set; }

			/// <summary>
			/// An IConfigPostProcessor type (may be private) run after the value is set.
			/// </summary>
			public Type PostProcessor { get; set; }
		}

		public interface IConfigPostProcessor
		{
			void Process(object container, PropertyInfo pi);
		}

		private readonly List<object> targets = new List<object>();
		private IDictionary<string, string> pairs;

		public void RegisterObjectToConfigure(object target)
		{
			targets.Add(target);
			if (pairs != null)
			{
				Configure(target);
			}
		}

		public void Apply(IDictionary<string, string> configPairs)
		{
			pairs = configPairs;
			foreach (var target in targets)
			{
				Configure(target);
			}
		}

		private void Configure(object target)
		{
			var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (var pi in target.GetType().GetProperties(flags))
			{
				var attribute = pi.GetCustomAttribute<ConfigJsonProperty>();
				string json;
				if (attribute == null || !pairs.TryGetValue(attribute.Key, out json))
				{
					continue;
				}

				pi.SetValue(target, JsonConvert.DeserializeObject(json, pi.PropertyType));
				if (attribute.PostProcessor != null)
				{
					var postProcessor = (IConfigPostProcessor)Activator.CreateInstance(attribute.PostProcessor, true);
					postProcessor.Process(target, pi);
				}
			}
		}
	}
}
