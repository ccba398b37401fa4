/*
 * Caches the provider's cut scenes once after injection; Run picks one by id, passes it through
 * the scenario runner and plays whatever the runner returns.
 */
namespace GalraLio.MyGym.Logic.Scenarios.CutScenes
{
	using System.Collections.Generic;
	using System.Linq;
	using Tutorial;
	using GalraLio.MyGym.Logic.Tutorial.CutScenes;
	using UnityEngine;
	
	public class CutScenesDirector
	{
		[Inject]
		public ICutScenesProvider CutScenesProvider { get; set; }
		
		[Inject]
		public IScenarioRunner ScenarioRunner { get; set; }
		
		private List<CutScene> cutScenes;
		
		[PostConstruct]
		public void Init()
		{
			cutScenes = CutScenesProvider.GetCutScenes();
		}
		
		public CutScene Run(string id)
		{
			// First throws when no cached cut scene has this id, and Init must have run first. The
			// scene that gets played is the runner's return value, not the looked-up one.
			CutScene cutScene = ScenarioRunner.Run(cutScenes.First(scene => scene.Id == id));
			cutScene.Play();
			return cutScene;
		}
	}
}
