/*
 * Builds a character's head, torso and legs as child objects with skinned mesh renderers and
 * drives its Animator through integer category and selector parameters. The first call to
 * Customize creates one child per variation set for each part. The child copies the prefab's mesh
 * and gets a base material picked by race, plus a cloth texture set through one shared property
 * block. Later calls only refresh the active child's material and switch visibility. The animation
 * methods look up a category by name in the setup's animationsSetup and either write the
 * parameters or swap a clip in an override controller. They read RuntimeCharacterSetupData, so
 * Customize must have run first.
 */
using System.Linq;
using JetBrains.Annotations;
using GalraLio.MyGym.Data.Person;
using GalraLio.MyGym.View.Actors.Setup;
using UnityEngine;




namespace GalraLio.MyGym.View.Actors.Helpers
{
public class CharacterBodyController : MonoBehaviour
{
    /// <summary>
    /// These names are compared, case-sensitively, against the name of each animationsSetup entry
    /// in GetAnimationSetupData.
    /// </summary>
    public const string AnimCategorySocial = "Social";
    public const string AnimCategoryIdleComplete = "IdleComplete";
    public const string AnimCategoryIdlePassive = "IdlePassive";
    public const string AnimCategoryEquipment = "Equipment";
    public const string AnimCategoryWalking = "Walking";

    #region properties
    /// <summary>
    /// Assigned only by Customize; the animation queries dereference it, so they need Customize to
    /// have run.
    /// </summary>
    public RuntimeCharacterSetupData RuntimeCharacterSetupData { get; private set; }
    #endregion
    #region fields
    private Animator animator;
    private PersonAppearance appearance;
    /// <summary>
    /// Outer index 0 is head, 1 torso, 2 legs, and each inner array has one slot per variation set.
    /// A slot is null where the prefab was missing, and a whole group is null when its setup failed
    /// or had no sets.
    /// </summary>
    private GameObject[][] bodyParts;
    /// <summary>
    /// One block serves every renderer, so each user clears it and refills it right before passing
    /// it to a renderer.
    /// </summary>
    private MaterialPropertyBlock commonMaterialPropertyBlock;
    #endregion
    #region methods public: unity
    // Unity
    void Awake()
    {
        // Customize and the variation setup use this block, so they rely on Awake having run.
        commonMaterialPropertyBlock = new MaterialPropertyBlock();
        // May be null; the animation methods then return early or return false or -1.
        animator = GetComponent<Animator>();
    }

    #endregion
    #region public
    /// <summary>
    /// On the first call, builds every variation and shows the one whose index equals visibleMood
    /// for the head or bodyType for torso and legs. Every later call keeps the existing objects and
    /// only refreshes materials and visibility, so meshIdx is read only when the objects are first
    /// built.
    /// </summary>
    public void Customize(RuntimeCharacterSetupData rcsd, PersonAppearance persAppearance)
    {
        RuntimeCharacterSetupData = rcsd;
        appearance = persAppearance;

        // Sizes the outer array to the number of part types, but only indices 0 to 2 are filled.
        int numBodyParts = System.Enum.GetValues(typeof(PersonAppearance.BodyPart.PartType)).Length;

        // A non-null array means the variations already exist, so this branch takes the update
        // path.
        if (bodyParts != null)
        {
            // Update body parts
            {
                // Guards against a group stored as null when its setup failed.
                int numHeads = bodyParts[0]?.Length ?? 0;

                for (int i = 0; i < numHeads; i++)
                {
                    GameObject variation = bodyParts[0][i];
                    if (variation != null)
                    {
                        // For example, with visibleMood 2 only head variation 2 gets its material
                        // refreshed and is shown, and all others are hidden. A mood outside the
                        // array hides every head.
                        if (i == persAppearance.visibleMood)
                        {
                            // Update material properties for active body part
                            UpdateBodyPartVariation(variation, PersonAppearance.BodyPart.PartType.Head);
                        }

                        variation.SetActive(i == persAppearance.visibleMood);
                    }
                }
            }
            {
                // Update torso
                int numTorsos = bodyParts[1]?.Length ?? 0;

                for (int i = 0; i < numTorsos; i++)
                {
                    GameObject variation = bodyParts[1][i];
                    if (variation != null)
                    {
                        // Torso and legs are both keyed by bodyType, so they always switch
                        // together.
                        if (i == persAppearance.bodyType)
                        {
                            // Update material properties for active body part
                            UpdateBodyPartVariation(variation, PersonAppearance.BodyPart.PartType.Torso);
                        }

                        variation.SetActive(i == persAppearance.bodyType);
                    }
                }
            }
            {
                // Update legs
                int numLegs = bodyParts[2]?.Length ?? 0;

                for (int i = 0; i < numLegs; i++)
                {
                    GameObject variation = bodyParts[2][i];
                    if (variation != null)
                    {
                        if (i == persAppearance.bodyType)
                        {
                            // Update material properties for active body part
                            UpdateBodyPartVariation(variation, PersonAppearance.BodyPart.PartType.Legs);
                        }

                        variation.SetActive(i == persAppearance.bodyType);
                    }
                }
            }
        }
        else
        {
            // The outer array is assigned before the parts are built. If a part throws, bodyParts
            // stays non-null, and the next call takes the update path.
            bodyParts = new GameObject[numBodyParts][];
            // Setup head
            bodyParts[0] = SetupCharacterBodyPartVariationsList(
                PersonAppearance.BodyPart.PartType.Head, commonMaterialPropertyBlock, persAppearance.visibleMood);


            // Setup torso
            bodyParts[1] = SetupCharacterBodyPartVariationsList(PersonAppearance.BodyPart.PartType.Torso,
                commonMaterialPropertyBlock, persAppearance.bodyType);

            // Setup legs
            bodyParts[2] = SetupCharacterBodyPartVariationsList(PersonAppearance.BodyPart.PartType.Legs,
                commonMaterialPropertyBlock, persAppearance.bodyType);
        }

        if (animator != null)
        {
            // Rebinds so the Animator works with the newly created or re-activated children.
            animator.Rebind();
        }
    }


