/*
 * Forwards valve changes from the configuration service to a valve-drive control. Activate
 * subscribes to the module-data, selector-port and switch-status events, and Deactivate removes
 * all three. Each handler builds a string dictionary of the affected object id and the new value,
 * then adds it with that value's string as the second argument.
 */
namespace Telbezo.Palplus.Integration.Driver.Controls.Collectors
{
    using System;
    using System.Collections.Generic;

    using Telbezo.Palplus.Integration.Driver.Modules;
    using Telbezo.Palplus.PalPlusApi;

    internal class ValveDrivesControlCollector : ControlDataCollector
    {
        private readonly IPalPlusConfigurationService configurationService;

        public ValveDrivesControlCollector(IPalPlusDriver driver) : base(driver)
        {
           this.configurationService = driver.Services.GetConfigurationService();
        }

        public override void Activate()
        {
            base.Activate();
            this.configurationService.ModuleDataUpdated += this.ConfigurationService_ModuleDataUpdated;
            this.configurationService.SelectorValvePortChanged += this.ConfigurationService_SelectorValvePortChanged;
            this.configurationService.SwitchValveStatusChanged += this.ConfigurationService_SwitchValveStatusChanged;
        }

        /// <summary>
        /// Switch and selector events identify the valve by its parent module's id, not the
        /// module's own, so e.Module and its parent must both be set.
        /// </summary>
        private void ConfigurationService_SwitchValveStatusChanged(object sender, SwitchValveStatusChangedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            
            var dict = new Dictionary<string, string>();
            dict.Add("GUID", Convert.ToString(e.Module.ParentObject.ObjectId));
            dict.Add("Status", Convert.ToString(e.Status));
            this.Add(dict, Convert.ToString(e.Status));
        }

        private void ConfigurationService_SelectorValvePortChanged(object sender, SelectorValvePortChangedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            var dict = new Dictionary<string, string>();
            dict.Add("GUID", Convert.ToString(e.Module.ParentObject.ObjectId));
            dict.Add("Port", Convert.ToString(e.Port));

            this.Add(dict, Convert.ToString(e.Port));
        }

         private void ConfigurationService_ModuleDataUpdated(object sender, ModuleDataUpdateEventArgs e)
         {
            if (e == null)
            {
                return;
            }

            // Only valve-drive modules that have a ShowLocation parameter are reported, keyed by
            // the module's own id. The boolean is converted to "True" or "False".
            if (e.Module.ModuleTypeName.Equals(ValveDrive.TypeName) && e.Module.Parameters.HasParameter("ShowLocation"))
            {
                var dict = new Dictionary<string, string>();
                dict.Add("GUID", Convert.ToString(e.Module.ObjectId));
                dict.Add("ShowLocation", Convert.ToString(e.Module.Parameters.GetValue<bool>("ShowLocation")));
                this.Add(dict, Convert.ToString(e.Module.Parameters.GetValue<bool>("ShowLocation")));
            }
         }

        /// <summary>
        /// Removes the same three handlers as Activate before the base class is deactivated, so a
        /// later Activate does not attach them twice.
        /// </summary>
        public override void Deactivate()
        {
            this.configurationService.ModuleDataUpdated -= this.ConfigurationService_ModuleDataUpdated;
            this.configurationService.SelectorValvePortChanged -= this.ConfigurationService_SelectorValvePortChanged;
            this.configurationService.SwitchValveStatusChanged -= this.ConfigurationService_SwitchValveStatusChanged;
            base.Deactivate();
        }
    }
}
