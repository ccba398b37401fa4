using UnityEngine;

namespace GalraLio.MyGym.View.UI.OverheadUI
{
    /// <summary>
    /// Gives the world point an overhead icon is attached to.
    /// </summary>
    public interface IWorldPositionProvider
    {
        Vector3 GetWorldPosition();
    }

    /// <summary>
    /// A world point captured at construction.
    /// </summary>
    public class FixedWorldPositionProvider : IWorldPositionProvider
    {
        private readonly Vector3 position;

        /// <summary>
        /// Set when the point belongs to a static object of the map (a building, a zone anchor).
        /// </summary>
        public bool IsStatic { get; }

        public FixedWorldPositionProvider(Vector3 position, bool isStatic = false)
        {
            this.position = position;
            IsStatic = isStatic;
        }

        public Vector3 GetWorldPosition()
        {
            return position;
        }
    }

    /// <summary>
    /// UI element that floats over a world point; the point comes from worldPositionProvider.
    /// </summary>
    public class OverheadUIIcon : MonoBehaviour
    {
        public IWorldPositionProvider worldPositionProvider;

        /// <summary>
        /// Front icons are drawn above the other overhead icons.
        /// </summary>
        public bool FrontIcon
        {
            get { return frontIcon; }
            set
            {
                frontIcon = value;
                if (value) transform.SetAsLastSibling();
            }
        }

        private bool frontIcon;
    }
}
