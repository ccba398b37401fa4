using System.ComponentModel;
using GalraLio.MyGym.View.CameraHelpers;
using UnityEngine;
using UnityEngine.UI;
using UnityWeld.Binding;

namespace GalraLio.MyGym.View.UI.GlobalView
{
    /// <summary>
    /// What a zone sign shows: icon, zone name and the provider's current template, refreshed
    /// every refreshPeriod seconds. A click moves the camera to the zone when the provider asks
    /// for it, then lets the provider react.
    /// </summary>
    [Binding]
    public class ZoneSignViewModel : MonoBehaviour, INotifyPropertyChanged
    {
        public float refreshPeriod = 1f;

        private ZoneInfoProvider infoProvider;
        private float nextRefresh;

        public event PropertyChangedEventHandler PropertyChanged;

        [Binding]
        public Sprite Icon { get; set; }

        public ZoneSignAnchor Anchor { get; set; }

        public ZoneInfoProvider InfoProvider
        {
            get { return infoProvider; }
            set
            {
                infoProvider = value;
                infoProvider.TemplateChanged += OnTemplateChanged;
                infoProvider.Refresh();
            }
        }

        [Binding]
        public string Name => infoProvider?.Name;

        [Binding]
        public ZoneSignTemplate Template => infoProvider?.CurrentTemplate;

        private void Awake()
        {
            // Stands in for the binding of the sign's button to OnClick.
            GetComponent<Button>()?.onClick.AddListener(OnClick);
        }

        public void OnClick()
        {
            if (infoProvider.ShouldMoveCameraManually)
                CameraController.instance.Animate(new CameraMovement { Position = Anchor.transform.position });
            infoProvider.OnSignClicked();
        }

        private void Update()
        {
            if (infoProvider == null || Time.time < nextRefresh)
                return;
            nextRefresh = Time.time + refreshPeriod;
            infoProvider.Refresh();
        }

        private void OnTemplateChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Template)));
        }
    }
}
