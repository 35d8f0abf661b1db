/*
 * Turns signal packets from a signals-only data-logging subscription into driver notifications,
 * and marks the inject signals of GC and LC systems as a separate event type. Driver connect and
 * disconnect events call Attach and Detach, except on pre-connect runs. Attach hooks machine
 * object changes, subscribes HandleSignalDispatch to signal packets and builds the inject-signal
 * set, and Detach undoes all three. Two caches are shared by the packet handler, the rebuild task
 * started when an LC or GC description changes, and Detach, all guarded by a lock on the inject
 * set: a map from object id to reference, and the set of inject signals. Which systems are scanned
 * depends on the driver: a direct driver takes every GC and LC, while a script driver takes only
 * the one named by its locking role.
 */
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Integration.Driver;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.AutomatedActions;
using System.Threading.Tasks;
using Telbezo.Palplus.PalPlusObjects;
using Telbezo.Palplus.PalPlusObjects.MachineObjects;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using GC = Telbezo.Palplus.PalPlusObjects.MachineObjects.GC;

namespace Telbezo.Palplus.Integration.Driver.Implementation
{
    internal class SignalDispatcher
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private readonly IMachineStatusService machineStatusService;
        private readonly IMachineDataService machineDataService;
        private readonly PalPlusDriver driver;
        /// <summary>
        /// Object reference per packet ObjectId, filled lazily by the packet handler and seeded by
        /// AddInjectSignal. It is emptied only by Detach.
        /// </summary>
        private readonly Dictionary<Guid, MachineObjectReference> _signals = new Dictionary<Guid, MachineObjectReference>(); 
        /// <summary>
        /// References of the current inject signals, rebuilt from scratch on each update. It is
        /// also the lock object for both caches.
        /// </summary>
        private readonly HashSet<MachineObjectReference> _injectSignalList = new HashSet<MachineObjectReference>();
        /// <summary>
        /// int.MinValue means no subscription, and a negative id returned by the service means
        /// subscribing failed. Detach removes the subscription only when the id is above -1, so 0
        /// counts as valid.
        /// </summary>
        private int _subscriptionId = int.MinValue;

        public SignalDispatcher(PalPlusDriver driver, IMachineDataService machineDataService, IMachineStatusService machineStatusService)
        {
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }
            if (machineDataService == null)
            {
                throw new ArgumentNullException("machineDataService");
            }

            if (machineStatusService == null)
            {
                throw new ArgumentNullException("machineStatusService");
            }

