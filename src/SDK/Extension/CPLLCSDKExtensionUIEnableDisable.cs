/*
 * Keeps an on/off state in step with a boolean attribute, a host property and a toggle command,
 * and raises an On or Off event only when the value actually changes. establishProperties must run
 * before retrieveAttributes or any toggle, because every change goes through eeSet, which writes
 * the property.
 */
using System;
using SOLNOTEC.SDK.Host;

namespace SOLNOTEC.SDK.Extension
{
    /// <summary>
    /// Turns the extension on and off: a boolean attribute (on by default), a State property, a UI
    /// command that toggles it, and an event for each change.
    /// </summary>
    public class CPLLCSDKExtensionUIEnableDisable : CPLLCSDKExtensionUI
    {
        private readonly string eeId;
        private SOLNOTECProperty<bool> eeState;
        public Action<bool> onValueChanged;

        public CPLLCSDKExtensionUIEnableDisable(ICPLLCOwner owner, string title, int ordering) : base(owner)
        {
            eeId = title;
        }

        public bool State { get; private set; } = true;

        public void establishAttributes()
        {
            owner.Attributes.addBoolean(eeId, eeId, RES.ATTENBDSC, true, false, false);
        }

        public void establishProperties()
        {
            eeState = new SOLNOTECProperty<bool>(owner, eeId + RES.UIESTA);
        }

        public void establishActions()
        {
            // The new state is set, and its event raised, before onValueChanged is told about it.
            SOLNOTECAction.UI(owner, eeId + RES.UIETOG).onExecuted += (id, values) => eeRun(id, delegate
            {
                eeSet(!State);
                onValueChanged?.Invoke(State);
            });
        }

        public void establishEvents()
        {
            foreach (string id in new[] { eeId + RES.UIEON, eeId + RES.UIEOFF })
            {
                owner.Events[id] = new SOLNOTECEvent(owner, id, id, true);
            }
        }

        public void retrieveAttributes()
        {
            eeSet(owner.Attributes.getBool(eeId));
        }

        private void eeSet(bool state)
        {
            // Example: with State true, reading the attribute as false counts as a change, so the
            // id plus Off is raised. Reading true afterwards writes the property but raises
            // nothing. A missing event entry is passed over.
            bool changed = state != State;
            State = state;
            eeState.Value = state;
            if (changed && owner.Events.TryGetValue(eeId + (state ? RES.UIEON : RES.UIEOFF), out SOLNOTECEvent changedEvent))
            {
                changedEvent.Trigger();
            }
        }

        /// <summary>
        /// Unregisters the toggle command by handing null to setAction.
        /// </summary>
        public override void Dispose()
        {
            SOLNOTECAction.Remove(owner, eeId + RES.UIETOG);
        }
    }
}
