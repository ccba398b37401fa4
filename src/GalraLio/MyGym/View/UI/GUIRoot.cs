/*
 * GUIRoot is a scene view holding the windows, the confirm dialog, the HUD and the wheel window.
 * On Start it subscribes to both window request signals and forwards each request to windows.Show,
 * with or without options. It unsubscribes on destroy.
 */
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.View.UI.HUD;

namespace GalraLio.MyGym.View.UI
{
    /// <summary>
    /// Root of the game's UI: its windows, confirm dialog, HUD and wheel window. Opens the windows
    /// that window requests name.
    /// </summary>
    public class GUIRoot : strange.extensions.mediation.impl.View
    {
        private static GUIRoot instance_;

        /// <summary>
        /// The cache is tested with Unity's object truth check, so a destroyed instance counts as
        /// missing and triggers a new FindObjectOfType. That search can also give null.
        /// </summary>
        public static GUIRoot instance => instance_ ? instance_ : (instance_ = FindObjectOfType<GUIRoot>());

        public UIWindows windows;
        public ModalConfirmWindow confirmWnd;
        public GameHUD hud;
        public WheelOfFortuneView wheelOfFortune;

        [Inject]
        public WindowRequestSignal WindowRequestSignal { get; set; }

        [Inject]
        public WindowWithOptionsRequest WindowWithOptionsRequest { get; set; }

        protected override void Start()
        {
            base.Start();
            WindowRequestSignal.AddListener(OnWindowRequest);
            WindowWithOptionsRequest.AddListener(OnWindowWithOptionsRequest);
        }

        protected override void OnDestroy()
        {
            // Null-conditional, as the injected signals are still null when the view is destroyed
            // without having been injected.
            WindowRequestSignal?.RemoveListener(OnWindowRequest);
            WindowWithOptionsRequest?.RemoveListener(OnWindowWithOptionsRequest);
            base.OnDestroy();
        }

        private void OnWindowRequest(WindowType type)
        {
            windows.Show(type);
        }

        private void OnWindowWithOptionsRequest(WindowType type, object options)
        {
            // The options object is passed on untyped; the window shown decides what it expects.
            windows.Show(type, options);
        }
    }
}
