/*
 * Command that centers the camera on a locked static equipment slot in the fitness room that
 * matches the injected shop item's id. If no slot is found, or no actor exists for it, the command
 * returns without moving the camera.
 */
using GalraLio.MyGym.Core;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Logic.Estate.Facade;
using GalraLio.MyGym.Logic.Shop.Items;
using GalraLio.MyGym.Presentation.Base;
using GalraLio.MyGym.Presentation.Providers;
using GalraLio.MyGym.View.Actors;
using GalraLio.MyGym.View.CameraHelpers;
using UnityEngine;

namespace GalraLio.MyGym.Core.Strange.Commands.Technical
{
    public class CenterCameraOnSportEquip : global::strange.extensions.command.impl.Command
    {
        [Inject]
        public IEquipmentManager EquipmentManager { get; set; }

        [Inject]
        public EstateShopItem Data { get; set; }

        public override void Execute()
        {
            // The search is fixed to RoomType.FitnessRoom. A null result means no matching locked
            // equipment, so the command stops.
            var staticEquipmentId = EquipmentManager.FindAvailableLockedStaticEquipment(RoomType.FitnessRoom, Data.Id);

            if (!staticEquipmentId.HasValue)
                return;

            // Converts the static equipment id into the room index that the interaction provider
            // uses to look up actors.
            var index = EquipmentManager.FindStaticEquipmentInRoom(staticEquipmentId.Value);
            var provider = Object.FindObjectOfType<BasePresenter>().equipmentInteractionProvider;
            var eq = provider.GetEquipmentActor(index);
            // A missing actor leaves the camera where it is.
            if (eq != null)
            {
                CameraController.instance.CenterCameraOn(eq.gameObject.transform.position);
            }
        }
    }
}