    /// <summary>
    /// Scans the categories in order and returns the first whose name matches, along with its
    /// position. That position is later used to index RuntimeCharacterSetupData.animations. An
    /// unknown name gives (null, -1).
    /// </summary>
    private (CharacterSetupData.AnimationsSetupData data, int runtimeCategoryIdx) GetAnimationSetupData(string category)
    {
        CharacterSetupData.AnimationsSetupData[] categoriesSetup = RuntimeCharacterSetupData.csd.animationsSetup;

        for (int i = 0; i < categoriesSetup.Length; i++)
        {
            if (categoriesSetup[i].name.Equals(category))
            {
                return (categoriesSetup[i], i);
            }
        }

        return (null, -1);
    }

    /// <summary>
    /// Selects an animation by category name and index. An unknown category or a missing Animator
    /// does nothing.
    /// </summary>
    public void SetAnimation(string categoryName, int animationIdx, float speed)
    {
        if (animator == null)
        {
            return;
        }

        (CharacterSetupData.AnimationsSetupData categorySetup, int runtimeCategoryIdx) setupData =
            GetAnimationSetupData(categoryName);

        if (setupData.categorySetup is null)
        {
            return;
        }

        // Speed is applied before the "already active" check, so repeating the current animation
        // still changes its speed.
        animator.speed = speed;

        int currentCategory = animator.GetInteger(RuntimeCharacterSetupData.animationCategoryParameterHash);
        int currentAnimationIdx = animator.GetInteger(RuntimeCharacterSetupData.animationSelectorParameterHash);

        // Compares the category's parameter value, not its array position. If both values already
        // match, neither parameters nor override clips are touched.
        if (currentCategory == setupData.categorySetup.categoryParameterValue &&
            currentAnimationIdx == animationIdx)
        {
            // Animation is already active. Do nothing
            return;
        }

        switch (setupData.categorySetup.mode)
        {
            // Only the speed set above takes effect for this mode.
            case CharacterSetupData.AnimationsSetupData.Mode.IgnoreCategory:
                // nothing to do here
                break;
            
            case CharacterSetupData.AnimationsSetupData.Mode.OverrideAnimationClip:

                // With an empty override clip name, this mode writes no parameters at all.
                if (setupData.categorySetup.overrideClipName.Length > 0)
                {
                    // Override animation            
                    AnimatorOverrideController overrideController =
                        animator.runtimeAnimatorController as AnimatorOverrideController;

                    // If the controller is not an override controller, no clip is swapped, but the
                    // parameters below are still written.
                    if (overrideController != null)
                    {
                        // Assign animation clip

                        AnimationClip clip = SelectAnimationClip(setupData.runtimeCategoryIdx, animationIdx);
                        // A null clip, as for a negative or out-of-range index, leaves the current
                        // override clip in place while the selector still moves to animationIdx.
                        if (clip != null)
                        {
                            overrideController[setupData.categorySetup.overrideClipName] = clip;
                            animator.Rebind();
                        }
                    }

                    // Within the same category only the selector changes, so the trigger forces a
                    // transition. For example, going from category 2 index 0 to category 2 index 3
                    // sets it. A category change resets it so a stale trigger cannot fire later.
                    if (currentCategory == setupData.categorySetup.categoryParameterValue)
                    {
                        // Force switching from the current animation to the new override animation of the same category
                        animator.SetTrigger(RuntimeCharacterSetupData.animationForceSwitchParameterHash);
                    }
                    else
                    {
                        animator.ResetTrigger(RuntimeCharacterSetupData.animationForceSwitchParameterHash);
                    }
                    
                    animator.SetInteger(RuntimeCharacterSetupData.animationCategoryParameterHash,
                        setupData.categorySetup.categoryParameterValue);
                    animator.SetInteger(RuntimeCharacterSetupData.animationSelectorParameterHash, animationIdx);
                }

                break;

            // Writes both parameters directly and uses no trigger, unlike the override path.
            case CharacterSetupData.AnimationsSetupData.Mode.SetSelectorParameterIndex:
                animator.SetInteger(RuntimeCharacterSetupData.animationCategoryParameterHash,
                    setupData.categorySetup.categoryParameterValue);
                animator.SetInteger(RuntimeCharacterSetupData.animationSelectorParameterHash, animationIdx);
                break;
        }
    }

