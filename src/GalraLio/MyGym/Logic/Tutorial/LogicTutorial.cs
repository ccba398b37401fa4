using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
using GalraLio.MyGym.Logic.Scenarios;
using GalraLio.MyGym.Logic.Scenarios.Tutorial;
using GalraLio.MyGym.Logic.Serialization;
using Newtonsoft.Json;
using strange.extensions.injector.api;

namespace GalraLio.MyGym.Logic.Tutorial
{
	[SaveComponent("TutorialData")]
	public class TutorialSaveModel : IComponentSave
	{
		[JsonProperty("finished")] public List<string> Finished { get; set; } = new List<string>();
	}

	/// <summary>
	/// Starts tutorial sequences when they are needed and remembers the finished ones. The first
	/// check (at game start) loads the sequences, injects them and keeps those that are not
	/// finished, belong to the current game mode and accept Init; Init runs only then. Every check
	/// starts the kept sequences that are needed, highest priority first, never a second blocking
	/// one while one runs. A finished sequence triggers the next check; a sequence may ask for one
	/// (room unlocks).
	/// </summary>
	public class LogicTutorial : PersistentLogic<TutorialSaveModel>
	{
		[Inject]
		public ITutorialsProvider TutorialsProvider { get; set; }

		[Inject]
		public IScenarioRunner ScenarioRunner { get; set; }

		[Inject]
		public IInjectionBinder Binder { get; set; }

		[Inject]
		public Game Game { get; set; }

		private List<TutorialSequence> sequences;
		private List<TutorialSequence> candidates;
		private readonly List<TutorialSequence> running = new List<TutorialSequence>();

		public bool IsAnyTutorialRunning
		{
			get { return running.Count > 0; }
		}

		public override void OnGameStarted(bool isInitialSave)
		{
			StartNeededSequences();
		}

		public bool IsTutorialRunning<T>() where T : TutorialSequence
		{
			return running.Any(sequence => sequence is T);
		}

		public bool IsTutorialFinished<T>() where T : TutorialSequence
		{
			return Sequences.Any(sequence => sequence is T && data.Finished.Contains(sequence.Id));
		}

		public void StartNeededSequences()
		{
			if (candidates == null)
			{
				candidates = Sequences
					.Where(sequence => !data.Finished.Contains(sequence.Id) && sequence.IsAvailableOn(Game.Mode) && sequence.Init())
					.ToList();
			}

			foreach (var sequence in candidates.OrderByDescending(sequence => sequence.Priority))
			{
				if (data.Finished.Contains(sequence.Id) || running.Any(r => r.Id == sequence.Id))
					continue;
				if (sequence.IsBlocking && running.Any(r => r.IsBlocking))
					continue;
				if (!sequence.IsNeeded)
					continue;

				var instance = ScenarioRunner.Run(sequence);
				running.Add(instance);
				instance.Finished += OnFinished;
			}
		}

		private List<TutorialSequence> Sequences
		{
			get
			{
				if (sequences == null)
				{
					sequences = TutorialsProvider.GetTutorialSequences();
					sequences.ForEach(sequence => Binder.injector.Inject(sequence));
				}

				return sequences;
			}
		}

		private void OnFinished(Scenario scenario)
		{
			running.Remove((TutorialSequence)scenario);
			data.Finished.Add(scenario.Id);
			ScheduleSave(ScheduledSaveType.SaveSoon);
			StartNeededSequences();
		}
	}
}
