/*
 * Tutorial step that resumes the cut scene whose Id matches SceneId, and finishes when that scene
 * reports it has stopped.
 */
using HutongGames.PlayMaker;
using System.Linq;
using GalraLio.MyGym.Logic.Tutorial.CutScenes;
using UnityEngine;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions
{
    public class ContinueCutSceneStep : TutorialStep
    {
        public FsmString SceneId;
        private CutScene cutScene;

        public override void OnEnter()
        {
            base.OnEnter();
            // First throws if no CutScene in the scene has a matching Id.
            cutScene = UnityEngine.Object.FindObjectsOfType<CutScene>().First(scene => scene.Id == SceneId.Value);
            cutScene.ContinueScene();
            cutScene.CutSceneStopped += OnCutSceneStopped;
        }

        private void OnCutSceneStopped()
        {
            // Unsubscribes before finishing, so a later stop of the same scene cannot finish this
            // step again.
            cutScene.CutSceneStopped -= OnCutSceneStopped;
            Finish();
        }
    }
}
