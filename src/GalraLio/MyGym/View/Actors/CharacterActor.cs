using GalraLio.MyGym.View.UI.OverheadUI;
using UnityEngine;

namespace GalraLio.MyGym.View.Actors
{
    /// <summary>
    /// Scene object of a person: carries its id and pins the overhead icon handed to it above itself.
    /// </summary>
    public class CharacterActor : MonoBehaviour, ICharacterActor
    {
        public int personId;
        public float overheadHeight = 2f;

        public int id => personId;

        public void SetOverheadUIIcon<T>(OverheadIconInstanceHolder<T> holder, bool show) where T : Component
        {
            // Read once: the actor is expected to stand still while the icon is up.
            holder.icon.worldPositionProvider = new FixedWorldPositionProvider(transform.position + Vector3.up * overheadHeight);
            holder.icon.gameObject.SetActive(show);
        }
    }
}
