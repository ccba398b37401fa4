/*
 * ActionIcon requires an OverheadUIIcon and a Button on the same object and exposes the Button's
 * click event as onClick. SingleActionIcon adds a serializable holder type, and AnimatedActionIcon
 * adds a choice of animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.MyGym.View.UI.OverheadUI.Components
{
    /// <summary>
    /// Overhead icon with a sprite whose onClick is its button's click event.
    /// </summary>
    [RequireComponent(typeof(OverheadUIIcon), typeof(Button))]
    public abstract class ActionIcon : MonoBehaviour
    {
        public Sprite sprite;

        /// <summary>
        /// Looked up on every access; RequireComponent ensures the Button is there.
        /// </summary>
        public Button.ButtonClickedEvent onClick => GetComponent<Button>().onClick;
    }

    public class SingleActionIcon : ActionIcon
    {
        [Serializable]
        public class Holder : OverheadIconHolder<SingleActionIcon>
        {
        }
    }

    public class AnimatedActionIcon : ActionIcon
    {
        public enum AnimationType
        {
            None,
            JumpingTimer
        }

        public AnimationType animationType;
    }
}
