using Newtonsoft.Json;

namespace GalraLio.MyGym.Data.Estate
{
	public enum EstateItemType
	{
		Equipment,
		Decor,
		Floor,
	}

	/// <summary>
	/// One row of the estate types table (Resources/Data/EstateTypes).
	/// </summary>
	public class EstateType
	{
		[JsonProperty("id")] public int id;
		[JsonProperty("itemType")] public EstateItemType itemType;
		[JsonProperty("levelRequirement")] public int levelRequirement;
	}
}
