/*
 * Tutorial step that finds the overhead UI root named _OverheadUIHUD and stores it in Result, then
 * deactivates it.
 */
using HutongGames.PlayMaker;
using JetBrains.Annotations;
using GalraLio.MyGym.Presentation;
using UnityEngine;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.UI
{
    public class HideOverheadIconsStep : TutorialStep
    {
        public FsmGameObject Result;

        public override void OnEnter()
        {
            base.OnEnter();
            GameObject parent = GameObject.Find("_OverheadUIHUD");
            // Storing the reference before deactivating matters because GameObject.Find cannot
            // locate an inactive object later.
            Result.Value = parent;
            parent.SetActive(false);
            Finish();
        }
    }
}
