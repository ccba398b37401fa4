namespace GalraLio.MyGym.Logic.Scenarios
{
	using strange.extensions.injector.api;
	using UnityEngine;

	/// <summary>
	/// Runs a scenario as an injected copy of its asset; the copy is destroyed when it finishes.
	/// </summary>
	public class ScenarioRunner : IScenarioRunner
	{
		[Inject]
		public IInjectionBinder Binder { get; set; }

		public T Run<T>(T scenario) where T : Scenario
		{
			var instance = Object.Instantiate(scenario);
			Binder.injector.Inject(instance);
			instance.Finished += finished => Object.Destroy(finished.gameObject);
			return instance;
		}
	}
}
