using System.Collections.Generic;
using System.Linq;
using Telbezo.Palplus.Integration.Driver.Implementation.Scheduler;

namespace Telbezo.Palplus.Integration.Driver.Implementation
{
    /// <summary>
    /// The script API of a driver: its scheduler service, its role and its script extensions.
    /// </summary>
    internal class ScriptApiLayer
    {
        internal ScriptApiLayer(PalPlusDriver driver, IEnumerable<IScriptExtensionProvider> scriptExtensions)
        {
            ScriptExtensions = scriptExtensions == null ? new IScriptExtensionProvider[0] : scriptExtensions.ToArray();
            Locking = new ScriptLocking();
        }

        internal PalPlusDriverScheduledService SchedulerService { get; set; }

        internal ScriptLocking Locking { get; private set; }

        internal IEnumerable<IScriptExtensionProvider> ScriptExtensions { get; private set; }
    }
}
