namespace GalraLio.MyGym.Modules
{
	/// <summary>
	/// Prepares an add-on's logic while the game logic is prepared.
	/// </summary>
	public interface ILogicComponentInitializer
	{
		void Prepare();
	}
}
