using System;

namespace Telbezo.Palplus.Integration.Driver.Implementation
{
    /// <summary>
    /// The APIs and the mode of a driver.
    /// </summary>
    [Flags]
    internal enum DriverApiType
    {
        DirectApi = 1,
        ScriptApi = 2,
        Simulation = 4,
        ClientMode = 8,
    }
}
