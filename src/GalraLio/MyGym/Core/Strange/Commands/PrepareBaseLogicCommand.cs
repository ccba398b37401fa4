/*
 * Base preparation command whose Execute does nothing; subclasses call it first.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace GalraLio.MyGym.Core.Strange.Commands
{
    public class PrepareBaseLogicCommand : Command
    {
        public override void Execute()
        {
        }
    }
}
