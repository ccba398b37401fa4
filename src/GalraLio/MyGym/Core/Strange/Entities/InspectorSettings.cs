/*
 * Holds a base that loads a ScriptableObject settings asset from Resources after injection. The
 * path is "Settings/" plus the type's name, so for T named Foo it is Settings/Foo. On success it
 * calls the OnLoaded hook. When the asset is missing it logs an error and leaves Data null.
 */
using UnityEngine;

namespace GalraLio.MyGym.Core.Strange.Entities
{
    public class InspectorSettings<T> where T : ScriptableObject
    {
        public virtual T Data { get; private set; }

        [PostConstruct]
        public void Prepare()
        {
            var resource = $"Settings/{typeof(T).Name}";
            Data = Resources.Load<T>(resource);
            if (Data == null) Debug.LogError($"Error while loading settings from path {resource}");
            else OnLoaded();
        }

        /// <summary>
        /// Called only after Data has loaded successfully.
        /// </summary>
        protected virtual void OnLoaded()
        {
        }
    }
}
