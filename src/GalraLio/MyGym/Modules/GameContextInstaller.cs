using strange.extensions.command.api;
using strange.extensions.injector.api;

namespace GalraLio.MyGym.Modules
{
	/// <summary>
	/// Installs an add-on into the game context. The installer is injected first, so it can use
	/// the game's bound components.
	/// </summary>
	public abstract class GameContextInstaller : IContextInstaller
	{
		public void Install(IInjectionBinder injectionBinder, ICommandBinder commandBinder)
		{
			injectionBinder.injector.Inject(this);
			InstallSharedComponents(injectionBinder, commandBinder);
		}

		protected abstract void InstallSharedComponents(IInjectionBinder injectionBinder, ICommandBinder commandBinder);
	}
}
