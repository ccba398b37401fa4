/*
 * Holds a base command that moves to a named room and keeps the command chain waiting until that
 * room is active, plus a subclass that targets the sport club. The room request and the wait run
 * in a coroutine started through the injected coroutine provider. Release is called once
 * activeRoomName equals the requested name.
 */
using strange.extensions.command.impl;
using System.Collections;
using GalraLio.MyGym.Data.Room;
using GalraLio.MyGym.Presentation.Base;
using GalraLio.MyGym.Presentation.Providers;
using UnityEngine;

namespace GalraLio.MyGym.Core.Strange.Commands.Technical {
    /// <summary>
    /// Обертка вокруг BasePresenter.TransitionToRoomRequest
    /// </summary>
    public abstract class TransferToRoomCommand : Command {
        /// <summary>
        /// Subclasses provide the room name, which must match the value activeRoomName reports, or
        /// the wait never ends.
        /// </summary>
        protected abstract string RoomName { get; }

        [Inject]
        public ICoroutineProvider Coroutiner { get; set; }

        IClubInteractionProvider clubInteractionProvider;

        public override void Execute() {
            // Retain must come before the coroutine starts, because the coroutine may call Release
            // on its first step.
            Retain();
            Coroutiner.StartCoroutine(ExecuteActionInRoom(RoomName));
        }

        private IEnumerator ExecuteActionInRoom(string room) {
            clubInteractionProvider = Object.FindObjectOfType<BasePresenter>().clubInteractionProvider;
            clubInteractionProvider.TransitionToRoomRequest(room);
            // If the request made the room active at once, Release runs in the same frame.
            // Otherwise WaitUntil checks once per frame.
            if (clubInteractionProvider.activeRoomName != room) {
                yield return new WaitUntil(() => clubInteractionProvider.activeRoomName == room);
            }
            Release();
        }
    }

    public class TransferToClubCommand : TransferToRoomCommand {
        protected override string RoomName {
            get {
                // The enum name of SportClub is used as the room name.
                return RoomType.SportClub.ToString();
            }
        }
    }
}
