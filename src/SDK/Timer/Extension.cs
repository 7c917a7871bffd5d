/*
 * Runs one countdown timer as a Crestron driver extension, with Start, Stop and Restart buttons, a
 * tile click and three actions that all lead into the same start and stop code. The constructor
 * builds the UI helpers and registers attributes and properties. Each applied configuration reads
 * the duration (clamped to 1..86400 seconds) and the repeat flag, re-registers actions and events,
 * and redraws the UI for the current enable state. A start, under eeLock, creates a one-shot timer
 * for the duration and a second timer that refreshes the remaining-time text. Every start and stop
 * bumps eeSequence, and each timer callback carries the sequence it was created with, so callbacks
 * from a replaced or stopped timer do nothing. When the one-shot fires, the timer either restarts
 * (repeat on) or stops, then raises the expiry event.
 */
using System;
using System.Collections.Generic;
using SOLNOTEC.BaseClass;
using SOLNOTEC.SDK.Host;
using SOLNOTEC.SDK.Extension;
using SOLNOTEC.Support;
using Crestron.DeviceDrivers.EntityModel;
using Crestron.DeviceDrivers.SDK;
using Crestron.DeviceDrivers.EntityModel.Data;
using Crestron.DeviceDrivers.SDK.EntityModel;

namespace SOLNOTEC.SDK.Timer
{
    public class Extension : CPLLCSDKExtension
    {
        //
        // VARIABLES
        //
        private CPLLCSDKExtensionUIScreen eeuiScreen;
        private CPLLCSDKExtensionUIPrompts eeuiPrompts;
        private CPLLCSDKExtensionUIEnableDisable eeuiEnable;
        private CPLLCSDKExtensionUIButton eeuiStart;
        private CPLLCSDKExtensionUIButton eeuiStop;
        private CPLLCSDKExtensionUIButton eeuiRestart;
        //
        private SOLNOTECTimer eeTimer;
        /// <summary>
        /// Created with interval 1 and its first flag set; its callback only refreshes the status
        /// and remaining-time feedback.
        /// </summary>
        private SOLNOTECTimer eeCountdown;
        /// <summary>
        /// Guards every start and stop of the timers; eeStartTimer and eeStopTimer are only called
        /// with this lock held.
        /// </summary>
        private readonly object eeLock = new object();
        /// <summary>
        /// Used by Start and by a tile click; replaced by the clamped duration attribute on each
        /// applied configuration.
        /// </summary>
        private long eeDuration = 10;
        private bool eeRepeat;
        private bool eeRun;
        /// <summary>
        /// Duration of the current run, reused by Restart and by repeat so both keep the length the
        /// run started with, not the configured one.
        /// </summary>
        private long eeTimeout;
        /// <summary>
        /// UTC end of the current run; the remaining time is computed from it on each refresh, not
        /// counted down per tick.
        /// </summary>
        private DateTime eeEndTime;
        /// <summary>
        /// Generation counter: each stop adds one and each start adds one more, so a callback whose
        /// captured value differs belongs to an older timer.
        /// </summary>
        private int eeSequence;

