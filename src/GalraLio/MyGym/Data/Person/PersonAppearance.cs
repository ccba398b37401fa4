using System;

namespace GalraLio.MyGym.Data.Person
{
    /// <summary>
    /// How one person looks: a mesh and clothes index per body part, plus the indexes that pick
    /// the head variation (mood), the torso/legs variation (body type) and the skin material (race).
    /// </summary>
    [Serializable]
    public class PersonAppearance
    {
        [Serializable]
        public class BodyPart
        {
            /// <summary>
            /// Also the index of the part in every body-part array.
            /// </summary>
            public enum PartType
            {
                Head,
                Torso,
                Legs
            }

            public int meshIdx;
            public int clothesIdx;
        }

        /// <summary>
        /// One entry per PartType, in PartType order.
        /// </summary>
        public BodyPart[] bodyParts;
        public int visibleMood;
        public int bodyType;
        public int race;
    }
}
