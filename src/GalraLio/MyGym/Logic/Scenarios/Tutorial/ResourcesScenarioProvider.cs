/*
 * Serves tutorial sequences and cut scenes by loading assets through Unity's Resources.LoadAll.
 * Tutorials come from every registered folder, in registration order, and cut scenes from one
 * fixed folder.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial
{
	using System.Collections.Generic;
	using System.Linq;
	using GalraLio.MyGym.Logic.Tutorial.CutScenes;
	using UnityEngine;
	
	public class ResourcesScenarioProvider : ITutorialsProvider, ICutScenesProvider
	{
		private readonly List<string> tutorialFolders = new List<string> { "Scenarios/Tutorials"};
		
		public List<TutorialSequence> GetTutorialSequences()
		{
			var list = new List<TutorialSequence>();
			
			foreach (var tutorialFolder in tutorialFolders)
			{
				list.AddRange(Resources.LoadAll<TutorialSequence>(tutorialFolder).ToList());
			}
			
			return list;
		}
		
		/// <summary>
		/// Only affects later GetTutorialSequences calls. A folder added twice is loaded twice, so
		/// its sequences appear twice in the list.
		/// </summary>
		public void RegisterFolderToSearchForTutorials(string folder)
		{
			tutorialFolders.Add(folder);
		}
		
		public List<CutScene> GetCutScenes()
		{
			return Resources.LoadAll<CutScene>("Scenarios/CutScenes").ToList();
		}
	}
}
