/*
 * Base command whose Execute calls DebugAction, and that call is compiled in only when DEBUG is
 * defined.
 */
using strange.extensions.command.impl;

namespace GalraLio.MyGym.Core.Strange.Commands.Dbg
{
    public abstract class DebugCommand : Command
    {
        [System.Diagnostics.Conditional("DEBUG")]
        protected abstract void DebugAction();

        public sealed override void Execute()
        {
            DebugAction();
        }
    }
}
