/*
 * Routes logging through a replaceable ILogger kept in a static field, which starts as a
 * UnityLogger. DebugLoggerAccess exposes that internal field publicly, and each Debug call uses
 * whatever logger is stored at call time.
 */
using System;
using UnityEngine;

namespace GalraLio
{
    public static class DebugLoggerAccess
    {
        /// <summary>
        /// Reads and writes the same field Debug uses, so assigning here redirects all later Debug
        /// logging.
        /// </summary>
        public static ILogger Logger
        {
            get { return Debug.Logger; }
            set { Debug.Logger = value; }
        }
    }

    public static class Debug
    {
        internal static ILogger Logger = new UnityLogger();

        public static void Log(object message)
        {
            Logger.Log(message);
        }

        public static void LogWarning(object message)
        {
            Logger.LogWarning(message);
        }

        public static void LogError(object message)
        {
            Logger.LogError(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Logger.LogFormat(format, args);
        }

        /// <summary>
        /// Formats locally and passes one finished string, unlike LogFormat; mismatched
        /// placeholders throw FormatException here.
        /// </summary>
        public static void LogWarningFormat(string format, params object[] args)
        {
            Logger.LogWarning(string.Format(format, args));
        }


        public static void LogErrorFormat(string format, params object[] args)
        {
            Logger.LogError(string.Format(format, args));
        }

        public static void LogException(Exception e)
        {
            Logger.LogException(e);
        }

        public static void DrawLine(Vector3 p0, Vector3 p1)
        {
            // Skips Logger. The full qualification is needed because GalraLio.Debug shadows
            // UnityEngine.Debug inside this namespace.
            UnityEngine.Debug.DrawLine(p0, p1);
        }

        /// <summary>
        /// The compiler fills methodName with the caller's name, so a call from Update logs
        /// "Update() start".
        /// </summary>
        public static void LogMethodStart(bool error = false, [System.Runtime.CompilerServices.CallerMemberName] string methodName = "")
        {
            if (error)
            {
                Logger.LogError($"{methodName}() start");
            }
            else
            {
                Logger.Log($"{methodName}() start");
            }
        }
    }
}
