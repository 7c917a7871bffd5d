/*
 * Tests SOLNOTECAnalog's hold repeat, ramp, notification and conversions, plus the SOLNOTECCopy
 * and SOLNOTECDump helpers. xUnit builds a new instance for each test, so each test gets a fresh
 * analog with short timers (50 and 20). The notify handler records every value under a lock,
 * because notifications may arrive on other threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SOLNOTEC.Support;
using Xunit;

public class SupportTests
{
    private readonly List<ushort> notified = new List<ushort>();
    private readonly SOLNOTECAnalog analog = new SOLNOTECAnalog { startTimer = 50, incrementTimer = 20 };

    public SupportTests()
    {
        analog.onAnalog += value => { lock (notified) notified.Add(value); };
    }

    private static void WaitFor(Func<bool> done)
    {
        // Polls every 50 ms up to 100 times, about five seconds. It returns quietly on timeout, so
        // the assertions that follow report the failure.
        for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(50);
    }

    [Fact]
    public void RaiseHeldRepeatsUntilReleased()
    {
        analog.Raise(true);
        // The press itself notifies once, from 0 to 1, before any repeat begins.
        Assert.Equal(new ushort[] { 1 }, notified);
        WaitFor(() => analog.uShortValue >= 4);
        analog.Raise(false);
        ushort released = analog.uShortValue;
        // 200 ms is ten increment periods of 20, so any repeat left running after release would
        // have moved the value.
        Thread.Sleep(200);
        Assert.InRange(released, 4, 99);
        Assert.Equal(released, analog.uShortValue);
        Assert.Equal(released, notified.Last());
    }

    [Fact]
    public void LowerAtMinStaysAndStartsNoRepeat()
    {
        analog.Lower(true);
        Thread.Sleep(200);
        // Already at 0, a lower press still notifies 0 once, and nothing repeats after it.
        Assert.Equal(new ushort[] { 0 }, notified);
    }

    [Fact]
    public void RampReachesItsTargetAndStops()
    {
        analog.Ramp(20);
        WaitFor(() => analog.uShortValue == 20);
        Thread.Sleep(400);
        Assert.Equal(20, notified.Last());
        Assert.True(notified.Count > 2);
        // Equality with the sorted list shows the ramp only ever climbed on its way to 20.
        Assert.Equal(notified.OrderBy(v => v), notified);
        Assert.Equal(20, analog.uShortValue);
    }

    [Fact]
    public void UpdateAnalogNotifiesAndAFailingHandlerGoesToOnException()
    {
        string failed = null;
        analog.updateAnalog(7);
        Assert.Equal(new ushort[] { 7 }, notified);
        Assert.Equal("{\"type\":\"SOLNOTEC.Support.SOLNOTECAnalog\",\"value\":7}", analog.ToString());
        analog.onAnalog += value => throw new InvalidOperationException();
        analog.onException = (message, ex) => failed = message;
        analog.updateAnalog(8);
        // The handler's exception goes to onException instead of escaping updateAnalog.
        Assert.Equal("SOLNOTECAnalog: an onAnalog handler failed", failed);
        Assert.Equal(8, notified.Last());
    }

    [Fact]
    public void ConversionsHoldAtTheirBounds()
    {
        Assert.Equal(0, SOLNOTECAnalog.ToCrestron(-1));
        // These exact figures pin the rounding of ToCrestron and FromCrestron: 50 must go to 32900
        // and back to 50. Below 0 clamps to 0.
        Assert.Equal(32900, SOLNOTECAnalog.ToCrestron(50));
        Assert.Equal(65535, SOLNOTECAnalog.ToCrestron(100));
        Assert.Equal(100, SOLNOTECAnalog.FromCrestron(65535));
        Assert.Equal(50, SOLNOTECAnalog.FromCrestron(32900));
        // An empty input range 3..3 must give 7, the low end of the output range. 5 within 0..10
        // maps onto 0..100 as 50.
        Assert.Equal(7, SOLNOTECAnalog.Scale(5, 3, 3, 7, 9));
        Assert.Equal(50, SOLNOTECAnalog.Scale(5, 0, 10, 0, 100));
        Assert.Equal(100, analog.IncrementCrestron(100));
        Assert.Equal(0, analog.DecrementCrestron(0));
    }

    [Fact]
    public void CopyRoundTripsBytesAndReadsHexEscapes()
    {
        byte[] bytes = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
        Assert.Equal(bytes, SOLNOTECCopy.StringToBytes(SOLNOTECCopy.BytesToString(bytes)));
        // The valid escape \x41 becomes A. \xZ1, which has a non-hex digit, and the short \x4 at
        // the end stay as written.
        Assert.Equal("A-\\xZ1-\\x4", SOLNOTECCopy.ToBinaryString("\\x41-\\xZ1-\\x4"));
    }

    [Fact]
    public void DumpBreaksTheLineEveryTwentyBytes()
    {
        byte[] bytes = Enumerable.Range(0, 21).Select(i => (byte)i).ToArray();
        // Twenty bytes fill a line, and only the first line carries the prefix. The 21st byte, hex
        // 14, starts the next line after CRLF. An empty array gives an empty string, even with a
        // null prefix.
        Assert.Equal("> 00 01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F 10 11 12 13\r\n14", SOLNOTECDump.Hex("> ", bytes));
        Assert.Equal("", SOLNOTECDump.Hex(null, new byte[0]));
    }
}
