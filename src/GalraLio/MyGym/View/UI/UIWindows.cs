using System.Linq;
using UnityEngine;

namespace GalraLio.MyGym.View.UI
{
    /// <summary>
    /// The windows under this object (inactive ones included); opens them by window type.
    /// </summary>
    public class UIWindows : MonoBehaviour
    {
        public UIBaseView[] Views => GetComponentsInChildren<UIBaseView>(true);

        public UIBaseView Get(WindowType type)
        {
            return Views.FirstOrDefault(view => view.Type.Is(type));
        }

        public UIBaseView Show(WindowType type, object options = null)
        {
            var view = Get(type);
            if (view == null)
            {
                Debug.LogErrorFormat("No window for type {0}.", type);
                return null;
            }
            view.Show(options);
            return view;
        }

        /// <summary>
        /// Back to the default screen: every open window that may close is closed.
        /// </summary>
        public void OnShowDefault()
        {
            foreach (var view in Views.Where(view => view.IsShown))
                view.Close();
        }
    }
}
