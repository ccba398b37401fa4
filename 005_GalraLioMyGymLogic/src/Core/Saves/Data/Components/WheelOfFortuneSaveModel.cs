/*
 * Holds the wheel-of-fortune progress that is saved as JSON under "WheelOfFortuneData": spins
 * made, views made and an optional reset timer.
 */
namespace GalraLio.MyGym.Logic.Core.Saves.Data.Components
{
    using GalraLio.MyGym.Core.Timer;
    using Newtonsoft.Json;

    [SaveComponent("WheelOfFortuneData")]
    public class WheelOfFortuneSaveModel : IComponentSave
    {
        [JsonProperty("spinsMade")]
        public int SpinsMade { get; set; }
        [JsonProperty("viewsMade")]
        public int ViewsMade { get; set; }
        [JsonProperty("timer")]
        public TimerFloat Timer { get; set; }
    }
}
