namespace GalraLio.MyGym.Logic.Scenarios
{
	using System;
	using UnityEngine;

	/// <summary>
	/// A scripted sequence: a scene object whose PlayMaker FSM runs the steps; the FSM's
	/// FinishScenario action ends it.
	/// </summary>
	public abstract class Scenario : MonoBehaviour
	{
		public abstract string Id { get; }

		public bool IsFinished { get; private set; }

		/// <summary>
		/// Raised once, by the first Finish.
		/// </summary>
		public event Action<Scenario> Finished = scenario => { };

		public virtual void Finish()
		{
			if (IsFinished)
				return;

			IsFinished = true;
			Finished(this);
		}
	}
}
