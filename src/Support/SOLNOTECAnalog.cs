/*
 * Keeps a ushort level within Min and Max and reports changes to onAnalog handlers. Raise and
 * Lower step once per press and, if not at a limit, start a timer that calls eeeIncrement; Ramp
 * starts a periodic timer that calls eeeRamp toward a target; updateAnalog sets a value directly.
 * Each eeeStop bumps eeeSequence, and timers carry the sequence they were created with. Writes
 * bump eeePending, and eeeChanged delivers the latest value until eeeVersion catches up, outside
 * eeeLock, with one thread delivering at a time.
 */
using System;
using System.Threading;
using System.Timers;
using Timer = System.Timers.Timer;

namespace SOLNOTEC.Support
{
    public partial class SOLNOTECAnalog : IDisposable
    {
        /// <summary>
        /// Updated lock-free by the onAnalog accessors.
        /// </summary>
        private SOLNOTECAnalogChanged eeeHandlers;
        public Action<string, Exception> onException;
        public const ushort Crestron0Percent = 0;
        /// <summary>
        /// One percent on the 0..65535 scale; ToCrestron multiplies by it, so 50 becomes 32900.
        /// </summary>
        public const ushort Crestron1Percent = 658;
        public const ushort Crestron99Percent = 65142;
        public const ushort Crestron100Percent = 65535;
        private ushort eeeMinimum;
        private ushort eeeMaximum;
        private ushort eeeIncrementTimer;
        private ushort eeeStart;
        private ushort eeeValue;
        //
        private Timer eeeTimer;
        /// <summary>
        /// Bumped by every eeeStop so timer callbacks holding an older value can be told apart.
        /// </summary>
        private int eeeSequence;
        /// <summary>
        /// Counts writes; eeeVersion records the count last delivered, and eeeNotifying is 1 while
        /// a thread is delivering.
        /// </summary>
        private int eeePending;
        private int eeeVersion;
        private int eeeNotifying;
        private readonly object eeeLock = new object();

        /// <summary>
        /// Defaults to a 0..100 range and a 250 ms delay before a held press repeats.
        /// </summary>
        public SOLNOTECAnalog()
        {
            //
            // DEFAULT
            //

            Min = 0;
            Max = 100;
            incrementTimer = 100;
            startTimer = 250;
        }

        public event SOLNOTECAnalogChanged onAnalog
        {
            // Compare-and-swap loop: combine with a snapshot and retry if another thread changed
            // the handlers in between.
            add
            {
                SOLNOTECAnalogChanged eeeCache;

                SOLNOTECAnalogChanged eeeUpdate = eeeHandlers;

                do
                {
                    eeeCache = eeeUpdate;
                    var eeeCombine = (SOLNOTECAnalogChanged)Delegate.Combine(eeeCache, value);
                    eeeUpdate = Interlocked.CompareExchange<SOLNOTECAnalogChanged>(ref eeeHandlers, eeeCombine, eeeCache);
                }
                while ((object)eeeUpdate != eeeCache);
            }
            remove
            {
                SOLNOTECAnalogChanged eeeCache;

                SOLNOTECAnalogChanged eeeUpdate = eeeHandlers;

                do
                {
                    eeeCache = eeeUpdate;
                    var eeeRemove = (SOLNOTECAnalogChanged)Delegate.Remove(eeeCache, value);
                    eeeUpdate = Interlocked.CompareExchange<SOLNOTECAnalogChanged>(ref eeeHandlers, eeeRemove, eeeCache);
                }
                while ((object)eeeUpdate != eeeCache);
            }
        }

        public ushort Min
        {
            get { return eeeMinimum; }
            set { eeeMinimum = value; }
        }

        public ushort Max
        {
            get { return eeeMaximum; }
            set { eeeMaximum = value; }
        }

        public ushort incrementTimer
        {
            get { return eeeIncrementTimer; }
            set { eeeIncrementTimer = value; }
        }

        public ushort startTimer
        {
            get { return eeeStart; }
            set { eeeStart = value; }
        }

        public ushort uShortValue
        {
            get { lock (eeeLock) return eeeValue; }
            // Sets the value without counting a write, so no handler is notified.
            set { lock (eeeLock) eeeValue = value; }
        }

        public override string ToString()
        {
            return string.Format(RES.CTHAPJSON, base.ToString(), uShortValue);
        }

        //
        // USER API - RAISE/LOWER
        //

        public void Raise(bool press)
        {
            // Press steps up and may start the hold timer; release stops it.
            if (press)
            {
                eeePress(true);
            }
            else
            {
                Stop();
            }
        }

        public void Lower(bool press)
        {
            if (press)
            {
                eeePress(false);
            }
            else
            {
                Stop();
            }
        }

        //
        // USER API - VALUE SYNCHRONIZATION
        //

        public void updateAnalog(ushort analog)
        {
            // Counts as a write even if the value is unchanged, so handlers are still notified.
            lock (eeeLock)
            {
                eeeWrite(analog);
            }
            eeeChanged();
        }

        //
        // USER API - Stop
        //

        public void Stop()
        {
            lock (eeeLock)
            {
                eeeStop();
            }
        }

        //
        // DISPOSABLE
        //
        public void Dispose()
        {
            Stop();
        }

        //
        // USER API - RAMP
        //

