using System;
using GalraLio.MyGym.Logic.Common.SkipLogic;
using UnityEngine;

namespace GalraLio.MyGym.View.UI.OverheadUI
{
    /// <summary>
    /// Overhead countdown of a timed process; calls the completion callback once when it ends.
    /// </summary>
    [RequireComponent(typeof(OverheadUIIcon))]
    public class TimerIcon : MonoBehaviour
    {
        [Serializable]
        public class Holder : OverheadIconHolder<TimerIcon>
        {
        }

        private ITimedProcess process;
        private Action onComplete;

        public string Text { get; private set; }

        public void SetData(ITimedProcess process, Action onComplete)
        {
            this.process = process;
            this.onComplete = onComplete;
            Refresh();
        }

        private void Update()
        {
            if (process != null)
                Refresh();
        }

        private void Refresh()
        {
            var left = process.TimeLeft;
            Text = PrintHelper.GetTimeString(left);
            if (left > 0)
                return;

            // Cleared first so the callback runs once even if it shows the icon again.
            var callback = onComplete;
            process = null;
            onComplete = null;
            callback?.Invoke();
        }
    }
}
