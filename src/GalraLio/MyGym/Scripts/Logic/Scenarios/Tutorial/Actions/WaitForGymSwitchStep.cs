/*
 * Tutorial step that sends FinishEvent when a switch to another gym is signalled, for any player.
 */
using GalraLio.MyGym.Core.Network.Friends;
using GalraLio.MyGym.Core.Strange.Signals;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions
{
	public class WaitForGymSwitchStep : WaitForSignalStep<SwitchToAnotherGym, Player>
	{
		protected override void OnSignal(Player player)
		{
			Fsm.Event(FinishEvent);
		}
	}
}