        public void Ramp(ushort target)
        {
            // Paced so a change takes about 2000 ms. Example: a change of 50 gives 40 ms per step,
            // below 150, so increment becomes Math.Round(3.75) + 1 = 5 at 150 ms. Equal target:
            // written and notified at once with no timer.
            bool changed = false;
            //
            lock (eeeLock)
            {
                eeeStop();
                //
                //
                // 2 SEC RAMP FOR FULL SCALE CHANGE
                //
                ushort value = eeeValue;
                if (target == value)
                {
                    eeeWrite(target);
                    changed = true;
                }
                else
                {
                    //
                    double timeout = 2000.0 / Math.Abs(target - value);
                    int increment = 1;
                    if (timeout < 150.0)
                    {
                        increment = (int)Math.Round(150.0 / timeout) + 1;
                        timeout = 150.0;
                    }
                    bool raise = target > value;
                    int sequence = eeeSequence;
                    //
                    eeeTimer = new Timer(timeout) { AutoReset = true };
                    eeeTimer.Elapsed += delegate
                    {
                        eeeRamp(raise, sequence, increment, target);
                    };
                    eeeTimer.Start();
                }
            }
            //
            if (changed)
            {
                eeeChanged();
            }
        }

        //
        // CONVERSION FUNCTIONS
        //

        public static ushort ToCrestron(int percentage)
        {
            // Clamps to 0..100 before scaling.
            if (percentage <= 0)
            {
                return Crestron0Percent;
            }
            if (percentage >= 100)
            {
                return Crestron100Percent;
            }
            return (ushort)(percentage * Crestron1Percent);
        }

        public static ushort FromCrestron(ushort percentage)
        {
            if (percentage == Crestron100Percent)
            {
                return 100;
            }
            else
            {
                // Rounds to nearest by adding 0.5 before truncation: 1000 / 658 ≈ 1.52 gives 2.
                return (ushort)((float)percentage / Crestron1Percent + 0.5);
            }
        }

        public static short Scale(
                short value,
                short inLow,
                short inHigh,
                short outLow,
                short outHigh)
        {
            // Equal input bounds return outLow instead of dividing by zero.
            if (inHigh == inLow)
            {
                return outLow;
            }
            //
            return (short)((float)(value - inLow) / (inHigh - inLow) * (outHigh - outLow) + outLow);
        }

        public ushort IncrementCrestron(ushort percentage)
        {
            // Steps by one but never past Max.
            if (percentage < Max)
            {
                percentage++;
            }
            return percentage;
        }

        public ushort DecrementCrestron(ushort percentage)
        {
            if (percentage > Min)
            {
                percentage--;
            }
            return percentage;
        }

        //
        // PRESS UP/DOWN TIMER
        //
        private void eeePress(bool bUp)
        {
            // Stops any ramp or hold, steps once, and starts a one-shot timer after startTimer ms
            // (at least 1) only if another step is possible.
            lock (eeeLock)
            {
                eeeStop();
                //
                if (eeePressed(bUp))
                {
                    int sequence = eeeSequence;
                    //
                    eeeTimer = new Timer(Math.Max((int)startTimer, 1)) { AutoReset = false };
                    eeeTimer.Elapsed += delegate
                    {
                        eeeIncrement(bUp, sequence);
                    };
                    eeeTimer.Start();
                }
            }
            //
            eeeChanged();
        }

        //
        // PRESSED UP / DOWN
        //
        private bool eeePressed(bool bUp)
        {
            // Caller holds eeeLock. Returns whether another step is possible: Max 100, value 98 up
            // gives 99 and true; from 99 it gives 100 and false.
            ushort value = eeeValue;
            ushort update;
            //
            if (bUp)
            {
                update = value < Max ? (ushort)(value + 1) : Max;
            }
            else
            {
                update = value > Min ? (ushort)(value - 1) : Min;
            }
            //
            eeeWrite(update);
            return bUp ? update < Max : update > Min;
        }

        //
        // UPDATE VALUE
        //
        private void eeeWrite(ushort value)
        {
            // Caller holds eeeLock; the counter bump lets eeeChanged see a change.
            eeeValue = value;
            eeePending++;
        }

        //
        // STOP RAMPING
        //
        private void eeeStop()
        {
            // Bumps the sequence even with no timer, invalidating callbacks already queued.
            eeeSequence++;
            //
            if (eeeTimer == null)
            {
                return;
            }
            //
            eeeTimer.Stop();
            eeeTimer.Dispose();
            eeeTimer = null;
        }

        //
        // NOTIFY HANDLERS
        //
        private void eeeChanged()
        {
            // A thread finding another already delivering returns, since that thread loops until
            // every counted write is seen; in-between values may be skipped, but the latest is
            // delivered.
            while (true)
            {
                if (Interlocked.CompareExchange(ref eeeNotifying, 1, 0) != 0)
                {
                    return;
                }
                try
                {
                    for (; ;)
                    {
                        ushort value;
                        //
                        lock (eeeLock)
                        {
                            if (eeePending == eeeVersion)
                            {
                                break;
                            }
                            eeeVersion = eeePending;
                            value = eeeValue;
                        }
                        //
                        try
                        {
                            eeeHandlers?.Invoke(value);
                        }
                        catch (Exception ex)
                        {
                            // A failing handler is reported and delivery goes on.
                            onException?.Invoke(RES.CTHSWRERR, ex);
                        }
                    }
                }
                finally
                {
                    Volatile.Write(ref eeeNotifying, 0);
                }
                //
                lock (eeeLock)
                {
                    // Catches a write that landed after the last check but before the flag was
                    // cleared, whose writer returned early.
                    if (eeePending == eeeVersion)
                    {
                        break;
                    }
                }
            }
        }
    }
}
