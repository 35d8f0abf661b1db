// Stand-in for the robot: the in-memory robot that the simulated and remote services work on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Messaging;
using Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem;

namespace Telbezo.Palplus.PalPlusApi.Simulation
{
    /// <summary>
    /// The in-memory robot: its machine objects (id, name, description, capabilities, parent,
    /// parameters), its system and network information, clock, system messages, backups, the
    /// methods it runs, its status text, its resource locks and the events it raises. It reads
    /// configuration files in the stand-in's XML format. Objects are handed out as copies. Events
    /// are raised on the calling thread, outside the machine's lock.
    /// </summary>
    public class Machine
    {
        private readonly object sync = new object();
        private readonly Dictionary<RobotResources, Guid> locks = new Dictionary<RobotResources, Guid>();
        private List<MachineObject> objects = new List<MachineObject>();
        private MachineSystemInformation systemInformation;
        private AccessMode reservationMode = AccessMode.SharedAccess;
        private Dictionary<string, string[]> methods = new Dictionary<string, string[]>();
        private string statusText = string.Empty;
        private byte[] configuration = new byte[0];
        private readonly List<Tuple<BackupArchiveData, byte[]>> backups = new List<Tuple<BackupArchiveData, byte[]>>();

        /// <summary>
        /// Occurs when an object is created, moved or removed.
        /// </summary>
        public event EventHandler<MachineObjectEventArgs> MachineObjectChanged;

        /// <summary>
        /// Occurs when the robot logs a change of an object's parameter.
        /// </summary>
        public event EventHandler<DataLogMachineObjectEventArgs> DataLogReceived;

        /// <summary>
        /// Occurs when the robot logs a data packet (signals, positions, parameters).
        /// </summary>
        public event EventHandler<DataLoggingPacket> PacketLogged;

        /// <summary>
        /// Occurs when the status text changed.
        /// </summary>
        public event EventHandler StatusTextChanged;

        /// <summary>
        /// The methods the robot runs: name to parameter names.
        /// </summary>
        public IReadOnlyDictionary<string, string[]> Methods
        {
            get { lock (sync) { return methods; } }
        }

