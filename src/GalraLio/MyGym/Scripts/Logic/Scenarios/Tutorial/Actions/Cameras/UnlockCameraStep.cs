/*
 * Tutorial step that lets the player move the camera again and finishes at once.
 */
using HutongGames.PlayMaker;
using JetBrains.Annotations;
using GalraLio.MyGym.View.CameraHelpers;
using UnityEngine;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.Cameras
{
	public class UnlockCameraStep : TutorialStep
	{
		public override void OnEnter()
		{
			base.OnEnter();
			// Looks the controller up on Camera.main, as LockCameraStep does.
			CameraController controller = Camera.main.gameObject.GetComponent<CameraController>();
			// Clears the flag set by LockCameraStep.
			controller.states.ManualInputForbidden = false;
			Finish();
		}
	}
}
