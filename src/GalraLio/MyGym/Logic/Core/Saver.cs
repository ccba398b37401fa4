using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalraLio.MyGym.Core.Strange;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Core.Saves.Data;
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
using GalraLio.MyGym.Logic.Core.Structures;
using GalraLio.MyGym.Logic.Serialization;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Core
{
	public interface ISaver
	{
		/// <summary>
		/// Adds a component whose state is loaded from and written to the save.
		/// </summary>
		void Register(IPersistent persistent);

		void LoadFromSave(SaveData save);

		void ScheduleSave(ScheduledSaveType type);
	}

	/// <summary>
	/// Hands every registered IPersistent its part of the save, and writes the save when one is
	/// scheduled: WriteSaveSignal carries it to WriteSaveCommand.
	/// </summary>
	public class Saver : ISaver
	{
		/// <summary>
		/// Seconds a SaveSoon waits, so that changes close together go in one write.
		/// </summary>
		private const float SaveSoonDelay = 2f;

		[Inject]
		public Game Game { get; set; }

		[Inject]
		public WriteSaveSignal WriteSaveSignal { get; set; }

		[Inject]
		public ICoroutineProvider Coroutines { get; set; }

		private readonly List<IPersistent> persistents = new List<IPersistent>();
		private SaveFile loaded;
		private bool isLoaded;
		private DateTime? loadedSaveTime;
		private float? saveAt;

		/// <summary>
		/// A component registered after the save was loaded gets its part at once.
		/// </summary>
		public void Register(IPersistent persistent)
		{
			persistents.Add(persistent);
			if (isLoaded)
			{
				LoadAll(new List<IPersistent> { persistent });
			}
		}

		public void LoadFromSave(SaveData save)
		{
			loaded = save.Result;
			loadedSaveTime = loaded?.Header?.SaveTimestamp?.UtcTime;
			isLoaded = true;
			LoadAll(persistents.OrderByDescending(persistent => persistent.LoadPriority).ToList());
		}

		private void LoadAll(List<IPersistent> ordered)
		{
			var parts = loaded?.Components ?? new Dictionary<string, JToken>();
			var now = DateTime.UtcNow;
			var offline = loadedSaveTime.HasValue && loadedSaveTime.Value < now ? now - loadedSaveTime.Value : TimeSpan.Zero;

			foreach (var persistent in ordered)
			{
				Load(persistent, parts);
			}
			foreach (var persistent in ordered)
			{
				persistent.OnPostLoad(offline, now);
			}
		}

		/// <summary>
		/// Ignored until the game has started: a write before the load would replace the save
		/// with defaults. An earlier due time replaces a later one.
		/// </summary>
		public void ScheduleSave(ScheduledSaveType type)
		{
			if (!Game.HasStarted)
			{
				return;
			}

			var due = Time.realtimeSinceStartup + (type == ScheduledSaveType.SaveSoon ? SaveSoonDelay : 0f);
			if (saveAt.HasValue)
			{
				saveAt = Mathf.Min(saveAt.Value, due);
				return;
			}
			saveAt = due;
			Coroutines.StartCoroutine(WriteWhenDue());
		}

		private IEnumerator WriteWhenDue()
		{
			do
			{
				yield return null;
			}
			while (Time.realtimeSinceStartup < saveAt.Value);

			saveAt = null;
			Write();
		}

		private async void Write()
		{
			var transaction = new Transaction();
			WriteSaveSignal.Dispatch(new SaveData { Result = Collect() }, transaction);
			if (!await transaction.Completion)
			{
				Debug.LogError("Saver: the save could not be written");
			}
		}

		/// <summary>
		/// Parts of the loaded save that no registered component claims are kept.
		/// </summary>
		private SaveFile Collect()
		{
			var file = new SaveFile { Header = new SaveHeader { SaveTimestamp = SaveTimestamp.Now } };
			if (loaded != null)
			{
				file.Components = new Dictionary<string, JToken>(loaded.Components);
			}

			foreach (var persistent in persistents)
			{
				var modelType = ModelType(persistent);
				if (modelType == null)
				{
					continue;
				}
				var model = Method(modelType, "Serialize").Invoke(persistent, null);
				if (model != null)
				{
					file.Components[NameOf(modelType)] = JToken.FromObject(model);
				}
			}
			loaded = file;
			return file;
		}

		private static void Load(IPersistent persistent, IDictionary<string, JToken> parts)
		{
			persistent.OnPreLoad();

			var modelType = ModelType(persistent);
			JToken part;
			if (modelType == null || !parts.TryGetValue(NameOf(modelType), out part))
			{
				persistent.InitDefaultData();
				return;
			}

			bool success;
			try
			{
				success = (bool)Method(modelType, "Deserialize").Invoke(persistent, new[] { part.ToObject(modelType) });
			}
			catch (Exception exception)
			{
				Debug.LogError(string.Format("Save part {0} can not be loaded: {1}", NameOf(modelType), exception));
				persistent.OnLoadSkipped();
				return;
			}
			persistent.OnLoaded(success);
		}

		/// <summary>
		/// T of the component's IPersistent&lt;T&gt;, or null.
		/// </summary>
		private static Type ModelType(IPersistent persistent)
		{
			return persistent.GetType().GetInterfaces()
				.Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IPersistent<>))
				.Select(i => i.GetGenericArguments()[0])
				.FirstOrDefault();
		}

		private static MethodInfo Method(Type modelType, string name)
		{
			return typeof(IPersistent<>).MakeGenericType(modelType).GetMethod(name);
		}

		private static string NameOf(Type modelType)
		{
			var attribute = modelType.GetCustomAttribute<SaveComponent>();
			return attribute != null ? attribute.Name : modelType.Name;
		}
	}
}
