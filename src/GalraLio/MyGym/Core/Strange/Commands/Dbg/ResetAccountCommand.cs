/*
 * Debug-only command that wipes the local account. It signs out of every social network and clears
 * PlayerPrefs. If DeleteFromServer is set, it also awaits deletion of the server account. It then
 * deletes the persistent data and cache folders and dispatches QuitFromApp with false.
 */
using System.IO;
using GalraLio.MyGym.Core.Network;
using GalraLio.MyGym.Core.Social;
using GalraLio.MyGym.Core.Strange.Signals;
using JetBrains.Annotations;
using System.Threading.Tasks;
using UnityEngine;

namespace GalraLio.MyGym.Core.Strange.Commands.Dbg
{
    public class ResetAccountCommand : DebugCommand
    {
        [Inject]
        public bool DeleteFromServer { get; set; }

        [Inject]
        public QuitFromApp QuitFromApp { get; set; }

        [Inject]
        public ISocialManager SocialManager { get; set; }

        [Inject]
        public IServerApi ServerApi { get; set; }

        /// <summary>
        /// The method is async void and the command is not retained. Execute therefore returns at
        /// the first await while the rest keeps running.
        /// </summary>
        protected override async void DebugAction()
        { 
            SocialManager.SignOutEveryWhere();
            PlayerPrefs.DeleteAll();
            // Local folders are deleted only after the server call finishes, so an exception from
            // DeleteAccount leaves them in place.
            await TryToRemoveAccountFromSevrver();
            new DirectoryInfo(Application.persistentDataPath).Delete(true);
            new DirectoryInfo(Application.temporaryCachePath).Delete(true);

            QuitFromApp.Dispatch(false);
        }

        private async Task TryToRemoveAccountFromSevrver()
        {
            if (!DeleteFromServer)
            {
                return;
            }

            await ServerApi.DeleteAccount();
        }
    }
}
