using System;
using UnityEngine;

namespace GalraLio.MyGym.View.Actors.Setup
{
    /// <summary>
    /// Authored setup of a character type: its animation categories and, per body part, the
    /// materials by race and the material parameter that takes the clothes texture.
    /// </summary>
    public class CharacterSetupData : ScriptableObject
    {
        [Serializable]
        public class AnimationsSetupData
        {
            public enum Mode
            {
                IgnoreCategory,
                OverrideAnimationClip,
                SetSelectorParameterIndex
            }

            public string name;
            public int categoryParameterValue;
            public Mode mode;
            /// <summary>
            /// Placeholder clip in the override controller replaced by the selected clip.
            /// </summary>
            public string overrideClipName = string.Empty;
        }

        [Serializable]
        public class BodyPart
        {
            /// <summary>
            /// Indexed by race.
            /// </summary>
            public Material[] baseMaterials;
            public string clothMaterialParameterName;
        }

        public AnimationsSetupData[] animationsSetup;
        /// <summary>
        /// One entry per PersonAppearance.BodyPart.PartType.
        /// </summary>
        public BodyPart[] bodyParts;
    }
}
