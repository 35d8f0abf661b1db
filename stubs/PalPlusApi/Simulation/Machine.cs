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

        public event EventHandler<MachineObjectEventArgs> MachineObjectChanged;

        public event EventHandler<DataLogMachineObjectEventArgs> DataLogReceived;

        public event EventHandler<DataLoggingPacket> PacketLogged;

        public event EventHandler StatusTextChanged;

        public IReadOnlyDictionary<string, string[]> Methods
        {
            get { lock (sync) { return methods; } }
        }

        public string StatusText
        {
            get { lock (sync) { return statusText; } }
            set
            {
                lock (sync) { statusText = value; }
                StatusTextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public TimeSpan? ActivityExecutionSimulationDelayTime { get; internal set; }

        public MachineSystemInformation SystemInformation
        {
            get { lock (sync) { return systemInformation; } }
        }

        public MachineNetworkSettings NetworkSettings
        {
            get { lock (sync) { return systemInformation?.NetworkSettings; } }
        }

        public DateTime Now
        {
            get { lock (sync) { return DateTime.Now + (systemInformation?.ClockOffset ?? TimeSpan.Zero); } }
        }

        public IList<ISystemMessage> SystemMessages
        {
            get { lock (sync) { return systemInformation?.Messages ?? new ISystemMessage[0]; } }
        }

        public AccessMode ReservationMode
        {
            get { lock (sync) { return reservationMode; } }
            set { lock (sync) { reservationMode = value; } }
        }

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

        public IList<IMachineObjectData> GetObjects()
        {
            lock (sync)
            {
                return objects.Select(o => (IMachineObjectData)o.Copy()).ToList();
            }
        }

        public IMachineObjectData GetObject(Guid objectId)
        {
            lock (sync)
            {
                return objects.FirstOrDefault(o => o.ObjectId == objectId)?.Copy();
            }
        }

        public IMachineObjectData GetObject(string name)
        {
            lock (sync)
            {
                return objects.FirstOrDefault(o => o.Name == name)?.Copy();
            }
        }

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

        public void SetParameter(Guid objectId, string parameterName, object value)
        {
            ApplyParameter(objectId, parameterName, value);
            LogPacket(new DataLoggingPacket(objectId, DateTime.Now, parameterName, SubscriptionTopics.Parameter, value));
        }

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

        public void LogPacket(DataLoggingPacket packet)
        {
            PacketLogged?.Invoke(this, packet);
        }

        public IList<MachineObjectReference> GetIncompleteComposites()
        {
            lock (sync)
            {
                return objects.Where(o => o.RequiredChildren.Except(objects.Where(c => c.ParentId == o.ObjectId)
                                                                           .Select(c => c.DescriptionName)).Any())
                              .Select(o => o.GetReference()).ToList();
            }
        }

        public IList<MachineObjectReference> GetMissingDevices()
        {
            lock (sync)
            {
                return objects.Where(o => o.IsMissing).Select(o => o.GetReference()).ToList();
            }
        }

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

        public IList<BackupArchiveData> GetBackupArchives()
        {
            lock (sync)
            {
                return backups.Select(b => b.Item1).ToList();
            }
        }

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
