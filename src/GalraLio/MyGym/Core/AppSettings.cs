using GalraLio.MyGym.Core.Strange.Entities;
using UnityEngine;

namespace GalraLio.MyGym.Core
{
    /// <summary>
    /// Read from Resources "Settings/AppSettingsData".
    /// </summary>
    public class AppSettings : InspectorSettings<AppSettingsData>
    {
    }

    public class AppSettingsData : ScriptableObject
    {
        /// <summary>
        /// Milliseconds per frame for uploading assets once the game runs.
        /// </summary>
        public int AsyncUploadTimeSliceInGame = 2;

        /// <summary>
        /// Where ContactSupportRequest writes to.
        /// </summary>
        public string SupportEmail;
    }
}
