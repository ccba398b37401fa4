namespace GalraLio.MyGym.Logic.Scenarios
{
	/// <summary>
	/// Puts a scenario asset into the scene and returns the running instance.
	/// </summary>
	public interface IScenarioRunner
	{
		T Run<T>(T scenario) where T : Scenario;
	}
}
