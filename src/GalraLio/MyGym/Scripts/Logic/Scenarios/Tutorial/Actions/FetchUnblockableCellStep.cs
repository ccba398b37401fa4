/*
 * Tutorial step that polls on every update for an UnblockableCell in the scene. Once one exists,
 * it stores that cell's GameObject in Result and finishes.
 */
using HutongGames.PlayMaker;
using GalraLio.MyGym.View.Rooms.BlockGridRoom;
using UnityEngine;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions
{
    public class FetchUnblockableCellStep : TutorialStep
    {
        public FsmGameObject Result;

        public override void OnUpdate()
        {
            base.OnUpdate();

            GameObject unblockableCell = GetCell();
            // While no cell exists, the step keeps running and retries on the next update.
            if (unblockableCell != null)
            {
                Result.Value = unblockableCell;
                Finish();
            }
        }

        private GameObject GetCell()
        {
            UnblockableCell unblockableCell = UnityEngine.Object.FindObjectOfType<UnblockableCell>();

            return unblockableCell?.gameObject;
        }
    }
}