        /// <summary>
        /// The robot's status text; setting it raises <see cref="StatusTextChanged"/>.
        /// </summary>
        public string StatusText
        {
            get { lock (sync) { return statusText; } }
            set
            {
                lock (sync) { statusText = value; }
                StatusTextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Constant time an activity (a sample run) takes in simulation; null for none.
        /// </summary>
        public TimeSpan? ActivityExecutionSimulationDelayTime { get; internal set; }

        /// <summary>
        /// The system information; null until a configuration is read.
        /// </summary>
        public MachineSystemInformation SystemInformation
        {
            get { lock (sync) { return systemInformation; } }
        }

        /// <summary>
        /// The network settings; null when the configuration gives none.
        /// </summary>
        public MachineNetworkSettings NetworkSettings
        {
            get { lock (sync) { return systemInformation?.NetworkSettings; } }
        }

        /// <summary>
        /// The robot's clock: this machine's time plus the configuration's clock offset.
        /// </summary>
        public DateTime Now
        {
            get { lock (sync) { return DateTime.Now + (systemInformation?.ClockOffset ?? TimeSpan.Zero); } }
        }

        /// <summary>
        /// The system messages the configuration holds.
        /// </summary>
        public IList<ISystemMessage> SystemMessages
        {
            get { lock (sync) { return systemInformation?.Messages ?? new ISystemMessage[0]; } }
        }

        /// <summary>
        /// How clients share the robot.
        /// </summary>
        public AccessMode ReservationMode
        {
            get { lock (sync) { return reservationMode; } }
            set { lock (sync) { reservationMode = value; } }
        }

        /// <summary>
        /// Reads a configuration and replaces the objects and the system information. Raises no events.
        /// </summary>
        /// <exception cref="InvalidDataException">The content is not a valid configuration.</exception>
        public void ReadConfiguration(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            var content = new MemoryStream();
            stream.CopyTo(content);
            content.Position = 0;
            var read = MachineConfigurationReader.Read(content, out MachineSystemInformation information, out var readMethods);
            lock (sync)
            {
                configuration = content.ToArray();
                objects = read;
                systemInformation = information;
                methods = readMethods;
            }
        }

        /// <summary>
        /// Returns all objects, parents before children, in configuration order.
        /// </summary>
        public IList<IMachineObjectData> GetObjects()
        {
            lock (sync)
            {
                return objects.Select(o => (IMachineObjectData)o.Copy()).ToList();
            }
        }

        /// <summary>
        /// Returns the object with the id, or null.
        /// </summary>
        public IMachineObjectData GetObject(Guid objectId)
        {
            lock (sync)
            {
                return objects.FirstOrDefault(o => o.ObjectId == objectId)?.Copy();
            }
        }

        /// <summary>
        /// Returns the object with the name, or null.
        /// </summary>
        public IMachineObjectData GetObject(string name)
        {
            lock (sync)
            {
                return objects.FirstOrDefault(o => o.Name == name)?.Copy();
            }
        }

        /// <summary>
        /// Adds an object (id derived from the name) below the parent (Guid.Empty for top level)
        /// and raises <see cref="MachineObjectChanged"/> with Created.
        /// </summary>
        /// <exception cref="ArgumentException">The name is in use or the parent does not exist.</exception>
        public IMachineObjectData AddObject(string name, string descriptionName, IEnumerable<string> capabilities,
                                            Guid parentId, IDictionary<string, object> parameters)
        {
            MachineObject added;
            lock (sync)
            {
                if (string.IsNullOrEmpty(name) || objects.Any(o => o.Name == name))
                {
                    throw new ArgumentException("The object name is empty or in use.", "name");
                }
                Uri parentAddress = MachineConfigurationReader.RobotAddress;
                if (parentId != Guid.Empty)
                {
                    var parent = objects.FirstOrDefault(o => o.ObjectId == parentId);
                    if (parent == null)
                    {
                        throw new ArgumentException("The parent object does not exist.", "parentId");
                    }
                    parentAddress = parent.Address;
                }
                added = new MachineObject(MachineConfigurationReader.IdFromName(name), name, descriptionName,
                                          capabilities ?? new string[0], parentId,
                                          MachineConfigurationReader.AddressBelow(parentAddress, name),
                                          parameters ?? new Dictionary<string, object>());
                objects.Add(added);
                added = added.Copy();
            }
            MachineObjectChanged?.Invoke(this, new MachineObjectEventArgs(added, MachineObjectChangedType.Created));
            return added;
        }

        /// <summary>
        /// Removes the object and its descendants and raises <see cref="MachineObjectChanged"/> with
        /// Removed for each, descendants first. Does nothing for an unknown id.
        /// </summary>
        public void RemoveObject(Guid objectId)
        {
            var removed = new List<MachineObject>();
            lock (sync)
            {
                var ids = new HashSet<Guid> { objectId };
                // Parents come before children, so one pass finds all descendants.
                foreach (var machineObject in objects)
                {
                    if (ids.Contains(machineObject.ObjectId) || ids.Contains(machineObject.ParentId))
                    {
                        ids.Add(machineObject.ObjectId);
                        removed.Add(machineObject);
                    }
                }
                objects = objects.Except(removed).ToList();
            }
            removed.Reverse();
            foreach (var machineObject in removed)
            {
                MachineObjectChanged?.Invoke(this, new MachineObjectEventArgs(machineObject, MachineObjectChangedType.Removed));
            }
        }

        /// <summary>
        /// Sets a parameter of an object, then raises <see cref="DataLogReceived"/> (Modified, topic
        /// Parameter) and logs a Parameter packet.
        /// </summary>
        /// <exception cref="ArgumentException">The object does not exist.</exception>
        public void SetParameter(Guid objectId, string parameterName, object value)
        {
            ApplyParameter(objectId, parameterName, value);
            LogPacket(new DataLoggingPacket(objectId, DateTime.Now, parameterName, SubscriptionTopics.Parameter, value));
        }

        /// <summary>
        /// Sets a parameter of an object and raises <see cref="DataLogReceived"/>, without logging a packet.
        /// </summary>
        /// <exception cref="ArgumentException">The object does not exist.</exception>
        internal void ApplyParameter(Guid objectId, string parameterName, object value)
        {
            MachineObject changed;
            lock (sync)
            {
                var machineObject = objects.FirstOrDefault(o => o.ObjectId == objectId);
                if (machineObject == null)
                {
                    throw new ArgumentException("The object does not exist.", "objectId");
                }
                machineObject.Parameters[parameterName] = value;
                changed = machineObject.Copy();
            }
            DataLogReceived?.Invoke(this, new DataLogMachineObjectEventArgs(changed, MachineObjectChangedType.Modified,
                                                                           parameterName, value, SubscriptionTopics.Parameter));
        }

        /// <summary>
        /// Moves a tool, with the objects below it, below a park slot or a tool controller, as a tool
        /// change of the robot does, clears the "Tool" parameter of its former holder and sets the
        /// target's to the tool's reference. Raises <see cref="MachineObjectChanged"/> (Modified) for
        /// the tool, then <see cref="DataLogReceived"/> with a tool handling data log (Modified, topic
        /// Parameter, parameter "Tool", the tool as child) about the former holder, then the target.
        /// </summary>
        /// <exception cref="ArgumentException">An object does not exist or the target is below the tool.</exception>
        public void MoveTool(Guid toolId, Guid targetId, ToolHandlingTypes toolHandling)
        {
            MachineObject tool, target, holder;
            lock (sync)
            {
                target = objects.FirstOrDefault(o => o.ObjectId == targetId);
                var toolParentId = objects.FirstOrDefault(o => o.ObjectId == toolId)?.ParentId;
                holder = objects.FirstOrDefault(o => o.ObjectId == toolParentId && o.ObjectId != targetId);
                // The new addresses of the tool and the objects below it.
                var addresses = new Dictionary<Guid, Uri>();
                var moved = new List<MachineObject>();
                foreach (var machineObject in objects)
                {
                    if (machineObject.ObjectId == toolId && target != null)
                    {
                        addresses[toolId] = MachineConfigurationReader.AddressBelow(target.Address, machineObject.Name);
                    }
                    else if (addresses.ContainsKey(machineObject.ParentId))
                    {
                        addresses[machineObject.ObjectId] = MachineConfigurationReader.AddressBelow(addresses[machineObject.ParentId], machineObject.Name);
                    }
                    else
                    {
                        continue;
                    }
                    moved.Add(machineObject);
                }
                if (!addresses.ContainsKey(toolId) || addresses.ContainsKey(targetId))
                {
                    throw new ArgumentException("The tool or the target does not exist, or the target is below the tool.");
                }
                // Moved objects go to the end, so parents still come before children.
                objects = objects.Except(moved).Concat(moved.Select(o => o.Copy(o.ObjectId == toolId ? targetId : o.ParentId, addresses[o.ObjectId]))).ToList();
                tool = objects.First(o => o.ObjectId == toolId).Copy();
                target.Parameters["Tool"] = tool.GetReference();
                target = target.Copy();
                if (holder != null)
                {
                    holder.Parameters["Tool"] = null;
                    holder = holder.Copy();
                }
            }
            MachineObjectChanged?.Invoke(this, new MachineObjectEventArgs(tool, MachineObjectChangedType.Modified));
            if (holder != null)
            {
                DataLogReceived?.Invoke(this, new DataLogToolHandlingMachineObjectEventArgs(holder, MachineObjectChangedType.Modified, "Tool", null, SubscriptionTopics.Parameter, tool,
                    holder.Capabilities.Contains("IParkSlot") ? ToolHandlingTypes.ParkedAtParkStation : ToolHandlingTypes.AttachedToController));
            }
            DataLogReceived?.Invoke(this, new DataLogToolHandlingMachineObjectEventArgs(target, MachineObjectChangedType.Modified, "Tool", tool.GetReference(),
                                                                                       SubscriptionTopics.Parameter, tool, toolHandling));
        }

        /// <summary>
        /// Logs a data packet: raises <see cref="PacketLogged"/>. A signal is a packet with topic
        /// SignalsOnly and a bool as data.
        /// </summary>
        public void LogPacket(DataLoggingPacket packet)
        {
            PacketLogged?.Invoke(this, packet);
        }

        /// <summary>
        /// Returns the objects that lack a child of a description they require.
        /// </summary>
        public IList<MachineObjectReference> GetIncompleteComposites()
        {
            lock (sync)
            {
                return objects.Where(o => o.RequiredChildren.Except(objects.Where(c => c.ParentId == o.ObjectId)
                                                                           .Select(c => c.DescriptionName)).Any())
                              .Select(o => o.GetReference()).ToList();
            }
        }

        /// <summary>
        /// Returns the objects the configuration marks as missing.
        /// </summary>
        public IList<MachineObjectReference> GetMissingDevices()
        {
            lock (sync)
            {
                return objects.Where(o => o.IsMissing).Select(o => o.GetReference()).ToList();
            }
        }

        /// <summary>
        /// Makes a user backup: a line with the comments, then the configuration as read.
        /// </summary>
        public BackupArchiveData CreateUserBackup(string comments)
        {
            var archive = new BackupArchiveData(Now, BackupArchiveData.BackupTypes.UserBackup);
            lock (sync)
            {
                var header = Encoding.UTF8.GetBytes("Comments: " + comments + "\n");
                backups.Add(Tuple.Create(archive, header.Concat(configuration).ToArray()));
            }
            return archive;
        }

        /// <summary>
        /// Returns the stored backups.
        /// </summary>
        public IList<BackupArchiveData> GetBackupArchives()
        {
            lock (sync)
            {
                return backups.Select(b => b.Item1).ToList();
            }
        }

        /// <summary>
        /// Returns the content of a stored backup.
        /// </summary>
        /// <exception cref="ArgumentException">The archive is not stored on this robot.</exception>
        public byte[] GetBackupContent(BackupArchiveData archive)
        {
            lock (sync)
            {
                var backup = backups.FirstOrDefault(b => b.Item1 == archive);
                if (backup == null)
                {
                    throw new ArgumentException("The backup is not stored on the robot.", "archive");
                }
                return backup.Item2;
            }
        }

        /// <summary>
        /// Locks the resource for the client; false when another client holds it.
        /// </summary>
        public bool LockResource(Guid clientId, RobotResources resource)
        {
            lock (sync)
            {
                if (locks.TryGetValue(resource, out Guid holder) && holder != clientId)
                {
                    return false;
                }
                locks[resource] = clientId;
                return true;
            }
        }

        /// <summary>
        /// Unlocks the resource; false when the client does not hold it.
        /// </summary>
        public bool UnlockResource(Guid clientId, RobotResources resource)
        {
            lock (sync)
            {
                if (!locks.TryGetValue(resource, out Guid holder) || holder != clientId)
                {
                    return false;
                }
                locks.Remove(resource);
                return true;
            }
        }
    }
}
