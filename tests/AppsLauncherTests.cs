/*
 * Exercises the desktop apps launcher of the driver against simulated and served robots, building
 * throwaway installations at run time in a unique temp root. Each installation is a folder holding
 * TestApp.exe, compiled from AppSource, and optionally a PalPlusDriver.dll whose only content is
 * an informational version that marks the installation's version. Simulation drivers come from the
 * test robot file with its version attributes rewritten, while connected drivers talk to a
 * RobotServer on port 64000. The tests cover starting and closing apps, where installations are
 * found and which one is chosen, the compatibility check, and downloading and running the setup
 * the robot serves.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.CSharp;
using Microsoft.Win32;
using Telbezo.Palplus.Integration.Driver.Apps;
using Telbezo.Palplus.Integration.Driver.Exceptions;
using Telbezo.Palplus.Integration.Driver.Implementation;
using Telbezo.Palplus.Integration.Driver.Implementation.Apps;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Remote;
using Telbezo.Palplus.PalPlusApi.Simulation;
using Telbezo.Palplus.Resources;
using Xunit;

namespace Telbezo.Palplus.Integration.Driver.Tests
{
    /// <summary>
    /// These tests share port 64000, one registry key and one fixed file in the temp folder, so
    /// they sit in one xUnit collection, whose tests xUnit runs one after another rather than in
    /// parallel.
    /// </summary>
    [Collection("StandInRobot")]
    public class AppsLauncherTests : IDisposable
    {
        /// <summary>
        /// The app writes its arguments, joined by spaces, to args.txt beside itself and then
        /// sleeps forever (-1 is infinite), so its process stays alive until the launcher closes
        /// it; with no arguments the file is empty.
        /// </summary>
        private const string AppSource = "class P { static void Main(string[] a) { System.IO.File.WriteAllText(System.AppDomain.CurrentDomain.BaseDirectory + \"args.txt\", string.Join(\" \", a)); System.Threading.Thread.Sleep(-1); } }";
        /// <summary>
        /// Registry path under the current user where one test registers an installation folder as
        /// a value named by its version.
        /// </summary>
        private const string InstallAppsKey = @"Software\Telbezo\PalPlus\DesktopApps";
        private static readonly string DownloadFile = Path.Combine(Path.GetTempPath(), "DesktopIntegrationSetup.exe");
        /// <summary>
        /// A new folder per test instance, as xUnit creates the class again for each test, so
        /// installations of different tests never share a path; Dispose removes it.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "PalAppsTests" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Builds an executable when the name ends in .exe and a library otherwise, and fails the
        /// test at once if the source does not compile.
        /// </summary>
        private static void Compile(string file, string source)
        {
            var parameters = new CompilerParameters { OutputAssembly = file, GenerateExecutable = file.EndsWith(".exe") };
            Assert.False(new CSharpCodeProvider().CompileAssemblyFromSource(parameters, source).Errors.HasErrors);
        }

        /// <summary>
        /// With a null version no PalPlusDriver.dll is written, so the folder carries no version of
        /// its own; the registry test relies on this and expects the version from the registry
        /// value name instead.
        /// </summary>
        private string CreateInstallation(string productVersion)
        {
            var folder = Path.Combine(root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            if (productVersion != null)
            {
                Compile(Path.Combine(folder, "PalPlusDriver.dll"), "[assembly: System.Reflection.AssemblyInformationalVersion(\"" + productVersion + "\")]");
            }
            Compile(Path.Combine(folder, "TestApp.exe"), AppSource);
            return folder;
        }

        private static IPalPlusDriver CreateSimulationDriver(string productVersion, string softwareVersion)
        {
            var configuration = File.ReadAllText(SimulationDriverTests.TestRobotFile)
                .Replace("productVersion=\"2.4.2\" softwareVersion=\"2.4.2.512\"", $"productVersion=\"{productVersion}\" softwareVersion=\"{softwareVersion}\"");
            return DirectFactory.CreateSimpleSimulationDriver(new MemoryStream(Encoding.UTF8.GetBytes(configuration)), null);
        }

        /// <summary>
        /// Polls 200 times at 50 ms, about ten seconds, for args.txt, then waits 50 ms more because
        /// the file can exist before the app has finished writing it; if it never appears,
        /// ReadAllText throws and fails the test.
        /// </summary>
        private static string WaitForArguments(string installation)
        {
            var file = Path.Combine(installation, "args.txt");
            for (var i = 0; i < 200 && !File.Exists(file); i++)
            {
                Thread.Sleep(50);
            }
            Thread.Sleep(50);
            return File.ReadAllText(file);
        }

        /// <summary>
        /// Without a lookup path no installation holds TestApp, so Start throws DriverException;
        /// once the 2.4.2 folder is added it matches the 2.4.2 robot exactly, and app names are
        /// then looked up without regard to case.
        /// </summary>
        [Fact]
        public void AppsStartFromTheMatchingInstallationAndClose()
        {
            var installation = CreateInstallation("2.4.2");
            IPalPlusAppsLauncherService apps;
            using (var driver = CreateSimulationDriver("2.4.2", "2.4.2.512"))
            {
                apps = driver.Services.GetService<IPalPlusAppsLauncherService>();
                Assert.False(apps.IsAppAvailable("TestApp"));
                Assert.Throws<DriverException>(() => apps.Start("TestApp"));

                apps.AddLookupSearchPath(installation);
                Assert.Equal(installation, ((PalPlusAppsService)apps).AppsLocationFolder);
                Assert.True(apps.IsAppAvailable("TestApp"));
                Assert.False(apps.IsAppAvailable("OtherApp"));

                var app = apps.Start("TestApp");
                // The simulated robot has no host (see the simulation test), so the app is started
                // without a host name and args.txt stays empty.
                Assert.Equal(string.Empty, WaitForArguments(installation));
                Assert.True(apps.IsStarted("testapp"));
                Assert.Same(app, apps.GetAppWithName("TESTAPP"));
                Assert.Null(apps.GetAppWithName("OtherApp"));
                Assert.Equal(new[] { "TestApp" }, apps.GetStartedAppNames());

                apps.CloseAllStartedApps();
                Assert.Empty(apps.GetStartedAppNames());
                Assert.False(apps.IsStarted("TestApp"));

                // Started again and left running on purpose: the check after the using block shows
                // that disposing the driver closes every started app.
                apps.Start("TestApp");
            }
            Assert.Empty(apps.GetStartedAppNames());
        }

        /// <summary>
        /// The enumeration order is fixed: the driver's own folder with its product version first,
        /// then lookup paths, then registry entries, here lookup 2.4.1 and registered 2.4.3.
        /// </summary>
        [Fact]
        public void InstallationsComeFromTheDriverFolderTheLookupPathsAndTheRegistry()
        {
            var lookup = CreateInstallation("2.4.1");
            var registered = CreateInstallation(null);
            using (var key = Registry.CurrentUser.CreateSubKey(InstallAppsKey))
            {
                key.SetValue("2.4.3", registered);
            }
            try
            {
                using (var driver = CreateSimulationDriver("2.4.2", "2.4.2.512"))
                {
                    var apps = (PalPlusAppsService)driver.Services.GetService<IPalPlusAppsLauncherService>();
                    // A lookup path that does not exist is refused with DirectoryNotFoundException
                    // rather than stored.
                    Assert.Throws<DirectoryNotFoundException>(() => apps.AddLookupSearchPath(lookup + "missing"));
                    apps.AddLookupSearchPath(lookup);

                    var installations = apps.EnumerateInstalledApps().Select(a => a.Path + " " + a.Version);
                    Assert.Equal(new[]
                    {
                        Path.GetDirectoryName(typeof(PalPlusAppsService).Assembly.Location) + " " + apps.DriverProductVersion,
                        lookup + " 2.4.1",
                        registered + " 2.4.3"
                    }, installations);
                    Assert.Equal("2.4.2", apps.RobotProductVersion.ToString());
                    // No created folder is 2.4.2, so by the rule of the next test the newest 2.4
                    // installation, the registered 2.4.3, wins over the 2.4.1 lookup folder.
                    Assert.Equal(registered, apps.AppsLocationFolder);
                }
            }
            finally
            {
                // Runs even when an assertion fails, so the key never stays behind for later runs.
                Registry.CurrentUser.DeleteSubKey(InstallAppsKey);
            }
        }

        /// <summary>
        /// Path holds the version text, so the result shows which entry matched, and the list is
        /// unsorted on purpose. Traced: 2.4.2 matches exactly; 2.4.5 has no exact match and the
        /// newest 2.4 entry is 2.4.9, not 2.4.3; 2.5.7 falls to 2.5.0, the only 2.5 entry; 2.3.0
        /// has no 2.3 entry and gives null.
        /// </summary>
        [Fact]
        public void SearchTakesTheExactVersionElseTheNewestOfTheSameMajorMinor()
        {
            var installations = new[] { "2.4.1", "2.4.3", "2.4.2", "2.5.0", "2.4.9" }
                .Select(v => new AppsInstallLocation { Path = v, Version = PalVersion.Parse(v) }).ToList();
            Func<string, string> search = robot => PalPlusAppsService.SearchMatchInstallation(PalVersion.Parse(robot), installations)?.Path;

            Assert.Equal("2.4.2", search("2.4.2"));
            Assert.Equal("2.4.9", search("2.4.5"));
            Assert.Equal("2.5.0", search("2.5.7"));
            Assert.Null(search("2.3.0"));
        }

        /// <summary>
        /// A simulated robot is never reported as compatible, and its address has no host but still
        /// carries port 64000.
        /// </summary>
        [Fact]
        public void SimulationIsNotCheckedAndHasTheDriversHostAddress()
        {
            using (var driver = CreateSimulationDriver("2.4.2", "2.4.2.512"))
            {
                var apps = driver.Services.GetService<IPalPlusAppsLauncherService>();
                Assert.False(apps.CheckCompatibility(out var info));
                Assert.Equal("Simulation mode!", info);
                Assert.Null(apps.RemoteAddress.Host);
                Assert.Equal(64000, apps.RemoteAddress.Port);
            }
        }

        /// <summary>
        /// Firmware 2.3.9 lacks the HostResourceDownload feature, so starting the download throws;
        /// with 2.4.0 the feature is active, and a failure is reported through the model's
        /// ErrorMessage instead of an exception.
        /// </summary>
        [Fact]
        public void DownloadNeedsFirmware24()
        {
            using (var older = CreateSimulationDriver("2.3.9", "2.3.9.100"))
            using (var newer = CreateSimulationDriver("2.4.0", "2.4.0.1"))
            {
                Assert.False(((PalPlusDriver)older).Features.IsActive(ProtocolFeatures.HostResourceDownload));
                Assert.True(((PalPlusDriver)newer).Features.IsActive(ProtocolFeatures.HostResourceDownload));
                Assert.Throws<DriverResourceNotAvaiableException>(
                    () => older.Services.GetService<IPalPlusAppsLauncherService>().StartDownloadAndInstallPALDesktopApps());

                // A simulated robot has no address to download from.
                newer.Services.GetService<IPalPlusAppsLauncherService>().StartDownloadAndInstallPALDesktopApps();
                // The host in the message is under the reserved .invalid top-level domain, a name
                // that never resolves.
                Assert.Equal(string.Format(ControlsResources.PalPlusAppsService_DownloadAppsCannotConnect, "simulation.invalid"),
                             ((PalPlusDriver)newer).RobotInformationCenter.DesktopAppsModel.ErrorMessage);
            }
        }

        /// <summary>
        /// With a served robot the launcher's address is localhost:64000, and a started app gets
        /// the host name as its argument, so args.txt holds "localhost".
        /// </summary>
        [Fact]
        public void AppsOfAConnectedRobotGetItsAddress()
        {
            var installation = CreateInstallation("2.4.2");
            using (new RobotServer(SimulationDriverTests.TestRobotFile, 64000))
            using (var driver = DirectFactory.CreateDriver())
            {
                driver.Services.GetService<IRemoteService>().Connect("localhost");
                var apps = driver.Services.GetService<IPalPlusAppsLauncherService>();
                Assert.Equal("localhost:64000", apps.RemoteAddress.ToString());

                apps.AddLookupSearchPath(installation);
                apps.Start("TestApp");
                Assert.Equal("localhost", WaitForArguments(installation));
            }
        }

        /// <summary>
        /// The folder HostDnLoad under root is what HostResourceServer serves; the setup compiled
        /// into it appends "ran" to ran.txt and exits with the given code, so each run leaves its
        /// trace.
        /// </summary>
        [Fact]
        public void DownloadRunsTheSetupTheRobotServes()
        {
            var resources = Path.Combine(root, "HostDnLoad");
            Directory.CreateDirectory(resources);
            var setup = Path.Combine(resources, "DesktopIntegrationSetup.exe");
            var ran = Path.Combine(resources, "ran.txt");
            Func<int, string> setupSource = exitCode => "class P { static int Main() { System.IO.File.AppendAllText(@\"" + ran + "\", \"ran\"); return " + exitCode + "; } }";
            using (new RobotServer(SimulationDriverTests.TestRobotFile, 64000))
            using (var driver = DirectFactory.CreateDriver())
            {
                driver.Services.GetService<IRemoteService>().Connect("localhost");
                var apps = driver.Services.GetService<IPalPlusAppsLauncherService>();
                var model = ((PalPlusDriver)driver).RobotInformationCenter.DesktopAppsModel;
                // Every StatusMessage is recorded, since by the end of an install the model's
                // current message may already have moved past the one the test looks for.
                var statuses = new ConcurrentQueue<string>();
                model.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "StatusMessage")
                    {
                        statuses.Enqueue(model.StatusMessage);
                    }
                };

                apps.StartDownloadAndInstallPALDesktopApps();
                // Before the resource server runs, the download reports it cannot connect to
                // localhost and throws nothing.
                Assert.Equal(string.Format(ControlsResources.PalPlusAppsService_DownloadAppsCannotConnect, "localhost"), model.ErrorMessage);

                // A file of the user's own under the setup's name stays as it is.
                File.WriteAllText(DownloadFile, "mine");
                using (new HostResourceServer(resources, "localhost"))
                {
                    // Exit code 1 leads to the canceled status. The user's own file at
                    // DownloadFile keeps its content, and it stays the only temp file ending in
                    // DesktopIntegrationSetup.exe, so the downloaded copy is gone after the run.
                    Compile(setup, setupSource(1));
                    apps.StartDownloadAndInstallPALDesktopApps();
                    Assert.Equal("ran", File.ReadAllText(ran));
                    Assert.Equal(ControlsResources.PalPlusAppsService_DownloadAppsInstallCanceled, model.StatusMessage);
                    Assert.Equal("mine", File.ReadAllText(DownloadFile));
                    Assert.Single(Directory.GetFiles(Path.GetTempPath(), "*DesktopIntegrationSetup.exe"));
                    File.Delete(DownloadFile);

                    // Exit code 0 runs the setup a second time (ran.txt now holds "ranran") and
                    // reports it installed for 2.4.2, the robot's product version in the test
                    // file.
                    Compile(setup, setupSource(0));
                    apps.StartDownloadAndInstallPALDesktopApps();
                    Assert.Equal("ranran", File.ReadAllText(ran));
                    Assert.Contains(string.Format(ControlsResources.PalPlusAppsService_DownloadAppsInstalled, "2.4.2"), statuses);
                }
            }
        }
    }
}
