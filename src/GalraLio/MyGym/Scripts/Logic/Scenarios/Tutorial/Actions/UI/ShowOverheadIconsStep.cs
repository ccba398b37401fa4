/*
 * Tutorial step that re-enables a stored GameObject and finishes at once.
 */
using HutongGames.PlayMaker;
using JetBrains.Annotations;
using GalraLio.MyGym.Presentation;
using UnityEngine;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.UI
{
	public class ShowOverheadIconsStep : TutorialStep
	{
		/// <summary>
		/// Must be set before entry; an empty value throws on SetActive.
		/// </summary>
		public FsmGameObject Obj;
		
		public override void OnEnter()
		{
			base.OnEnter();
			// Expects the object saved by HideOverheadIconsStep.
			Obj.Value.SetActive(true);
			Finish();
		}
	}
}
