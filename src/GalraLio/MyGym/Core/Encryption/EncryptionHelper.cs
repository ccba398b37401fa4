/*
 * Wraps a stream in AES-CBC encryption or decryption with PKCS7 padding, and derives keys with
 * PBKDF2 over 1000 iterations. The encryptor writes a fresh random IV in front of the ciphertext,
 * and the decryptor reads that prefix back as its IV. Data written through Encryptor must
 * therefore be read through Decryptor with the same key and key size.
 */
using System.IO;
using System.Security.Cryptography;

namespace GalraLio.MyGym.Core.Encryption
{
	public static class EncryptionHelper
	{
		public static CryptoStream Encryptor(byte[] key, Stream stream, int keySize)
		{
			var aes = new AesManaged
					  {
							  BlockSize = 128,
							  KeySize = keySize,
							  Mode = CipherMode.CBC,
							  Padding = PaddingMode.PKCS7
					  };

			aes.GenerateIV();
			aes.Key = key;

			stream.Write(aes.IV, 0, aes.IV.Length);
			stream.Flush();

			var encryptor = aes.CreateEncryptor();
			return new CryptoStream(stream, encryptor, CryptoStreamMode.Write);
		}

		public static CryptoStream Decryptor(byte[] key, Stream stream, int keySize)
		{
			var aes = new AesManaged
					  {
							  BlockSize = 128,
							  KeySize = keySize,
							  Mode = CipherMode.CBC,
							  Padding = PaddingMode.PKCS7
					  };

			// A 128-bit block gives a 16-byte IV, the same length Encryptor wrote.
			var iv = new byte[aes.BlockSize / 8];
			stream.Read(iv, 0, iv.Length);
			
			aes.IV = iv;
			aes.Key = key;

			var decryptor = aes.CreateDecryptor();
			return new CryptoStream(stream, decryptor, CryptoStreamMode.Read);
		}

		public static byte[] DeriveKey(byte[] keyData, byte[] saltData, int sizeBytes)
		{
			var derive = new Rfc2898DeriveBytes(keyData, saltData, 1000);
			return derive.GetBytes(sizeBytes);
		}
	}
}
