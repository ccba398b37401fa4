using strange.extensions.command.impl;
using UnityEngine;

namespace GalraLio.MyGym.Core.Strange.Commands.Technical
{
    /// <summary>
    /// Bound to QuitFromApp: closes the application.
    /// </summary>
    public class QuitFromAppCommand : Command
    {
        public override void Execute()
        {
            Debug.Log("Quitting the application");
            Application.Quit();
        }
    }
}
