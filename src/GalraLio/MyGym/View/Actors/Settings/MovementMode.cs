/*
 * Three gaits an actor can move with. Unlike AnimationWalking, it has no Auto value.
 */
using UnityEngine;
using GalraLio.MyGym.Rooms;




namespace GalraLio.MyGym.View.Actors.Settings
{
    public enum MovementMode
    {
        Walking,
        WalkingFast,
        Running
    }


}
