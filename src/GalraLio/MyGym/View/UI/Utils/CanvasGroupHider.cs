/*
 * Fades the CanvasGroup's alpha to 0 or 1 over duration seconds whenever IsHidden changes,
 * optionally deactivating the GameObject after a fade-out and reactivating it before a fade-in.
 * The set value is flipped when inverted is on, and setting the current state again starts
 * nothing.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.MyGym.View.UI.Utils {
    [RequireComponent (typeof (CanvasGroup))]
    public class CanvasGroupHider : MonoBehaviour {

        [SerializeField]
        [EditorAssigned]
        private bool inverted;

        [EditorAssigned]
        [SerializeField]
        private bool deactivate;

        [SerializeField]
        [EditorAssigned]
        private float duration = 0.2f;

        private bool isHidden;

        private Tweener tween;

        public bool IsHidden {
            get => isHidden;
            set {
                var hiddenFlag = inverted ? !value : value;
                if (isHidden == hiddenFlag) {
                    return;
                }

                // Stopping an unfinished tween keeps two tweens off the alpha and drops a pending
                // deactivation from an earlier hide.
                if (tween != null && !tween.IsComplete ()) {
                    tween.Kill ();
                }

                var cg = GetComponent<CanvasGroup> ();

                tween = DOTween.To (() => cg.alpha, val => cg.alpha = val, hiddenFlag ? 0 : 1, duration);

                if (deactivate) {
                    if (hiddenFlag) {
                        tween.OnComplete (() => gameObject.SetActive (false));
                    }
                    else {
                        // Activated at once so the fade-in is visible.
                        gameObject.SetActive (true);
                    }
                }

                isHidden = hiddenFlag;
            }
        }

        [UsedImplicitly]
        public void Awake () {
            isHidden = !inverted;
        }
    }
}
