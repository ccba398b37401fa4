/*
 * Animates a camera toward an optional target position, rotation angle and zoom level at once, as
 * a DOTween sequence of parallel float tweens that drive a CameraController with
 * InputOrigin.AutoMove. PerformOn must run first, because it stores the camera that
 * CalculateDuration reads. When the sequence ends it sets Completed and calls OnComplete with
 * true. Interrupt instead marks it completed, may call OnComplete with false, and kills the
 * sequence.
 */
using System;
using DG.Tweening;
using GalraLio.Utils;
using UnityEngine;
namespace GalraLio.MyGym.View.CameraHelpers
{
    public class CameraMovement
    {
        public float SpeedUnitsPerSecond { get; set; } = 5;
        public float MaxDuration { get; set; } = 1;
        public Vector3? Position { get; set; }
        public float? Rotation { get; set; }
        public float? Zoom { get; set; }
        public Action<bool> OnComplete { get; set; }
        public bool IgnoreOldCallback { get; set; }
        public bool Completed { get; private set; }
        public bool Interruptable { get; set; }
        public bool CanBeInterrupted => Interruptable || Completed;
        public float? Duration { get; set; }
        private Sequence sequence;
        private CameraController camera;
        public Sequence PerformOn(CameraController camera)
        {
            this.camera = camera;
            sequence = DOTween.Sequence();
            // Must follow the camera assignment above, since the duration is measured from
            // camera.LookAtPoint.
            var totalDuration = CalculateDuration();
            if(Position != null)
            {
                var pos = camera.PositionDelta;
                // The target is turned into a position delta by adding the offset from the current
                // look-at point. Example: LookAtPoint (0,0,0), delta (1,0,0), Position (3,0,0)
                // gives goal (4,0,0).
                var goal = (Vector3) Position - camera.LookAtPoint + pos;
                // Tweens a 0-to-1 factor and lerps from the delta captured above, so the start
                // point stays fixed during the move.
                sequence.Insert(0, DOVirtual.Float(0, 1, totalDuration, value =>
                {
                    camera.TryUpdatePositionDelta(Vector3.Lerp(pos, goal, value), InputOrigin.AutoMove);
                }));
            }
            if(Rotation != null)
            {
                var rotationFrom = camera.RotationAngle.NormalizedAngle();
                // Both ends are normalized before tweening, so the tween interpolates numerically
                // between the two normalized values.
                var rotationTo = ((float) Rotation).NormalizedAngle();
                sequence.Insert(0, DOVirtual.Float(rotationFrom, rotationTo, totalDuration, value =>
                {
                    camera.RotateTo(value, InputOrigin.AutoMove);
                }));
            }
            if(Zoom != null)
            {
                var from = camera.CurrentZoomValue;
                // Only the target zoom is clamped to 0..1; the starting value is used as the
                // camera reports it.
                var to = Mathf.Clamp01((float) Zoom);
                sequence.Insert(0, DOVirtual.Float(from, to, totalDuration, value =>
                {
                    camera.TryUpdateZoom(value, InputOrigin.AutoMove);
                }));
            }
            sequence.Play();
            sequence.OnComplete(() =>
            {
                Completed = true;
                OnComplete?.Invoke(true);
            });
            return sequence;
        }
        public void Interrupt(bool ignoreOldCallback)
        {
            Completed = true;
            if(!ignoreOldCallback)
                OnComplete?.Invoke(false);
            // Kill(false) does not complete the sequence, so its completion callback does not also
            // report true after the false above.
            sequence?.Kill(false);
        }
        private float CalculateDuration()
        {
            if(Position != null)
            {
                var distance = (((Vector3) Position) - camera.LookAtPoint).magnitude;
                // Example: distance 10 at 5 units per second is 2 s, clamped to MaxDuration 1 s.
                var durationByDistance = Mathf.Clamp(distance / SpeedUnitsPerSecond, 0, MaxDuration);
                if(Rotation != null || Zoom != null)
                    return Mathf.Max(durationByDistance,0.5f);
            }
            // Reached when Position is null or is the only target. An explicit Duration then wins;
            // otherwise the move lasts 0.5 s.
            if(Duration != null)
            {
                return (float) Duration;
            }
            return 0.5f;
        }
    }
}
