/*
 * Turns a SaveFile into JSON and back with Newtonsoft.Json, behind ISaveParser. The JSON is
 * written on one line, with no indentation.
 */
using GalraLio.MyGym.Logic.Core.Saves.Data;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Core.Saves.Parsers
{
	public interface ISaveParser
	{
		string ToJson(SaveFile save);

		SaveFile FromJson(string json);
	}

	public class JsonSaveParser : ISaveParser
	{
		public string ToJson(SaveFile save)
		{
			return JsonConvert.SerializeObject(save, Formatting.None);
		}

		public SaveFile FromJson(string json)
		{
			return JsonConvert.DeserializeObject<SaveFile>(json);
		}
	}
}
