/*
 * Builds one UI button from a single id. establishProperties creates its four properties,
 * establishActions registers its press command and, optionally, a sequence action and an event,
 * and createUI emits XML that binds to those same names. establishProperties must run before
 * initializeUI or updateUI. hasSequence and hasEvent must be set before establishActions, because
 * a press looks the event up by id.
 */
using System;
using System.Collections.Generic;
using SOLNOTEC.SDK.Host;
using Crestron.DeviceDrivers.EntityModel.Data;

namespace SOLNOTEC.SDK.Extension
{
    /// <summary>
    /// A button of the extension's UI: its text, UI text, visible and enabled properties, and a UI
    /// command that presses it. With hasSequence it is a sequence action too; with hasEvent a press
    /// also raises an event of its own.
    /// </summary>
    public class CPLLCSDKExtensionUIButton : CPLLCSDKExtensionUI
    {
        private readonly string eeId;
        private readonly CPLLCSDKUIXButton eeButton;
        private SOLNOTECProperty<string> eeText;
        private SOLNOTECProperty<string> eeUiText;
        private SOLNOTECProperty<bool> eeVisible;
        private SOLNOTECProperty<bool> eeEnabled;
        public bool hasSequence = true;
        public bool hasEvent = true;
        public Action onButtonPressed;

        public CPLLCSDKExtensionUIButton(ICPLLCOwner owner, string title, int ordering, CPLLCSDKUIXButton button) : base(owner)
        {
            eeId = title;
            eeButton = button;
        }

        public void establishProperties()
        {
            eeText = new SOLNOTECProperty<string>(owner, eeId + RES.UIXTXT);
            eeUiText = new SOLNOTECProperty<string>(owner, eeId + RES.UIXUIT);
            eeVisible = new SOLNOTECProperty<bool>(owner, eeId + RES.UIXVIS);
            eeEnabled = new SOLNOTECProperty<bool>(owner, eeId + RES.UIXENA);
        }

        public void establishActions()
        {
            // The UI command and the sequence action both end in eePress, so either kind of press
            // behaves the same.
            SOLNOTECAction.UI(owner, eeId + RES.UIXCMD).onExecuted += eePress;
            if (hasSequence)
            {
                SOLNOTECAction.SQ(owner, eeId + RES.UIXSEQ, eeButton.text).onExecuted += eePress;
            }
            if (hasEvent)
            {
                // The event is keyed by the bare id, which is the same key eePress reads back.
                owner.Events[eeId] = new SOLNOTECEvent(owner, eeId, eeButton.uiText, true);
            }
        }

        private void eePress(string id, IDictionary<string, DriverEntityValue> values)
        {
            // eeRun logs the command id and routes any exception to onException, so a failing
            // handler does not escape to the host; the event is raised before onButtonPressed
            // runs.
            eeRun(id, delegate
            {
                if (hasEvent)
                {
                    owner.Events[eeId].Trigger();
                }
                onButtonPressed?.Invoke();
            });
        }

        public void initializeUI()
        {
            updateUI(eeButton.text, eeButton.uiText, true, true);
        }

        /// <summary>
        /// Each assignment notifies the host, so one call sends four property changes.
        /// </summary>
        public void updateUI(string text, string uiText, bool visible, bool enabled)
        {
            eeText.Value = text;
            eeUiText.Value = uiText;
            eeVisible.Value = visible;
            eeEnabled.Value = enabled;
        }

        public string createUI(int indent)
        {
            // With indent 4 and id Stop, this yields four spaces and a button element whose
            // command is StopPress and whose text binds to StopText.
            return new string(' ', indent) + String.Format(RES.UIXBTN, eeId + RES.UIXCMD, eeId + RES.UIXTXT, eeId + RES.UIXUIT, eeId + RES.UIXVIS, eeId + RES.UIXENA);
        }
    }
}
