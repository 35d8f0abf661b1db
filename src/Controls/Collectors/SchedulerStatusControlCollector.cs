/*
 * Feeds sample-scheduler activity into the collector through the inherited Add method, and tags
 * each item with a string key. Activate subscribes to the driver's status-message event and to the
 * execution service's schedule, execution and sample-state events. It then reads the full schedule
 * and execution status once on a background task and adds them under "InitSchedule". Later
 * schedule updates re-read the whole schedule on their own task, while execution, sample-state and
 * status-message events are passed on as they arrive. Deactivate removes the same handlers before
 * the base class is deactivated, so each Activate should be matched by one Deactivate; a second
 * Activate would attach every handler twice.
 */
using System;
using System.Collections.Generic;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Integration.Driver.Implementation;
using Telbezo.Palplus.PalPlusApi;
using System.Threading.Tasks;
using Telbezo.Palplus.Scheduler;
using Telbezo.Palplus.Scheduler.Implementation;
using Telbezo.Palplus.Scheduler.Implementation.V2;
using Telbezo.Palplus.Scheduler.Implementation.V2.Sequences;

namespace Telbezo.Palplus.Integration.Driver.Controls.Collectors
{
    using System.Windows.Forms;

    using Telbezo.Palplus.SampleLibrary;

    internal class SchedulerStatusControlCollector : ControlDataCollector
    {
        private readonly IServiceFactory _serviceFactory;
        private readonly ISampleExecutionService _sampleExecutionService;

        /// <summary>
        /// The driver must be a PalPlusDriver, because the cast throws InvalidCastException for any
        /// other implementation. A missing execution service fails construction, so later members
        /// use _sampleExecutionService without a null check.
        /// </summary>
        internal SchedulerStatusControlCollector(IPalPlusDriver driver) : base(driver)
        {
            _serviceFactory = ((PalPlusDriver) driver).PalPlusServices;
            _sampleExecutionService = _serviceFactory.GetService<ISampleExecutionService>();
            if (_sampleExecutionService == null)
                throw new PalResourceNotAvailableException("ISampleExecutionService");
        }

        public override void Activate()
        {
            base.Activate();

            // Handlers are attached before the initial read below, so an event raised in the
            // meantime still reaches the collector, and its item can arrive ahead of
            // "InitSchedule".
            RegisterSchedulerEvents(_sampleExecutionService);

            IMachineMaintenanceService maintenanceService = _serviceFactory.GetService<IMachineMaintenanceService>();

            Exception runtimeException = null;

            // The reads run on a separate task so Activate returns without waiting for the
            // service. A failure is stored in runtimeException instead of being thrown, because
            // nothing awaits this task.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Without a maintenance service, the local machine's clock is used instead of
                    // the instrument's time.
                    var currentTime = maintenanceService?.GetDateTime() ?? DateTime.Now; // this is just to display the initial timer;
                    var schedule = _sampleExecutionService.ReadEntireSchedule();
                    var scheduleStatus = _sampleExecutionService.GetSampleExecutionStatus();
                    // Consumers read this list by position: time, schedule, execution status, then
                    // the driver's current status message.
                    this.Add("InitSchedule", new List<object> { currentTime, schedule, scheduleStatus, Driver.StatusMessageText });
                }
                catch (Exception exception)
                {
                    runtimeException = exception;
                }
            }).ContinueWith(task =>
            {
                // The continuation starts only after the first task has finished, so it sees any
                // exception stored there and reports it in a message box; on success it does
                // nothing.
                if (runtimeException != null)
                    MessageBox.Show("Error Activate Scheduler Collector! " + runtimeException.Message, "Error");
            });
        }

        public override void Deactivate()
        {
            UnregisterSchedulerEvents(_sampleExecutionService);
            base.Deactivate();
        }

        private void OnScheduleUpdated(object sender, EventArgs e)
        {
            Exception runtimeException = null;

            // Each update re-reads the entire schedule, since the handler gets only a plain
            // EventArgs and takes no data from it.
            Task.Factory.StartNew(() =>
                {
                    try
                    {
                        var schedule = _sampleExecutionService.ReadEntireSchedule();
                        
                        Add("OnScheduleUpdated", schedule);
                        
                    }
                    catch (Exception exception)
                    {
                        runtimeException = exception;
                    }
                }).ContinueWith(task =>
                {
                    if (runtimeException != null)
                        MessageBox.Show("Error Update Scheduler Collector! " + runtimeException.Message, "Error");
                });
        }

        internal void OnScheduleExecutionEvent(object sender, ScheduleEventArgs e)
        {
            // This handler is internal rather than private, so it can also be called directly; the
            // event arguments are passed on unchanged.
            Add("OnScheduleExecutionEvent", e);
        }

        private void OnSampleStateChanged(object sender, SampleStateChangedEventArgs e)
        {
            Add("OnSampleStateChanged", e);
        }

        private void Driver_StatusMessageChanged(object sender, StatusMessageEventArgs e)
        {
            Add("StatusMessageChanged", e.Message);
        }

        /// <summary>
        /// The status-message subscription does not depend on the service. The null check comes
        /// after it, so with a null service only that one handler is attached.
        /// </summary>
        private void RegisterSchedulerEvents(ISampleExecutionService executionService)
        {
            Driver.StatusMessageChanged += Driver_StatusMessageChanged;

            if (executionService == null)
                return;

            executionService.ScheduleUpdated += OnScheduleUpdated;
            executionService.ScheduleExecutionEvent += OnScheduleExecutionEvent;
            executionService.SampleStateChanged += OnSampleStateChanged;
        }

        /// <summary>
        /// Removes exactly the handlers that RegisterSchedulerEvents adds, one for one.
        /// </summary>
        private void UnregisterSchedulerEvents(ISampleExecutionService executionService)
        {
            Driver.StatusMessageChanged -= Driver_StatusMessageChanged;

            if (executionService == null)
                return;

            executionService.ScheduleUpdated -= OnScheduleUpdated;
            executionService.ScheduleExecutionEvent -= OnScheduleExecutionEvent;
            executionService.SampleStateChanged -= OnSampleStateChanged;
        }
    }
}
