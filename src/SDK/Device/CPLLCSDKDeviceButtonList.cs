/*
 * Keeps the owner and the device that a button-list driver works with, and builds its item list
 * during construction. newList is called from the constructor, so an override runs before a
 * derived constructor's body. The default list takes its cover type from the owner's settings and
 * names its items item plus 1 to number: for example, item Scene with the default of 10 gives
 * Scene1 to Scene10.
 */
using System;
using SOLNOTEC.BaseClass;
using SOLNOTEC.SDK.Extension;
using SOLNOTEC.SDK.Host;

namespace SOLNOTEC.SDK.Device
{
    /// <summary>
    /// Driver for a device whose items are a list of buttons.
    /// </summary>
    public class CPLLCSDKDeviceButtonList
    {
        private readonly ICPLLCOwner eeOwner;
        private readonly SOLNOTECListButtonsDevice eeDevice;
        protected readonly CPLLCSDKExtensionUIButtonList _list;
        public Action<string> onConsole;

        public CPLLCSDKDeviceButtonList(ICPLLCOwner owner, SOLNOTECListButtonsDevice device, string item, int number = 10)
        {
            eeOwner = owner;
            eeDevice = device;
            _list = newList(item, number);
        }

        protected virtual CPLLCSDKExtensionUIButtonList newList(string item, int number)
        {
            return new CPLLCSDKExtensionUIButtonList(getOwner(), getSettings().coverType, 100, item, number);
        }

        protected SOLNOTECListButtonsDevice getDevice()
        {
            return eeDevice;
        }

        protected ICPLLCOwner getOwner()
        {
            return eeOwner;
        }

        protected CPLLCSDKDeviceSettings getSettings()
        {
            return eeOwner.Settings;
        }
    }
}
