/*
 * Exposes a person actor's read-only data for navigation, appearance and placement. It also
 * exposes the character setup and actor settings, and converts room coordinates to world points.
 */
using UnityEngine;
using GalraLio.MyGym.Rooms;
using GalraLio.MyGym.View.Actors.Setup;
using GalraLio.MyGym.View.Actors.Settings;
using GalraLio.MyGym.Data.Person;

namespace GalraLio.MyGym.View.Actors
{
    public interface IPersonView 
    {
        int NavigationAreaMask { get; }
        float NavigationAgentRadius { get; }

        RuntimeCharacterSetupData RuntimeCharacterSetupData { get; }
        CharacterActorSettings ActorSettings { get; }

        Vector3 Position { get; }

        /// <summary>
        /// Maps a position given in room coordinates to a point in world space.
        /// </summary>
        Vector3 ConvertRoomCoordinatesToWorldPoint(RoomCoordinates coordinates);

        PersonAppearance Appearance { get; }
    }
}
