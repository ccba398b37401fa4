/*
 * Holds a request with a tag and a target active state, and the command that applies it. The
 * command walks every valid, loaded scene and sets that state on each root and on each descendant
 * that FindDeepChildsWithTag returns for the tag.
 */
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalraLio.MyGym.Core.Strange.Commands.Technical
{
    /// <summary>
    /// Injected input. Tag names which objects to change, and ActivationState is the value passed
    /// to SetActive.
    /// </summary>
    public class SetGameObjectActiveStateByTagRequest
    {
        public bool ActivationState { get; set; }
        public string Tag { get; set; }
    }

    public class SetGameObjectActiveStateByTagCommand : Command
    {
        [Inject]
        public SetGameObjectActiveStateByTagRequest Request { get; set; }

        public override void Execute()
        {
            var sceneCount = SceneManager.sceneCount;
            for (var i = 0; i < sceneCount; ++i)
            {
                var scene = SceneManager.GetSceneAt(i);
                // Scenes that are still loading or already unloaded are skipped, since their roots
                // cannot be fetched.
                if (scene.IsValid() && scene.isLoaded)
                {
                    var rootGameObjects = scene.GetRootGameObjects();
                    foreach (var root in rootGameObjects)
                    {
                        // The root is checked on its own, apart from the descendant search below.
                        if (root.transform.CompareTag(Request.Tag))
                            root.SetActive(Request.ActivationState);

                        foreach (var child in root.transform.FindDeepChildsWithTag(Request.Tag))
                        {
                            // A child is set even when an ancestor was just deactivated. Each
                            // object's own active flag changes either way.
                            child.SetActive(Request.ActivationState);
                        }
                    }
                }
            }
        }
    }
}
