/*
 * Exposes a write-only world-position setter that moves this object's transform.
 */
using UnityEngine;

namespace GalraLio.MyGym.View.UI.Utils {
    public class PositionFollower : MonoBehaviour {
        public Vector3 Position {
            set {
                transform.position = value;
            }
        }
    }
}
