/*
 * Forwards actual-temperature readings of configuration modules to a temperature chart. Activate
 * subscribes to the configuration service's module-data event, and Deactivate unsubscribes. Each
 * update whose parameter is "ActualTemperature" becomes a string dictionary describing the module
 * (name, object id, category, parent name), paired with the reading's quantity object.
 * GetDescription supplies the category by sorting the module's definition name into SPME,
 * Agitator, Syringe, Stack or ROW.
 */
namespace Telbezo.Palplus.Integration.Driver.Controls.Collectors
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Telbezo.Palplus.PalPlusApi;

    internal class TemperatureChartControlCollector : ControlDataCollector
    {
        private readonly IPalPlusConfigurationService configurationService;

        public TemperatureChartControlCollector(IPalPlusDriver driver) : base(driver)
        {
            this.configurationService = driver.Services.GetConfigurationService();
        }

        public override void Activate()
        {
            base.Activate();
            this.configurationService.ModuleDataUpdated += this.ConfigurationService_ModuleDataUpdated;          
        }
        
        private void ConfigurationService_ModuleDataUpdated(object sender, ModuleDataUpdateEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Changes to any other parameter are ignored. A null ParameterName is skipped here,
            // before Equals is called on it.
            if (e.ParameterName != null && e.ParameterName.Equals("ActualTemperature"))
            {
                var dict = new Dictionary<string, string>();
                dict.Add("Name", e.Module.Name);
                dict.Add("GUID", Convert.ToString(e.Module.ObjectId));
                dict.Add("Description", this.GetDescription(e.Module));
                // A module without a parent still gets a "Parent" entry, holding null, so every
                // dictionary carries the same four keys.
                if (e.Module.ParentObject != null)
                {
                    dict.Add("Parent", e.Module.ParentObject.Name);
                }
                else
                {
                    dict.Add("Parent", null);
                }

                // The new value must be an Entities.Quantity; any other type makes this cast throw
                // InvalidCastException.
                this.Add(dict, ((Entities.Quantity)e.NewValue).QuantityObject);
            }
        }

        private string GetDescription(IModule module)
        {
            // The definition name must contain "Description". For example, "AgitatorDescription"
            // is cut to "Agitator". Without it, IndexOf returns -1 and Substring throws.
            // temperature references giving preference to a complete description
            string prefix = module.Definition.Name.Substring(0, module.Definition.Name.IndexOf("Description"));
            // The lists are checked in the order SPME, agitator, syringe, row. For example,
            // "SyringeHeaterDescription" gives the prefix "SyringeHeater", which returns
            // "Syringe".
            var syringeList = new[] { "SyringeHeater", "TrapHeater" };
            var spmeList = new[] { "FiberConditioningStation", "SPMEArrowCond" };
            var agitatorList = new[] { "Agitator", "HeatexStirrerHeater", "GSTCooledAgitator", "GSTStirredAgitator" };
            var rowList = new[] { "HeatModule, TemperatureControlEvent", "GSTmVAP" };

            if (spmeList.Contains(prefix))
            {
                return "SPME";
            }

            if (agitatorList.Contains(prefix))
            {
                return "Agitator";
            }

            if (syringeList.Contains(prefix))
            {
                return "Syringe";
            }

            if (rowList.Contains(prefix))
            {
                return "ROW";
            }

            // A prefix that matches no list falls back to capabilities: a module with IStack
            // reports "Stack", and every other module defaults to "ROW", the same as the explicit
            // row list.
            if (module.Definition.HasCapability("IStack"))
            {
                return "Stack";
            }

            return "ROW";
        }

        public override void Deactivate()
        {
            this.configurationService.ModuleDataUpdated -= this.ConfigurationService_ModuleDataUpdated;
            base.Deactivate();
        }
    }
}
