/*
 * A Signal carrying one string payload, declaring no members itself.
 */
using strange.extensions.signal.impl;

namespace GalraLio.MyGym.Core.Custom
{
    public class InstallModuleChannel : Signal<string>
    {
    }
}
