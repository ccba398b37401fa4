using strange.extensions.injector.api;

namespace GalraLio.MyGym.Core
{
    /// <summary>
    /// Gives objects created outside the context (PlayMaker actions) the context's binder.
    /// </summary>
    public interface IBinderProvider
    {
        IInjectionBinder Binder { get; }
    }
}
