/*
 * Lets callers block until a given signal pulses, using one SignalInfo entry per signal id, which
 * starts out blocked. The first WaitForSignal subscribes to signals-only packets. Each packet, or
 * a TestPulseSignal call, unblocks its entry and pulses one waiter, and the released waiter blocks
 * the entry again, so one pulse releases one wait. A pulse that arrives with no one waiting leaves
 * the entry unblocked, and the next wait on that signal returns at once. Close removes the
 * subscription, marks every entry closed, wakes all waiters and empties the map.
 */
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Integration.Driver;
using Telbezo.Palplus.PalPlusApi;
using NLog;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Telbezo.Palplus.Integration.Driver.Implementation
{
    internal class SignalProcessor : ISignalProcessor
    {
        /// <summary>
        /// Equality and hash code use only the signal id, so entries compare equal across
        /// references to the same signal.
        /// </summary>
        internal class SignalInfo
        {
            internal SignalInfo(Guid id) { ID = id; }
            private readonly Guid ID;
            internal MachineObjectReference SignalReference { get; set; }
            /// <summary>
            /// True from creation until a packet for this signal arrives, and set true again by
            /// each wait that gets through.
            /// </summary>
            internal bool Blocked;
            /// <summary>
            /// Set by Close: the entry is dropped, and its waiters return.
            /// </summary>
            internal bool Closed;

            public override int GetHashCode()
            {
                return ID.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                var info = obj as SignalInfo;
                if (info == null)
                {
                    return false;
                }
                return ID.Equals(info.ID);
            }
        }

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private readonly Dictionary<Guid, SignalInfo> _signals = new Dictionary<Guid, SignalInfo>();
        private readonly PalPlusDriver driver;
        private readonly IMachineStatusService machineStatusService;
        private int subscriptionId = int.MinValue;

        public SignalProcessor(PalPlusDriver driver, IMachineStatusService machineStatusService)
        {
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }

            if (machineStatusService == null)
            {
                throw new ArgumentNullException("machineStatusService");
            }

            this.driver = driver;
            this.machineStatusService = machineStatusService;
        }

        /// <summary>
        /// Sends a synthetic true packet through the same path as real packets, so it releases one
        /// waiter or leaves the entry unblocked for the next wait.
        /// </summary>
        public void TestPulseSignal(Guid signalID)
        {
            HandleSignalUpdate(new DataLoggingPacket(signalID, DateTime.Now, "SignalTest", SubscriptionTopics.SignalsOnly, true));
        }

        public void WaitForSignal(MachineObjectReference signalReference, TimeSpan timeout)
        {
            if (signalReference == null) { throw new ArgumentNullException("signalReference"); }

            lock (_signals)
            {
                // Checked under the map lock, so concurrent first waits subscribe only once. A
                // failed subscription leaves a negative id other than int.MinValue, so it is not
                // retried.
                if (subscriptionId == int.MinValue)
                {
                    SubscribeForSignals();
                }
            }

            var signalInfo = GetSignalInfoFor(signalReference.ObjectId);
            // Only the first reference given for a signal id is kept.
            if (signalInfo.SignalReference == null)
            {
                signalInfo.SignalReference = signalReference;
            }
            lock (signalInfo)
            {
                // HandleSignalUpdate clears Blocked, Close sets Closed. The timeout bounds each
                // single wait, and the loop waits again while the signal is still blocked.
                while (signalInfo.Blocked && !signalInfo.Closed)
                {
                    Monitor.Wait(signalInfo, timeout);
                }
                // Consumes the pulse: the next wait on this signal blocks until another packet
                // arrives.
                signalInfo.Blocked = true;
            }
        }

        internal void Close()
        {
            // Errors removing the subscription are logged, and the id is reset in every case, so a
            // later wait subscribes again.
            if (subscriptionId > -1)
            {
                try
                {
                    machineStatusService.RemoveDataLoggingSubscription(subscriptionId);
                }
                catch (Exception ex)
                {
                    logger.ErrorException("Unable to remove subscription.", ex);
                }
            }
            subscriptionId = int.MinValue;

            lock (_signals)
            {
                foreach (var item in _signals.Values)
                {
                    // Each entry is marked closed under its own monitor, so a waiter in the loop
                    // sees Closed when it wakes.
                    lock (item)
                    {
                        item.Closed = true;
                        Monitor.PulseAll(item);
                    }
                }
                _signals.Clear();
            }
            
        }

        #region Private Methods

        private void SubscribeForSignals()
        {
            var packetStream = DataLoggerEndpoint.CreateLocal(HandleSignalUpdate);
            var statusSubscription = new StatusSubscriptionData(packetStream, SubscriptionTopics.SignalsOnly);

            if ((subscriptionId = machineStatusService.AddDataLoggingSubscription(driver.ClientId, statusSubscription)) < 0)
            {
                logger.Error("Unable to enable subscription.");
            }
        }

        private void HandleSignalUpdate(object packetObject)
        {
            if (packetObject == null) { return; }

            var dataPacket = (DataLoggingPacket)packetObject;
            // A packet for an id nobody has waited on still creates an entry, which is left
            // unblocked here.
            var stateEntry = GetSignalInfoFor(dataPacket.ObjectId);
            lock (stateEntry)
            {
                stateEntry.Blocked = false;
                Monitor.Pulse(stateEntry);
            }
        }

        /// <summary>
        /// Creates missing entries on demand in the blocked state, so a wait issued before any
        /// packet blocks until one arrives.
        /// </summary>
        private SignalInfo GetSignalInfoFor(Guid id)
        {
            lock (_signals)
            {
                SignalInfo signalState = null;
                if (!_signals.TryGetValue(id, out signalState))
                {
                    signalState = new SignalInfo(id) { Blocked = true };
                    _signals[id] = signalState;
                }
                return signalState;
            }
        }

        #endregion //Private Methods
    }
}
