using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GalraLio.MyGym.View.UI.OverheadUI
{
    /// <summary>
    /// An overhead icon created from a prefab under the "_OverheadUIHUD" object, so hiding that
    /// object hides every overhead icon.
    /// </summary>
    public class OverheadIconInstanceHolder<T> where T : Component
    {
        public const string OverheadRootName = "_OverheadUIHUD";

        public T instance { get; private set; }
        public OverheadUIIcon icon { get; private set; }

        protected OverheadIconInstanceHolder()
        {
        }

        public OverheadIconInstanceHolder(T prefab)
        {
            Create(prefab);
        }

        protected void Create(T prefab)
        {
            var root = GameObject.Find(OverheadRootName);
            instance = Object.Instantiate(prefab, root != null ? root.transform : null);
            icon = instance.GetComponent<OverheadUIIcon>();
        }

        public void Cleanup()
        {
            if (instance != null)
                Object.Destroy(instance.gameObject);
            instance = null;
            icon = null;
        }
    }

    /// <summary>
    /// Inspector-assigned icon prefab; the icon is created by Instantiate.
    /// </summary>
    [Serializable]
    public class OverheadIconHolder<T> : OverheadIconInstanceHolder<T> where T : Component
    {
        public T prefab;

        public void Instantiate(MonoBehaviour owner, bool frontIcon = false)
        {
            Create(prefab);
            instance.name = $"{prefab.name} [{owner.name}]";
            icon.FrontIcon = frontIcon;
        }
    }
}
