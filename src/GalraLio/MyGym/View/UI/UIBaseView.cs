using System;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.MyGym.View.UI
{
    public delegate void OnLiveUpdate_Delegate();

    /// <summary>
    /// A window: shown means its object is active. Its "btnClose" element, if any, closes it
    /// unless closing is prevented.
    /// </summary>
    [RequireComponent(typeof(UIGenericView))]
    public abstract class UIBaseView : MonoBehaviour
    {
        [HideInInspector] public Action OnUpdateContentOnShow_Callback;
        [HideInInspector] public Action OnHide_Callback;
        /// <summary>
        /// A second hide callback, for whoever opened the window besides its presenter.
        /// </summary>
        [HideInInspector] public Action OnHideHandler;

        private UIGenericView genericView_;
        private bool closePrevented;

        public UIGenericView genericView => genericView_ ? genericView_ : (genericView_ = GetComponent<UIGenericView>());

        public abstract WindowType Type { get; }

        public bool IsShown => gameObject.activeSelf;

        protected virtual void Awake()
        {
            var close = genericView.GetTransform("btnClose", false);
            if (close != null)
                close.GetComponent<Button>().onClick.AddListener(Close);
        }

        public void Show()
        {
            Show(null);
        }

        /// <summary>
        /// Options are read by windows that take them (Window&lt;,&gt;); others ignore them.
        /// </summary>
        public virtual void Show(object options)
        {
            gameObject.SetActive(true);
            Debug.LogFormat("Window shown: {0}", Type);
            OnShow();
        }

        public void Hide()
        {
            if (!IsShown) return;
            gameObject.SetActive(false);
            OnHide();
        }

        /// <summary>
        /// Hides the window unless PreventWindowClose holds it open.
        /// </summary>
        public void Close()
        {
            if (!closePrevented) Hide();
        }

        protected void PreventWindowClose(bool prevent)
        {
            closePrevented = prevent;
        }

        protected virtual void OnShow()
        {
            OnUpdateContentOnShow_Callback?.Invoke();
        }

        protected virtual void OnHide()
        {
            OnHide_Callback?.Invoke();
            OnHideHandler?.Invoke();
        }
    }
}
