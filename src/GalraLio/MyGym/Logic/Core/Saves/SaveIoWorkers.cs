using System;
using System.IO;
using System.Threading.Tasks;
using GalraLio.MyGym.Core.Network;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Core.Saves
{
	/// <summary>
	/// Stores packed saves by client id. Bound twice: "Offline" (this device) and "Online" (the
	/// server).
	/// </summary>
	public interface ISaveIoWorker
	{
		Task<bool> Write(string clientId, byte[] data);

		/// <summary>
		/// Null when there is no save for the client.
		/// </summary>
		Task<byte[]> Read(string clientId);
	}

	/// <summary>
	/// Keeps the save in a file under Application.persistentDataPath.
	/// </summary>
	public class LocalSaveIoWorker : ISaveIoWorker
	{
		private static string PathOf(string clientId)
		{
			return Path.Combine(Application.persistentDataPath, clientId + ".save");
		}

		public async Task<bool> Write(string clientId, byte[] data)
		{
			var path = PathOf(clientId);
			var temp = path + ".tmp";
			try
			{
				// Written aside first, so a failed write never leaves half a save behind.
				await File.WriteAllBytesAsync(temp, data);
				File.Move(temp, path, true);
				return true;
			}
			catch (Exception exception)
			{
				Debug.LogError(string.Format("Could not write the save to {0}: {1}", path, exception.Message));
				return false;
			}
		}

		public async Task<byte[]> Read(string clientId)
		{
			var path = PathOf(clientId);
			return File.Exists(path) ? await File.ReadAllBytesAsync(path) : null;
		}
	}

	/// <summary>
	/// Uploads and downloads the save through the server.
	/// </summary>
	public class OnlineSaveIoWorker : ISaveIoWorker
	{
		[Inject]
		public IServerApi ServerApi { get; set; }

		public Task<bool> Write(string clientId, byte[] data)
		{
			return ServerApi.UploadSaveAsync(clientId, data);
		}

		public Task<byte[]> Read(string clientId)
		{
			return ServerApi.DownloadSaveAsync(clientId);
		}
	}
}
