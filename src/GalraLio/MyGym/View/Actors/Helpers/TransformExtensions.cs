using UnityEngine;

namespace GalraLio.MyGym.View.Actors.Helpers
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Puts the transform's object and all its descendants, inactive ones included, on the
        /// layer.
        /// </summary>
        public static void SetLayerRecursive(this Transform transform, int layer)
        {
            foreach (var t in transform.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.layer = layer;
            }
        }
    }
}
