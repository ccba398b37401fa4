using System;
using GalraLio.MyGym.View.UI.OverheadUI;
using UnityEngine;

namespace GalraLio.MyGym.View.News
{
    /// <summary>
    /// The city's mailbox: an overhead icon above it runs overheadUiAction when clicked.
    /// </summary>
    public class MailboxCityObject : MonoBehaviour
    {
        [SerializeField]
        protected GenericOverheadIcon.Holder iconHolder;

        public Action overheadUiAction
        {
            set { iconHolder.instance.onClick = value; }
        }

        private void Awake()
        {
            iconHolder.Instantiate(this);
            iconHolder.icon.worldPositionProvider = new FixedWorldPositionProvider(transform.position, true);
        }
    }
}
