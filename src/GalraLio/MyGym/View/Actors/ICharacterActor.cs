using GalraLio.MyGym.View.UI.OverheadUI;
using UnityEngine;

namespace GalraLio.MyGym.View.Actors
{
    /// <summary>
    /// A person's actor in the scene.
    /// </summary>
    public interface ICharacterActor
    {
        /// <summary>
        /// Id of the person the actor shows.
        /// </summary>
        int id { get; }

        /// <summary>
        /// Pins the holder's icon above the actor and shows or hides it; the holder stays with
        /// the caller.
        /// </summary>
        void SetOverheadUIIcon<T>(OverheadIconInstanceHolder<T> holder, bool show) where T : Component;
    }
}
