/*
 * Shows one error at a time. A new error is queued while another is shown, unless it forces an
 * override. Hiding runs the callback, then shows the next queued error or restores input.
 */
using System.Collections.Generic;
using Twitch.Client.Shared.Model.Popup;

namespace Twitch.Client.Shared.Views
{
    /// <summary>
    /// Error dialog can be used from anywhere to pop up a generic error screen.
    /// </summary>
    public partial class ErrorDialog : SimpleDialog
    {
        public ErrorDialog()
        {
            DeferredErrors = new Queue<ErrorDialogData>();
        }

        public override void UpdateData(IPopupData newData)
        {
            ErrorDialogData errorData = (ErrorDialogData)newData;

            // ForceOverrideExisting replaces the error on screen instead of queueing behind it.
            if (Current == null || errorData.ForceOverrideExisting)
            {
                base.UpdateData(newData);

                Current = errorData;
                UICamera.InputEnabled = false;
            }
            else
            {
                DeferredErrors.Enqueue(errorData);
            }
        }

        protected override void Hide(SimpleDialogDismissedType type = SimpleDialogDismissedType.Cancel)
        {
            Current = null;
            if (data.Callback != null)
            {
                data.Callback.Invoke(type);
            }
            // Current is cleared first so that UpdateData shows the dequeued error instead of
            // queueing it again. Input stays disabled meanwhile.
            if (DeferredErrors.Count > 0)
            {
                UpdateData(DeferredErrors.Dequeue());
            }
            else {
                UICamera.InputEnabled = true;
                PopupSignal.Dispatch(new ErrorDialogData(), false);
            }
        }
    }
}
