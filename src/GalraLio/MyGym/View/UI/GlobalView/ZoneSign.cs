/*
 * Shows an animated overhead sign for one game zone. SetZone and SetAnchor must run before Unity
 * calls Start, because Start reads both fields. On start the sign scales up from zero and picks
 * the icon whose Zone matches. It then resolves the zone's ZoneInfoProvider from the injection
 * binder, hands icon, provider and anchor to the ZoneSignViewModel, and narrows the sign when the
 * provider asks for a short one.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using GalraLio.MyGym.View.UI.OverheadUI;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.MyGym.View.UI.GlobalView
{
    [RequireComponent(typeof(ZoneSignViewModel))]
    [RequireComponent(typeof(OverheadUIIcon))]

    public class ZoneSign : strange.extensions.mediation.impl.View
    {
        [SerializeField]
        [Range(50, 400)]
        [EditorAssigned]
        protected float shortSignWidth = 280;

        [SerializeField]
        [EditorAssigned]
        protected List<ZoneIcon> icons;

        private GameZone zone;
        private ZoneSignAnchor anchor;

        [Inject]
        public strange.extensions.injector.api.IInjectionBinder Binder { get; set; }

        public void SetZone(GameZone zone)
        {
            this.zone = zone;
        }

        public void SetAnchor(ZoneSignAnchor anchor)
        {
            this.anchor = anchor;
            var uiPointer = GetComponent<OverheadUIIcon>();
            // Pins the overhead icon to the anchor's position as read at this call, so later
            // movement of the anchor is not followed.
            uiPointer.worldPositionProvider = new FixedWorldPositionProvider(anchor.transform.position, true);
        }

        protected override void Start()
        {
            base.Start();

            LeanTween.scale(gameObject, Vector3.one, 0.3f)
                .setFrom(Vector3.zero)
                .setEaseOutBack();

            var viewModel = GetComponent<ZoneSignViewModel>();

            viewModel.Icon = this.icons.FirstOrDefault(icon => icon.Zone == zone).Icon;

            // Resolves a binding named by the zone value, so each zone can bind its own
            // ZoneInfoProvider subclass.
            viewModel.InfoProvider = Binder.GetInstance<ZoneInfoProvider>(zone);
            viewModel.Anchor = anchor;

            if(viewModel.InfoProvider.NeedShortSign)
            {
                var rectTransform = GetComponent<RectTransform>();
                // Only the width changes; the current height is kept.
                rectTransform.sizeDelta = new Vector2(shortSignWidth, rectTransform.rect.height);
            }

            name = $"Global View [{zone}]";
        }
    }
}
