/*
 * Holds the string constants the extension builds on: identifiers of attributes, properties,
 * commands and events, the texts an installer or user sees, the XML pieces the UI definition is
 * assembled from, and the format strings of console messages. Properties, commands and bindings
 * are looked up by these exact strings, so an identifier here must match what the host and the UI
 * definition use. Several are suffixes that are appended to a button or switch id rather than
 * complete ids.
 */
namespace SOLNOTEC
{
    internal static class RES
    {
        //
        // DEVICE
        //
        internal const string IDEDVC = "Timer";
        internal const string URLDVC = "";
        internal const string URLICLS = "icClose";
        internal const string LICKEY = "";
        internal const string LICBUN = "Timer";
        //
        // CONFIGURATION ATTRIBUTES
        //
        internal const string GROSUM = "Summary";
        /// <summary>
        /// Attribute ids become keys in CPLLCSDKAttributes, whose dictionaries use the default
        /// case-sensitive comparer, so a configuration item is stored only when its key matches one
        /// exactly.
        /// </summary>
        internal const string ATTDUR = "Duration";
        internal const string ATTDURDSP = "Duration (seconds)";
        internal const string ATTDURDSC = "How long the timer runs, 1 to 86400 seconds";
        internal const string ATTENARUN = "Repeat";
        internal const string ATTENARUNDSP = "Repeat";
        internal const string ATTENARUNDSC = "Start the timer again each time it expires";
        internal const string ATTHOM = "Home";
        internal const string ATTHOMDSP = "Show on the home page";
        internal const string ATTROM = "Room";
        internal const string ATTROMDSP = "Show in the room";
        internal const string ATTTIL = "TileOnly";
        internal const string ATTTILDSP = "Show the tile only";
        internal const string ATTCLK = "Click";
        internal const string ATTCLKDSP = "A tile click starts or stops the timer";
        internal const string ATTENBDSC = "Turns the timer on or off";
        /// <summary>
        /// CPLLCSDKAttributes.set returns this when a ranged attribute gets a value that is not a
        /// boxed long, such as an int or a string.
        /// </summary>
        internal const string ATTERRNUM = "Must be a whole number";
        /// <summary>
        /// Filled with the attribute's minimum and maximum; for the range 1 to 86400 it reads Must
        /// be from 1 to 86400, and both limits are accepted.
        /// </summary>
        internal const string ATTERRRNG = "Must be from {0} to {1}";
        /// <summary>
        /// Returned for a non-bool value when the attribute has no range, which covers every
        /// attribute added through addBoolean.
        /// </summary>
        internal const string ATTERRBOL = "Must be true or false";
        //
        // PROPERTIES, ACTIONS AND EVENTS
        //
        internal const string EXTEXEUIG = "UiDefinition";
        internal const string EXTEXEUIX = "Tile";
        /// <summary>
        /// Message is the string property that onEnd fills with the licence server's text when
        /// validation fails.
        /// </summary>
        internal const string EXTEXEMSG = "Message";
        internal const string EXTEXERNE = "RunEnabled";
        internal const string EXTEXERST = "Status";
        internal const string EXTEXEPRG = "Countdown";
        internal const string EXTEXERNG = "DurationRange";
        internal const string EXTEXEDUR = "RunFor";
        internal const string EXTEXEDURNA = "Run for a number of seconds";
        internal const string EXTEXEDURDS = "Seconds";
        internal const string EXTEXESTP = "StopTimer";
        internal const string EXTEXEREL = "ReloadTimer";
        internal const string EXTSTARUN = "TimerRunning";
        internal const string EXTSTADES = "The timer started";
        internal const string EXTSTASTP = "TimerStopped";
        internal const string EXTSTADEA = "The timer was stopped";
        internal const string EXTSTAREL = "TimerReloaded";
        internal const string EXTSTARNA = "The timer was reloaded";
        internal const string EXTSTAEXP = "TimerExpired";
        internal const string EXTSTAEXD = "The timer expired";
        /// <summary>
        /// The UIX entries are suffixes that CPLLCSDKExtensionUIButton appends to its id. A button
        /// Stop gets the properties StopText, StopUiText, StopVisible and StopEnabled and the
        /// commands StopPress and StopSequence, and its XML binds to the same names.
        /// </summary>
        internal const string UIXTXT = "Text";
        internal const string UIXUIT = "UiText";
        internal const string UIXVIS = "Visible";
        internal const string UIXENA = "Enabled";
        internal const string UIXCMD = "Press";
        internal const string UIXSEQ = "Sequence";
        /// <summary>
        /// Suffixes for the enable switch: its id plus State names its property, plus Toggle its
        /// command, and plus On or Off the events raised on a change.
        /// </summary>
        internal const string UIESTA = "State";
        internal const string UIETOG = "Toggle";
        internal const string UIEON = "On";
        internal const string UIEOFF = "Off";
        //
        // TEXTS
        //
        internal const string EXTINIENB = "Enable";
        internal const string EXTINISTR = "Start";
        internal const string EXTINISTQ = "Start the timer";
        internal const string EXTINISTP = "Stop";
        internal const string EXTINISTO = "Stop the timer";
        internal const string EXTINIREL = "Restart";
        internal const string EXTINIREO = "Stop the timer and reload it";
        internal const string EXTTITRUN = "Running";
        internal const string GROREL = "Stopped";
        internal const string EXTRUNDIS = "00:00:00";
        internal const string EXTPRGDIS = "--:--:--";
        internal const string EXTMSGDIS = "The timer is disabled";
        internal const string EXTUIXSTA = "Timer";
        internal const string EXTUIXCFG = "Timer disabled";
        /// <summary>
        /// Zero-pads three whole numbers into a clock display; formatting 1, 2 and 5 gives
        /// 01:02:05.
        /// </summary>
        internal const string EXTFMTPOL = "{0:00}:{1:00}:{2:00}";
        /// <summary>
        /// Under String.Format a doubled brace becomes a literal brace, so formatting Timer and 5
        /// gives {"type":"Timer","value":5}; the value is inserted without quotes.
        /// </summary>
        internal const string CTHAPJSON = "{{\"type\":\"{0}\",\"value\":{1}}}";
        //
        // UI DEFINITION
        //
        internal const string UIXHDR = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<uidefinition home=\"{0}\" room=\"{1}\" click=\"{2}\" tileonly=\"{3}\">\n";
        internal const string UIXPGB = "  <page title=\"{0}\">\n";
        internal const string UIXPGE = "  </page>\n";
        internal const string UIXGRB = "<buttongroup>\n";
        internal const string UIXGRE = "</buttongroup>\n";
        /// <summary>
        /// The doubled braces come out single, so each attribute holds a binding such as {Binding
        /// StopText} that names a property rather than a value.
        /// </summary>
        internal const string UIXBTN = "<button command=\"{0}\" text=\"{{Binding {1}}}\" uitext=\"{{Binding {2}}}\" visible=\"{{Binding {3}}}\" enabled=\"{{Binding {4}}}\"/>\n";
        internal const string UIXFTR = "</uidefinition>\n";
        //
        // CONSOLE
        //
        internal const string ENDVAL = ": ";
        internal const string INIINICLS = "{0}: created, testing {1}";
        internal const string EXTINIERR = "Timer: creating the extension failed";
        internal const string DSPCALDMS = "Timer: disposing";
        internal const string EXTPRPATT = "Timer: establishing attributes";
        internal const string EXTINIPRP = "Timer: establishing properties";
        internal const string EXTINIACS = "Timer: establishing actions";
        internal const string EXTINIEVT = "Timer: establishing events";
        internal const string EXTEVTREM = "Timer: event ";
        internal const string EXTTRIEVT = "Timer: raising event ";
        internal const string EXTRECRUN = "{0}: tile click, running {1}, click {2}";
        internal const string EXTSCHRUN = "{0}: run for {1} s, running {2}, licensed {3}, enabled {4}";
        internal const string EXTSTRRUN = "{0}: timer started for {1} s";
        internal const string EXTSPRRUN = "{0}: timers stopped, running {1}";
        internal const string EXTPRSSTP = "{0}: stop pressed, running {1}";
        internal const string EXTPRSREL = "{0}: restart pressed, running {1}";
        internal const string EXTSTACHD = "{0}: status {1}, licensed {2}, enabled {3}";
        internal const string EXTELARUN = "{0}: elapsed, timer {1}, current {2}, repeat {3}";
        internal const string EXTAPPCFG = "{0}: applying configuration, {1} step {2}";
        internal const string ATTDURSET = "{0}: duration {1} s, repeat {2}";
        internal const string ATTAPPERR = "Timer: applying the configuration failed";
        internal const string EXTUPDATE = "{0}: updating UI, error {1}, enabled {2}, running {3}";
        internal const string EXTPRSEBL = "{0}: enable {1}";
        internal const string EXTCRTEUI = "{0}: UI definition, home {1}, room {2}, click {3}, tile only {4}";
        internal const string EXTCREAUI = "Timer: disabled UI definition";
        internal const string EXTREFUNK = "Timer: redrawing UI";
        internal const string EXTDDSMSG = "Timer: UI disabled: ";
        internal const string EXTONINIT = "{0}: initializing, error {1}, initializing {2}";
        /// <summary>
        /// eeRun writes this prefix before the id of the UI command it runs, and hands UIXERR to
        /// onException when that command throws.
        /// </summary>
        internal const string UIXRUN = "UI command ";
        internal const string UIXERR = "UI command failed";
        internal const string CTHSWRERR = "SOLNOTECAnalog: an onAnalog handler failed";
    }
}
