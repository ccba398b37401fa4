using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.View.Actors;
using GalraLio.MyGym.View.UI.Windows.Dialogs;
using UnityEngine;

namespace GalraLio.MyGym.View.UI
{
    public interface IModalConfirmWindow
    {
        /// <summary>
        /// Queues a dialog; a null cancel action means the dialog has only the OK button.
        /// </summary>
        void QueueModalConfirmMessage(string header, string message, Action okAction, string okText,
            Action cancelAction, string cancelText, ModalConfirmWindow.IconType icon = ModalConfirmWindow.IconType.Default);

        /// <summary>
        /// Queues a dialog and completes with true for OK, false for Cancel.
        /// </summary>
        Task<bool> QueueModalConfirmMessageAsync(string header, string message, bool showCancel, string okText,
            string cancelText, ModalConfirmWindow.IconType icon = ModalConfirmWindow.IconType.Default);
    }

    /// <summary>
    /// Shows queued dialogs one at a time on its "panel" element (header, message, btnOk/txtOk,
    /// btnCancel/txtCancel); a click on a button closes the dialog, runs the button's action and
    /// shows the next one.
    /// </summary>
    [RequireComponent(typeof(UIGenericView))]
    public class ModalConfirmWindow : MonoBehaviour, IModalConfirmWindow, IModalDialog
    {
        public enum IconType
        {
            Default,
            NetworkConnection
        }

        private class Dialog
        {
            public string header, message, okText, cancelText;
            public Action ok, cancel;
        }

        private readonly Queue<Dialog> queue = new Queue<Dialog>();
        private Dialog current;

        public bool IsShown => current != null;
        public string Header => current?.header;
        public string Message => current?.message;
        public int QueuedCount => queue.Count;

        public void QueueModalConfirmMessage(string header, string message, Action okAction, string okText,
            Action cancelAction, string cancelText, IconType icon = IconType.Default)
        {
            queue.Enqueue(new Dialog
            {
                header = header, message = message, ok = okAction, okText = okText,
                cancel = cancelAction, cancelText = cancelText
            });
            if (current == null)
                ShowNext();
        }

        public Task<bool> QueueModalConfirmMessageAsync(string header, string message, bool showCancel, string okText,
            string cancelText, IconType icon = IconType.Default)
        {
            var answer = new TaskCompletionSource<bool>();
            QueueModalConfirmMessage(header, message, () => answer.SetResult(true), okText,
                showCancel ? () => answer.SetResult(false) : null, cancelText, icon);
            return answer.Task;
        }

        /// <summary>
        /// An information dialog with a single button.
        /// </summary>
        public void OnCustom(string header, string message)
        {
            QueueModalConfirmMessage(header, message, null, Loc.Get("idContinue"), null, null);
        }

        /// <summary>
        /// The person says the localised message; completes when the player continues.
        /// </summary>
        public Task AskAsGymPerson(string messageId, IPersonView person)
        {
            return QueueModalConfirmMessageAsync(string.Empty, Loc.Get(messageId), false, Loc.Get("idContinue"), null);
        }

        private void ShowNext()
        {
            var view = GetComponent<UIGenericView>();
            current = queue.Count > 0 ? queue.Dequeue() : null;
            view.SetActive("panel", current != null);
            if (current == null)
                return;

            var dialog = current;
            view.SetText("header", dialog.header);
            view.SetText("message", dialog.message);
            view.SetText("txtOk", dialog.okText);
            view.SetButtonCallback("btnOk", () => Answer(dialog.ok));
            view.SetActive("btnCancel", dialog.cancel != null);
            if (dialog.cancel != null)
            {
                view.SetText("txtCancel", dialog.cancelText);
                view.SetButtonCallback("btnCancel", () => Answer(dialog.cancel));
            }
            Debug.LogFormat("Dialog: [{0}] {1} | buttons: [{2}]{3}", dialog.header, dialog.message, dialog.okText,
                dialog.cancel != null ? $" [{dialog.cancelText}]" : string.Empty);
        }

        private void Answer(Action action)
        {
            ShowNext();
            action?.Invoke();
        }
    }
}
