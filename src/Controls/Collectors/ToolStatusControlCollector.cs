/*
 * Reports the tool mounted on the robot head, and parameter changes of tools, to a tool-status
 * control. Activate subscribes to the configuration service's tool-on-head and module-data events,
 * and Deactivate removes both handlers. A head change yields the tool's data object, the data and
 * description of its smart-chip child, and the tool description. A whole-module update yields the
 * tool and tool-control object ids plus a name-to-value map of the module's described parameters,
 * built by GetEditableDictionary. Each item is added with the handler's name as its second
 * argument, which tells the two kinds of report apart.
 */
namespace Telbezo.Palplus.Integration.Driver.Controls.Collectors
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Telbezo.Palplus.Base.ParameterFramework;
    using Telbezo.Palplus.Integration.Driver.Implementation.Objects.Modules;
    using Telbezo.Palplus.Integration.Driver.Modules;
    using Telbezo.Palplus.PalPlusApi;

    internal class ToolStatusControlCollector : ControlDataCollector
    {
        private readonly IPalPlusConfigurationService configurationService;

        public ToolStatusControlCollector(IPalPlusDriver driver) : base(driver)
        {
            this.configurationService = driver.Services.GetConfigurationService();
        }

        public override void Activate()
        {
            base.Activate();            
            this.configurationService.ModuleDataUpdated += this.ConfigurationService_ModuleDataUpdated;
            this.configurationService.ToolOnHeadChanged += this.ConfigurationService_ToolOnHeadToolStatusChanged;
        }

        private void ConfigurationService_ToolOnHeadToolStatusChanged(object sender, HeadToolChangeEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // Anything that is not a Module, including a null tool, takes the branch below.
            var module = e.Tool as Module;
            if (module == null)
            {
                // The same four keys as the normal report are sent, all null, so both reports have
                // one shape.
                var emptyDict = new Dictionary<object, object>
                {
                    { "Tool", null },
                    { "SmartObject", null },
                    { "Description", null },
                    { "ToolDescription", null }
                };
                this.Add(emptyDict, "ConfigurationService_ToolOnHeadToolStatusChanged");
                return;
            }

            // get smart object child
            var smartObjectReference =
                module.Children.FirstOrDefault(x => x.ModuleTypeName.Equals("SmartSyringeDescription") || x.ModuleTypeName.Equals("SmartSpmeDescription"));
            var smartObject = this.configurationService.GetModule(smartObjectReference) as Module;

            // When the lookup gives no Module, both of these stay null and are still added to the
            // dictionary.
            IMachineObjectDescriptionData smartObjectDescription = null;
            IMachineObjectData smartObjectData = null;
            if (smartObject != null)
            {
                smartObjectData = smartObject.DataObject;

                // should always be there, but just for sure
                if (smartObjectData != null)
                {
                    smartObjectDescription = smartObjectData.MachineObjectDescription;
                }
            }

            // Unlike the smart child's, the tool's own DataObject is used without a check, so a
            // tool Module must carry one or this line throws NullReferenceException.
            IMachineObjectDescriptionData toolDescription = module.DataObject.MachineObjectDescription;
            var dict = new Dictionary<object, object>
            {
                { "Tool", module.DataObject },
                { "SmartObject", smartObjectData }, // to enable SmartObject comparison with old Analyst technique
                { "Description", smartObjectDescription },
                { "ToolDescription", toolDescription }
            };
            this.Add(dict, "ConfigurationService_ToolOnHeadToolStatusChanged");
        }

        /// <summary>
        /// Handles only whole-module updates. It returns at once for an event that names a
        /// parameter, and for a module that is missing, not a Module, or lacks a data object, a
        /// parent or a description.
        /// </summary>
        private void ConfigurationService_ModuleDataUpdated(object sender, ModuleDataUpdateEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            if (e.ParameterName != null)
            {
                return;
            }

            if (e.Module == null)
            {
                return;
            }

            var module = e.Module as Module;
            if (module == null)
            {
                return;
            }

            if (module.DataObject == null)
            {
                return;
            }

            if (module.ParentObject == null)
            {
                return;
            }

            var description = module.DataObject.MachineObjectDescription;
            if (description == null)
            {
                return;
            }

            // Three cases follow: a tool with children and the IToolWithSmartInterface capability,
            // a smart SPME or smart syringe description, and any other module.
            if (module.Children.Any() && description.HasCapability("IToolWithSmartInterface"))
            {
                // a tool was exchanged, otherwise there would be no tool description
                var guid = Convert.ToString(module.ObjectId);

                var dict = new Dictionary<object, object>();

                var toolGuid = Convert.ToString(module.ObjectId);
                var toolControlGuid = Convert.ToString(module.ParentObject.ObjectId);
                var editableDict = this.GetEditableDictionary(description, module);

                // GUID and ToolGUID hold the same module id string, and ToolControlGUID holds the
                // parent's id; only this branch adds a "GUID" entry.
                dict.Add("GUID", guid);
                dict.Add("ToolGUID", toolGuid);
                dict.Add("EditableDict", editableDict);
                dict.Add("ToolControlGUID", toolControlGuid);
                this.Add(dict, "ConfigurationService_ModuleDataUpdated");
            }
            else
            {
                // an ugly fix to handle ticket #157143, but what can I do? this is not an ICS object
                // reporting of parameter information differs from the reporting of ICS objects with a smart
                // chip as a tool interface.
                if (description.DescriptionName.Equals("SmartSpmeDescription") ||
                    description.DescriptionName.Equals("SmartSyringeDescription") && module.ParentObject.ParentObject != null)
                {
                    // different handling between PAL-3, PAL-24 and PAL-2DS
                    // class: SmartSyringeInterface (tool description directly loaded)
                    //     => toolGUID = module.ParentObject.ObjectId;
                    //     => toolControlGUID = module.ParentObject.ParentObject.ObjectId;
                    // class: SmartSpmeInterface (tool description one level deeper)
                    //     => toolGUID = module.ObjectId;
                    //     => toolControlGUID = module.ParentObject.ObjectId;
                    var dict = new Dictionary<object, object>();
                    // && binds tighter than ||, so this branch takes every SmartSpmeDescription,
                    // but SmartSyringeDescription only with a grandparent.
                    var isSpme = description.DescriptionName.Equals("SmartSpmeDescription");
                    var editableDict = this.GetEditableDictionary(description, module);
                    dict.Add("ToolGUID", Convert.ToString(isSpme ? module.ObjectId : module.ParentObject.ObjectId));
                    // A SmartSyringeDescription reaches this line only with a non-null
                    // grandparent, so the double ParentObject access cannot hit null here.
                    dict.Add("ToolControlGUID", Convert.ToString(isSpme ? module.ParentObject.ObjectId : module.ParentObject.ParentObject.ObjectId));
                    dict.Add("EditableDict", editableDict);

                    this.Add(dict, "ConfigurationService_ModuleDataUpdated");
                }
                else
                {
                    var dict = new Dictionary<object, object>();
                    var editableDict = this.GetEditableDictionary(description, module);

                    // Fallback for every other module: the module itself is the tool, and its
                    // direct parent is the tool control.
                    dict.Add("ToolGUID", Convert.ToString(module.ObjectId));
                    dict.Add("ToolControlGUID", Convert.ToString(module.ParentObject.ObjectId));
                    dict.Add("EditableDict", editableDict);

                    this.Add(dict, "ConfigurationService_ModuleDataUpdated");
                }
            }
        }

        /// <summary>
        /// Builds one entry per parameter description, keyed by the description's name and holding
        /// the module's current value. A null description returns an empty dictionary, and a
        /// repeated description name would make Dictionary.Add throw ArgumentException.
        /// </summary>
        private Dictionary<string, object> GetEditableDictionary(IMachineObjectDescriptionData description, IModule moduleObject)
        {
            var dict = new Dictionary<string, object>();

            object value = null;
            if (description != null)
            {
                foreach (var desc in description.ParameterDescriptions)
                {
                    // value is declared outside the loop and is overwritten on each pass through
                    // TryGetValue's out argument.
                    moduleObject.Parameters.TryGetValue(desc.Name, out value);
                    if (desc.Name.Equals("SyringeType"))
                    {
                        try
                        {
                            if (value != null)
                            {
                                string parametervalue = value.ToString();
                                // SyringeType values are cut to the text between "name=" and the
                                // first "#". For "type name=ABC#1", start is 5 + 5 = 10, end is
                                // 13, and Substring(10, 3) gives "ABC".
                                int valueStart = parametervalue.IndexOf("name=", StringComparison.Ordinal) + 5;
                                int valueEnd = parametervalue.IndexOf("#", StringComparison.Ordinal);
                                value = parametervalue.Substring(valueStart, valueEnd - valueStart);
                            }
                        }
                        catch (Exception)
                        {
                            // When "#" is missing, valueEnd is -1 and the negative length makes
                            // Substring throw; that failure, and any other here, reports the value
                            // as null.
                            value = null;
                        }
                    }

                    dict.Add(desc.Name, value);
                }
            }

            return dict;
        }
        
        /// <summary>
        /// Removes both handlers added in Activate before the base class is deactivated.
        /// </summary>
        public override void Deactivate()
        {
            this.configurationService.ModuleDataUpdated -= this.ConfigurationService_ModuleDataUpdated;
            this.configurationService.ToolOnHeadChanged -= this.ConfigurationService_ToolOnHeadToolStatusChanged;
            base.Deactivate();
        }
    }
}
