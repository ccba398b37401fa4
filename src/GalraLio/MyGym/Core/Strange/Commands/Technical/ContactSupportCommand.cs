using System;
using strange.extensions.command.impl;
using GalraLio.MyGym.Core.Network.Requests;
using UnityEngine;

namespace GalraLio.MyGym.Core.Strange.Commands.Technical
{
    /// <summary>
    /// Bound to ContactSupportRequest: opens a mail to the support address of the app settings.
    /// </summary>
    public class ContactSupportCommand : Command
    {
        [Inject]
        public SupportRequest Request { get; set; }

        [Inject]
        public AppSettings AppSettings { get; set; }

        public override void Execute()
        {
            Application.OpenURL(string.Format("mailto:{0}?subject={1}&body={2}", AppSettings.Data.SupportEmail,
                Uri.EscapeDataString(Request.Topic ?? string.Empty), Uri.EscapeDataString(Request.Message ?? string.Empty)));
        }
    }
}
