using System;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.MyGym.View.UI.OverheadUI
{
    /// <summary>
    /// Overhead icon with a sprite; a click on its button runs onClick.
    /// </summary>
    [RequireComponent(typeof(OverheadUIIcon), typeof(Button))]
    public class GenericOverheadIcon : MonoBehaviour
    {
        [Serializable]
        public class Holder : OverheadIconHolder<GenericOverheadIcon>
        {
        }

        public Sprite sprite;
        public Action onClick;

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => onClick?.Invoke());
        }
    }
}
