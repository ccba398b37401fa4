using Newtonsoft.Json;

namespace GalraLio.MyGym.Data
{
	/// <summary>
	/// Turns JSON text of the shipped tables and configs into objects.
	/// </summary>
	public class Parser
	{
		public T ParseJson<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}
	}
}
