/*
 * JSON-deserialized description of one wheel slot. Only Weight has a public setter; the other
 * fields are filled by deserialization.
 */
namespace GalraLio.MyGym.Logic.WheelOfFortune
{
	using Newtonsoft.Json;

	public class WheelItemConfig {
		[JsonProperty("type")] public WheelItemType Type { get; private set; }
		[JsonProperty("subtype")] public string Subtype { get; private set; }
		[JsonProperty("value")] public int Value { get; private set; }
        [JsonProperty("level_coefficient")] public float LevelCoefficient { get; private set; }
		[JsonProperty("dispersion_percents")] public int Dispersion { get; private set; }
		[JsonProperty("weight")] public int Weight { get; set; }
	}
}