    /// <summary>
    /// True when the Animator's category parameter equals the named category's value, whatever the
    /// selector holds.
    /// </summary>
    public bool IsAnimation(string categoryName)
    {
        if (animator != null)
        {
            (CharacterSetupData.AnimationsSetupData categorySetup, _) = GetAnimationSetupData(categoryName);

            if (categorySetup is null)
            {
                return false;
            }

            return animator.GetInteger(RuntimeCharacterSetupData.animationCategoryParameterHash) ==
                   categorySetup.categoryParameterValue;
        }
        return false;
    }

    /// <summary>
    /// Also requires the selector parameter to equal animationIdx.
    /// </summary>
    public bool IsAnimation(string categoryName, int animationIdx)
    {
        if (animator != null)
        {
            (CharacterSetupData.AnimationsSetupData categorySetup, _) = GetAnimationSetupData(categoryName);

            if (categorySetup is null)
            {
                return false;
            }

            return animator.GetInteger(RuntimeCharacterSetupData.animationCategoryParameterHash) ==
                   categorySetup.categoryParameterValue &&
                   animator.GetInteger(RuntimeCharacterSetupData.animationSelectorParameterHash) ==
                   animationIdx;
        }
        return false;
    }

    /// <summary>
    /// Here categoryIdx is a position in animationsSetup, not a parameter value. It is
    /// bounds-checked, and an index out of range gives false.
    /// </summary>
    public bool IsAnimation(int categoryIdx, int animationIdx)
    {
        // Read before the Animator check, so RuntimeCharacterSetupData must be set even when there
        // is no Animator.
        CharacterSetupData csd = RuntimeCharacterSetupData.csd;

        if (animator != null)
        {
            if (categoryIdx >= 0 &&
                categoryIdx < csd.animationsSetup.Length)
            {
                var category = csd.animationsSetup[categoryIdx];

                return animator.GetInteger(RuntimeCharacterSetupData.animationCategoryParameterHash) ==
                       category.categoryParameterValue &&
                       animator.GetInteger(RuntimeCharacterSetupData.animationSelectorParameterHash) ==
                       animationIdx;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the raw category parameter value, not an animationsSetup position, or -1 without an
    /// Animator.
    /// </summary>
    public int GetAnimation()
    {
        if (animator != null)
        {
            return animator.GetInteger(RuntimeCharacterSetupData.animationCategoryParameterHash);
        }

        return -1;
    }

    /// <summary>
    /// Both outputs are -1 without an Animator.
    /// </summary>
    public int GetAnimation(out int animationIdx)
    {
        if (animator != null)
        {
            animationIdx = animator.GetInteger(RuntimeCharacterSetupData.animationSelectorParameterHash);
            return animator.GetInteger(RuntimeCharacterSetupData.animationCategoryParameterHash);
        }

        animationIdx = -1;
        return -1;
    }

    /// <summary>
    /// Returns true as soon as the name of any configured category appears among the arguments. It
    /// reads only the setup data and never the Animator. An empty argument list gives false.
    /// </summary>
    public bool IsOneOfAnimationCategories(params string[] categories)
    {
        var csd = RuntimeCharacterSetupData.csd;
        for (int i = 0; i < csd.animationsSetup.Length; i++)
        {
            var asd = csd.animationsSetup[i];
            if (categories.Contains(asd.name))
            {
                return true;
            }
        }

        return false;
    }

    #endregion
    #region private

    /// <summary>
    /// Repeats the material selection from the variation setup for an existing child. If the part
    /// has no textures or base materials, the renderer is left unchanged.
    /// </summary>
    private void UpdateBodyPartVariation(GameObject variation, PersonAppearance.BodyPart.PartType bodyPartType)
    {
        RuntimeCharacterSetupData.RuntimeBodyPartData bodyPartSetup = RuntimeCharacterSetupData.bodyParts[(int)bodyPartType];
        CharacterSetupData.BodyPart       bodyPart      = RuntimeCharacterSetupData.csd.bodyParts[(int)bodyPartType];
        var bodyPartAppearance = appearance.bodyParts[(int)bodyPartType];

        Material usedMaterial = null;
        if (bodyPartSetup.partTextures != null && bodyPartSetup.partTextures.Length > 0 &&
            bodyPart.baseMaterials != null && bodyPart.baseMaterials.Length > 0)
        {
            // Cleared only inside this branch, so values from the previous part cannot leak into
            // this one.
            commonMaterialPropertyBlock.Clear();

            // Setup material
            usedMaterial = bodyPart.baseMaterials[appearance.race];

            // Setup material property block
            if (bodyPartSetup.partTextures != null && bodyPartAppearance.clothesIdx < bodyPartSetup.partTextures.Length)
            {
                Texture2D clothesTexture = bodyPartSetup.partTextures[bodyPartAppearance.clothesIdx];
                if (clothesTexture != null)
                {
                    commonMaterialPropertyBlock.SetTexture(bodyPart.clothMaterialParameterName, clothesTexture);
                }
            }
        }

        if (usedMaterial != null)
        {
            // Children made by SetupCharacterBodyPart always carry a SkinnedMeshRenderer.
            var smr = variation.GetComponent<SkinnedMeshRenderer>();
            if (smr != null)
            {
                smr.sharedMaterial = usedMaterial;
                smr.SetPropertyBlock(commonMaterialPropertyBlock);
            }
        }
    }


    /// <summary>
    /// Builds one child per variation set from that set's prefab at meshIdx. Only the child at
    /// activeVariationIdx starts active. Null prefabs leave null slots, and a part with no sets
    /// returns null.
    /// </summary>
    private GameObject[] SetupCharacterBodyPartVariationsList(PersonAppearance.BodyPart.PartType partType,
        MaterialPropertyBlock commonMaterialPropertyBlock, int activeVariationIdx)
    {
        RuntimeCharacterSetupData.RuntimeBodyPartData bodyPartSetup = RuntimeCharacterSetupData.bodyParts[(int)partType];
        CharacterSetupData.BodyPart       bodyPart      = RuntimeCharacterSetupData.csd.bodyParts[(int)partType];
        var bodyPartAppearance = appearance.bodyParts[(int)partType];
        
        // The count of variation sets, not of meshes. Each set is indexed by the same meshIdx
        // below.
        var numVariations = bodyPartSetup.partSets.Length;
        if (numVariations > 0)
        {
            var bodyPartVariations = new GameObject[numVariations];

            for (int i = 0; i < numVariations; i++)
            {
                // Checked for each variation set because sets may have different lengths. One bad
                // set aborts the whole group: the variations already made are destroyed, and the
                // caller stores null for it.
                if (bodyPartAppearance.meshIdx < 0 || bodyPartAppearance.meshIdx >= bodyPartSetup.partSets[i].Length)
                {
                    Debug.LogError($"Mesh idx {bodyPartAppearance.meshIdx} is out of range (size: {bodyPartSetup.partSets[i].Length}).");
                    foreach (var made in bodyPartVariations.Where(variation => variation != null))
                        Destroy(made);
                    return null;
                }
                
                var bodyPartPrefab = bodyPartSetup.partSets[i][bodyPartAppearance.meshIdx];
                if (bodyPartPrefab != null)
                {
                    // Stays null when there are no textures or base materials, so
                    // SetupCharacterBodyPart falls back to the prefab's own material.
                    Material usedMaterial = null;
                    // The shared block is cleared for every part, also one without textures.
                    commonMaterialPropertyBlock.Clear();
                    if (bodyPartSetup.partTextures != null && bodyPartSetup.partTextures.Length > 0 &&
                        bodyPart.baseMaterials != null && bodyPart.baseMaterials.Length > 0)
                    {

                        // Setup material
                        usedMaterial = bodyPart.baseMaterials[appearance.race];

                        // Setup material property block
                        if (bodyPartSetup.partTextures != null &&
                            bodyPartAppearance.clothesIdx < bodyPartSetup.partTextures.Length)
                        {
                            Texture2D clothesTexture = bodyPartSetup.partTextures[bodyPartAppearance.clothesIdx];
                            if (clothesTexture != null)
                            {
                                commonMaterialPropertyBlock.SetTexture(bodyPart.clothMaterialParameterName, clothesTexture);
                            }
                        }
                    }

                    // The same shared block is passed to every child and refilled before each one.
                    GameObject bodyPartVariation = SetupCharacterBodyPart(bodyPartPrefab, usedMaterial,
                        commonMaterialPropertyBlock,
                        i == activeVariationIdx);
                    bodyPartVariations[i] = bodyPartVariation;
                }
            }
            return bodyPartVariations;
        }

        return null;
    }
    
    /// <summary>
    /// Copies the prefab renderer's mesh, material and bounds into a new empty object instead of
    /// instantiating the prefab.
    /// </summary>
    private GameObject SetupCharacterBodyPart([NotNull] GameObject partPrefab, Material material, MaterialPropertyBlock customMaterialPropertyBlock, bool active)
    {
        if (partPrefab == null)
        {
            // The list setup skips null prefabs, so this is reached only by other callers.
            throw new System.ArgumentException($"{nameof(partPrefab)} cannot be null.");
        }

        SkinnedMeshRenderer smr = partPrefab.GetComponent<SkinnedMeshRenderer>();
        if (smr == null)
        {
            // The exception propagates out of Customize, leaving the children built so far in
            // place.
            throw new System.ArgumentException($"{nameof(partPrefab)} doesn't have SkinnedMesh.");
        }

        GameObject variation = new GameObject();

        variation.name = partPrefab.name;
        variation.transform.localPosition = Vector3.zero;

        Mesh originalMesh = smr.sharedMesh;

        SkinnedMeshRenderer newSmr = variation.AddComponent<SkinnedMeshRenderer>();

        // With offscreen updates off, culling relies on the localBounds copied from the prefab.
        newSmr.updateWhenOffscreen = false;
        newSmr.sharedMesh = originalMesh;
        newSmr.sharedMaterial = material != null ? material : smr.sharedMaterial;
        newSmr.localBounds = smr.localBounds;

        if (customMaterialPropertyBlock != null)
        {
            newSmr.SetPropertyBlock(customMaterialPropertyBlock);
        }

        // Passing false keeps the zero local position set above, so the child sits at this
        // object's origin.
        variation.transform.SetParent(gameObject.transform, false);
        variation.SetActive(active);

        return variation;
    }

    /// <summary>
    /// Returns null for a category position past the end, a null category array, an index outside
    /// the clips, or a null clip. For example, with 3 clips in a category, index 3 gives null.
    /// </summary>
    private AnimationClip SelectAnimationClip(int runtimeCategoryIdx, int animationIdx)
    {
        if (runtimeCategoryIdx < RuntimeCharacterSetupData.animations.Length)
        {
            var selectedAnimationClipCategory = RuntimeCharacterSetupData.animations[runtimeCategoryIdx];
            if (selectedAnimationClipCategory != null)
            {
                if (animationIdx >= 0 && animationIdx < selectedAnimationClipCategory.Length &&
                    selectedAnimationClipCategory[animationIdx] != null)
                {
                    return selectedAnimationClipCategory[animationIdx];
                }
            }
        }

        return null;
    }

    #endregion
}
}
