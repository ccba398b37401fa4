/*
 * Holds an inspector-edited asset listing drink prefabs, each entry pairing a storable id string
 * with the GameObject prefab for it.
 */
using GalraLio.InspectorHelpers;
using UnityEngine;

namespace GalraLio.MyGym.Presentation
{
    [CreateAssetMenu(menuName = "Kingdom/Lists/List of: JuiceDrinkPrefab")]
    public class JuiceBarDrinkPrefabs : ScriptableObject
    {
        [ReorderableList]
        public JuiceDrinkPrefab[] array;

        [System.Serializable]
        public struct JuiceDrinkPrefab
        {
            public string storable_id;
            public GameObject prefab;
        }
    }
}
