/*
 * Shows a character model as a portrait. It starts on the "Hidden" layer under its original
 * parent. Show moves it under a given parent with that parent's layer and activates it, and Hide
 * deactivates it and puts it back. Each time it is enabled, a coroutine waits one second and then
 * asks the body controller for a random passive idle.
 */
using System.Collections;
using GalraLio.MyGym.Data.Person;
using UnityEngine;

namespace GalraLio.MyGym.View.Actors.Helpers
{
public class CharacterPortrait : MonoBehaviour
{
    private Transform originalParent;
    
    private Animator animator;
    
    private CharacterBodyController bodyController_;

    /// <summary>
    /// Fetches the controller on first use and adds one if the object has none, so the getter does
    /// not return null.
    /// </summary>
    public CharacterBodyController bodyController
    {
        get
        {
            if (bodyController_ == null)
            {
                bodyController_ = GetComponent<CharacterBodyController>();
                if (bodyController_ == null)
                {
                    bodyController_ = gameObject.AddComponent<CharacterBodyController>();
                }
            }

            return bodyController_;
        }
    }

    void Awake()
    {
        animator = GetComponent<Animator>();
        if (animator != null)
        {
            // Keeps animating even when no renderer is visible.
            animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

        }

        // Remembered so Hide can return the object to where it started.
        originalParent = transform.parent;
        transform.SetLayerRecursive(LayerMask.NameToLayer("Hidden"));
    }

    void OnEnable()
    {
        StartCoroutine(RandomizeAnimations());
    }

    public void Show(Transform newParent)
    {
        // The layer is copied from the new parent so the portrait renders with it.
        transform.SetLayerRecursive(newParent.gameObject.layer);
        transform.SetParent(newParent, false);
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }

        transform.SetParent(originalParent, false);

    }

    public Bounds GetHeadBounds()
    {
        return new Bounds();
    }
    
    private IEnumerator RandomizeAnimations()
    {
        yield return new WaitForSeconds(1);

        // Checked again because the object may have been disabled during the wait.
        if (enabled && gameObject.activeInHierarchy)
        {
            CharacterBodyController bc = bodyController;

            // Setup data is null until Customize has run, in which case no animation is requested.
            if (bc != null && bc.RuntimeCharacterSetupData != null)
            {
                // The speed is varied slightly so several portraits don't animate in sync.
                bc.SetAnimation(CharacterBodyController.AnimCategoryIdlePassive, (int)AnimationIdlePassive.Random, Random.Range(0.98f, 1.05f));
            }
        }
    }
}
}
