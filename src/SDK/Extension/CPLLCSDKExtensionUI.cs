using System;
using SOLNOTEC.BaseClass;
using SOLNOTEC.SDK.Host;

namespace SOLNOTEC.SDK.Extension
{
    /// <summary>
    /// A part of an extension's UI and configuration.
    /// </summary>
    public abstract class CPLLCSDKExtensionUI : IDisposable
    {
        protected readonly ICPLLCOwner owner;
        public Action<string> onConsole;
        public Action<string, Exception> onException;

        protected CPLLCSDKExtensionUI(ICPLLCOwner owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Runs a UI command; a failure goes to onException.
        /// </summary>
        protected void eeRun(string id, Action action)
        {
            onConsole?.Invoke(RES.UIXRUN + id);
            try
            {
                action();
            }
            catch (Exception ex)
            {
                onException?.Invoke(RES.UIXERR, ex);
            }
        }

        /// <summary>
        /// Adds a boolean attribute where the settings prompt for it.
        /// </summary>
        protected void eeAdd(bool prompt, string id, string display, bool value)
        {
            if (prompt)
            {
                owner.Attributes.addBoolean(id, display, display, value, false, false);
            }
        }

        /// <summary>
        /// The attribute's value where the settings prompt for it, else the default.
        /// </summary>
        protected bool eeGet(bool prompt, string id, bool value)
        {
            return prompt ? owner.Attributes.getBool(id) : value;
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// Where the extension shows: home page, room, tile only.
    /// </summary>
    public class CPLLCSDKExtensionUIScreen : CPLLCSDKExtensionUI
    {
        private readonly CPLLCSDKDeviceSettings eeSettings;

        public CPLLCSDKExtensionUIScreen(ICPLLCOwner owner, SOLNOTECBaseDevice device, CPLLCSDKDeviceSettings settings, int ordering) : base(owner)
        {
            eeSettings = settings;
        }

        public void establishAttributes()
        {
            eeAdd(eeSettings.promptScreen, RES.ATTHOM, RES.ATTHOMDSP, eeSettings.defHome);
            eeAdd(eeSettings.promptScreen, RES.ATTROM, RES.ATTROMDSP, eeSettings.defRoom);
            eeAdd(eeSettings.promptTileOnly, RES.ATTTIL, RES.ATTTILDSP, eeSettings.defTileOnly);
        }

        public void retrieveAttributes()
        {
            eeSettings.hasHome = eeGet(eeSettings.promptScreen, RES.ATTHOM, eeSettings.defHome);
            eeSettings.hasRoom = eeGet(eeSettings.promptScreen, RES.ATTROM, eeSettings.defRoom);
            eeSettings.hasTileOnly = eeGet(eeSettings.promptTileOnly, RES.ATTTIL, eeSettings.defTileOnly);
        }
    }

    /// <summary>
    /// What the tile does: a click.
    /// </summary>
    public class CPLLCSDKExtensionUIPrompts : CPLLCSDKExtensionUI
    {
        private readonly CPLLCSDKDeviceSettings eeSettings;

        public CPLLCSDKExtensionUIPrompts(ICPLLCOwner owner, SOLNOTECBaseDevice device, CPLLCSDKDeviceSettings settings, int ordering, bool flag) : base(owner)
        {
            eeSettings = settings;
        }

        public void establishAttributes()
        {
            eeAdd(eeSettings.promptClick, RES.ATTCLK, RES.ATTCLKDSP, eeSettings.defClick);
        }

        public void retrieveAttributes()
        {
            eeSettings.hasClick = eeGet(eeSettings.promptClick, RES.ATTCLK, eeSettings.defClick);
        }
    }
}