        //
        // INITIALIZATION
        //
        public Extension(DriverControllerCreationArgs args, DriverImplementationResources resources)
            : base(
                  args,
                  resources,
                  solnotecDevice(),
                  solnotecSettingsDevice(),
                  RES.IDEDVC
              )
        {
            // A failure anywhere in UI setup or registration goes to onException and is not
            // rethrown, so construction still completes.
            try
            {
                onConsole?.Invoke(String.Format(RES.INIINICLS, RES.IDEDVC, isTesting));
                //
                // INITIALIZE USER INTERFACE
                //
                eeuiEnable = new CPLLCSDKExtensionUIEnableDisable(this, RES.EXTINIENB, 0);
                eeuiScreen = new CPLLCSDKExtensionUIScreen(this, Device, Settings, 10);
                eeuiPrompts = new CPLLCSDKExtensionUIPrompts(this, Device, Settings, 30, false);
                // Each button gets an ordering value of 11, 12 or 13 and the shared console and
                // exception handlers through solnotecButton.
                eeuiStart = solnotecButton(RES.EXTINISTR, 11);
                eeuiStop = solnotecButton(RES.EXTINISTP, 12);
                eeuiRestart = solnotecButton(RES.EXTINIREL, 13);
                // The buttons reach the same paths as the actions: Start uses the configured
                // duration, Stop and Restart go through eeChanged.
                eeuiStart.onButtonPressed = eePressStart;
                eeuiStop.onButtonPressed = eePressStop;
                eeuiRestart.onButtonPressed = eePressReload;
                eeuiEnable.onConsole = toConsole;
                eeuiEnable.onException = onException;
                // Toggling enable runs eePressEnable, which stops any running timer when disabled.
                eeuiEnable.onValueChanged = eePressEnable;
                eeuiScreen.onConsole = toConsole;
                eeuiScreen.onException = onException;
                eeuiPrompts.onConsole = toConsole;
                eeuiPrompts.onException = onException;
                //
                // INITIALIZE EXTENSION
                //
                eeSetAttributes();
                eeSetSDK();
            }
            catch (Exception ex)
            {
                onException(RES.EXTINIERR, ex);
            }
        }

        /// <summary>
        /// Builds a button whose title and UI text are the same string, with no attributes,
        /// sequence or event of its own.
        /// </summary>
        private CPLLCSDKExtensionUIButton solnotecButton(string strTitle, int nOrdering)
        {
            CPLLCSDKExtensionUIButton eeuiObject;
            //
            eeuiObject = new CPLLCSDKExtensionUIButton(this, strTitle, nOrdering, new CPLLCSDKUIXButton
                             {
                                 text = strTitle,
                                 uiText = strTitle,
                                 noAttributes = true
                             });
            //
            eeuiObject.hasSequence = false;
            eeuiObject.hasEvent = false;
            eeuiObject.onConsole = toConsole;
            eeuiObject.onException = onException;
            //
            return eeuiObject;
        }

        //
        // DISPOSING
        //
        public override void Dispose()
        {
            // Both timers are disposed before the UI helpers and the base, so no timer callback is
            // left to act on disposed helpers.
            onConsole?.Invoke(RES.DSPCALDMS);
            //
            eeTimer?.Dispose();
            eeCountdown?.Dispose();
            eeuiScreen?.Dispose();
            eeuiPrompts?.Dispose();
            eeuiEnable?.Dispose();
            //
            base.Dispose();
        }

        //
        // CREATE PHYSICAL OR VIRTUAL DEVICE
        //
        private static SOLNOTECBaseDevice solnotecDevice()
        {
            // Static because it is called in the base constructor arguments, before any instance
            // member can be used.
            return new SOLNOTECBaseDevice
            {
                Name = RES.IDEDVC,
                URL = RES.URLDVC
            };
        }

        //
        // ESTABLISH DEVICE SETTINGS
        //
        private static CPLLCSDKDeviceSettings solnotecSettingsDevice()
        {
            // Static for the same reason as solnotecDevice; enables the enable/disable toggle and
            // click prompt, with click and room on by default.
            return new CPLLCSDKDeviceSettings
            {
                isExtension = true,
                licenseKey = RES.LICKEY,
                licenseBundle = RES.LICBUN,
                //
                hasEnableDisable = true,
                //
                coverType = RES.IDEDVC,
                uiTitle = RES.IDEDVC,
                iconClose = RES.URLICLS,
                //
                promptScreen = true,
                promptPin = false,
                promptClick = true,
                promptTileOnly = true,
                promptTransition = false,
                promptAuto = false,
                promptStop = false,
                promptFields = false,
                promptFeedback = false,
                promptIcons = false,
                promptPolling = false,
                //
                defClick = true,
                defFeedback = false,
                defHome = false,
                defRoom = true,
                defTileOnly = false
            };
        }

