// Stand-in for the robot maker's platform: the scheduler of a simulated robot.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Simulation;
using Telbezo.Palplus.SampleLibrary;
using Telbezo.Palplus.Scheduler.Implementation.V2.Sequences;

namespace Telbezo.Palplus.Scheduler
{
    public class OfflineSchedulerService : ISchedulerAdministrationService, ISampleCreationService, ISampleExecutionService, ISchedulerTestingService
    {
        private const string RackParameter = "sampleRack";
        private const string IndexParameter = "sampleIndex";

        private readonly IMachineDataService machineDataService;
        private readonly ISimulationService simulationService;
        private readonly object runSync = new object();
        private readonly Dictionary<ISample, SampleState> states = new Dictionary<ISample, SampleState>();

        public OfflineSchedulerService(IMachineDataService machineDataService, IMachineStatusService machineStatusService, ISimulationService simulationService)
        {
            this.machineDataService = machineDataService;
            this.simulationService = simulationService;
            simulationService.Machine.StatusTextChanged += (sender, e) => StatusTextChanged?.Invoke(this, e);
        }

        public event EventHandler ScheduleUpdated;

        public event EventHandler<ScheduleEventArgs> ScheduleExecutionEvent;

        public event EventHandler<SampleStateChangedEventArgs> SampleStateChanged;

        public event EventHandler StatusTextChanged;

        public string StatusText
        {
            get { return simulationService.Machine.StatusText; }
        }

        public object ReadEntireSchedule()
        {
            lock (states)
            {
                return states.Keys.ToList();
            }
        }

        public object GetSampleExecutionStatus()
        {
            lock (states)
            {
                return new Dictionary<ISample, SampleState>(states);
            }
        }

        public ISampleBuilder CreateSampleBuilder(string methodName)
        {
            return new SampleBuilder(methodName);
        }

        public void StartSamples(IEnumerable<ISample> samples)
        {
            var sequence = samples.ToList();
            ThreadPool.QueueUserWorkItem(state => Run(sequence));
        }

        private void Run(List<ISample> samples)
        {
            lock (runSync)
            {
                var machine = simulationService.Machine;
                var delay = machine.ActivityExecutionSimulationDelayTime ?? TimeSpan.Zero;
                var queued = new List<ISample>();
                foreach (var sample in samples)
                {
                    var error = Validate(machine, sample.Script);
                    if (error == null)
                    {
                        queued.Add(sample);
                    }
                    else
                    {
                        Change(sample, SampleState.Refused, error, null, machine.Now);
                    }
                }
                var start = machine.Now;
                for (int i = 0; i < queued.Count; i++)
                {
                    Change(queued[i], SampleState.Queued, null, null, start + TimeSpan.FromTicks(delay.Ticks * (i + 1)));
                }
                ScheduleUpdated?.Invoke(this, EventArgs.Empty);

                for (int i = 0; i < queued.Count; i++)
                {
                    var script = queued[i].Script;
                    var location = Location(script);
                    machine.StatusText = string.Format("Running {0} at {1} ({2}/{3})", script.MethodName, location ?? "?", i + 1, queued.Count);
                    var end = machine.Now + delay;
                    ScheduleExecutionEvent?.Invoke(this, new ScheduleEventArgs(queued[i], end + TimeSpan.FromTicks(delay.Ticks * (queued.Count - i - 1))));
                    Change(queued[i], SampleState.Running, null, null, end);
                    Thread.Sleep(delay);
                    var log = Execute(script, location);
                    if (i == queued.Count - 1)
                    {
                        machine.StatusText = "Ready";
                    }
                    Change(queued[i], log.Errors.Any() ? SampleState.Aborted : SampleState.Done, null, log, machine.Now);
                }
                ScheduleUpdated?.Invoke(this, EventArgs.Empty);
            }
        }

        private void Change(ISample sample, SampleState state, string validationError, IExecutionLogData log, DateTime expectedEnd)
        {
            lock (states)
            {
                states[sample] = state;
            }
            SampleStateChanged?.Invoke(this, new SampleStateChangedEventArgs(sample, state, validationError, log, expectedEnd));
        }

        private static string Validate(Machine machine, SampleScript script)
        {
            if (!machine.Methods.TryGetValue(script.MethodName, out string[] parameters))
            {
                return "Unknown method " + script.MethodName + ".";
            }
            var unknown = script.SampleListParameters.Select(p => p.Name)
                .FirstOrDefault(n => n != RackParameter && n != IndexParameter && !parameters.Contains(n, StringComparer.OrdinalIgnoreCase));
            return unknown == null ? null : "The method " + script.MethodName + " has no parameter " + unknown + ".";
        }

        private string Location(SampleScript script)
        {
            var rack = Value(script, RackParameter) as Uri;
            var index = Value(script, IndexParameter) as int? ?? 0;
            var tray = machineDataService.GetMachineObjects(ModelFields.All)
                .FirstOrDefault(o => o.MachineObjectDescription.HasCapability("ITray") && o.GetReference().Address == rack);
            if (tray == null || index < 1 || index > Size(tray, "Rows") * Size(tray, "Columns"))
            {
                return null;
            }
            return tray.Name + ":" + index;
        }

        private static ExecutionLogData Execute(SampleScript script, string location)
        {
            if (location == null)
            {
                return new ExecutionLogData(script.MethodName + ": no vial at the sample location.", null,
                    new[] { new ExecutionError(1, "No vial at {0}:{1}.", new[] { Value(script, RackParameter), Value(script, IndexParameter) }) }, false);
            }
            var parameters = script.SampleListParameters.Where(p => p.Name != RackParameter && p.Name != IndexParameter)
                .Select(p => string.Format(CultureInfo.InvariantCulture, "{0}={1}{2}", p.Name, p.Value, p.HasUnit ? " " + p.Unit : string.Empty));
            return new ExecutionLogData(script.MethodName + " at " + location + ": " + string.Join(", ", parameters),
                                        script.MethodName + "@" + location, new ExecutionError[0], false);
        }

        private static object Value(SampleScript script, string name)
        {
            return script.SampleListParameters.FirstOrDefault(p => p.Name == name)?.Value;
        }

        private static int Size(IMachineObjectData tray, string name)
        {
            return tray.Parameters.TryGetValue(name, out object value) && value is int size ? size : 0;
        }
    }
}
