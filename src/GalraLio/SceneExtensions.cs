using System.Collections.Generic;
using UnityEngine;

namespace GalraLio
{
    public static class SceneExtensions
    {
        /// <summary>
        /// The names from the scene root down to the transform, e.g. "Canvas/Window/Button".
        /// </summary>
        public static string GetScenePath(this Transform transform)
        {
            var path = transform.name;
            for (var parent = transform.parent; parent != null; parent = parent.parent)
                path = parent.name + "/" + path;
            return path;
        }

        /// <summary>
        /// Every descendant with the tag, inactive ones included; the transform itself is left out.
        /// </summary>
        public static IEnumerable<GameObject> FindDeepChildsWithTag(this Transform transform, string tag)
        {
            for (var i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                if (child.CompareTag(tag))
                    yield return child.gameObject;
                foreach (var deeper in child.FindDeepChildsWithTag(tag))
                    yield return deeper;
            }
        }
    }
}
