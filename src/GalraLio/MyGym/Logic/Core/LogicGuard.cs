using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Logic.Core.Saves.Data;
using GalraLio.MyGym.Logic.FacadesBase;

namespace GalraLio.MyGym.Logic.Core
{
	public class GameStartedData
	{
		public GameStartedData(bool isInitialSave, SaveTimestamp saveTimestamp)
		{
			IsInitialSave = isInitialSave;
			SaveTimestamp = saveTimestamp;
		}

		public bool IsInitialSave { get; private set; }

		/// <summary>
		/// When the loaded save was written; null for an initial save.
		/// </summary>
		public SaveTimestamp SaveTimestamp { get; private set; }
	}

	/// <summary>
	/// Knows every constructed logic component and tells them when the game starts or ends.
	/// </summary>
	public class LogicGuard
	{
		[Inject]
		public Game Game { get; set; }

		private readonly List<LogicComponent> components = new List<LogicComponent>();

		public void Register(LogicComponent component)
		{
			components.Add(component);
		}

		public void OnGameStarted(GameStartedData data)
		{
			Game.HasStarted = true;
			foreach (var component in components.ToList())
			{
				component.OnGameStarted(data.IsInitialSave);
			}
		}

		/// <summary>
		/// Lets every component release its listeners, e.g. when the context is destroyed.
		/// </summary>
		public void CleanUp()
		{
			foreach (var component in components)
			{
				component.CallCleanUp();
			}
			components.Clear();
		}
	}
}
