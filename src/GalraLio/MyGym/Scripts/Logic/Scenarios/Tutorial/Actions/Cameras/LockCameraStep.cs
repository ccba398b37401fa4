/*
 * Tutorial step that forbids manual camera input on the main camera's controller and finishes at
 * once, within the same entry.
 */
using HutongGames.PlayMaker;
using JetBrains.Annotations;
using GalraLio.MyGym.View.CameraHelpers;
using UnityEngine;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.Cameras
{
	public class LockCameraStep : TutorialStep
	{
		public override void OnEnter()
		{
			base.OnEnter();
			// Requires Camera.main to exist and carry a CameraController.
			CameraController controller = Camera.main.gameObject.GetComponent<CameraController>();
			Debug.Log("Locking camera!");
			// Blocks player camera input until UnlockCameraStep clears the same flag.
			controller.states.ManualInputForbidden = true;
			Finish();
		}
	}
}
