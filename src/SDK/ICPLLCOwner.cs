using System;
using System.Collections.Generic;
using SOLNOTEC.SDK.Extension;
using SOLNOTEC.SDK.Host;
using Crestron.DeviceDrivers.EntityModel.Data;

namespace SOLNOTEC.SDK
{
    /// <summary>
    /// What the UI parts, properties, events and actions call on the extension that owns them.
    /// </summary>
    public interface ICPLLCOwner
    {
        CPLLCSDKDeviceSettings Settings { get; }
        CPLLCSDKAttributes Attributes { get; }
        Dictionary<string, SOLNOTECEvent> Events { get; }
        void setProperty(string id, object value);
        void raiseEvent(string id);
        /// <summary>
        /// Registers a host command; a null execute removes it.
        /// </summary>
        void setAction(string id, Action<IDictionary<string, DriverEntityValue>> execute);
    }
}
