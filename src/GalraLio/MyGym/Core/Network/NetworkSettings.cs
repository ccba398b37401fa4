using GalraLio.MyGym.Core.Strange.Entities;
using UnityEngine;

namespace GalraLio.MyGym.Core.Network
{
    /// <summary>
    /// Read from Resources "Settings/NetworkSettingsData"; the server's address is set only there.
    /// </summary>
    public class NetworkSettings : InspectorSettings<NetworkSettingsData>
    {
    }

    public class NetworkSettingsData : ScriptableObject
    {
        /// <summary>
        /// Base address of the game server, e.g. "http://host:port/"; routes are relative to it.
        /// </summary>
        public string serverUrl;

        /// <summary>
        /// Seconds allowed to connect and to finish the startup boot request.
        /// </summary>
        public float startupLoginConnectionTimeout = 10f;
        public float startupLoginTimeout = 20f;
    }
}
