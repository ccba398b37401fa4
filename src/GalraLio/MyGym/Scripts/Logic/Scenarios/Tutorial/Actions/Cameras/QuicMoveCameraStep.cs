/*
 * Tutorial step that instantly moves the camera object to the given X and Z, keeps its height, and
 * finishes in the same frame.
 */
using HutongGames.PlayMaker;
using GalraLio.MyGym.View.CameraHelpers;
using UnityEngine;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.Cameras
{
	public class QuicMoveCameraStep : TutorialStep
	{
		public FsmFloat X, Z;

		public override void OnEnter()
		{
			base.OnEnter();

			Transform t = CameraController.instance.gameObject.transform;
			t.position = new Vector3(X.Value, t.position.y, Z.Value);
			Finish();
		}
	}
}
