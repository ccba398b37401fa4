/*
 * Holds the JSON-mapped settings for one wheel item, read by Newtonsoft.Json under snake_case
 * keys.
 */
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.WheelOfFortune
{
    public class WheelItemConfig
    {
        [JsonProperty("type")] public WheelItemType Type { get; private set; }
        [JsonProperty("subtype")] public string Subtype { get; private set; }
        [JsonProperty("value")] public int Value { get; private set; }
        [JsonProperty("level_coefficient")] public float LevelCoefficient { get; private set; }
        [JsonProperty("dispersion_percents")] public int Dispersion { get; private set; }
        /// <summary>
        /// Only Weight has a public setter; the other properties are set through their JsonProperty
        /// keys.
        /// </summary>
        [JsonProperty("weight")] public int Weight { get; set; }
    }
}
