/*
 * Tutorial step that animates the camera to a fixed ground point (X, 0, Z), optionally changing
 * zoom and rotation, and sends FinishEvent when the animation completes.
 */
using HutongGames.PlayMaker;
using GalraLio.MyGym.View.CameraHelpers;
using UnityEngine;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.Cameras
{
	public class MoveCameraToPointStep : TutorialStep
	{
		public FsmEvent FinishEvent;
		public FsmFloat X, Z;
		public FsmFloat Zoom;
		public FsmFloat Rotation;

		public override void OnEnter()
		{
			base.OnEnter();
			CameraMovement move = new CameraMovement()
			{
				Position = new Vector3(X.Value, 0, Z.Value),
				OnComplete = (result) => Fsm.Event(FinishEvent),
			};
			// Zoom and Rotation left as None in the editor keep the camera's current values.
			if (!Zoom.IsNone)
			{
				move.Zoom = Zoom.Value;
			}
			if (!Rotation.IsNone)
			{
				move.Rotation = Rotation.Value;
			}
			
			CameraController.instance.Animate(move);
		}
	}
}
