/*
 * Wraps the machine remote service and the driver behind one connect and disconnect API for remote
 * instruments. The Connect overloads trim the host and fill in a role and an instance name, then
 * pass on until Connect(host, role, instanceName) connects the driver on port 64000. Outside
 * offline simulation it then recovers the client id stored under that instance name and stores it
 * again. PreConnect, Connect and Disconnect share the plain bool `processing`, so a call made
 * while another is running returns early instead of waiting. Driver, communication and timeout
 * exceptions are turned into driver exceptions by the base class's Raise methods. Progress events
 * from the remote service are raised again as ConnectionProgress, and Dispose unhooks that handler
 * and disconnects if still connected.
 */
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.ParameterFramework;
using Telbezo.Palplus.Integration.Driver.Exceptions;
using Telbezo.Palplus.PalPlusApi.Remote;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.ServiceModel;
namespace Telbezo.Palplus.Integration.Driver.Implementation
{
    internal class PalPlusRemoteService : ServiceBase, IRemoteService, IDisposable
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Instance name of the last Connect that reached the channel check. Disconnect uses it to
        /// remove the stored client id.
        /// </summary>
        private string _instanceName;

        public PalPlusRemoteService(PalPlusDriver driver, Telbezo.Palplus.PalPlusApi.Remote.IMachineRemoteService machineRemoteService) : base(driver, machineRemoteService)
        {
            // Dispose removes this handler again.
            machineRemoteService.ConnectionProgressUpdated += machineRemoteService_ConnectionProgressUpdated;
        }

        /// <summary>
        /// Copies status text, completed count and total task count into this service's own event
        /// args.
        /// </summary>
        void machineRemoteService_ConnectionProgressUpdated(object sender, Telbezo.Palplus.PalPlusApi.Remote.ConnectionProgressEventArgs e)
        {
            if (ConnectionProgress != null)
            {
                this.ConnectionProgress(this, new ConnectionProgressArgs(e.StatusText, e.Completed, e.TotalTasks));
            }
        }

        public event EventHandler<ConnectionProgressArgs> ConnectionProgress;

        #region Remote Interface Functionality
        /// <summary>
        /// Set while PreConnect, Connect or Disconnect runs. Another call that sees it set returns
        /// false or returns at once, and does not wait.
        /// </summary>
        bool processing;
        

        /// <summary>
        /// Refuses a driver that has a script API. A fresh GUID is used as the instance name, so
        /// each call gets a different key for the stored client id.
        /// </summary>
        public void Connect(string host)
        {
            if (Driver.ScriptApi != null)
            {
                throw new DriverResourceNotAvaiableException("The Driver must be a DirectFactory instance only!");
            }
            if (string.IsNullOrEmpty(host))
            {
                throw new ArgumentException("host");
            }
            Connect(host.Trim(), null, Guid.NewGuid().ToString());
        }
        

        /// <summary>
        /// The role name is used as both role and instance name, so connections with the same role
        /// share one stored client id key.
        /// </summary>
        public void Connect(string host, ClientRole role)
        {
            if(string.IsNullOrEmpty(host)) { throw new ArgumentException("instrumentEndpoint");}
            Connect(host.Trim(), role.ToString(), role.ToString());
        }

        

        public IEnumerable<string> GetRecentlyConnectedInstruments()
        {
            return RecentConnectionsHelper.GetRecentlyConnectedHosts();
        }

        

        public string RecentlyConnectedInstrumentFilesLocation
        {
            get
            {
                return RecentConnectionsHelper.FileLocation;
            }
        }

        

        /// <summary>
        /// Prefers the resolved IPv4 address of the connected endpoint, which costs a DNS lookup on
        /// each read. When nothing resolves, it uses the configured IP only in simulation and
        /// otherwise returns null.
        /// </summary>
        public string TargetHostAddress
        {
            get 
            {
                if (ConnectedEndpoint != null)
                {
                    return ConnectedEndpoint.Address.ToString();
                }
                if (machineRemoteService.ConnectionState == ConnectionState.Simulation)
                {
                    return this.Driver.Services.GetConfigurationService().NetworkInformation.IPAddress;
                }
                return null;
            }
        }
        

        /// <summary>
        /// A non-empty role doubles as the instance name. For example, role "GC1" gives instance
        /// "GC1", while a null or empty role gives a new GUID.
        /// </summary>
        public void Connect(string host, string role)
        {
            if (string.IsNullOrEmpty(host)) { throw new ArgumentException("host");}
            Connect(host.Trim(), role, !string.IsNullOrEmpty(role) ? role : Guid.NewGuid().ToString());
        }

        

        public void Connect(string host, ClientRole role, string instanceName)
        {
            if (string.IsNullOrEmpty(host)) { throw new ArgumentException("instrumentEndpoint"); }
            Connect(host.Trim(), role.ToString(), instanceName);
        }

        /// <summary>
        /// A null stream throws before the busy check. After that, a busy service or any exception
        /// from the driver yields false, so callers cannot tell these cases apart.
        /// </summary>
        public bool PreConnect(Stream configurationStream)
        {
            if (configurationStream == null) { throw new ArgumentNullException("configurationStream"); }

            if (processing) { return false; }
            try
            {
                processing = true;
                return Driver.PreConnect(configurationStream);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                processing = false;
            }
        }

        /// <summary>
        /// An empty host also throws ArgumentNullException here, unlike the Connect overloads,
        /// which throw ArgumentException.
        /// </summary>
        public bool PreConnect(string host)
        {
            if (string.IsNullOrEmpty(host)) { throw new ArgumentNullException("host"); }
            if (processing) { return false; }
            try
            {
                processing = true;
                return Driver.PreConnect(host.Trim());
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                processing = false;
            }
        }

