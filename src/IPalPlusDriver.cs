using System;

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// A driver created by <see cref="DirectFactory"/> or <see cref="ScriptingFactory"/>. Its services are reached
    /// through <see cref="Services"/>; disposing the driver disposes its services and disconnects.
    /// </summary>
    public interface IPalPlusDriver : IDisposable
    {
        /// <summary>
        /// Gets the services of the driver.
        /// </summary>
        IServiceLocator Services { get; }

        /// <summary>
        /// Gets the current status text of the robot.
        /// </summary>
        string StatusMessageText { get; }

        /// <summary>
        /// Occurs when the status text of the robot changes.
        /// </summary>
        event EventHandler<StatusMessageEventArgs> StatusMessageChanged;

        /// <summary>
        /// Occurs when the robot raises a signal or an inject signal.
        /// </summary>
        event EventHandler<NotificationEventArgs> NotificationReceived;
    }
}
