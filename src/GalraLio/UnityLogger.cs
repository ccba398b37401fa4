/*
 * Forwards each of the logger's five calls unchanged to the matching UnityEngine.Debug method, so
 * warnings, errors and exceptions keep their severity.
 */
using System;

namespace GalraLio
{
    /// <summary>
    /// The default logger: hands every call to the engine's own log.
    /// </summary>
    public class UnityLogger : ILogger
    {
        public void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }

        public void LogWarning(object message)
        {
            UnityEngine.Debug.LogWarning(message);
        }

        public void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }

        public void LogFormat(string format, params object[] args)
        {
            UnityEngine.Debug.LogFormat(format, args);
        }

        public void LogException(Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
    }
}
