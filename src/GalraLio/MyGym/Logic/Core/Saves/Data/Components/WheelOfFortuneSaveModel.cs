/*
 * Holds the wheel's saved spin and view counters and its reset timer, written to JSON under fixed
 * property names as a named save component.
 */
using Newtonsoft.Json;

using GalraLio.MyGym.Core.Timer;

namespace GalraLio.MyGym.Logic.Core.Saves.Data.Components
{
    [SaveComponent("WheelOfFortuneData")]
    public class WheelOfFortuneSaveModel : IComponentSave
    {
        [JsonProperty("spinsMade")] public int SpinsMade { get; set; }

        [JsonProperty("viewsMade")] public int ViewsMade { get; set; }

        [JsonProperty("timer")] public TimerFloat Timer { get; set; }
    }
}
