using GalraLio.MyGym.Logic.Serialization;

namespace GalraLio.MyGym.Modules
{
	/// <summary>
	/// An add-on of the game: what it adds to the app context and to the game context, and what
	/// it prepares in logic. Add-ons are installed by Priority.
	/// </summary>
	public interface IAddonInstaller
	{
		IContextInstaller AppContextInstaller { get; }

		GameContextInstaller GameContextInstaller { get; }

		ILogicComponentInitializer LogicInitializer { get; }

		Priority Priority { get; }

		string Name { get; }
	}
}
