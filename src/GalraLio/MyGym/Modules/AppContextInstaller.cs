using GalraLio.MyGym.Data;
using strange.extensions.command.api;
using strange.extensions.injector.api;

namespace GalraLio.MyGym.Modules
{
	/// <summary>
	/// Installs an add-on into the app context: ExecuteAfterBind runs after the context's own
	/// bindings, so the remote configuration is bound by then.
	/// </summary>
	public abstract class AppContextInstaller : IContextInstaller
	{
		private IInjectionBinder binder;

		public void Install(IInjectionBinder injectionBinder, ICommandBinder commandBinder)
		{
			binder = injectionBinder;
			ExecuteAfterBind();
		}

		protected abstract void ExecuteAfterBind();

		/// <summary>
		/// Binds T as a singleton and hands the instance to the remote configuration, which fills
		/// its config properties when configs arrive.
		/// </summary>
		protected void RegisterObjectToConfigure<T>()
		{
			binder.Bind<T>().ToSingleton();
			binder.GetInstance<RemoteConfiguration>().RegisterObjectToConfigure(binder.GetInstance<T>());
		}
	}
}
