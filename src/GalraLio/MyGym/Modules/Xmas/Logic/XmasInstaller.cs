/*
 * Installs the "Xmas" add-on at normal priority. Its app context installer registers XmasTimeline
 * for configuration. Its game context installer injects a new wheel items modifier and registers
 * it with the wheel items provider. The installer serves as its own logic initializer, and Prepare
 * does nothing.
 */
namespace GalraLio.MyGym.Modules.Xmas.Logic
{
	using MyGym.Logic.Serialization;
	using MyGym.Logic.WheelOfFortune;
	using strange.extensions.command.api;
	using strange.extensions.injector.api;

	/// <summary>
	/// Add-on of the Christmas event: its dates come from the remote configuration and its
	/// modifier changes the wheel's prizes while it lasts.
	/// </summary>
	public class XmasInstaller : IAddonInstaller, ILogicComponentInitializer
	{
		public IContextInstaller AppContextInstaller
		{
			// A new installer is built on every read; the same holds for the game installer below.
			get { return new AppInstaller(); }
		}

		public GameContextInstaller GameContextInstaller
		{
			get { return new GameInstaller(); }
		}

		public ILogicComponentInitializer LogicInitializer
		{
			get { return this; }
		}

		public Priority Priority
		{
			get { return Priority.Normal; }
		}

		public string Name
		{
			get { return "Xmas"; }
		}

		public void Prepare()
		{
		}

		private class AppInstaller : AppContextInstaller
		{
			protected override void ExecuteAfterBind()
			{
				RegisterObjectToConfigure<XmasTimeline>();
			}
		}

		private class GameInstaller : GameContextInstaller
		{
			[Inject]
			public IWheelItemsProvider WheelItemsProvider { get; set; }

			protected override void InstallSharedComponents(IInjectionBinder injectionBinder, ICommandBinder commandBinder)
			{
				var modifier = new XmasWheelItemsModifier();
				// The modifier is injected before it is registered, so its dependencies are filled
				// before the provider can use it.
				injectionBinder.injector.Inject(modifier);
				WheelItemsProvider.RegisterWheelItemsModifier(modifier);
			}
		}
	}
}
