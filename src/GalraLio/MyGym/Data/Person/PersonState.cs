/*
 * Lists a person's states: idle, working out, exercise complete, leaving.
 */
namespace GalraLio.MyGym.Data.Person
{
	public enum PersonState
	{
		Idle,
		Workout,
		ExerciseComplete,
		Leaving,
	}
}
