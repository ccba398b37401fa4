using System;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Core.Saves
{
	/// <summary>
	/// Data kept on the device outside the save: the client id the saves are stored under. A
	/// first launch makes up a new id; InitWithClientId replaces it. Kept in PlayerPrefs.
	/// </summary>
	public class LocallySavedData
	{
		private const string ClientIdKey = "ClientId";

		private string clientId;

		public string ClientId
		{
			get
			{
				if (string.IsNullOrEmpty(clientId))
				{
					clientId = PlayerPrefs.GetString(ClientIdKey, string.Empty);
					if (string.IsNullOrEmpty(clientId))
					{
						InitWithClientId(Guid.NewGuid().ToString("N"));
					}
				}
				return clientId;
			}
		}

		public void InitWithClientId(string id)
		{
			clientId = id;
			PlayerPrefs.SetString(ClientIdKey, id);
			PlayerPrefs.Save();
		}
	}
}