        //
        // ESTABLISH EXTENSION ATTRIBUTES
        //
        private void eeSetAttributes()
        {
            onConsole?.Invoke(RES.EXTPRPATT);
            //
            beginExtension(true, true);
            //
            eeuiScreen.establishAttributes();
            eeuiPrompts.establishAttributes();
            //
            Attributes.addNumber(RES.ATTDUR, RES.ATTDURDSP, RES.ATTDURDSC, 10, 1, 86400, true, false);
            // Repeat flag, read into eeRepeat; when set, an expired timer starts again with the
            // same duration.
            Attributes.addBoolean(RES.ATTENARUN, RES.ATTENARUNDSP, RES.ATTENARUNDSC, false, false, false);
            //
            eeuiEnable.establishAttributes();
            //
            endExtension(ApplyConfigurationItems);
        }

        //
        // ESTABLISH EXTENSION SDK
        //
        private void eeSetSDK()
        {
            onConsole?.Invoke(RES.EXTINIPRP);
            //
            establishPropertiesUI();
            establishPropertiesMain();
            //
            eeuiEnable.establishProperties();
            //
            CPLLCSDKExtensionUIButton[] buttons = new[] { eeuiStart, eeuiStop, eeuiRestart };
            foreach (CPLLCSDKExtensionUIButton eeuiObject in buttons)
            {
                eeuiObject.establishProperties();
            }
            //
            Properties[RES.EXTEXERNG] = new SOLNOTECProperty<DriverEntityValueRange>(this, RES.EXTEXERNG)
                   {
                       Value = new DriverEntityValueRange(1, 86400, 1)
                   };
        }

        //
        // ESTABLISH ACTIONS
        //
        private void eeSetActions()
        {
            // Runs on every applied configuration; each action is removed before it is created
            // again so handlers are not attached twice.
            onConsole?.Invoke(RES.EXTINIACS);
            //
            eeuiEnable.establishActions();
            //
            CPLLCSDKExtensionUIButton[] buttons = new[] { eeuiStart, eeuiStop, eeuiRestart };
            foreach (CPLLCSDKExtensionUIButton eeuiObject in buttons)
            {
                eeuiObject.establishActions();
            }
            //
            SOLNOTECAction.Remove(this, RES.EXTEXEUIX);
            // A tile click runs eeRecall, which toggles between running and stopped.
            SOLNOTECAction.UI(this, RES.EXTEXEUIX).onExecuted += eeRecall;
            SOLNOTECAction.Remove(this, RES.EXTEXEDUR);
            SOLNOTECAction.Remove(this, RES.EXTEXESTP);
            SOLNOTECAction.Remove(this, RES.EXTEXEREL);
            // Duration action: its value is passed to eeRunTimer, which clamps it again.
            SOLNOTECAction.get<long>(this, RES.EXTEXEDUR, RES.EXTEXEDURNA, RES.EXTEXEDURDS, RES.EXTEXEDURDS, RES.EXTEXERNG, null).onExecuted += eeRunTimer;
            SOLNOTECAction.SQ(this, RES.EXTEXESTP, RES.EXTINISTP).onExecuted += eeStop;
            SOLNOTECAction.SQ(this, RES.EXTEXEREL, RES.EXTINIREL).onExecuted += eeReload;
        }

        //
        // ESTABLISH EVENTS
        //
        private void eeSetEvents()
        {
            // Registers the run, stop, reload and expired events, each replaced if already
            // present.
            onConsole?.Invoke(RES.EXTINIEVT);
            //
            eeuiEnable.establishEvents();
            eeEvent(RES.EXTSTARUN, RES.EXTSTADES);
            eeEvent(RES.EXTSTASTP, RES.EXTSTADEA);
            eeEvent(RES.EXTSTAREL, RES.EXTSTARNA);
            eeEvent(RES.EXTSTAEXP, RES.EXTSTAEXD);
        }

