namespace SOLNOTEC.SDK.Host
{
    public class CPLLCSDKDeviceSettings
    {
        public bool isExtension, hasEnableDisable;
        public string licenseKey, licenseBundle, coverType, uiTitle, iconClose;
        //
        // WHICH ATTRIBUTES THE INSTALLER IS ASKED FOR
        //
        public bool promptScreen, promptPin, promptClick, promptTileOnly, promptTransition, promptAuto;
        public bool promptStop, promptFields, promptFeedback, promptIcons, promptPolling;
        //
        // DEFAULTS, AND THE VALUES IN FORCE
        //
        public bool defClick, defFeedback, defHome, defRoom, defTileOnly;
        public bool hasClick, hasHome, hasRoom, hasTileOnly;
    }
}
