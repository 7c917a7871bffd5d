/*
 * Wraps the host's entity model in small objects, each of which acts only through ICPLLCOwner. A
 * property pushes every new value to its owner, and an event raises itself through the owner. An
 * action registers a command whose calls reach every onExecuted subscriber together with the
 * command id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Crestron.DeviceDrivers.EntityModel.Data;

namespace SOLNOTEC.SDK.Host
{
    /// <summary>
    /// A property whose value reaches the host each time it is set.
    /// </summary>
    public class SOLNOTECProperty
    {
        private readonly ICPLLCOwner eeOwner;
        private readonly string eeId;
        private object eeValue;

        public SOLNOTECProperty(ICPLLCOwner owner, string id)
        {
            eeOwner = owner;
            eeId = id;
        }

        public object Value
        {
            get { return eeValue; }
            set
            {
                eeValue = value;
                // Every assignment notifies the host, even one that repeats the current value.
                eeOwner.setProperty(eeId, value);
            }
        }
    }

    public class SOLNOTECProperty<T> : SOLNOTECProperty
    {
        public SOLNOTECProperty(ICPLLCOwner owner, string id) : base(owner, id) { }

        /// <summary>
        /// Hides the base Value but shares its storage, so a read through either one sees the same
        /// object.
        /// </summary>
        public new T Value
        {
            get { return (T)base.Value; }
            set { base.Value = value; }
        }
    }

    public class SOLNOTECEvent
    {
        private readonly ICPLLCOwner eeOwner;
        private readonly string eeId;

        public SOLNOTECEvent(ICPLLCOwner owner, string id, string description, bool flag)
        {
            eeOwner = owner;
            eeId = id;
        }

        public void Trigger()
        {
            eeOwner.raiseEvent(eeId);
        }

        public static void Remove(ICPLLCOwner owner, string id)
        {
            // Removes only the owner's dictionary entry for the id.
            owner.Events.Remove(id);
        }
    }

    /// <summary>
    /// A host command: a UI command, a sequence action, or a sequence action with one value.
    /// </summary>
    public class SOLNOTECAction
    {
        public event Action<string, IDictionary<string, DriverEntityValue>> onExecuted;

        private SOLNOTECAction(ICPLLCOwner owner, string id)
        {
            // The lambda reads onExecuted when it is called, so handlers added after construction
            // still receive commands.
            owner.setAction(id, values => onExecuted?.Invoke(id, values));
        }

        public static void Remove(ICPLLCOwner owner, string id)
        {
            owner.setAction(id, null);
        }

        public static SOLNOTECAction UI(ICPLLCOwner owner, string id)
        {
            return new SOLNOTECAction(owner, id);
        }

        public static SOLNOTECAction SQ(ICPLLCOwner owner, string id, string name)
        {
            return new SOLNOTECAction(owner, id);
        }

        public static SOLNOTECAction get<T>(ICPLLCOwner owner, string id, string name, string paramId, string paramName, string rangeId, object value)
        {
            return new SOLNOTECAction(owner, id);
        }

        /// <summary>
        /// The value under key as a whole number; 0 when missing or not a number.
        /// </summary>
        public static long getLong(IDictionary<string, DriverEntityValue> values, string key)
        {
            // The value is turned into invariant text and parsed. A long 42 gives 42, while a
            // string 4.5 or a bool, whose text is True or False, gives 0, as do a missing key and
            // a null dictionary.
            return values != null && values.TryGetValue(key, out DriverEntityValue value)
                   && long.TryParse(Convert.ToString(value.Value, CultureInfo.InvariantCulture), out long number) ? number : 0;
        }
    }
}
