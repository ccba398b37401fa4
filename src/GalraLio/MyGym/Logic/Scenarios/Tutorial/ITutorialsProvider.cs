/*
 * Declares the source of the tutorial sequences, handed out as a list.
 */
namespace GalraLio.MyGym.Logic.Scenarios.Tutorial
{
	using System.Collections.Generic;

	public interface ITutorialsProvider
	{
		List<TutorialSequence> GetTutorialSequences();
	}
}