        //
        // UPDATE EVENT
        //
        private void eeEvent(string strName, string strValue)
        {
            // Removes any existing event of this name first, so repeated configuration leaves a
            // single event per name.
            onConsole?.Invoke(RES.EXTEVTREM + strName + RES.ENDVAL + strValue);
            //
            SOLNOTECEvent.Remove(this, strName);
            Events[strName] = new SOLNOTECEvent(this, strName, strValue, true);
        }

        //
        // EVENT QUEUE
        //
        private void eeEvent(string strName)
        {
            // Triggers only registered events, so a trigger before the first applied configuration
            // is skipped.
            onConsole?.Invoke(RES.EXTTRIEVT + strName);
            //
            if (Events.ContainsKey(strName))
            {
                Events[strName].Trigger();
            }
        }

        //
        // PRESS START
        //
        private void eePressStart()
        {
            // Uses the configured duration, whereas the duration action passes its own value.
            eeRunTimer(eeDuration);
        }

        //
        // RECALL
        //
        private void eeRecall(string strID, IDictionary<string, DriverEntityValue> values)
        {
            // Ignores the action id and values and toggles like a click.
            eeRecall();
        }

        private bool eeMacro()
        {
            // Gate for every run, stop and reload: nothing happens unless licensed and enabled.
            return isLicensed && isEnabled;
        }

        //
        // RECALL CACHED ACTION
        //
        private void eeRecall()
        {
            // Does nothing when click is turned off in settings; otherwise stops a running timer
            // (raising the stop event) or starts one with the configured duration.
            onConsole?.Invoke(String.Format(RES.EXTRECRUN, RES.IDEDVC, eeRun, Settings.hasClick));
            //
            if (!Settings.hasClick)
            {
                return;
            }
            //
            if (eeRun)
            {
                eePressStop();
            }
            else
            {
                eeRunTimer(eeDuration);
            }
        }

        //
        // SCHEDULED ACTION
        //
        private void eeRunTimer(long seconds)
        {
            // Starting while already running replaces the run, since eeStartTimer stops first.
            // Example: 0 is clamped to 1 and 100000 to 86400.
            onConsole?.Invoke(String.Format(RES.EXTSCHRUN, RES.IDEDVC, seconds, eeRun, isLicensed, isEnabled));
            //
            if (!eeMacro())
            {
                return;
            }
            //
            lock (eeLock)
            {
                eeStartTimer(Math.Max(1, Math.Min(86400, seconds)));
            }
            //
            eeEvent(RES.EXTSTARUN);
            // Event and UI refresh happen outside the lock, after the timers are in place.
            eeUpdateUI();
        }

        //
        // START TIMER FUNCTIONALITY
        //
        private void eeStartTimer(long duration)
        {
            // Caller must hold eeLock. Example: with eeSequence at 4, the stop inside makes it 5,
            // the start makes it 6 and both timers capture 6; a later stop makes it 7, so their
            // callbacks then return early.
            onConsole?.Invoke(String.Format(RES.EXTSTRRUN, RES.IDEDVC, duration));
            //
            eeStopTimer();
            //
            eeRun = true;
            //
            int sequence = ++eeSequence;
            //
            eeTimeout = duration;
            eeEndTime = DateTime.UtcNow.AddSeconds(duration);
            // The one-shot timer gets the duration and false as its first flag; its callback
            // decides on repeat or stop.
            eeTimer = new SOLNOTECTimer(delegate
            {
                eeElapseTimer(sequence);
            }, duration, false, false);
            //
            eeCountdown = new SOLNOTECTimer(delegate
            {
                eeCountdownTick(sequence);
            }, 1, true, false);
        }

        //
        // TERMINATE TIMERS
        //
        private void eeStopTimer()
        {
            // Caller must hold eeLock. Bumping the sequence also neutralizes callbacks already
            // running when the timers are disposed.
            onConsole?.Invoke(String.Format(RES.EXTSPRRUN, RES.IDEDVC, eeRun));
            //
            eeSequence++;
            eeRun = false;
            eeTimer?.Dispose();
            eeCountdown?.Dispose();
            eeTimer = null;
            eeCountdown = null;
        }

