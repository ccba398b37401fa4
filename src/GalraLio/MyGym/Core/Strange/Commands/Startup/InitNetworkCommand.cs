/*
 * Boots the server connection at startup and holds the command chain until the result is handled.
 * A good status with a current API releases at once. Otherwise a localised dialog appears whose
 * buttons release the command to continue, quit the app, open the store, or send a support
 * request. Update choices go through UserReactionHandler, which also records an analytics event.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using GalraLio.MyGym.Core.Network;
using GalraLio.MyGym.Core.Network.Requests;
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.Core.PlatformSpecific;
using GalraLio.MyGym.Data;
using Data = GalraLio.MyGym.Data;
using GalraLio.MyGym.Core.Analytics;

namespace GalraLio.MyGym.Core.Strange.Commands.Startup
{
	public class InitNetworkCommand : Command
	{
		[Inject]
		public NetworkSettings NetworkSettings { get; set; }

		[Inject]
		public IServerApi ServerApi { get; set; }

		[Inject]
		public PerformingLoadingStep PerformingLoadingStep { get; set; }

		[Inject]
		public IStoreOpener StoreOpener { get; set; }

		[Inject]
		public ContactSupportRequest ContactSupportRequest { get; set; }

		[Inject]
		public QuitFromApp QuitFromApp { get; set; }

		[Inject]
		public View.UI.IModalConfirmWindow ModalConfirmWindow{ get; set; }

		[Inject]
		public IAnalytics Analytics { get; set; }

		public override async void Execute()
		{
			// Retained so the await and any dialog can finish before the next command runs; each
			// continue path ends in Release.
			Retain();

			PerformingLoadingStep.Dispatch(LoadingStep.Connecting);
			var response = await ServerApi.BootAsync(NetworkSettings.Data.startupLoginConnectionTimeout, NetworkSettings.Data.startupLoginTimeout);
			PerformingLoadingStep.Dispatch(LoadingStep.Connected);

			// A transport-level failure takes precedence; the server's own status is used only
			// when the generic status is OK.
			var status = response.GenericStatus == GenericNetworkStatus.OK ? response.Status : response.GenericStatus;

			UnityEngine.Debug.LogWarning(string.Format("Connection status: {0}", status));

			// IsNewestApi forces the obsolete-version dialog even when the status is OK.
			if (status != GenericNetworkStatus.OK || response.IsNewestApi)
			{
				if (response.IsNewestApi)
					status = GenericNetworkStatus.ObsoleteVersion;

				var restartTry = Loc.Get("StartupSyncTryAgain");
				// Keys are built from the status name; for example, ServerMaintenance gives
				// GenericNetworkStatusServerMaintenanceHeader.
				var headerString = Loc.Get(string.Format("GenericNetworkStatus{0}Header", status));
				var messageString = Loc.Get(string.Format("GenericNetworkStatus{0}Message", status), restartTry);

				var buttonStayString = Loc.Get("idContinue");
				var buttonQuitString = Loc.Get("idQuitGame");

				switch (status)
				{
					case GenericNetworkStatus.ServerMaintenance:
						// An empty string takes the place of the retry hint, and the server's
						// maintenance message is passed as the second argument.
						messageString = Loc.Get(string.Format("GenericNetworkStatus{0}Message", status), "", response.Result.maintenanceMessage);
						ModalConfirmWindow.QueueModalConfirmMessage(headerString, messageString, Release, buttonStayString, 
							() => QuitFromApp.Dispatch(false), buttonQuitString);
						break;
					case GenericNetworkStatus.ObsoleteVersion:
						{
							ModalConfirmWindow.QueueModalConfirmMessage(headerString, messageString, () => UserReactionHandler(status, "Update"),
								Loc.Get("UpdateGameButton"), () => UserReactionHandler(status, "Not Now"), Loc.Get("idContinue"));
						}
						break;
					case GenericNetworkStatus.OutdatedVersion:
						{
							ModalConfirmWindow.QueueModalConfirmMessage(headerString, messageString, () => UserReactionHandler(status, "Update"),
								Loc.Get("UpdateGameButton"), () => UserReactionHandler(status, "Cant"), Loc.Get("CantUpdateGameButton"));
						}
						break;
					// These statuses reuse the status message key but substitute a network-error
					// text for the retry hint.
					case GenericNetworkStatus.NetworkUnavailable:
					case GenericNetworkStatus.ConnectionFailed:
					case GenericNetworkStatus.NotInitialized:
						messageString = Loc.Get(string.Format("GenericNetworkStatus{0}Message", status), Loc.Get("StartupSyncNetworkError"));
						ModalConfirmWindow.QueueModalConfirmMessage(headerString, messageString, Release, 
							buttonStayString, null, Loc.Get("idContinue"), View.UI.ModalConfirmWindow.IconType.NetworkConnection);
						break;
					case GenericNetworkStatus.InvalidResponse:
					case GenericNetworkStatus.InvalidRequest:
						ModalConfirmWindow.QueueModalConfirmMessage(headerString, messageString, Release, 
							buttonStayString, null, Loc.Get("idContinue"));
						break;
				}
			}
			else
			{
				Release();
			}
		}

		/// <summary>
		/// Reaction strings come from the dialog callbacks above. Analytics report OutdatedVersion
		/// as Hard and any other status, such as ObsoleteVersion, as Soft.
		/// </summary>
		void UserReactionHandler(GenericNetworkStatus status, string reaction)
		{
			Analytics?.GameEvent("Application Update", new GameEventParam("Type", GenericNetworkStatus.OutdatedVersion.Equals(status) ? "Hard" : "Soft"), new GameEventParam("React", reaction));
			switch (reaction)
			{
				case "Not Now":
					{ 
						// Only Not Now lets startup continue; Update opens the store and quits,
						// and Cant opens a support request without releasing.
						Release(); 
						break;
					}
				case "Update":
					{
						StoreOpener?.OpenStore();
						QuitFromApp?.Dispatch(false);
						break;
					}
				case "Cant":
					{
						String subject = string.Format("{0} improvements", Application.productName);
						String message = string.Format("Hello {0}!\n\n", Application.companyName);
						ContactSupportRequest.Dispatch(new SupportRequest() { Message = message, Topic = subject });
						break;
					}
			}
		}
	}
}
