/*
 * Finds a local folder of desktop app executables whose version matches the connected target's
 * firmware, reports how well it fits, can download and run an installer from the target, and
 * tracks the apps started from that folder. On each real driver connect, and on each search path
 * added while connected, ScanInstallations reads the driver and firmware versions from the
 * configuration service. It then enumerates candidate folders (next to this assembly, custom
 * paths, registry entries) and picks one with SearchMatchInstallation; a disconnect clears that
 * choice. CheckCompatibility writes the outcome into the information center's desktop apps model,
 * and Start, GetFilePath and IsAppAvailable all depend on InstallLocation being set. Started apps
 * are kept in a dictionary keyed by upper-cased name, and Dispose closes them after unhooking the
 * driver events.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Telbezo.Palplus.ActionCenter;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Integration.Driver.Apps;
using Telbezo.Palplus.Integration.Driver.Exceptions;
using Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusApi.Remote;
using Telbezo.Palplus.Resources;
using Microsoft.Win32;
using NLog;


namespace Telbezo.Palplus.Integration.Driver.Implementation.Apps
{
  /// <summary>
  /// PalPlus App Launcher Service
  /// </summary>
  internal class PalPlusAppsService : ServiceBase, IPalPlusAppsLauncherService, IDisposable
  {
    /// <summary>
    /// A folder next to this assembly or on a custom lookup path is accepted as an installation
    /// only when this file exists in it.
    /// </summary>
    private const string DriverName = "PalPlusDriver.dll";
    private readonly RemoteAddress remoteAddress;

    /// <summary>
    /// Used when the target is reached at a fixed address: the wrapped address is returned by
    /// RemoteAddress instead of the driver's host address. The null check runs only after the
    /// chained constructor has already subscribed to the driver events.
    /// </summary>
    internal PalPlusAppsService(PalPlusDriver driver, IMachineRemoteService machineRemoteService, PalRemoteAddress remoteAddress) :
      this(driver, machineRemoteService)
    {
      if (remoteAddress == null)
        throw new ArgumentNullException("remoteAddress");
      
      this.remoteAddress = new RemoteAddress(remoteAddress);
      MapAllowedForwardCompatibilitySdkVersions();
    }
    /// <summary>
    /// Keys are upper-cased names, so Start, Remove and the lookups ignore case; calling Start
    /// again with the same name replaces the entry.
    /// </summary>
    private readonly Dictionary<string, PalPlusAppInfo> runningApps = new Dictionary<string, PalPlusAppInfo>();
    /// <summary>
    /// Folders from AddLookupSearchPath, kept in insertion order and compared as exact strings for
    /// duplicates; searched after this assembly's own folder.
    /// </summary>
    private readonly List<string> customLookupLocations = new List<string>();
    /// <summary>
    /// Firmware version with its revision zeroed, mapped to the set of SDK versions it accepts as
    /// forward compatible; written by MapForwardCompatibilitySdkVersion and read by
    /// IsFirmwareForwardCompatible.
    /// </summary>
    private readonly Dictionary<Version, HashSet<Version>> _allowedSdkVersionsForFirmware = new Dictionary<Version, HashSet<Version>>();

    /// <summary>
    /// Apps launcher service
    /// </summary>
    /// <param name="driver">The palplus driver.</param>
    internal PalPlusAppsService(PalPlusDriver driver, IMachineRemoteService machineRemoteService)
      : base(driver, machineRemoteService)
    {
      // Both handlers are removed again in Dispose; connect triggers a scan and disconnect clears
      // the cached versions.
      Driver.ConnectDriver += Driver_ConnectDriver;
      Driver.DisconnectDriver += Driver_DisconnectDriver;

      MapAllowedForwardCompatibilitySdkVersions();
    }

    private void MapAllowedForwardCompatibilitySdkVersions()
    {
    }
    
    private void MapForwardCompatibilitySdkVersion(string sdkVersion, string firmwareVersion)
    {
      var version = new Version(firmwareVersion);
      var firmwareKey = new Version(version.Major, version.Minor, version.Build, 0);
      version = new Version(sdkVersion);
      var sdkValue = new Version(version.Major, version.Minor, version.Build, 0);
      HashSet<Version> hashVersion;
      // The set is created on first use of a firmware key; adding an SDK version already in the
      // set has no effect.
      if (!_allowedSdkVersionsForFirmware.TryGetValue(firmwareKey, out hashVersion))
      {
        hashVersion = _allowedSdkVersionsForFirmware[firmwareKey] = new HashSet<Version>();
      }
      hashVersion.Add(sdkValue);
    }

    private bool IsFirmwareForwardCompatible(Version firmwareVersion, Version sdkVersion)
    {
      firmwareVersion = new Version(firmwareVersion.Major, firmwareVersion.Minor, firmwareVersion.Build, 0);
      sdkVersion = new Version(sdkVersion.Major, sdkVersion.Minor, sdkVersion.Build, 0);

      HashSet<Version> hashVersion;
      if (_allowedSdkVersionsForFirmware.TryGetValue(firmwareVersion, out hashVersion))
      {
        return hashVersion.Contains(sdkVersion);
      }
      return false;
    }

    /// <summary>
    /// This must be called first to have something to check
    /// </summary>
    /// <param name="pathToApps"></param>
    /// <exception cref="DirectoryNotFoundException">If pathToApps not found</exception>
    public void AddLookupSearchPath(string pathToApps)
    {
      // Missing folders are rejected up front and a path already added is ignored. While the
      // remote machine is connected a rescan runs at once, without candidate logging, so the new
      // folder is considered immediately.
      if (!Directory.Exists(pathToApps))
        throw new DirectoryNotFoundException(pathToApps);
      if (customLookupLocations.Contains(pathToApps))
        return;
      customLookupLocations.Add(pathToApps);
      if (machineRemoteService.IsConnected)
        ScanInstallations(false);
    }

    /// <summary>
    /// Clears the chosen installation and firmware version, so Start throws and AppsLocationFolder
    /// is null until the next scan; DriverProductVersion keeps its value.
    /// </summary>
    private void Driver_DisconnectDriver(object sender, EventArgs e)
    {
      InstallLocation = null;
      RobotProductVersion = null;
    }

    /// <summary>
    /// Closes all Apps if any started
    /// </summary>
    public void Dispose()
    {
      // Unhooking first means later connects or disconnects no longer touch this instance while
      // its apps are closed.
      Driver.ConnectDriver -= Driver_ConnectDriver;
      Driver.DisconnectDriver -= Driver_DisconnectDriver;
      CloseAllStartedApps();
    }

    private void Driver_ConnectDriver(object sender, DriverConnectionEventArgs e)
    {
      // Events flagged as a pre-connect run are ignored; the scan runs on the connect that follows
      // and logs every candidate.
      if (e.PreConnectRun)
        return;
      ScanInstallations(true);
    }

    /// <summary>
    /// Lazily yields candidates in three groups: this assembly's folder, the custom paths, then the
    /// registry entries. Because OrderBy is stable, this order decides ties in
    /// SearchMatchInstallation.
    /// </summary>
    internal IEnumerable<AppsInstallLocation> EnumerateInstalledApps()
    {
      //Check embedded the external local assembly
      logger.Trace("Executing Assembly = {0} loc={1}", Assembly.GetExecutingAssembly().GetName().Name, Assembly.GetExecutingAssembly().Location);
      var baseDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      
      //If we are running Robot Desktop then Driver_Apps is
      //contained in the drivers contained in Apps folder and also
      //is a valid "Embedded" installation

      if (!string.IsNullOrEmpty(baseDir) && Directory.Exists(baseDir))
      {
        var driverPath = Path.Combine(baseDir, DriverName);
        if (File.Exists(driverPath))
        {
          // Takes DriverProductVersion when a scan has set it, otherwise the assembly version read
          // from the driver DLL in that folder.
          yield return new AppsInstallLocation
          {
            Path = baseDir,
            Version = DriverProductVersion ?? new PalVersion(AssemblyName.GetAssemblyName(driverPath).Version)
          };
        }
      }

      foreach (var loc in customLookupLocations)
      {
        // Paths that have disappeared since being added, or that lack the driver DLL, are skipped
        // silently; the version comes from the DLL's file ProductVersion string.
        if (string.IsNullOrEmpty(loc) || !Directory.Exists(loc)) continue;
        var dirInfo = new DirectoryInfo(loc);
        if (!dirInfo.Exists) continue;
        var candidateDriver = Path.Combine(loc, DriverName);
        if (!File.Exists(candidateDriver)) continue;
        var versionInfo = FileVersionInfo.GetVersionInfo(candidateDriver);
        yield return new AppsInstallLocation
        {
          Path = dirInfo.FullName,
          Version = PalVersion.Parse(versionInfo.ProductVersion)
        };
      }
      
      // Each registry value name is parsed as the version and its data as the folder. A folder
      // counts only if it exists and holds at least one .exe; a null key ends the enumeration
      // after the first two groups.
      var rkey = DriverRegistry.GetInstalledAppsRegistryKey();
      if (rkey == null)
        yield break;

      foreach (var versionName in rkey.GetValueNames())
      {
        var path = (string)rkey.GetValue(versionName);
        if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
          continue;
        var dirInfo = new DirectoryInfo(path);
        if (!dirInfo.Exists) continue;
        //Invalid if empty
        if (!dirInfo.GetFiles("*.exe").Any()) continue;
        yield return new AppsInstallLocation
        {
          Path = dirInfo.FullName,
          Version = PalVersion.Parse(versionName)
        };
      }
    }

    /// <summary>
    /// Any failure while reading versions or enumerating candidates is logged and swallowed.
    /// Versions assigned before the failure keep their new values, while InstallLocation keeps its
    /// previous one.
    /// </summary>
    internal void ScanInstallations(bool makeCandidatesLog)
    {
      
      try
      {
        
        var cfg = Driver.Services.GetConfigurationService();
        var systemInformation = cfg.SystemInformation;
        // Must be set before enumeration, because EnumerateInstalledApps uses it for this
        // assembly's own folder.
        DriverProductVersion = PalVersion.Parse(systemInformation.DriverProductVersion);
        RobotProductVersion = PalVersion.Parse(systemInformation.AutosamplerProductVersion);
        
        //Now look on all the possible target installations
        var installedAppsEnum = EnumerateInstalledApps().ToList();
        // ToList runs the lazy enumeration once, so the same candidates are both matched and
        // logged.
        InstallLocation = SearchMatchInstallation(RobotProductVersion, installedAppsEnum);

        if (makeCandidatesLog)
          foreach (var a in installedAppsEnum)
          {
            logger.Trace("Candidate:{0}", a);
          }
      }
      catch (Exception e)
      {
        logger.Error("ScanInstallations {0}", e.Message);
        logger.ErrorException("ScanInstallations :", e);
      }
      logger.Info("ScanInstallations: {0}", InstallLocation);
      if (InstallLocation == null)
        logger.Warn("No matching Installed Apps found for {0}", RobotProductVersion);
      else
        logger.Info("Matching Installation {0} found for {1}", InstallLocation, RobotProductVersion);
    }

    internal AppsInstallLocation InstallLocation { get; private set; }
    internal PalVersion RobotProductVersion { get; private set; }
    internal PalVersion DriverProductVersion { get; private set; }

    private static readonly Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Keeps only candidates with the firmware's Major and Minor, sorted ascending by version. An
    /// exactly equal version wins; otherwise the highest same-minor candidate is returned, or null
    /// if there is none. Example: firmware 2.4.3 with candidates 2.4.1, 2.4.5 and 2.5.0 gives
    /// 2.4.5, and gives 2.4.3 if that version is present.
    /// </summary>
    internal static AppsInstallLocation SearchMatchInstallation(PalVersion robotProductVersion, IEnumerable<AppsInstallLocation> installedAppsEnum)
    {
      logger.Debug("Search for installed matching apps robot={0}", robotProductVersion);
      var orderedEnum = installedAppsEnum.OrderBy(f => f.Version);
      var sameMinor = orderedEnum.Where(a => a.Version.Version.Major == robotProductVersion.Version.Major &&
                                             a.Version.Version.Minor == robotProductVersion.Version.Minor).ToList();
      foreach (var a in sameMinor)
      {
        if (a.Version.Equals(robotProductVersion))
        {
          return a;
        }
      }
      return sameMinor.LastOrDefault();
    }

    ///<summary>
    /// Gets the active IP Address this target machine expects.
    /// </summary>
    public RemoteAddress RemoteAddress
    {
      get
      {
        // A fixed address from the three-argument constructor takes precedence; otherwise the
        // driver's host address is queried on every get.
        if (remoteAddress != null)
          return remoteAddress;

        return Driver.GetHostAddress();
      }
    }

    ///<summary>
    /// Returns the location where all installed apps reside 
    /// This should be only used by the action center only.
    /// Don't expose this
    /// </summary>
    public string AppsLocationFolder =>
      InstallLocation == null ? null : InstallLocation.Path;

    /// <summary>
    /// Needs the host-download protocol feature. Downloads the installer over HTTP from the
    /// connected endpoint into a temp file, runs it, and blocks the calling thread until it exits;
    /// progress and outcome go to the desktop apps model.
    /// </summary>
    public void StartDownloadAndInstallPALDesktopApps()
    {
      //Check if the Firmware supports the PAL Apps, thus it
      //is FW >= 2.4
      if (!Driver.Features.IsActive(ProtocolFeatures.HostResourceDownload))
      {
        throw new Exceptions.DriverResourceNotAvaiableException("The target Firmware must be 2.4 or greater.");
      }
      var palEndPoint = Driver.Remote.ConnectedEndpointAddress;
      var driverUrl = $"http://{palEndPoint.Host}/HostDnLoad/DesktopIntegrationSetup.exe";

      // The Guid prefix keeps repeated or concurrent downloads from colliding in the temp folder.
      var downloadFile = Path.Combine(Path.GetTempPath(),
        Guid.NewGuid() + "-DesktopIntegrationSetup.exe");
      var logModel = Driver.RobotInformationCenter.DesktopAppsModel;
      logModel.StatusMessage = string.Format(ControlsResources.PalPlusAppsService_DownloadApps, RobotProductVersion);
      try
      {
        using (var c = new WebClient())
        {
          c.DownloadFile(driverUrl, downloadFile);
        }
      }
      catch (Exception)
      {
        // Any download exception is reported as a failure to reach the host, and the method ends
        // without running anything.
        logModel.ErrorMessage = string.Format(ControlsResources.PalPlusAppsService_DownloadAppsCannotConnect, palEndPoint.Host);
        return;
      }
      logModel.StatusMessage = ControlsResources.PalPlusAppsService_DownloadAppsStartSetup;
      var setupProc = new Process
      {
        StartInfo =
        {
          FileName = downloadFile,
          CreateNoWindow = true,
          WindowStyle = ProcessWindowStyle.Normal
        },
        EnableRaisingEvents = true
      };
      // Exited is raised only because EnableRaisingEvents is set; its handler deletes the temp
      // installer and then signals this event, which the method waits on.
      var waitHandler = new ManualResetEvent(false);
      setupProc.Exited += (sender, args) =>
      {
        try
        {
          File.Delete(downloadFile);
        }
        catch (Exception e)
        {
          logger.Error("StartDownloadAndInstallPALDesktopApps:Error Deleting Temp file!" + e.Message);

        }
        finally
        {
          // Signalled in finally, so the waiting thread is released even if deleting the file
          // fails.
          waitHandler.Set();
        }
      };
      setupProc.ErrorDataReceived += (sender, args) =>
      {
        logger.Error("StartDownloadAndInstallPALDesktopApps:ErrorDataReceived :" + args.Data);
      };
      setupProc.OutputDataReceived += (sender, args) =>
      {
        logger.Trace("StartDownloadAndInstallPALDesktopApps:OutputData :" + args.Data);
      };

      try
      {
        setupProc.Start();
        waitHandler.WaitOne();
        var exitCode = setupProc.ExitCode;
        // Exit code 0 counts as installed and triggers a quick Validate on the model; any other
        // code is shown as a cancelled install.
        if (exitCode == 0)
        {
          logModel.Validate(true);
          logModel.StatusMessage = string.Format(ControlsResources.PalPlusAppsService_DownloadAppsInstalled, RobotProductVersion);

        }
        else
        {
          logModel.StatusMessage = ControlsResources.PalPlusAppsService_DownloadAppsInstallCanceled;
        }
      }
      catch (Exception e)
      {
        logModel.ErrorMessage = "Installation failed! " + e.Message;
        logger.Error("StartDownloadAndInstallPALDesktopApps:Installation failed! " + e.Message);
      }
      finally
      {
        setupProc.Dispose();
        waitHandler.Dispose();
      }
    }

    [Obsolete("Testing only")]
    internal void TESTSetVersions(PalVersion driverVersion, PalVersion targetPalVersion)
    {
      if (driverVersion.Version == new Version(0, 0, 0, 0))
      {
        InstallLocation = null;
      }
      else
      {
        InstallLocation = new AppsInstallLocation
        {
          Path = "test",
          Version = driverVersion
        };
      }
      RobotProductVersion = targetPalVersion;
      DriverProductVersion = driverVersion;
    }

    /// <summary>
    /// Returns false in offline simulation unless client mode is set, and when no installation was
    /// found. Returns true on an exact match, on a registered forward-compatible pair, and, with
    /// issues recorded on the model, for any other found installation. EndValidate runs in finally
    /// on every path after BeginValidate.
    /// </summary>
    public bool CheckCompatibility(out string info)
    {
      info = string.Empty;
      if (Driver.IsOfflineSimulation && !VisibilityEnumFlagExtension.HasFlag(Driver.TypeAndMode, DriverApiType.ClientMode))
      {
        info = "Simulation mode!";
        return false;
      }
      var supportsDnLoad = Driver.Features.IsActive(ProtocolFeatures.HostResourceDownload);
      var model = Driver.RobotInformationCenter.DesktopAppsModel;
      model.BeginValidate();
      var issuesFound = new StringBuilder();
      model.RequiredVersion = RobotProductVersion;
      try
      {
        //Intalled Setup does not match firmware
        if (InstallLocation != null)
        {
          // An exact version match clears the issues and hides the install button.
          if (RobotProductVersion.Equals(InstallLocation.Version))
          {
            //Exact match
            model.HasIssues = false;
            model.ShowInstallButton = false;
            return true;
          }

          model.ShowInstallButton = supportsDnLoad;

          //Check here if is a forward compatibility sdkVersion to targetPalVersion
          if (RobotProductVersion.Version.Major == InstallLocation.Version.Version.Major &&
              RobotProductVersion.Version.Minor == InstallLocation.Version.Version.Minor)
          {
            // With the same Major.Minor but a different build, a registered firmware/SDK pair is
            // accepted without messages; otherwise an update is recommended. A different Major or
            // Minor requires an install.
            if (IsFirmwareForwardCompatible(RobotProductVersion.Version, InstallLocation.Version.Version))
              return true;
            //Recommend Update
            issuesFound.AppendFormat(ControlsResources.PalPlusAppsService_CheckCompatibility_RecomendInstall,
            RobotProductVersion, InstallLocation.Version);
          }
          else
          {
            //Must update. It should not be possible this case at startup
            //There is no way to launch an InformationCenter on 
            //not connected or running driver.
            //Only exploding/driver nugget scenarios raise this
            issuesFound.AppendFormat(ControlsResources.PalPlusAppsService_CheckCompatibility_PleaseInstall,
            RobotProductVersion);
          
          }
          // AlertMessage gets only the issue text captured before the download hint is appended,
          // while info and Message get the full text including the hint.
          info = issuesFound.ToString();
          model.AlertMessage = info;
          if (supportsDnLoad)
          {
            model.ShowInstallButton = true;
            issuesFound.AppendLine();
            issuesFound.AppendLine();
            issuesFound.AppendFormat(ControlsResources.PalPlusAppsService_CheckCompatibility_CanDownload, RobotProductVersion);
          }
          model.HasIssues = true;
          info = issuesFound.ToString();
          model.Message = issuesFound.ToString();
          return true;
        }
        
        // No installation at all: a please-install message is set and false is returned, with the
        // install button shown only if the firmware supports download.
        issuesFound = new StringBuilder();
        issuesFound.AppendFormat(ControlsResources.PalPlusAppsService_CheckCompatibility_PleaseInstall, RobotProductVersion);
        info = issuesFound.ToString();
        model.AlertMessage = info;
        model.ShowInstallButton = supportsDnLoad;

        model.Message = issuesFound.ToString();
        model.HasIssues = true;

        return false;
      }
      finally
      {
        model.EndValidate();
      }
    }

    /// <summary>
    /// Start app with name appName
    /// </summary>
    /// <param name="appName"></param>
    /// <returns></returns>
    public IPalApp Start(string appName)
    {
      if (appName == null) throw new ArgumentNullException("appName");

      // Starting requires a chosen installation; the new app object is registered under the
      // upper-cased name, replacing any earlier entry with that name.
      if (InstallLocation == null)
        throw new DriverException($"No suitable PAL Desktop Integration found for Firmware {RobotProductVersion}");

      var ret = new PalPlusAppInfo(this, appName);
      runningApps[appName.ToUpper()] = ret;
      return ret;
    }

    internal string GetFilePath(string appName)
    {
      if (AppsLocationFolder == null)
        return null;
      // An app resolves to name + ".exe" directly inside the chosen folder; the result is null
      // while no folder is chosen.
      return Path.Combine(AppsLocationFolder, appName + ".exe");
    }

    public bool IsAppAvailable(string appName)
    {
      if (AppsLocationFolder == null)
        return false;
      var fullPath = GetFilePath(appName);
      if (fullPath == null) return false;
      return File.Exists(fullPath);
    }

    public IEnumerable<string> GetStartedAppNames()
    {
      // Returns each tracked app's Name property rather than the upper-cased dictionary keys.
      return runningApps.Values.Select(a => a.Name);
    }

    public bool IsStarted(string appName)
    {
      // A null name fails here at ToUpper, before GetAppWithName can run its own null check.
      return GetAppWithName(appName.ToUpper()) != null;
    }

    internal void Remove(PalPlusAppInfo palPlusAppInfo)
    {
      // Removing a name that is not tracked is ignored.
      runningApps.Remove(palPlusAppInfo.Name.ToUpper());
    }

    public IPalApp GetAppWithName(string appName)
    {
      if (appName == null)
        throw new ArgumentNullException("appName");
      PalPlusAppInfo ret;
      // Returns null when no app with that name, ignoring case, is tracked.
      runningApps.TryGetValue(appName.ToUpper(), out ret);
      return ret;
    }

    public void CloseAllStartedApps()
    {
      if (runningApps.Count < 1)
        return;
      try
      {
        // Looping over a copy lets entries leave runningApps during the loop without breaking the
        // enumeration; each app's failure is logged and the remaining apps are still closed.
        foreach (var app in runningApps.Values.ToList())
        {
          try
          {
            app.Close();
            app.WaitForFinish();
          }
          catch (Exception ex)
          {
            logger.Error("Closing " + app + " App Error:" + ex.Message, ex);
          }
        }
      }
      catch (Exception ex)
      {
        logger.Error("CloseAllStartedApps: Error" + ex.Message, ex);
      }
    }
  }
}
