using GalraLio.MyGym.Logic.Core.Saves.Data;
using GalraLio.MyGym.Logic.Core.Saves.Packers;
using GalraLio.MyGym.Logic.Core.Saves.Parsers;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Core.Saves
{
	/// <summary>
	/// Parser and packer together: stored bytes to a save and a save to readable JSON.
	/// </summary>
	public class SavePipeline
	{
		[Inject]
		public ISaveParser Parser { get; set; }

		[Inject]
		public ISavePacker Packer { get; set; }

		/// <summary>
		/// Indented JSON of the save, for reading by people.
		/// </summary>
		public string ToJson(SaveFile save)
		{
			return JsonConvert.SerializeObject(save, Formatting.Indented);
		}

		public SaveFile FromBytes(byte[] raw)
		{
			return Parser.FromJson(Packer.Unpack(raw));
		}
	}
}
