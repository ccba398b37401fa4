using System;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Core.Timer
{
    /// <summary>
    /// Counts real (UTC) time down. A save keeps the seconds left; a loaded timer counts on from
    /// there, and FastForward adds the time that passed between save and load.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TimerFloat
    {
        [JsonProperty("total")]
        public float SecondsTotal { get; private set; }

        public DateTime EndDateTime { get; private set; }

        [JsonProperty("left")]
        private float SecondsLeft
        {
            get { return SecondsToFinish; }
            set { EndDateTime = DateTime.UtcNow.AddSeconds(value); }
        }

        public TimerFloat(float seconds)
        {
            SecondsTotal = seconds;
            EndDateTime = DateTime.UtcNow.AddSeconds(seconds);
        }

        [JsonConstructor]
        private TimerFloat()
        {
        }

        /// <summary>
        /// Zero once the time is up.
        /// </summary>
        public float SecondsToFinish => Math.Max(0f, (float)(EndDateTime - DateTime.UtcNow).TotalSeconds);

        public DateTime TimeEnd => EndDateTime;

        public TimeSpan TimeSpan => TimeSpan.FromSeconds(SecondsToFinish);

        public void FastForward(float seconds)
        {
            EndDateTime = EndDateTime.AddSeconds(-seconds);
        }
    }
}
