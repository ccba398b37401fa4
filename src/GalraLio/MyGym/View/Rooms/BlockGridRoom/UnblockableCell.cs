using UnityEngine;

namespace GalraLio.MyGym.View.Rooms.BlockGridRoom
{
    /// <summary>
    /// A blocked cell of a room's block grid that the player can clear.
    /// </summary>
    public class UnblockableCell : MonoBehaviour
    {
    }
}