        public void Connect(string host, string role, string instanceName)
        {
            if (string.IsNullOrEmpty(host)) { throw new ArgumentException("host"); }
            // A concurrent call returns silently, without connecting and without an error.
            if (processing) { return; }
            try
            {
                processing = true;
                // A channel in any state other than NotConnected ends the call without error, and
                // the finally still clears the flag.
                if (machineRemoteService.ChannelState != ChannelState.NotConnected) { return; }
                // The name is stored before connecting, so a later Disconnect removes the client
                // id for this attempt even if connecting fails.
                _instanceName = instanceName;
                try
                {
                    Driver.Connect(host.Trim(), 64000, role);
                    if (!Driver.IsOfflineSimulation)
                    {
                        // Order matters: the id saved under this instance name is read and handed
                        // to Recover first, and only then is the current client id stored under
                        // the name.
                        var guidFromRegistry = Driver.RecoverClientId(_instanceName);
                        Driver.Recover(guidFromRegistry);
                        Driver.StoreClientId(_instanceName);
                    }
                    
                }
                catch (Base.Exceptions.PalException ex)
                {
                    // Driver exceptions go through RaiseDriverException here, while Disconnect
                    // maps them with RaiseInternalDriverError.
                    throw RaiseDriverException(ex);
                }
                catch (CommunicationException ex)
                {
                    throw RaiseDriverCommunicationError(ex);
                }
                catch (System.TimeoutException ex)
                {
                    throw RaiseDriverCommunicationError(ex);
                }
                
            }
            finally
            {
                processing = false;
            }
        }

        public void Disconnect()
        {
            // Returns at once while another call holds the flag.
            if (processing) { return; }
            try
            {
                // With no channel open, only the remote service is told to disconnect. The driver
                // is not called, and the stored client id stays.
                if (machineRemoteService.ChannelState == ChannelState.NotConnected)
                {
                    machineRemoteService.Disconnect();
                    return;
                }
                processing = true;
                try
                {
                    Driver.Disconnect();
                }
                catch (Base.Exceptions.PalException ex)
                {
                    throw RaiseInternalDriverError(ex);
                }
                catch (CommunicationException ex)
                {
                    throw RaiseDriverCommunicationError(ex);
                }
                catch (System.TimeoutException ex)
                {
                    throw RaiseDriverCommunicationError(ex);
                }
                finally
                {
                    // Runs even when the driver's disconnect throws, so the stored client id is
                    // removed either way.
                    Driver.RemoveClientId(_instanceName);
                }
            }
            finally
            {
                processing = false;
            }
        }
        

        /// <summary>
        /// Each overload trims the host, so a null host throws NullReferenceException instead of
        /// ArgumentException.
        /// </summary>
        public bool CheckAvailability(string host, ClientRole role)
        {
            return CheckAvailability(host.Trim(), role.ToString());
        }

        public bool CheckAvailability(string host, string role)
        {
            String information;
            return CheckAvailability(host.Trim(), role, out information);
        }

        public bool CheckAvailability(string host, string role, out string information)
        {
            // Uses the same fixed port 64000 as Connect.
            return CheckAvailability(host.Trim(), 64000, role, out information);
        }

        public bool CheckAvailability(string host, int port, string role, out string information)
        {
            information = string.Empty;
            try
            {
                var result = machineRemoteService.CheckAvailability(host.Trim(), port, role, out information);
                // Only InUseSameRole counts as true, and every other check result gives false.
                return (result == ClientCheckResult.InUseSameRole);
            }
            catch (Base.Exceptions.PalException ex)
            {
                throw RaiseInternalDriverError(ex);
            }
            catch (System.TimeoutException)
            {
                return false;
            }
            catch (CommunicationException)
            {
                return false;
            }            
        }
        

        public bool IsConnected
        {
            get
            {
                // Both open states count, whether the client is registered or not.
                return Driver.ConnectionState == ConnectionState.OpenNotRegistered || Driver.ConnectionState == ConnectionState.OpenRegistered;
            }
        }
        

        public bool AutoReconnect
        {
            get
            {
                return machineRemoteService.AutoReconnect;
            }
            set
            {
                machineRemoteService.AutoReconnect = value;
            }
        }
        

        public Uri ConnectedEndpointAddress
        {
            get { return machineRemoteService.ConnectedEndpoint; }
        }
        

        public System.Net.IPEndPoint ConnectedEndpoint
        {
            get 
            {
                try
                {
                    var endpoint = machineRemoteService.ConnectedEndpoint;
                    if (endpoint == null)
                    {
                        return null;
                    }
                    var host = endpoint.Host;
                    // Resolves the host on every read and takes its first IPv4 address. A DNS
                    // SocketException or a host without an IPv4 address yields null.
                    var address = System.Net.Dns.GetHostAddresses(host).
                        FirstOrDefault(candidate => candidate.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                    return address == null ? null : new System.Net.IPEndPoint(address, endpoint.Port);
                }
                catch (SocketException) { }
                return null;
            }
        }
        #endregion //Remote Interface Functionality

        #region IDisposable
        /// <summary>
        /// Unhooks the progress handler first, then disconnects only if the driver reports an open
        /// state.
        /// </summary>
        public void Dispose()
        {
            machineRemoteService.ConnectionProgressUpdated -= machineRemoteService_ConnectionProgressUpdated;
            if (IsConnected)
            {
                // Clears a flag left set by a call still in progress, so this Disconnect is not
                // skipped as busy.
                processing = false;
                Disconnect();
            }
        }
        #endregion //IDisposable
    }
}
