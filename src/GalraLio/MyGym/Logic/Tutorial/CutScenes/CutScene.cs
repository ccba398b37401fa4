using System;
using GalraLio.MyGym.Logic.Scenarios;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Tutorial.CutScenes
{
	/// <summary>
	/// A scenario played on demand by id: its FSM starts on the "Play" event and goes on from a
	/// waiting state on "Continue". Finishing it stops it.
	/// </summary>
	public class CutScene : Scenario
	{
		[SerializeField]
		private string id;

		public override string Id
		{
			get { return id; }
		}

		public event Action CutSceneStopped = () => { };

		public void Play()
		{
			GetComponent<PlayMakerFSM>().SendEvent("Play");
		}

		public void ContinueScene()
		{
			GetComponent<PlayMakerFSM>().SendEvent("Continue");
		}

		public override void Finish()
		{
			base.Finish();
			CutSceneStopped();
		}
	}
}
