/*
 * Declares an empty Unity component with no members of its own.
 */
using UnityEngine;

namespace GalraLio.MyGym.Modules.JuiceBar
{
    public class Installer : MonoBehaviour
    {
        
    }
}
