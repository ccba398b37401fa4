using System;

namespace GalraLio
{
    /// <summary>
    /// What Debug writes to; swap it through DebugLoggerAccess.
    /// </summary>
    public interface ILogger
    {
        void Log(object message);
        void LogWarning(object message);
        void LogError(object message);
        void LogFormat(string format, params object[] args);
        void LogException(Exception e);
    }
}
