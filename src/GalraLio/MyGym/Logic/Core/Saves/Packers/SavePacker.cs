using System.IO;
using System.Text;
using GalraLio.MyGym.Core.Encryption;

namespace GalraLio.MyGym.Logic.Core.Saves.Packers
{
	/// <summary>
	/// Turns save JSON into the bytes that are stored, and back.
	/// </summary>
	public interface ISavePacker
	{
		byte[] Pack(string data);

		string Unpack(byte[] raw);
	}

	/// <summary>
	/// AES-256 over the UTF-8 text, with the key derived by EncryptionHelper.DeriveKey; the same key on
	/// every device, so a save uploaded from one opens on another.
	/// </summary>
	public class EncryptedSavePacker : ISavePacker
	{
		private const int KeySize = 256;

		private static readonly byte[] Key = EncryptionHelper.DeriveKey(
			Encoding.UTF8.GetBytes("save-pack-key"), Encoding.UTF8.GetBytes("save-pack-salt"), KeySize / 8);

		public byte[] Pack(string data)
		{
			using (var stream = new MemoryStream())
			{
				using (var crypto = EncryptionHelper.Encryptor(Key, stream, KeySize))
				{
					var bytes = Encoding.UTF8.GetBytes(data);
					crypto.Write(bytes, 0, bytes.Length);
				}
				return stream.ToArray();
			}
		}

		public string Unpack(byte[] raw)
		{
			using (var crypto = EncryptionHelper.Decryptor(Key, new MemoryStream(raw), KeySize))
			using (var reader = new StreamReader(crypto, Encoding.UTF8))
			{
				return reader.ReadToEnd();
			}
		}
	}
}
