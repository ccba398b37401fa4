using GalraLio.MyGym.Core.Strange.Entities;
using UnityEngine;

namespace GalraLio.MyGym.Core
{
    /// <summary>
    /// Read from Resources "Settings/DebugSettingsData". A client or profile id puts a debug
    /// build in read-only mode on that player's data.
    /// </summary>
    public class DebugSettings : InspectorSettings<DebugSettingsData>
    {
    }

    public class DebugSettingsData : ScriptableObject
    {
        public string ClientId;
        public string ProfileId;
    }
}
