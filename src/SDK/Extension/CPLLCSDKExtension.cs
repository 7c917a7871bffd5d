/*
 * Provides the base of an extension entity. Configuration attributes are checked by type and
 * range, host-facing properties and events are kept in dictionaries by id, and ICPLLCOwner is the
 * bridge through which the helper parts reach the host's entity model. Configuration from the host
 * goes through ApplyConfigurationItems into CPLLCSDKAttributes.set, and each failing item's error
 * text is collected under its key. beginExtension marks the entity as initializing, endExtension
 * wires the apply callback into a configuration controller, and onEnd clears the flag and uses the
 * licence to choose between the full UI and the disabled one.
 */
using System;
using System.Collections.Generic;
using SOLNOTEC.BaseClass;
using SOLNOTEC.License;
using SOLNOTEC.SDK.Host;
using Crestron.DeviceDrivers.EntityModel;
using Crestron.DeviceDrivers.EntityModel.Data;
using Crestron.DeviceDrivers.SDK;
using Crestron.DeviceDrivers.SDK.EntityModel;

namespace SOLNOTEC.SDK.Extension
{
    /// <summary>
    /// The configuration attributes of an extension with their current values.
    /// </summary>
    public class CPLLCSDKAttributes
    {
        private readonly Dictionary<string, object> eeValues = new Dictionary<string, object>();
        /// <summary>
        /// Holds inclusive min and max for number attributes only; in set, whether an id has an
        /// entry here decides between the number check and the boolean check.
        /// </summary>
        private readonly Dictionary<string, long[]> eeRanges = new Dictionary<string, long[]>();

        public void addNumber(string id, string display, string description, long value, long min, long max, bool flag1, bool flag2)
        {
            eeValues[id] = value;
            eeRanges[id] = new[] { min, max };
        }

        public void addBoolean(string id, string display, string description, bool value, bool flag1, bool flag2)
        {
            eeValues[id] = value;
        }

        public long getLong(string id)
        {
            // Yields 0 for an unknown id and for a stored non-long alike, so 0 cannot tell these
            // from a real zero; getBool likewise yields false.
            return eeValues.TryGetValue(id, out object value) && value is long number ? number : 0;
        }

        public bool getBool(string id)
        {
            return eeValues.TryGetValue(id, out object value) && value is bool flag && flag;
        }

        /// <summary>
        /// Stores a value; returns the error text when its type or range is wrong. Unknown ids are
        /// passed over.
        /// </summary>
        internal string set(string id, object value)
        {
            if (!eeValues.ContainsKey(id))
            {
                return null;
            }
            // Example: with range 1 to 86400, a long 0 or 86401 returns the range text, while 1 or
            // 86400 is stored; an int 5 fails the long pattern and gets ATTERRNUM.
            if (eeRanges.TryGetValue(id, out long[] range))
            {
                if (!(value is long number))
                {
                    return RES.ATTERRNUM;
                }
                if (number < range[0] || number > range[1])
                {
                    return String.Format(RES.ATTERRRNG, range[0], range[1]);
                }
            }
            else if (!(value is bool))
            {
                return RES.ATTERRBOL;
            }
            // Reached only after the checks pass, so a rejected value leaves the earlier one in
            // place.
            eeValues[id] = value;
            return null;
        }
    }

    /// <summary>
    /// Implements ICPLLCOwner on top of ReflectedAttributeDriverEntity, so the helper parts reach
    /// the host only through setProperty, raiseEvent and setAction.
    /// </summary>
    public abstract class CPLLCSDKExtension : ReflectedAttributeDriverEntity, ICPLLCOwner, IDisposable
    {
        /// <summary>
        /// Console sink; while it is null, toConsole and onException print nothing.
        /// </summary>
        public Action<string> onConsole;
        protected bool isTesting;
        protected bool isEnabled;
        protected bool isInitialized;
        protected bool _hasError;
        protected readonly Dictionary<string, string> configurationErrors = new Dictionary<string, string>();

        protected CPLLCSDKExtension(DriverControllerCreationArgs args, DriverImplementationResources resources, SOLNOTECBaseDevice device, CPLLCSDKDeviceSettings settings, string id)
        {
            Device = device;
            Settings = settings;
        }

