namespace GalraLio.MyGym.Core.Sessions
{
    /// <summary>
    /// Measures the startup from the moment the app was launched.
    /// </summary>
    public class StartupWatch
    {
        private bool stopped;

        /// <summary>
        /// Logs the time since launch; later calls do nothing.
        /// </summary>
        public void Stop()
        {
            if (stopped) return;
            stopped = true;
            Debug.Log(string.Format("Startup took {0:0.00} s", UnityEngine.Time.realtimeSinceStartup));
        }
    }
}
