using GalraLio.MyGym.Core;
using UnityEngine;

namespace GalraLio.MyGym.View.UI.Windows
{
    /// <summary>
    /// A window with a view model (injected from the game context when first used) and options:
    /// Show parses the options it is given, or the window's defaults.
    /// </summary>
    public abstract class Window<TViewModel, TOptions> : UIBaseView
        where TViewModel : class, new()
        where TOptions : class
    {
        private TViewModel viewModel;

        public TViewModel ViewModel => viewModel ?? (viewModel = CreateViewModel());

        protected abstract TOptions DefaultOptions { get; }

        protected abstract void ParseOptions(TOptions opts);

        public override void Show(object options)
        {
            ParseOptions(options as TOptions ?? DefaultOptions);
            base.Show(options);
        }

        private static TViewModel CreateViewModel()
        {
            var model = new TViewModel();
            GameObject.Find("Game Context").GetComponent<IBinderProvider>().Binder.injector.Inject(model, false);
            return model;
        }
    }
}