        //
        // PRESS STOP
        //
        private void eePressStop()
        {
            // The stop event is raised through eeChanged even if nothing was running, provided the
            // gate in eeMacro passes.
            onConsole?.Invoke(String.Format(RES.EXTPRSSTP, RES.IDEDVC, eeRun));
            //
            eeChanged(RES.EXTSTASTP);
        }

        //
        // PRESS RELOAD
        //
        private void eePressReload()
        {
            // Restarts a running timer from the full length of its current run; when stopped it
            // only raises the reload event.
            onConsole?.Invoke(String.Format(RES.EXTPRSREL, RES.IDEDVC, eeRun));
            //
            eeChanged(RES.EXTSTAREL);
        }

        //
        // STATUS CHANGED
        //
        private void eeChanged(string strEvent)
        {
            // Shared by Stop and Restart; the state change is made under the lock, while the event
            // and UI refresh follow outside it.
            onConsole?.Invoke(String.Format(RES.EXTSTACHD, RES.IDEDVC, strEvent, isLicensed, isEnabled));
            //
            if (!eeMacro())
            {
                return;
            }
            //
            lock (eeLock)
            {
                // Restart reloads a running timer with the duration it runs with; stop, or a
                // reload while stopped, only stops it.
                if (strEvent == RES.EXTSTAREL && eeRun)
                {
                    eeStartTimer(eeTimeout);
                }
                else
                {
                    eeStopTimer();
                }
            }
            //
            eeEvent(strEvent);
            eeUpdateUI();
        }

        //
        // ELAPSED TIMER
        //
        private void eeElapseTimer(int execute)
        {
            // Runs on the one-shot timer's callback. Example: duration 10 with repeat on and
            // enabled: at 10 s the timer restarts for 10 s, then the expired and run events fire
            // in that order.
            onConsole?.Invoke(String.Format(RES.EXTELARUN, RES.IDEDVC, execute, eeSequence, eeRepeat));
            //
            bool repeat;
            //
            lock (eeLock)
            {
                // A stale callback (stopped run or older sequence) returns before touching any
                // state.
                if (!eeRun || execute != eeSequence)
                {
                    return;
                }
                //
                repeat = eeRepeat && eeMacro();
                // Repeat also requires licensed and enabled, so a disabled extension ends the run
                // instead of looping.
                if (repeat)
                {
                    eeStartTimer(eeTimeout);
                }
                else
                {
                    eeStopTimer();
                }
            }
            //
            if (eeMacro())
            {
                eeEvent(RES.EXTSTAEXP);
            }
            //
            if (repeat)
            {
                eeEvent(RES.EXTSTARUN);
            }
            //
            eeUpdateUI();
        }

        //
        // COUNTDOWN TICK
        //
        private void eeCountdownTick(int execute)
        {
            // Reads state without the lock; the sequence check discards ticks from timers that
            // were replaced.
            if (!eeRun || execute != eeSequence)
            {
                return;
            }
            //
            eeFeedbacks();
        }

        //
        // COUNTDOWN TEXT
        //
        private string eeCountdownText()
        {
            // Rounds up so a partial second still shows: 3.2 s left shows as 4. Clamped to
            // 0..86400 so a late tick never shows a negative time.
            long seconds = (long)Math.Ceiling((eeEndTime - DateTime.UtcNow).TotalSeconds);
            seconds = Math.Max(0, Math.Min(86400, seconds));
            // Example: 3725 seconds gives hours 1, minutes 2 and seconds 5 to the format string.
            return string.Format(RES.EXTFMTPOL, seconds / 3600, seconds / 60 % 60, seconds % 60);
        }

