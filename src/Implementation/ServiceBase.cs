/*
 * Common base for driver services: it holds the owning driver and the remote machine service,
 * rejecting null for either, and provides a connection check plus helpers that wrap, log and throw
 * exceptions. Every Raise helper throws and never returns; the DriverException return type lets a
 * caller write throw RaiseX(...), as the single-argument RaiseDriverException does, so that the
 * compiler treats the call as ending the code path.
 */
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Integration.Driver.Exceptions;
using Telbezo.Palplus.PalPlusApi.Remote;
using NLog;
using System;

namespace Telbezo.Palplus.Integration.Driver.Implementation
{
    internal abstract class ServiceBase
    {
        private static readonly Logger logger = LogManager.GetLogger(typeof(ServiceBase).FullName);

        protected readonly IMachineRemoteService machineRemoteService;

        internal PalPlusDriver Driver { get; private set; }

        internal ServiceBase(PalPlusDriver driver, IMachineRemoteService machineRemoteService)
        {
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }

            if (machineRemoteService == null)
            {
                throw new ArgumentNullException("machineRemoteService");
            }
           
            this.Driver = driver;
            this.machineRemoteService = machineRemoteService;
        }


        /// <summary>
        /// Virtual so that a derived service can replace the connection test; the default test
        /// reads IsConnected on the remote machine service at each call.
        /// </summary>
        protected internal virtual void CheckConnected()
        {
            if (!machineRemoteService.IsConnected)
            {
                throw new DriverException("The Driver is not connected.");
            }
        }

        internal static DriverCommunicationException RaiseDriverCommunicationError(Exception e)
        {
            // The combined message is logged together with the wrapped exception before it is
            // thrown, so each failure is recorded once here.
            var message = DriverException.GetMessage("A communication error occured!", e);
            var exception = new DriverCommunicationException(message, e);
            logger.ErrorException(message, exception);
            throw exception;
        }

        internal static DriverException RaiseInternalDriverError(Exception e)
        {
            var message = DriverException.GetMessage("Internal Error!", e);
            var exception = new DriverException(message, e);
            logger.ErrorException(message, exception);
            throw exception;
        }

        protected static DriverException RaiseDriverException(PalException palException)
        {
           // Delegates with a null message, leaving the text to be built from the PalException
           // alone.
           throw RaiseDriverException(null, palException);
        }

        protected static DriverException RaiseDriverException(string message, PalException palException)
        {
            var driverMessage = DriverException.GetMessage(message, palException);
            var exception = new DriverException(driverMessage, palException);
            logger.ErrorException(driverMessage, exception);
            throw exception;
        }

        protected static DriverException RaiseDriverOperationFailed(string message, Exception exception)
        {
            // The thrown exception's text is the message followed by the inner exception's.
            var driverException = new DriverOperationFailedException(DriverException.GetMessage(message, exception), exception);
            // Unlike the other helpers, this logs the caller's plain message rather than the
            // combined text carried by the thrown exception.
            logger.ErrorException(message, driverException);
            throw driverException;
        }
    }
}
