/*
 * When debug settings carry a client id or profile id, switches the game to read-only mode and
 * rebinds IAutoConflictSolver to RemoteOnlyConflictSolver. It then initialises local save data
 * with a client id, asking the server to convert the profile id when only that was given.
 */
using System;
using GalraLio.MyGym.Core.PlatformSpecific;
using GalraLio.MyGym.Core.Strange.Commands.Dbg;
using GalraLio.MyGym.Logic;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Core.Saves.Conflicts;

namespace GalraLio.MyGym.Core.Strange.Commands.Startup
{
	public class CheckDebugSettingsCommand : DebugCommand
	{
		private string adminKey;

		[Inject]
		public DebugSettings DebugSettings { get; set; }

		[Inject]
		public strange.extensions.injector.api.IInjectionBinder Binder { get; set; }

		[Inject]
		public LocallySavedData LocallySavedData { get; set; }

		[Inject]
		public Core.Network.IServerApi ServerApi { get; set; }
		
		[Inject]
		public Logic.Core.Game Game { get; set; }

		protected override async void DebugAction()
		{
			var debug = DebugSettings.Data;
			// With both ids empty the command returns at once, so read-only mode and the binding
			// change happen only when an id is set.
			if (string.IsNullOrEmpty(debug.ClientId) && string.IsNullOrEmpty(debug.ProfileId))
				return;
			Debug.LogWarning(string.Format("Readonly mode activated, cid: {0}, pid: {1}", debug.ClientId, debug.ProfileId));
			
			Game.SwitchToReadOnly();
			// The old binding is removed before the replacement is bound.
			Binder.Unbind<IAutoConflictSolver>();
			Binder.Bind<IAutoConflictSolver>().To<RemoteOnlyConflictSolver>();
			
			// A client id takes precedence; the profile id is used only when the client id is
			// empty.
			if (!string.IsNullOrEmpty(debug.ClientId))
			{
				LocallySavedData.InitWithClientId(debug.ClientId);
			}
			else
			{
				// Retain keeps the command alive across the await, and Release follows once the
				// converted client id is stored.
				Retain();
				InitAdminKey();
				var response = await ServerApi.GetCidAsync(debug.ProfileId, adminKey);
				if(!response.IsOk)
				{
					Debug.LogError("Error while converting Pid to Cid");
					return;
				}
				Debug.LogWarning(string.Format("Setting cid to {0}", response.Result.cid));
				LocallySavedData.InitWithClientId(response.Result.cid);
				Release();
			}
		}

		/// <summary>
		/// In builds without the DEBUG symbol, calls to this method are omitted, so adminKey stays
		/// null when GetCidAsync is called.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		private void InitAdminKey()
		{
			adminKey = "<ADMIN_KEY>";
		}
	}
}
