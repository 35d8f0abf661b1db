using System;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Lets callers wait for the robot's signals.
    /// </summary>
    public interface ISignalProcessor
    {
        /// <summary>
        /// Releases a waiter of the signal as if the signal had fired.
        /// </summary>
        /// <param name="signalID">The signal's object id.</param>
        void TestPulseSignal(Guid signalID);

        /// <summary>
        /// Blocks until the signal fires.
        /// </summary>
        /// <param name="signalReference">The signal.</param>
        /// <param name="timeout">How long each single wait lasts before the signal is checked again.</param>
        void WaitForSignal(MachineObjectReference signalReference, TimeSpan timeout);
    }
}
