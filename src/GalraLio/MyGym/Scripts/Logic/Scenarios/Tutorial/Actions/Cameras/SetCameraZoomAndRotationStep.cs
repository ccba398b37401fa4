/*
 * Tutorial step that animates the camera to the given zoom and rotation as an interruptable move.
 */
using HutongGames.PlayMaker;
using JetBrains.Annotations;
using GalraLio.MyGym.View.CameraHelpers;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.Cameras
{
	public class SetCameraZoomAndRotationStep : TutorialStep
	{
		public FsmFloat Zoom;
		public FsmFloat Rotation;

		public override void OnEnter()
		{
			base.OnEnter();

			IGameCamera cameraController = CameraController.instance;
			var zoomAndRotationTween = cameraController.Animate(new CameraMovement()
			{
				Zoom = Zoom.Value,
				Rotation = Rotation.Value,
				Interruptable = true,
			});
			
			// A null result from Animate means there is nothing to wait on, so the step finishes
			// at once instead of waiting for a completion callback that never comes.
			if (zoomAndRotationTween == null)
			{
				Finish();
				return;
			}

			zoomAndRotationTween.onComplete += Finish;
		}
	}
}
