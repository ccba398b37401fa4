using GalraLio.MyGym.Data.Room;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.MyGym.View.Rooms
{
    public interface IRoomView
    {
        GameObject RoomObject { get; }
    }

    /// <summary>
    /// A room of the club in the scene, named like the room in the logic. Holds the room's
    /// equipment spots (by static equipment index) and the text of its locked view.
    /// </summary>
    public class RoomView : MonoBehaviour, IRoomView
    {
        public RoomType roomType;
        public Transform[] equipment = new Transform[0];
        public Text lockedText;

        public GameObject RoomObject => gameObject;

        public void ShowLockedView(string message)
        {
            lockedText.text = message;
            lockedText.gameObject.SetActive(true);
            Debug.LogFormat("{0} locked: {1}", name, message);
        }
    }
}
