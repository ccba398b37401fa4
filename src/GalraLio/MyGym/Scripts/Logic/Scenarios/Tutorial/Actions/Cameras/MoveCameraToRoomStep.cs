/*
 * Tutorial step that moves the camera to the room of the configured RoomType and sends FinishEvent
 * when the move completes.
 */
using HutongGames.PlayMaker;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Rooms.Facade;
using GalraLio.MyGym.Presentation;
using GalraLio.MyGym.View.CameraHelpers;
using GalraLio.MyGym.View.Rooms;
using GalraLio.MyGym.View.UI.OverheadUI;
using UnityEngine;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.Cameras
{
	public class MoveCameraToRoomStep : TutorialStep
	{
		public RoomType RoomType;
		public FsmEvent FinishEvent;
		public FsmFloat Zoom;
		public FsmFloat Rotation;
		
		public bool UseTransform;

		[Inject]
		public IRoomManager RoomManager { get; set; }

		public override void OnEnter()
		{
			base.OnEnter();

			var roomName = RoomType.ToString();
			// If that room is already the active one, the step sends FinishEvent and finishes at
			// once, with no camera move.
			if (Presenter.clubInteractionProvider.activeRoomName == roomName)
			{
				Fsm.Event(FinishEvent);
				Finish();
				return;
			}
			
			IRoomView roomView = Presenter.clubInteractionProvider.GetRoom(roomName);
			// Looks for an IWorldPositionProvider among the children of the room object's parent,
			// and uses its position when one is found. Otherwise the room object's own position is
			// used.
			var providerPosition = roomView.RoomObject.transform.parent
				.GetComponentInChildren<IWorldPositionProvider>()?.GetWorldPosition();
			Vector3 finalPosition = providerPosition ?? roomView.RoomObject.transform.position;
			// UseTransform always overrides the provider result with the room object's transform
			// position.
			if (UseTransform)
			{
				finalPosition = roomView.RoomObject.transform.position;
			}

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
			Debug.Log($"starting {move.GetHashCode()}");
			CameraController.instance.Animate(move);
		}
	}
}
