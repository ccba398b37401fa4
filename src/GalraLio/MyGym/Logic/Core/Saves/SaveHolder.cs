using System;
using System.Threading.Tasks;
using GalraLio.MyGym.Logic.Core.Saves.Conflicts;
using GalraLio.MyGym.Logic.Core.Saves.Data;
using GalraLio.MyGym.Logic.Core.Structures;
using strange.extensions.injector.api;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Core.Saves
{
	/// <summary>
	/// Reads the local and the remote save of the client and lets the bound conflict solver choose.
	/// </summary>
	public class SaveHolder
	{
		[Inject("Offline")]
		public ISaveIoWorker LocalWorker { get; set; }

		[Inject("Online")]
		public ISaveIoWorker RemoteWorker { get; set; }

		[Inject]
		public LocallySavedData LocallySavedData { get; set; }

		[Inject]
		public SavePipeline SavePipeline { get; set; }

		[Inject]
		public IInjectionBinder Binder { get; set; }

		public async Task<SaveData> RetreiveAsync()
		{
			var clientId = LocallySavedData.ClientId;
			var local = Parse(await LocalWorker.Read(clientId), "local");
			var remote = Parse(await RemoteWorker.Read(clientId), "remote");

			// Resolved now rather than injected, since debug settings may rebind the solver.
			var chosen = Binder.GetInstance<IAutoConflictSolver>().Solve(local, remote);
			return new SaveData { Result = chosen, IsInitial = chosen == null };
		}

		private SaveFile Parse(byte[] raw, string origin)
		{
			if (raw == null)
			{
				return null;
			}
			try
			{
				return SavePipeline.FromBytes(raw);
			}
			catch (Exception exception)
			{
				Debug.LogError(string.Format("The {0} save can not be read: {1}", origin, exception.Message));
				return null;
			}
		}
	}

	/// <summary>
	/// Bound to WriteSaveCommand, which gets the save and the transaction as its payload.
	/// </summary>
	public class WriteSaveSignal : strange.extensions.signal.impl.Signal<SaveData, Transaction>
	{
	}
}
