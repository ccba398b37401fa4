using strange.extensions.command.api;
using strange.extensions.injector.api;

namespace GalraLio.MyGym.Modules
{
	/// <summary>
	/// Adds an add-on's bindings; called once the context's own bindings are made.
	/// </summary>
	public interface IContextInstaller
	{
		void Install(IInjectionBinder injectionBinder, ICommandBinder commandBinder);
	}
}