            this.driver = driver;
            this.machineDataService = machineDataService;
            this.machineStatusService = machineStatusService;
            // Each real connect attaches and each real disconnect detaches.
            driver.ConnectDriver += Driver_ConnectDriver;
            driver.DisconnectDriver += Driver_DisconnectDriver;
        }


        void Driver_ConnectDriver(object sender, DriverConnectionEventArgs e)
        {
            if (e.PreConnectRun)
            {
                return;
            }
            Attach();
        }

        void Driver_DisconnectDriver(object sender, DriverConnectionEventArgs e)
        {
            if (e.PreConnectRun)
            {
                return;
            }
            Detach();
        }

        private void Attach()
        {
            machineDataService.MachineObjectChanged += MachineDataService_MachineObjectChanged;
            var packetStream = DataLoggerEndpoint.CreateLocal(HandleSignalDispatch);
            var statusSubscription = new StatusSubscriptionData(packetStream, SubscriptionTopics.SignalsOnly);

            // The id is stored even when negative, so a failed subscription is only logged, and
            // Detach later skips removing it.
            if ((_subscriptionId = machineStatusService.AddDataLoggingSubscription(driver.ClientId, statusSubscription)) < 0)
            {
                logger.Error("Unable to enable subscription.");
            }

            // The first build of the inject set runs on the connecting thread.
            UpdateChromatographySystemsInjectSignals();
        }

        internal void Detach()
        {
            // Errors removing the subscription are logged and not thrown, and the id is reset in
            // every case.
            machineDataService.MachineObjectChanged -= MachineDataService_MachineObjectChanged;
            if (_subscriptionId > -1)
            {
                try
                {
                    machineStatusService.RemoveDataLoggingSubscription(_subscriptionId);
                }
                catch (Exception ex)
                {
                    logger.ErrorException("Unable to remove subscription.", ex);
                }
            }
            _subscriptionId = int.MinValue;


            // Under the rebuild's lock, so a running rebuild ends before the caches are cleared.
            lock (_injectSignalList)
            {
                _injectSignalList.Clear();
                _signals.Clear();
            }
        }

        private void MachineDataService_MachineObjectChanged(object sender, MachineObjectEventArgs e)
        {
            IMachineObjectData dataObject = e.ModifiedMachineObject;
            if (dataObject == null)
            {
                return;
            }

            // Only changes to LC or GC description objects can alter which signals are inject
            // signals. Other objects are ignored.
            if (dataObject.DescriptionName == "LCDescription"
                || dataObject.DescriptionName == "GCDescription")
            {
                // The rebuild runs on a separate task, so the change event does not wait for the
                // lock and the service calls.
                Task.Factory.StartNew(UpdateChromatographySystemsInjectSignals);
            }
        }

        void HandleSignalDispatch(object packetObject)
        {
            if (packetObject == null) { return; }
            try
            {
                // A packet object of another type throws InvalidCastException here. The outer
                // catch logs it, and no notification is raised.
                var packet = (DataLoggingPacket)packetObject;

                MachineObjectReference objectReference;
                bool cached;
                // The caches are shared with the rebuild's worker task and Detach, so they are read
                // and written under the lock on _injectSignalList.
                lock (_injectSignalList)
                {
                    cached = _signals.TryGetValue(packet.ObjectId, out objectReference);
                }
                // On a cache miss, the object is fetched with empty fields and its reference is
                // cached. An unknown id is dropped with a warning and not cached, so the next
                // packet for it looks it up again.
                if (!cached)
                {
                    var signalObject = machineDataService.GetMachineObject(packet.ObjectId, ModelFields.Empty);
                    if (signalObject == null)
                    {
                        logger.Warn("HandleSignalDispatch: Object with ID {0} not found. Signal NOT dispatched!", packet.ObjectId);
                        return;
                    }

                    objectReference = signalObject.GetReference();
                    lock (_injectSignalList)
                    {
                        _signals[packet.ObjectId] = objectReference;
                    }
                }

                // Non-bool packet data becomes a null raw state rather than an error.
                var rawState = packet.Data as bool?;

                PalPlusNotificationEvent eventType;
                lock (_injectSignalList)
                {
                    // Matches on ObjectId, not on reference equality. A signal that is in the set
                    // at this moment is reported as an inject signal.
                    eventType = _injectSignalList.Any(s => s.ObjectId == packet.ObjectId)
                           ? PalPlusNotificationEvent.InjectSignalRaised
                           : PalPlusNotificationEvent.SignalRaised;
                }

                // The notification is stamped with local time at dispatch, not with any time from
                // the packet.
                driver.FireNotificationReceived(new NotificationEventArgs(objectReference.Address, eventType, rawState, DateTime.Now));
                // Inject signals are logged at Info level, and all other signals at Debug, because
                // they are less frequent.
                if (eventType == PalPlusNotificationEvent.InjectSignalRaised)
                {
                    logger.Info("{0} on {1}", eventType, objectReference.Address);
                }
                else
                {
                    logger.Debug("{0} on {1}", eventType, objectReference.Address);
                }
            }
            catch (Exception ex)
            {
                logger.Error("HandleSignalDispatch:" + ex.Message);
            }
        }

        /// <summary>
        /// The caller must hold the lock on _injectSignalList. This also seeds _signals, so a later
        /// packet for this signal needs no object lookup.
        /// </summary>
        private void AddInjectSignal(MachineObjectReference injectedSignal)
        {
            _injectSignalList.Add(injectedSignal);
            _signals[injectedSignal.ObjectId] = injectedSignal;
        }

        private void UpdateChromatographySystemsInjectSignals()
        {
            lock (_injectSignalList)
            {
                // Cleared before anything else, so every early return or caught error leaves the
                // set empty or only partly filled. Signals missing from it are then dispatched as
                // plain SignalRaised.
                _injectSignalList.Clear();
                try
                {
                    string roleName = string.Empty;
                    bool isDirect = false;
                    // A script driver must have a locking role name, because that name picks the
                    // one system to watch.
                    if (driver.ScriptApi != null)
                    {
                        roleName = driver.ScriptApi.Locking.RoleName;
                        if (string.IsNullOrEmpty(roleName))
                        {
                            logger.Warn("No Role/GCName specified for Inject Signals Configuration!");
                            return;
                        }
                    }
                    else
                    {
                        // With neither API present, there is nothing to configure.
                        if (driver.DirectApi == null)
                        {
                            return;
                        }
                        isDirect = true;
                    }

                    // For example, role "GC2" scans only GC objects and keeps the one named "GC2".
                    // A direct driver scans both the GC and the LC blocks, and keeps every object
                    // in them.
                    if (isDirect || roleName.StartsWith("GC"))
                    {
                        int injectedSignalsDiscovered = 0;
                        foreach (var gcData in machineDataService.GetMachineObjects(MachineObjectReference.FromDescription("GCDescription"), ModelFields.Empty))
                        {
                            if (isDirect || gcData.Name == roleName)
                            {
                                GC gc = gcData.ToModelObject<GC>();

                                if (gc != null)
                                {
                                    // The listing carries no status, so each GC is fetched again
                                    // with Status fields to read its Injected parameter.
                                    gc = machineDataService.GetMachineObject(gc.GetReference(), ModelFields.Status).ToModelObject<GC>();
                                    var injectedSignal = gc.Injected.Value;
                                    if (injectedSignal != null)
                                    {
                                        ++injectedSignalsDiscovered;
                                        AddInjectSignal(injectedSignal);
                                    }
                                    else
                                    {
                                        logger.Warn("No signal associated with the Injected parameter of the GC {0}.", gc);
                                    }
                                }
                            }
                        }

                        // In direct mode roleName is empty, so this warning names no system.
                        if (injectedSignalsDiscovered == 0)
                        {
                            logger.Warn("No GC object found with name " + roleName);
                        }
                    } 

                    if (isDirect || roleName.StartsWith("LC"))// Check for LC Injected Signals
                    {
                        int injectedSignalsDiscovered = 0;
                        // Each LC can contribute up to four inject signals, one per Injected1 to
                        // Injected4 that holds a value.
                        foreach (var lcData in machineDataService.GetMachineObjects(MachineObjectReference.FromDescription("LCDescription"), ModelFields.Empty))
                        {
                            if (isDirect || lcData.Name == roleName)
                            {
                                LC lc = lcData.ToModelObject<LC>();

                                if (lc != null)
                                {
                                    lc = machineDataService.GetMachineObject(lc.GetReference(), ModelFields.Status).ToModelObject<LC>();
                                    if (lc.Injected1.Value != null)
                                    {
                                        ++injectedSignalsDiscovered;
                                        AddInjectSignal(lc.Injected1.Value);
                                    }
                                    if (lc.Injected2.Value != null)
                                    {
                                        ++injectedSignalsDiscovered;

                                        AddInjectSignal(lc.Injected2.Value);
                                    }
                                    if (lc.Injected3.Value != null)
                                    {
                                        ++injectedSignalsDiscovered;
                                        AddInjectSignal(lc.Injected3.Value);
                                    }
                                    if (lc.Injected4.Value != null)
                                    {
                                        ++injectedSignalsDiscovered;
                                        AddInjectSignal(lc.Injected4.Value);
                                    }
                                }
                            }
                        }
                        if (injectedSignalsDiscovered == 0)
                        {
                            logger.Warn("No LC object found with name " + roleName);
                        }
                    }

                    // Counts the whole set, so with a direct driver a single GC or LC signal is
                    // enough to enable inject notifications.
                    if (_injectSignalList.Count == 0)
                    {
                        logger.Warn("No Inject Signals have been found for {0} Chromatography system. Notification (InjectSignal) are NOT enabled!", roleName);
                    }
                    else
                    {
                        logger.Info("Enabled the following Inject Signals:" + string.Join(",", _injectSignalList.Select(m => m.ObjectName).ToArray()));
                    }
                }
                catch (PalException ex)
                {
                    // Failures are logged and not thrown. Signals added before the error stay in
                    // the set.
                    logger.ErrorException("Unable to update runtime configuration.", ex);
                }
                catch (CommunicationException ex)
                {
                    logger.ErrorException("Communication error.", ex);
                }
                catch (TimeoutException ex)
                {
                    logger.ErrorException("Communication error.", ex);
                }
            }
        }
    }
}