        public SOLNOTECBaseDevice Device { get; }
        public CPLLCSDKDeviceSettings Settings { get; }
        public CPLLCSDKAttributes Attributes { get; } = new CPLLCSDKAttributes();
        public Dictionary<string, SOLNOTECProperty> Properties { get; } = new Dictionary<string, SOLNOTECProperty>();
        public Dictionary<string, SOLNOTECEvent> Events { get; } = new Dictionary<string, SOLNOTECEvent>();
        public DataDrivenConfigurationController ConfigurationController { get; private set; }
        protected bool isLicensed { get; private set; }
        protected bool initializing { get; private set; }

        //
        // CONSOLE
        //
        public void toConsole(string message)
        {
            onConsole?.Invoke(message);
        }

        public void onException(string message, Exception ex)
        {
            // The flag is set before logging, so it is set even when no console is attached.
            _hasError = true;
            toConsole(message + RES.ENDVAL + ex);
        }

        //
        // OWNER
        //
        public void setProperty(string id, object value)
        {
            NotifyPropertyChanged(id, value);
        }

        public void raiseEvent(string id)
        {
            RaiseEvent(id);
        }

        public void setAction(string id, Action<IDictionary<string, DriverEntityValue>> execute)
        {
            RegisterCommand(id, execute);
        }

        //
        // CONFIGURATION
        //
        protected void beginExtension(bool flag1, bool flag2)
        {
            initializing = true;
        }

        protected void endExtension(DataDrivenConfigurationController.ApplyConfigurationItemsCallback apply)
        {
            ConfigurationController = new DataDrivenConfigurationController(apply);
        }

        /// <summary>
        /// Each item is checked on its own, so valid items are stored even when others in the same
        /// call fail. For a known attribute, an item whose value is null fails the type check.
        /// Unknown ids neither store a value nor report an error.
        /// </summary>
        protected virtual ConfigurationItemErrors ApplyConfigurationItems(DataDrivenConfigurationController.ApplyConfigurationAction action, string stepId, IDictionary<string, DriverEntityValue?> values)
        {
            configurationErrors.Clear();
            foreach (KeyValuePair<string, DriverEntityValue?> pair in values)
            {
                string error = Attributes.set(pair.Key, pair.Value?.Value);
                if (error != null)
                {
                    configurationErrors[pair.Key] = error;
                }
            }
            return handleApplyConfigurationItemsReturn();
        }

        protected ConfigurationItemErrors handleApplyConfigurationItemsReturn()
        {
            // Null stands for success, which the console host prints as ok; one rejected Duration
            // gives an errors object holding that single key.
            return configurationErrors.Count == 0 ? null : new ConfigurationItemErrors(configurationErrors);
        }

        //
        // PROPERTIES
        //
        protected void establishPropertiesUI()
        {
            foreach (string id in new[] { RES.EXTEXEUIG, RES.EXTEXEUIX })
            {
                Properties[id] = new SOLNOTECProperty<string>(this, id);
            }
        }

        protected void establishPropertiesMain()
        {
            foreach (string id in new[] { RES.EXTEXEMSG, RES.EXTEXERST, RES.EXTEXEPRG })
            {
                Properties[id] = new SOLNOTECProperty<string>(this, id);
            }
            // RunEnabled is the only boolean among these; assigning an id again replaces the
            // earlier property in the dictionary.
            Properties[RES.EXTEXERNE] = new SOLNOTECProperty<bool>(this, RES.EXTEXERNE);
        }

        //
        // END OF CONFIGURATION: THE LICENCE DECIDES BETWEEN THE FULL AND THE DISABLED UI
        //
        protected void onEnd()
        {
            // The flag is cleared before the licence check, so the UI update and onInitialize that
            // follow no longer see initializing.
            initializing = false;
            isLicensed = LicenseServer.Validate(Settings.licenseKey, Settings.licenseBundle, out string message);
            if (isLicensed)
            {
                updateUiDefinition();
                onInitialize();
                return;
            }
            // Requires that establishPropertiesMain has run, since Message is fetched by key; the
            // licence text is shown there and is also passed to the disabled UI.
            Properties[RES.EXTEXEMSG].Value = message;
            disableUIDefinition(message);
        }

        public abstract void updateUiDefinition();

        public abstract void disableUIDefinition(string message = "", bool click = false, bool tile = true);

        public abstract void onInitialize();

        public virtual void Dispose()
        {
        }
    }
}
