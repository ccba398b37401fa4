/*
 * ISplash shows or hides a screen and reports when done. SplashView fades its alpha from the
 * current value to the target in a coroutine, then sets the exact value, logs and calls back. Hide
 * deactivates the object before calling back.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GalraLio.MyGym.View.UI
{
    public interface ISplash
    {
        void Show(Action onShown);
        void Hide(Action onHidden);
    }

    /// <summary>
    /// Start-up splash screen: fades its canvas group in or out over fadeTime, then reports.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class SplashView : MonoBehaviour, ISplash
    {
        public float fadeTime = 0.3f;

        public void Show(Action onShown)
        {
            // Activated first, because Unity cannot start a coroutine on an inactive object.
            gameObject.SetActive(true);
            StartCoroutine(Fade(1, onShown));
        }

        public void Hide(Action onHidden)
        {
            StartCoroutine(Fade(0, () =>
            {
                gameObject.SetActive(false);
                onHidden?.Invoke();
            }));
        }

        private IEnumerator Fade(float to, Action done)
        {
            var group = GetComponent<CanvasGroup>();
            var from = group.alpha;
            // A fadeTime of 0 or less skips the loop and jumps straight to the target. With 0.3,
            // at t = 0.15, alpha is halfway from start to target.
            for (float t = 0; t < fadeTime; t += Time.deltaTime)
            {
                // Starting from the current alpha lets a fade pick up from wherever the splash is.
                group.alpha = Mathf.Lerp(from, to, t / fadeTime);
                yield return null;
            }
            group.alpha = to;
            Debug.LogFormat("Splash {0}.", to > 0 ? "shown" : "hidden");
            done?.Invoke();
        }
    }
}
