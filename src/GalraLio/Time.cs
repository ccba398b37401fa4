/*
 * Forwards Unity-style time queries to a replaceable ITime provider, which defaults to UnityTime
 * reading UnityEngine.Time. Each property reads TimeProvider on every access, so assigning a new
 * provider takes effect on the next read.
 */
using System;

namespace GalraLio
{
    public static class Time
    {
        public static float time { get => TimeProvider.time; }
        public static int frameCount { get => TimeProvider.frameCount; }

        public static float realtimeSinceStartup { get => TimeProvider.realtimeSinceStartup; }

        public static float deltaTime { get => TimeProvider.deltaTime; }

        public static float timeScale
        {
            get { return TimeProvider.timeScale; }
            // Writes through to the provider; with UnityTime this changes the engine's own
            // timeScale.
            set { TimeProvider.timeScale = value; }
        }

        public static ITime TimeProvider = new UnityTime();
    }

    public class UnityTime : ITime
    {
        /// <summary>
        /// Qualified as UnityEngine.Time because GalraLio.Time shadows that name here.
        /// </summary>
        public float deltaTime { get => UnityEngine.Time.deltaTime; }
        public float realtimeSinceStartup { get => UnityEngine.Time.realtimeSinceStartup; }

        public int frameCount { get => UnityEngine.Time.frameCount; }

        public float timeScale
        {
            get { return UnityEngine.Time.timeScale; }
            set { UnityEngine.Time.timeScale = value; }
        }

        public float time { get => UnityEngine.Time.time; }
    }

    public interface ITime
    {
        float deltaTime { get; }
        float realtimeSinceStartup { get; }
        int frameCount { get; }

        float timeScale { get; set; }
        float time { get; }
    }
}
