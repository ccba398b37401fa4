using UnityEngine;

namespace GalraLio.MyGym.View.Actors.Settings
{
    /// <summary>
    /// Settings asset of a person's actor, handed out by IPersonView.ActorSettings.
    /// </summary>
    public class CharacterActorSettings : ScriptableObject
    {
    }
}