        //
        // APPLY CONFIGURATION
        //
        protected override ConfigurationItemErrors ApplyConfigurationItems(DataDrivenConfigurationController.ApplyConfigurationAction action, string stepId, IDictionary<string, DriverEntityValue?> values)
        {
            // Summary steps return null without base processing; other steps apply through the
            // base, and the extension's own setup runs only when no configuration errors were
            // recorded.
            try
            {
                onConsole?.Invoke(String.Format(RES.EXTAPPCFG, RES.IDEDVC, action, stepId));
                //
                if (stepId == RES.GROSUM)
                {
                    return null;
                }
                //
                base.ApplyConfigurationItems(action, stepId, values);
                //
                if (configurationErrors.Count == 0)
                {
                    eeuiScreen.retrieveAttributes();
                    eeuiPrompts.retrieveAttributes();
                    eeuiEnable.retrieveAttributes();
                    //
                    eeDuration = Math.Max(1, Math.Min(86400, Attributes.getLong(RES.ATTDUR)));
                    eeRepeat = Attributes.getBool(RES.ATTENARUN);
                    onConsole?.Invoke(String.Format(RES.ATTDURSET, RES.IDEDVC, eeDuration, eeRepeat));
                    //
                    eeSetActions();
                    eeSetEvents();
                    //
                    RaiseDefinitionChangedEvent();
                    //
                    eePressEnable(eeuiEnable.State);
                    onEnd();
                }
            }
            catch (Exception ex)
            {
                onException(RES.ATTAPPERR, ex);
            }
            // Reached after an exception too, so the base always gets to report the collected
            // errors.
            return handleApplyConfigurationItemsReturn();
        }

        //
        // UPDATE FEEDBACKS
        //
        private void eeFeedbacks()
        {
            // Skipped on error or when disabled; otherwise writes the run status and the remaining
            // time, or the idle text, in one batch.
            if (_hasError || !isEnabled)
            {
                return;
            }
            //
            using (PropertyChangeTracker.StartBatchedUpdate())
            {
                //
                Properties[RES.EXTEXERST].Value = eeRun ? RES.EXTTITRUN : RES.GROREL;
                Properties[RES.EXTEXEPRG].Value = eeRun ? eeCountdownText() : RES.EXTRUNDIS;
            }
        }

        //
        // UPDATE UI
        //
        private void eeUpdateUI()
        {
            // Start is passed true as its last argument, while Stop and Restart get eeRun, tying
            // them to whether a timer is running.
            onConsole?.Invoke(String.Format(RES.EXTUPDATE, RES.IDEDVC, _hasError, isEnabled, eeRun));
            //
            if (_hasError || !isEnabled)
            {
                return;
            }
            //
            using (PropertyChangeTracker.StartBatchedUpdate())
            {
                Properties[RES.EXTEXEMSG].Value = string.Empty;
                Properties[RES.EXTEXEUIX].Value = Settings.uiTitle;
                Properties[RES.EXTEXERNE].Value = true;
                eeuiStart.updateUI(RES.EXTINISTR, RES.EXTINISTQ, true, true);
                eeuiStop.updateUI(RES.EXTINISTP, RES.EXTINISTO, true, eeRun);
                eeuiRestart.updateUI(RES.EXTINIREL, RES.EXTINIREO, true, eeRun);
            }
            //
            eeFeedbacks();
        }

        //
        // PRESS ENABLE
        //
        private void eePressEnable(bool enable)
        {
            // Also called after configuration and on UI redraw. Disabling stops the timer under
            // the lock before isEnabled is cleared, then shows the disabled page with placeholder
            // texts.
            onConsole?.Invoke(String.Format(RES.EXTPRSEBL, RES.IDEDVC, enable));
            //
            if (!enable)
            {
                lock (eeLock)
                {
                    eeStopTimer();
                }
            }
            //
            isEnabled = enable;
            //
            using (PropertyChangeTracker.StartBatchedUpdate())
            {
                //
                Properties[RES.EXTEXEUIG].Value = enable ? eeUIEnable() : eeUIDisable();
                //
                if (!enable)
                {
                    Properties[RES.EXTEXERST].Value = RES.GROREL;
                    Properties[RES.EXTEXEMSG].Value = RES.EXTMSGDIS;
                    Properties[RES.EXTEXEPRG].Value = RES.EXTPRGDIS;
                }
            }
            //
            if (!enable)
            {
                return;
            }
            //
            CPLLCSDKExtensionUIButton[] buttons = new[] { eeuiStart, eeuiStop, eeuiRestart };
            foreach (CPLLCSDKExtensionUIButton eeuiObject in buttons)
            {
                eeuiObject.initializeUI();
            }
            //
            eeUpdateUI();
        }

