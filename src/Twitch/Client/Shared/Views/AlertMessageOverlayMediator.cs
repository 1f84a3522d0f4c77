using System.Collections.Generic;
using Twitch.Client.Shared.Views;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Twitch.Client.Shared.Views
{
    /// <summary>
    /// Mediator for the Alert Message Overlay
    /// </summary>
    public partial class AlertMessageOverlayMediator : Mediator
    {
        /// <inheritdoc />
        public AlertMessageOverlayMediator()
        {
            // Linked list so expired alerts can be removed from the middle while walking it in
            // Update.
            alertMessages = new LinkedList<AlertMessage>();
        }

        /// <inheritdoc />
        public override void OnRegister()
        {
            base.OnRegister();
            // Listener must be removed in OnRemove, otherwise the signal keeps calling a destroyed
            // mediator.
            ShowAlertMessageSignal.AddListener(AddAlertMessage);
        }

        /// <inheritdoc />
        public override void OnRemove()
        {
            base.OnRemove();
            ShowAlertMessageSignal.RemoveListener(AddAlertMessage);
        }

        /// <summary>
        /// Adds an alert message to the end of the stack
        /// </summary>
        private void AddAlertMessage(string message, Color color)
        {
            AlertMessage alert = new AlertMessage();
            alert.Message = message;
            alert.Color = color;
            // Each alert lives five seconds; the last second is used for the fade-out in OnGUI.
            alert.SecondsLeft = 5f;

            alertMessages.AddLast(alert);
        }

        /// <inheritdoc />
        private void Update()
        {
            LinkedListNode<AlertMessage> currAlert = alertMessages.First;
            while (currAlert != null)
            {
                currAlert.Value.SecondsLeft -= Time.deltaTime;
                // Next is read before Remove, because a removed node's Next is cleared and the
                // walk would stop early.
                var next = currAlert.Next;
                if (currAlert.Value.SecondsLeft <= 0)
                {
                    alertMessages.Remove(currAlert);

                    // shift up by one, since only one about went away
                    if (alertMessages.First != null)
                    {
                        // Adds one row of shift so the remaining alerts start where they were and
                        // slide up, instead of jumping.
                        alertYShift += 1;
                    }
                    // but if there are now no more alerts, stop immediately, otherwise it will pop up
                }
                currAlert = next;
            }

            // shift up alerts
            alertYShift -= Time.deltaTime * 2;
            if (alertYShift < 0)
            {
                // Shift decays at two rows per second and never goes below zero; a removal
                // mid-list gives one row, about half a second of slide.
                alertYShift = 0;
            }
        }

        /// <inheritdoc />
        private void OnGUI()
        {
            // straight message GUI for reasons, i'm bad at shaders
            LinkedListNode<AlertMessage> currAlert = alertMessages.First;
            int count = 0;
            while(currAlert != null)
            {
                // only set up the font styles once we need to, this'll save if someone doesn't use the overlay
                if (alertLabelGUIStyle == null)
                {
                    // GUI.skin is only usable inside OnGUI, so the style is built lazily here
                    // rather than in the constructor.
                    alertLabelGUIStyle = new GUIStyle(GUI.skin.label);
                    alertLabelGUIStyle.font = LoadingOverlay.Font;
                    alertLabelGUIStyle.fontStyle = LoadingOverlay.Style;
                    alertLabelGUIStyle.fontSize = 36;
                    alertLabelGUIStyle.alignment = TextAnchor.MiddleCenter;
                    alertLabelGUIStyle.normal.textColor = Color.white;
                }

                // set alpha
                Color finalColor = currAlert.Value.Color;
                if (currAlert.Value.SecondsLeft <= 1f)
                {
                    // Alpha scales with the time left during the final second, e.g. 0.25 seconds
                    // left gives a quarter of the original alpha.
                    finalColor.a = currAlert.Value.Color.a * currAlert.Value.SecondsLeft;
                }
                GUI.color = finalColor;
                Color blackColor = Color.black;
                blackColor.a = finalColor.a;
                // Rows are 30 pixels apart; the third alert with a shift of 0.5 sits at (2 + 0.5)
                // * 30 = 75 pixels.
                float height = ((count * 1f) + alertYShift) * 30f;
                GUI.color = blackColor;
                // Black copy drawn first, offset by two pixels, acts as a drop shadow under the
                // colored label.
                GUI.Label(new Rect(2f, height + 2f, Screen.width, Screen.height * .5f), currAlert.Value.Message, alertLabelGUIStyle);
                GUI.color = finalColor;
                GUI.Label(new Rect(0f, height, Screen.width, Screen.height * .5f), currAlert.Value.Message, alertLabelGUIStyle);
                currAlert = currAlert.Next;
                count++;
            }
        }
    }
}
