/*
 * Drives the Timer driver through its DriverController. Each test records every property change as
 * "id=value" and every raised event as "event id", then applies configuration steps or executes
 * commands. LicenseServer.Validate refuses every key here, so the tests expect the page to be
 * redrawn as disabled and commands to produce no output. The tests also cover validation errors,
 * enable toggling, SOLNOTECTimer and the mode interlock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Crestron.DeviceDrivers.EntityModel;
using Crestron.DeviceDrivers.EntityModel.Data;
using Crestron.DeviceDrivers.SDK;
using SOLNOTEC.BaseClass;
using SOLNOTEC.SDK;
using SOLNOTEC.SDK.Device;
using SOLNOTEC.SDK.Timer;
using SOLNOTEC.Support;
using Xunit;

public class TimerTests
{
    private readonly DriverController driver = new EntryPoint().CreateDriver(new DriverControllerCreationArgs(), new DriverImplementationResources());
    private readonly List<string> seen = new List<string>();

    public TimerTests()
    {
        // The driver field is created before this constructor body runs, so changes delivered
        // during CreateDriver are never recorded.
        driver.Entity.PropertyChanged += (id, value) => { lock (seen) seen.Add(id + "=" + value); };
        driver.Entity.EventRaised += id => { lock (seen) seen.Add("event " + id); };
    }

    private ConfigurationItemErrors Configure(params (string id, object value)[] values)
    {
        return Configure("Settings", values);
    }

    private ConfigurationItemErrors Configure(string stepId, params (string id, object value)[] values)
    {
        // Each value is wrapped as a non-null DriverEntityValue keyed by its id. The result is the
        // step's errors, or null when it was accepted.
        return driver.Configuration.ApplyConfigurationItems(stepId, values.ToDictionary(v => v.id, v => (DriverEntityValue?)new DriverEntityValue(v.value)));
    }

    private string Last(string id)
    {
        // Gives the value of the latest change to id. Enumerable.Last throws when id never
        // changed, which fails the test.
        return seen.Last(change => change.StartsWith(id + "=")).Substring(id.Length + 1);
    }

    [Fact]
    public void ConfigurationDrawsTheUiAndTheRefusedLicenceDisablesIt()
    {
        Assert.Null(Configure(("Duration", 5L), ("Repeat", true), ("Home", true), ("Click", false)));
        // Substring(13) skips "UiDefinition=", which is 12 letters plus the equals sign. The first
        // page drawn has the three buttons; the licence refusal then redraws it as disabled.
        string enabled = seen.First(change => change.StartsWith("UiDefinition=")).Substring(13);
        Assert.Equal(new[] { "StartPress", "StopPress", "RestartPress" }, XDocument.Parse(enabled).Descendants("button").Select(b => (string)b.Attribute("command")));
        Assert.Equal("True", (string)XDocument.Parse(enabled).Root.Attribute("home"));
        Assert.Equal("False", (string)XDocument.Parse(enabled).Root.Attribute("click"));
        Assert.Equal("Timer disabled", (string)XDocument.Parse(Last("UiDefinition")).Root.Element("page").Attribute("title"));
        Assert.Equal("The licence server refused the key for Timer.", Last("Message"));
    }

    [Fact]
    public void BadValuesComeBackAsErrorsAndNothingIsApplied()
    {
        seen.Clear();
        ConfigurationItemErrors errors = Configure(("Duration", 0L), ("Repeat", "yes"));
        // Both bad values are reported together as errors keyed by item id.
        Assert.Equal(new[] { "Duration", "Repeat" }, errors.Keys);
        Assert.Equal("Must be a whole number", Configure(("Duration", "ten"))["Duration"]);
        // A refused step publishes no property change and raises no event.
        Assert.Empty(seen);
        // No step has been accepted in this test, and RunFor is expected to be unregistered, so
        // ExecuteCommand gives false.
        Assert.False(driver.Entity.ExecuteCommand("RunFor", null));
        // A step other than Settings accepts even Duration 0, which Settings refuses.
        Assert.Null(Configure("Summary", ("Duration", 0L)));
    }

    [Fact]
    public void CommandsStopAtTheLicenceGate()
    {
        Assert.Null(Configure(("Duration", 1L)));
        seen.Clear();
        var seconds = new Dictionary<string, DriverEntityValue> { ["Seconds"] = new DriverEntityValue(1L) };
        foreach (string id in new[] { "StartPress", "RunFor", "Tile", "StopPress", "RestartPress", "StopTimer", "ReloadTimer" })
        {
            Assert.True(driver.Entity.ExecuteCommand(id, seconds));
        }
        // Every command exists and takes the call, yet nothing is published within 1.5 s. That is
        // longer than the configured Duration of 1.
        Thread.Sleep(1500);
        Assert.Empty(seen);
    }

    [Fact]
    public void DisablingShowsTheDisabledTextsAndEnablingDrawsTheButtonsAgain()
    {
        Configure(("Enable", false));
        Assert.Contains("Message=The timer is disabled", seen);
        // Disabling swaps in the placeholder countdown and a page without the Start button.
        Assert.Equal("--:--:--", Last("Countdown"));
        Assert.DoesNotContain("StartPress", Last("UiDefinition"));
        seen.Clear();
        driver.Entity.ExecuteCommand("EnableToggle", null);
        // Enabling publishes EnableState before raising EnableOn.
        Assert.Equal(new[] { "EnableState=True", "event EnableOn" }, seen.Take(2));
        Assert.Contains("StartPress", seen.First(change => change.StartsWith("UiDefinition=")));
        // The first Message after enabling is empty; Substring(8) skips "Message=".
        Assert.Equal("", seen.First(change => change.StartsWith("Message=")).Substring(8));
        seen.Clear();
        driver.Entity.ExecuteCommand("EnableToggle", null);
        Assert.Contains("event EnableOff", seen);
        // Toggling off again raises EnableOff and leaves Status at Stopped.
        Assert.Equal("Stopped", Last("Status"));
    }

    [Fact]
    public void SOLNOTECTimerFiresOnceOrRepeatsUntilDisposed()
    {
        int once = 0, repeat = 0;
        // The interval is in whole seconds, and the callbacks run on thread-pool threads, so the
        // counts use Interlocked. In 2.5 s the one-shot fires once and the repeating timer two or
        // three times. After Dispose, that count must stay the same for another 1.2 s.
        using (new SOLNOTECTimer(() => Interlocked.Increment(ref once), 1, false, false))
        using (new SOLNOTECTimer(() => Interlocked.Increment(ref repeat), 1, true, false))
        {
            Thread.Sleep(2500);
        }
        int disposed = repeat;
        Thread.Sleep(1200);
        Assert.Equal(1, once);
        Assert.InRange(disposed, 2, 3);
        Assert.Equal(disposed, repeat);
    }

    [Fact]
    public void InterlockHoldsOneModeAtATime()
    {
        // The cast requires the driver entity to implement ICPLLCOwner. The list starts with no
        // mode selected and moves between modes. With a count of 3, Mode4 is out of range, and
        // setMode leaves Mode3 current.
        var list = new CPLLCSDKDeviceListInterlock((ICPLLCOwner)driver.Entity, new SOLNOTECListButtonsDevice { Name = "Modes" }, "Mode", 3);
        Assert.Equal("", list.Current);
        list.setMode("Mode2");
        Assert.Equal("Mode2", list.Current);
        list.setMode("Mode3");
        Assert.Equal("Mode3", list.Current);
        list.setMode("Mode4");
        Assert.Equal("Mode3", list.Current);
    }
}
