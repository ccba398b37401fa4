namespace GalraLio.MyGym.Logics
{
	/// <summary>
	/// The player's in-game message service; LaunchGameCommand requests it so that it exists
	/// before the game starts.
	/// </summary>
	public class Messaging
	{
	}
}
