/*
 * Tutorial step that moves the camera toward a target GameObject, using the target's
 * IWorldPositionProvider position when present and its transform otherwise, then sends
 * FinishEvent.
 */
using HutongGames.PlayMaker;
using GalraLio.MyGym.View.CameraHelpers;
using GalraLio.MyGym.View.UI.OverheadUI;
using UnityEngine;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.Cameras
{
	public class MoveCameraToTransformStep : TutorialStep
	{
		public FsmGameObject goal;
		public FsmEvent FinishEvent;
		public FsmFloat Zoom;
		public FsmFloat Rotation;

		public override void OnEnter()
		{
			base.OnEnter();
			Vector3 finalPosition = goal.Value.GetComponent<IWorldPositionProvider>()?.GetWorldPosition()
			                     ?? goal.Value.transform.position;
			
			// Flattens the target to ground height. For example, a provider at (4, 2.5, 7) becomes
			// (4, 0, 7), so only x and z steer the camera.
			finalPosition = new Vector3(finalPosition.x, 0f, finalPosition.z);
			
			CameraMovement move = new CameraMovement()
			{
				Position = finalPosition,
				OnComplete = result => Fsm.Event(FinishEvent),
			};
			if (!Zoom.IsNone)
			{
				move.Zoom = Zoom.Value;
			}
			if (!Rotation.IsNone)
			{
				move.Rotation = Rotation.Value;
			}
			
			move.IgnoreOldCallback = true;
			CameraController.instance.Animate(move, true);
		}
	}
}
