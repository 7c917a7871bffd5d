namespace SOLNOTEC.SDK.Device
{
    /// <summary>
    /// Driver for Device Item that has multi states but only one could be true(set) at a moment and others will be neglected(unset)
    /// </summary>
    public class CPLLCSDKDeviceListInterlock : CPLLCSDKDeviceButtonList
    {
        public CPLLCSDKDeviceListInterlock(ICPLLCOwner owner
            , BaseClass.SOLNOTECListButtonsDevice device
            , string item
            , int number = 10) : base(owner, device, item, number) { }

        /// <summary>
        /// Overrides the base list factory so this device always builds an interlock list.
        /// </summary>
        protected override Extension.CPLLCSDKExtensionUIButtonList newList(string item, int number)
        {
            onConsole?.Invoke($"CPLLCSDKDeviceListInterlock.newList({getDevice().Name},{item},{number})");
            return new Extension.CPLLCSDKExtensionUIListInterlock(getOwner(), getSettings().coverType, 100, item, number);
        }

        /// <summary>
        /// Reads the interlock list's active item; yields an empty string, never null, when _list
        /// is not an interlock list or it reports no current item.
        /// </summary>
        public string Current => (_list as Extension.CPLLCSDKExtensionUIListInterlock)?.Current ?? string.Empty;

        /// <summary>
        /// Does nothing beyond logging when _list is not an interlock list.
        /// </summary>
        public void setMode(string mode)
        {
            onConsole?.Invoke($"CPLLCSDKDeviceListInterlock.setMode({getDevice().Name},{mode}");
            (_list as Extension.CPLLCSDKExtensionUIListInterlock)?.setMode(mode);
        }

    }
}
