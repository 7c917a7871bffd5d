/*
 * Steps for SOLNOTECAnalog's press-and-hold repeat and ramp. Each step works under eeeLock and
 * first checks that eeeSequence still equals the sequence it was given. If it does, the step
 * restarts eeeTimer, writes the next value or calls eeeStop. It then calls eeeChanged after the
 * lock is released.
 */
using System;

namespace SOLNOTEC.Support
{
    public delegate void SOLNOTECAnalogChanged(ushort value);

    public partial class SOLNOTECAnalog
    {
        //
        // PRESS AND HOLD REPEAT
        //
        private void eeeIncrement(bool bUp, int sequence)
        {
            lock (eeeLock)
            {
                // A released or newer press has moved the sequence on.
                if (sequence != eeeSequence)
                {
                    // Returning here leaves the method entirely, so a stale step also skips
                    // eeeChanged.
                    return;
                }
                //
                if (eeePressed(bUp))
                {
                    eeeTimer.Interval = Math.Max((int)incrementTimer, 1);
                    eeeTimer.Start();
                }
                else
                {
                    eeeStop();
                }
            }
            //
            eeeChanged();
        }

        //
        // RAMP STEP
        //
        private void eeeRamp(bool raise, int sequence, int increment, ushort target)
        {
            lock (eeeLock)
            {
                if (sequence != eeeSequence)
                {
                    return;
                }
                //
                int value = raise ? Math.Min(eeeValue + increment, target) : Math.Max(eeeValue - increment, target);
                // The new value is clamped to target in the ramp's direction. For example, raising
                // from 10 by 4 towards 12 gives min(14, 12) = 12, which equals target, so the ramp
                // stops.
                eeeWrite((ushort)value);
                if (value == target)
                {
                    eeeStop();
                }
            }
            //
            eeeChanged();
        }
    }
}
