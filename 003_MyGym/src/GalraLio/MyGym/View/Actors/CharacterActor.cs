using GalraLio.MyGym.View.UI.OverheadUI;
using UnityEngine;

namespace GalraLio.MyGym.View.Actors
{
    /// <summary>
    /// Scene object of a person: carries its id and the overhead icon handed to it.
    /// </summary>
    public class CharacterActor : MonoBehaviour, ICharacterActor
    {
        public int personId;
        public float overheadHeight = 2f;

        public int id => personId;

        public OverheadUIIcon OverheadIcon { get; private set; }

        public void SetOverheadUIIcon<T>(OverheadIconInstanceHolder<T> holder, bool show) where T : Component
        {
            OverheadIcon = holder.icon;
            // Read once: the actor is expected to stand still while the icon is up.
            OverheadIcon.worldPositionProvider = new FixedWorldPositionProvider(transform.position + Vector3.up * overheadHeight);
            OverheadIcon.gameObject.SetActive(show);
        }
    }
}