        //
        // CREATE UI DEFINITION
        //
        private string eeUIEnable()
        {
            // Builds the main page: header from the home, room, click and tile settings, then one
            // button group with Start, Stop and Restart.
            onConsole?.Invoke(String.Format(RES.EXTCRTEUI, RES.IDEDVC, Settings.hasHome, Settings.hasRoom, Settings.hasClick, Settings.hasTileOnly));
            return CPLLCSDKUIX.uiHeader(Settings.hasHome, Settings.hasRoom, Settings.hasClick, Settings.hasTileOnly, false) +
                   CPLLCSDKUIX.uiPageBegin(RES.EXTUIXSTA, true) +
                   CPLLCSDKUIX.uiButtonGroupBegin(12) +
                   eeuiStart.createUI(15) +
                   eeuiStop.createUI(15) +
                   eeuiRestart.createUI(15) +
                   CPLLCSDKUIX.uiButtonGroupEnd(12) +
                   CPLLCSDKUIX.uiPageEnd() +
                   CPLLCSDKUIX.uiFooter(string.Empty);
        }

        //
        // CREATE DISABLE DEFINITION
        //
        private string eeUIDisable()
        {
            // Builds a page with only the header, footer and an empty configuration page.
            onConsole?.Invoke(RES.EXTCREAUI);
            return CPLLCSDKUIX.uiHeader(Settings.hasHome, Settings.hasRoom) +
                   CPLLCSDKUIX.uiPageBegin(RES.EXTUIXCFG, true) +
                   CPLLCSDKUIX.uiPageEnd() +
                   CPLLCSDKUIX.uiFooter(string.Empty);
        }

        //
        // REDRAW USER INTERFACE
        //
        public override void updateUiDefinition()
        {
            // Rebuilds the UI from the current enable toggle state.
            onConsole?.Invoke(RES.EXTREFUNK);
            eePressEnable(eeuiEnable.State);
        }

        //
        // DRAW USER INTERFACE
        //
        public override void disableUIDefinition(string message = "", bool click = false, bool tile = true)
        {
            // Stops any run under the lock and shows the disabled page, without changing
            // isEnabled.
            onConsole?.Invoke(RES.EXTDDSMSG + message);
            //
            lock (eeLock)
            {
                eeStopTimer();
            }
            //
            Properties[RES.EXTEXEUIG].Value = eeUIDisable();
        }

        //
        // ON INITIALIZE
        //
        public override void onInitialize()
        {
            // Does nothing while in error or still initializing; otherwise refreshes and marks the
            // extension initialized.
            onConsole?.Invoke(String.Format(RES.EXTONINIT, RES.IDEDVC, _hasError, initializing));
            //
            if (_hasError || initializing)
            {
                return;
            }
            //
            eeUpdateUI();
            isInitialized = true;
        }

        //
        // RUN TIMER
        //

        private void eeRunTimer(string strID, IDictionary<string, DriverEntityValue> values)
        {
            // Reads the duration parameter from the action values; eeRunTimer clamps it.
            eeRunTimer(SOLNOTECAction.getLong(values, RES.EXTEXEDURDS));
        }

        //
        // PRESS STOP
        //
        private void eeStop(string strID, IDictionary<string, DriverEntityValue> values)
        {
            // Action adapters that discard the id and values.
            eePressStop();
        }

        //
        // PRESS RELOAD
        //
        private void eeReload(string strID, IDictionary<string, DriverEntityValue> values)
        {
            eePressReload();
        }
    }
}
