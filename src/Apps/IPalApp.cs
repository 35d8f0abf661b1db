namespace Telbezo.Palplus.Integration.Driver.Apps
{
    /// <summary>
    /// A PAL desktop app started through the <see cref="IPalPlusAppsLauncherService" />.
    /// </summary>
    public interface IPalApp
    {
        /// <summary>
        /// Gets the name the app was started with.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Asks the app to close; an app without a window is ended.
        /// </summary>
        void Close();

        /// <summary>
        /// Waits until the app has exited.
        /// </summary>
        void WaitForFinish();
    }
}
