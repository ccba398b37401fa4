/*
 * FSM state action that finishes the Scenario component on the FSM's game object as soon as it is
 * entered, then finishes the action itself.
 */
namespace GalraLio.MyGym.Logic.Scenarios.CutScenes
{
	using GalraLio.MyGym.Core.Strange.PlayMaker;
	
	public class FinishScenario : InjectableFsmStateAction
	{
		public override void OnEnter()
		{
			base.OnEnter();
			
			Fsm.GameObject.GetComponent<Scenario>().Finish();
			
			Finish();
		}
	}
}
