using UnityEngine;

namespace GalraLio.MyGym.View.Actors.Setup
{
    /// <summary>
    /// A character setup with its assets resolved: body-part prefabs and textures, clips per
    /// animation category (same order as csd.animationsSetup) and the Animator parameter hashes.
    /// </summary>
    public class RuntimeCharacterSetupData
    {
        public class RuntimeBodyPartData
        {
            /// <summary>
            /// Variation sets (by mood or body type), each holding the prefabs by mesh index.
            /// </summary>
            public GameObject[][] partSets;
            /// <summary>
            /// Clothes textures by clothes index.
            /// </summary>
            public Texture2D[] partTextures;
        }

        public CharacterSetupData csd;
        public RuntimeBodyPartData[] bodyParts;
        public AnimationClip[][] animations;

        public int animationCategoryParameterHash;
        public int animationSelectorParameterHash;
        public int animationForceSwitchParameterHash;
    }
}
