using DG.Tweening;
using UnityEngine;

namespace GalraLio.MyGym.View.CameraHelpers
{
    /// <summary>
    /// Who asks the camera to move: the player's touch, or code (tutorials, transitions).
    /// </summary>
    public enum InputOrigin
    {
        Manual,
        AutoMove
    }

    public interface IGameCamera
    {
        /// <summary>
        /// Starts the movement, interrupting the running one when it allows it or when forced.
        /// Returns null when there is nothing to animate or the movement is refused.
        /// </summary>
        Sequence Animate(CameraMovement movement, bool forceInterrupt = false);
    }

    /// <summary>
    /// The main camera's rig. Its object sits above the point it looks at: moving it on x/z moves
    /// the look-at point, turning it about y rotates the view. Zoom is a 0..1 value.
    /// </summary>
    public class CameraController : MonoBehaviour, IGameCamera
    {
        public class States
        {
            /// <summary>
            /// Set by tutorials: the player's input is ignored, code-driven moves still work.
            /// </summary>
            public bool ManualInputForbidden;
        }

        private static CameraController instance_;

        public static CameraController instance => instance_ ? instance_ : (instance_ = FindObjectOfType<CameraController>());

        public readonly States states = new States();

        [SerializeField, Range(0, 1)]
        private float zoom = 0.5f;

        private Vector3 origin;
        private CameraMovement movement;

        public float CurrentZoomValue => zoom;

        public float RotationAngle => transform.eulerAngles.y;

        /// <summary>
        /// Offset of the rig from where it started.
        /// </summary>
        public Vector3 PositionDelta => transform.position - origin;

        public Vector3 LookAtPoint => new Vector3(transform.position.x, 0, transform.position.z);

        private void Awake()
        {
            instance_ = this;
            origin = transform.position;
        }

        /// <summary>
        /// The player's input counts only while the controller is enabled and not locked.
        /// </summary>
        private bool Accepts(InputOrigin inputOrigin)
        {
            return inputOrigin == InputOrigin.AutoMove || (enabled && !states.ManualInputForbidden);
        }

        public bool TryUpdatePositionDelta(Vector3 delta, InputOrigin inputOrigin)
        {
            if (!Accepts(inputOrigin)) return false;
            transform.position = origin + delta;
            return true;
        }

        public bool TryUpdateZoom(float value, InputOrigin inputOrigin)
        {
            if (!Accepts(inputOrigin)) return false;
            zoom = Mathf.Clamp01(value);
            return true;
        }

        public void RotateTo(float angle, InputOrigin inputOrigin)
        {
            if (!Accepts(inputOrigin)) return;
            var euler = transform.eulerAngles;
            transform.eulerAngles = new Vector3(euler.x, angle, euler.z);
        }

        public void CenterCameraOn(Vector3 point)
        {
            Animate(new CameraMovement { Position = point });
        }

        public Sequence Animate(CameraMovement movement, bool forceInterrupt = false)
        {
            if (movement.Position == null && movement.Rotation == null && movement.Zoom == null)
                return null;

            if (this.movement != null && !this.movement.Completed)
            {
                if (!forceInterrupt && !this.movement.CanBeInterrupted)
                {
                    // The running movement keeps the camera; the refused one reports failure.
                    movement.OnComplete?.Invoke(false);
                    return null;
                }
                this.movement.Interrupt(movement.IgnoreOldCallback);
            }

            this.movement = movement;
            return movement.PerformOn(this);
        }
    }
}
