/*
 * Runs jobs through the scheduler service of simulated drivers and checks what they report. Each
 * test builds a driver, turns vial numbers into sample parameter collections with Sample, and
 * submits them through Run, which blocks until the scheduler raises JobBatchCompleted. Handlers
 * attached before the run record batch, job and timing events, status messages or collector output
 * in arrival order, and the asserts compare them with exact expected sequences. JobInfoRules
 * instead works on bare JobInfo objects and checks how the error message, error flag and result
 * follow from the state, the error texts and the execution log built by Log.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Telbezo.Palplus.Integration.Controls.TrayControls.ViewModel;
using Telbezo.Palplus.Integration.Driver.Controls.Collectors;
using Telbezo.Palplus.Integration.Driver.Implementation;
using Telbezo.Palplus.Integration.Driver.Implementation.Objects;
using Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules;
using Telbezo.Palplus.Integration.Driver.Implementation.Scheduler;
using Telbezo.Palplus.Integration.Driver.Scheduled;
using Telbezo.Palplus.PalPlusApi.Simulation;
using Telbezo.Palplus.SampleLibrary;
using Telbezo.Palplus.Scheduler;
using Xunit;
using PalQuantity = Telbezo.Palplus.Base.Units.Quantity;

namespace Telbezo.Palplus.Integration.Driver.Tests
{
    /// <summary>
    /// xUnit runs test classes that share a collection name one after another, so these tests never
    /// run in parallel with other classes in the same collection.
    /// </summary>
    [Collection("StandInRobot")]
    public class SchedulerTests
    {
        [Fact]
        public void AJobRunsThroughItsStatesAndReportsItsResult()
        {
            using (var driver = ScriptingFactory.CreateSimpleSimulationDriver(SimulationDriverTests.TestRobotFile))
            {
                var scheduler = driver.Services.GetSchedulerService();
                var events = new List<string>();
                var statusTexts = new List<string>();
                scheduler.JobBatchStarted += (s, e) => events.Add("Started " + e.Batch.BatchId);
                // Each state change is recorded as "id state", so the assertion below can check
                // how the two jobs interleave.
                scheduler.JobUpdated += (s, e) => events.Add(e.JobInfo.JobId + " " + e.JobInfo.JobState);
                scheduler.JobBatchTimingUpdated += (s, e) => events.Add("Timing " + e.BatchTimingStatus.RemainingTime);
                driver.StatusMessageChanged += (s, e) => statusTexts.Add(e.Message);

                // Run returns only after JobBatchCompleted, and the asserts below expect every
                // earlier event to be in the lists by then.
                var jobs = Run(driver, "Inject", Sample(driver, 3), Sample(driver, 4));

                var batchId = jobs[0].Batch.BatchId;
                // Expected order: the batch starts, both jobs are queued up front, then each job
                // in turn gets a timing update, Running and Done. The jobs never overlap.
                // Remaining time reads zero here, unlike the delayed driver of the next test.
                Assert.Equal(new[] { "Started " + batchId, jobs[0].JobId + " Queued", jobs[1].JobId + " Queued",
                                     "Timing 00:00:00", jobs[0].JobId + " Running", jobs[0].JobId + " Done",
                                     "Timing 00:00:00", jobs[1].JobId + " Running", jobs[1].JobId + " Done" }, events);
                var job = jobs[0];
                Assert.Equal(PalPlusSampleResult.Success, job.JobResult);
                Assert.Equal("Inject", job.MethodName);
                Assert.Equal("Tray1:3", job.SampleLocation.Location);
                // The result text joins the method name and the sample location with "@".
                Assert.Equal("Inject@Tray1:3", job.RetrieveResult());
                // The log lists the method, the location and each sample parameter as name=value,
                // in the order Sample set them.
                Assert.Equal("Inject at Tray1:3: Volume=2.5 uL, Depth=10", job.GetExecutionLog());
                // Volume was stored as a PalQuantity but is read back as Entities.Quantity and
                // still prints as "2.5 uL".
                Assert.Equal("2.5 uL", job.SampleParameters.GetValue<Entities.Quantity>("Volume").ToString());
                Assert.Equal(TimeSpan.Zero, job.RemainingTime);
                // Status messages count jobs as (n/total) and fall back to Ready once the batch is
                // over.
                Assert.Equal(new[] { "Running Inject at Tray1:3 (1/2)", "Running Inject at Tray1:4 (2/2)", "Ready" }, statusTexts);
                Assert.Equal("Ready", driver.StatusMessageText);

                // The sample creation service is reached through the PalPlusServices of the
                // concrete PalPlusDriver, not through driver.Services.
                var creation = ((PalPlusDriver)driver).PalPlusServices.GetService<ISampleCreationService>();
                // A MethodConfiguration built straight from a method definition starts out not
                // dirty.
                Assert.False(new MethodConfiguration(new Scheduler.MethodDefinition("Inject", creation)).IsDirty);
            }
        }

        [Fact]
        public void TheSimulatedDelayPacesTheJobsAndTheirRemainingTime()
        {
            // ScriptApi combined with Simulation and a 200 ms activity delay makes each job take
            // measurable time, so remaining-time values become non-zero.
            var factory = new DriverFactory(DriverApiType.ScriptApi | DriverApiType.Simulation, "test")
            {
                Configuration = SimulationDriverTests.TestRobotFile,
                ActivityExecutionSimulationDelayTime = TimeSpan.FromMilliseconds(200)
            };
            using (var driver = factory.Create())
            {
                // The factory-built driver is connected explicitly before jobs are submitted.
                driver.Services.GetService<IRemoteService>().Connect("localhost", ClientRole.Client);
                var remaining = new List<TimeSpan>();
                var scheduler = driver.Services.GetSchedulerService();
                scheduler.JobBatchTimingUpdated += (s, e) => remaining.Add(e.BatchTimingStatus.RemainingTime);
                // Only the Queued update of each job adds its remaining time, so the list holds
                // two queue values followed by the batch timing values.
                scheduler.JobUpdated += (s, e) => { if (e.JobInfo.JobState == PalPlusSampleState.Queued) remaining.Add(e.JobInfo.RemainingTime); };
                var started = DateTime.Now;

                Run(driver, "Inject", Sample(driver, 1), Sample(driver, 2));

                // Two jobs at 200 ms each need at least 400 ms of wall time.
                Assert.True(DateTime.Now - started >= TimeSpan.FromMilliseconds(400));
                // Times are rounded up to 100 ms steps, so 190 ms still reads as 2. Expected: job
                // 1 queued with 200 ms left, job 2 queued with 400 ms (its own plus the job
                // ahead), then the batch timing at job 1 (400 ms) and at job 2 (200 ms).
                Assert.Equal(new[] { 2, 4, 4, 2 }, remaining.Select(r => (int)Math.Ceiling(r.TotalMilliseconds / 100)).ToArray());
            }
        }

        [Fact]
        public void ARemoteScriptDriverRunsJobsOnTheRobotsScheduler()
        {
            // The server hosts the test robot configuration on the given port for the duration of
            // the using block. The plain script driver connects to it on localhost as a client.
            using (new RobotServer(SimulationDriverTests.TestRobotFile, 64000))
            using (var driver = ScriptingFactory.CreateDriver())
            {
                driver.Services.GetService<IRemoteService>().Connect("localhost", ClientRole.Client);
                // The job runs on the server's scheduler, yet it yields the same log text as an
                // in-process simulation.
                var job = Run(driver, "Inject", Sample(driver, 7)).Single();
                Assert.Equal(PalPlusSampleResult.Success, job.JobResult);
                Assert.Equal("Inject at Tray1:7: Volume=2.5 uL, Depth=10", job.GetExecutionLog());
            }
        }

        [Fact]
        public void TheRobotReportsUnknownMethodsParametersAndVials()
        {
            using (var driver = ScriptingFactory.CreateSimpleSimulationDriver(SimulationDriverTests.TestRobotFile))
            {
                var scheduler = driver.Services.GetSchedulerService();
                // Argument errors throw straight from RunJobs (a null method name, an empty sample
                // list), so no batch starts and Run, which would wait for completion, is not used.
                Assert.Throws<ArgumentNullException>(() => scheduler.RunJobs(null, new[] { Sample(driver, 1) }));
                Assert.Throws<ArgumentException>(() => scheduler.RunJobs("Inject", new ParameterCollection[0]));
                // An unknown method still yields a completed batch holding one refused job, so Run
                // returns normally.
                var unknownMethod = Run(driver, "Shake", Sample(driver, 1)).Single();
                var withSpeed = Sample(driver, 1);
                withSpeed.SetValue("Speed", 3);
                // One batch mixes an undeclared parameter, vial 55 (reported as having no vial)
                // and a valid vial, to show that a bad job does not stop the others.
                var jobs = Run(driver, "Inject", withSpeed, Sample(driver, 55), Sample(driver, 2));

                Assert.Equal(PalPlusSampleState.Refused, unknownMethod.JobState);
                // Method lookup failures land in ValidationError.
                Assert.Equal("Unknown method Shake.", unknownMethod.ValidationError);
                Assert.Equal(PalPlusSampleState.Refused, jobs[0].JobState);
                Assert.Equal("The method Inject has no parameter Speed.", jobs[0].ErrorMessage);
                // Vial 55 passes validation and is aborted only while running. Its text appears in
                // RuntimeError and again in Errors, where the code is appended as "(Error 1)".
                Assert.Equal(PalPlusSampleState.Aborted, jobs[1].JobState);
                Assert.Equal("No vial at pal://robot/TrayHolder1/Tray1:55.", jobs[1].RuntimeError);
                Assert.Equal("No vial at pal://robot/TrayHolder1/Tray1:55. (Error 1)", jobs[1].Errors.Single().ToString());
                // An aborted job has no result text.
                Assert.Null(jobs[1].RetrieveResult());
                // Refused and aborted jobs alike count as having an error and a Failed result.
                Assert.All(new[] { unknownMethod, jobs[0], jobs[1] }, job =>
                {
                    Assert.True(job.HasError);
                    Assert.Equal(PalPlusSampleResult.Failed, job.JobResult);
                });
                Assert.Equal(PalPlusSampleResult.Success, jobs[2].JobResult);
            }
        }

        [Fact]
        public void JobInfoRules()
        {
            // A fresh JobInfo has only its id. ErrorMessage shows the processing error until a
            // validation error is set, and the validation error then takes precedence.
            var job = new JobInfo("1");
            Assert.Null(job.MethodName);
            job.ProcessingError = "processing";
            Assert.Equal("processing", job.ErrorMessage);
            job.ValidationError = "validation";
            Assert.Equal("validation", job.ErrorMessage);
            // A log whose only error has a negative code changes neither the message nor Errors,
            // which stays empty.
            job.SetExecutionLog(Log(false, -5));
            Assert.Equal("validation", job.ErrorMessage);
            Assert.Empty(job.Errors);

            // With an error present, HasError is already true while Running, but the result stays
            // Unknown until the job is Done.
            job.JobState = PalPlusSampleState.Running;
            Assert.True(job.HasError);
            Assert.Equal(PalPlusSampleResult.Unknown, job.JobResult);
            job.JobState = PalPlusSampleState.Done;
            Assert.Equal(PalPlusSampleResult.Failed, job.JobResult);
            // A fake-injection log overrides Failed, even though the validation error is still
            // set.
            job.SetExecutionLog(Log(true, 7));
            Assert.Equal(PalPlusSampleResult.FakeInjected, job.JobResult);

            // The Refused state alone, with no error text, counts as an error and a failure.
            var refused = new JobInfo("2") { JobState = PalPlusSampleState.Refused };
            Assert.True(refused.HasError);
            Assert.Equal(PalPlusSampleResult.Failed, refused.JobResult);
            Assert.Equal(PalPlusSampleResult.Success, new JobInfo("3") { JobState = PalPlusSampleState.Done }.JobResult);
            // A Done job whose log carries only a negative error code still succeeds.
            var negative = new JobInfo("4") { JobState = PalPlusSampleState.Done };
            negative.SetExecutionLog(Log(false, -5));
            Assert.Equal(PalPlusSampleResult.Success, negative.JobResult);
        }

        [Fact]
        public void CollectorsFollowARunningBatch()
        {
            using (var driver = ScriptingFactory.CreateSimpleSimulationDriver(SimulationDriverTests.TestRobotFile))
            {
                // Schedule keys go into a thread-safe bag and are polled below, since they can
                // still arrive after Run returns. Tray entries are read at once.
                var scheduleKeys = new ConcurrentBag<object>();
                var trayEntries = new List<ControlDataEventArgs>();
                var schedule = new SchedulerStatusControlCollector(driver);
                var tray = new TrayStatusControlCollector(driver);
                schedule.DataCollected += (s, e) => scheduleKeys.Add(e.Key);
                tray.DataCollected += (s, e) => trayEntries.Add(e);
                // Both collectors are activated before the run so they see the whole batch from
                // its start.
                schedule.Activate();
                tray.Activate();

                var job = Run(driver, "Inject", Sample(driver, 5)).Single();

                var keys = new[] { "InitSchedule", "OnScheduleUpdated", "OnScheduleExecutionEvent", "OnSampleStateChanged", "StatusMessageChanged" };
                // Polls up to 100 × 50 ms = 5 s until every expected key has been seen; Except
                // leaves the keys still missing.
                for (int i = 0; i < 100 && keys.Except(scheduleKeys).Any(); i++)
                {
                    Thread.Sleep(50);
                }
                Assert.Empty(keys.Except(scheduleKeys));
                // Tray entries keyed by a vial location carry a SamplePositionHistory; vial 5
                // should pass through Waiting, Running and Success in that order.
                var history = trayEntries.Where(e => "Tray1:5".Equals(e.Key)).Select(e => (SamplePositionHistory)e.Value).ToList();
                Assert.Equal(new[] { VialStates.Waiting, VialStates.Running, VialStates.Success }, history.Select(h => h.State).ToArray());
                Assert.Equal("Inject@Tray1:5", history.Last().ResultText);
                Assert.Contains(trayEntries, e => "StatusMessageChanged".Equals(e.Key) && "Ready".Equals(e.Value));
                // The last tray entry is JobBatchCompleted, with the batch id as its value.
                Assert.Equal(job.Batch.BatchId, trayEntries.Last().Value);
                Assert.Equal("JobBatchCompleted", trayEntries.Last().Key);
            }
        }

        /// <summary>
        /// Subscribes to JobBatchCompleted before calling RunJobs so a batch that finishes at once
        /// is not missed. Waits up to 5 s and fails the test otherwise, then unsubscribes before
        /// the wait handle is disposed so later runs on the same driver do not touch it.
        /// </summary>
        private static IList<IJobInfo> Run(IPalPlusDriver driver, string methodName, params ParameterCollection[] samples)
        {
            var scheduler = driver.Services.GetSchedulerService();
            using (var completed = new ManualResetEventSlim())
            {
                EventHandler<JobBatchEventArgs> handler = (s, e) => completed.Set();
                scheduler.JobBatchCompleted += handler;
                var jobs = scheduler.RunJobs(methodName, samples);
                Assert.True(completed.Wait(5000));
                scheduler.JobBatchCompleted -= handler;
                return jobs;
            }
        }

        /// <summary>
        /// Builds the parameters for one vial of the driver's only tray module: Volume 2.5 uL,
        /// Depth 10, and a location from the rack address and vial index. Single throws if the
        /// configuration has no tray module or more than one. If GetLocation gives null, a
        /// SamplePosition labelled "Tray1:n" is used instead.
        /// </summary>
        private static ParameterCollection Sample(IPalPlusDriver driver, int vial)
        {
            var configuration = driver.Services.GetConfigurationService();
            var address = configuration.QueryModules<TrayModule>().Single().DataObject.GetReference().Address;
            var location = new ParameterCollection();
            location.SetValue("sampleRack", address);
            location.SetValue("sampleIndex", vial);
            var parameters = new ParameterCollection();
            parameters.SetValue("Volume", new PalQuantity(2.5, "uL"));
            parameters.SetValue("Depth", 10);
            parameters.SetLocation(location.GetLocation(configuration) ?? new SamplePosition(address, vial, "Tray1:" + vial));
            return parameters;
        }

        /// <summary>
        /// Builds an execution log with one error whose code is also its format argument, so code 7
        /// gives "error 7". The fake-injection flag is passed through unchanged.
        /// </summary>
        private static IExecutionLogData Log(bool fakeInjection, int errorCode)
        {
            return new ExecutionLogData("log", null, new[] { new ExecutionError(errorCode, "error {0}", new object[] { errorCode }) }, fakeInjection);
        }
    }
}
