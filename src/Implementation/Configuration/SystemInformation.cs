using System;
using System.ComponentModel;
using Telbezo.Palplus.Integration.Driver.Implementation.Objects;
using Telbezo.Palplus.Resources;
using NLog;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Integration.Driver.Exceptions;
using Telbezo.Palplus.PalPlusApi;
using Telbezo.Palplus.PalPlusObjects.Specialized.PalSystem;
using Telbezo.Palplus.Integration.Driver.Entities;

namespace Telbezo.Palplus.Integration.Driver.Implementation.Configuration
{
	/// <summary>
	/// Provides information about the system when the driver is connected. This class is read only.
	/// </summary>
	internal class SystemInformation : ISystemInformation
	{
		private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The time difference between pc time and robot time. This is used to obe able to present robot time and align
        /// it with driver time.
        /// </summary>
	    private TimeSpan? palTimeOffSet;

        /// <summary>
        /// Gets or sets the machine maintenance service instance.
        /// </summary>
        /// <value>
        /// The machine maintenance service instance.
        /// </value>
        internal IMachineMaintenanceService MachineMaintenanceService { get; set; }

        internal SystemInformation()
        {
        }

        /// <summary>
        /// Resets the pal time offset.
        /// </summary>
	    internal void ResetPalTimeOffset()
	    {
	        // Forces the next GetCurrentRobotDateTime to query the robot again and recompute the
	        // offset.
	        palTimeOffSet = null;
	    }

	    /// <summary>
	    /// Gets the current robot date time.
	    /// </summary>
	    /// <returns></returns>
	    public DateTime GetCurrentRobotDateTime()
	    {
	        // Without a maintenance service, local PC time is returned as robot time and no offset
	        // is cached.
	        if (MachineMaintenanceService==null)
	        {
	            return DateTime.Now;
            }

            try
            {
                // The offset is fetched once and cached, so later calls make no robot round trip
                // until ResetPalTimeOffset. Example: PC at 10:00:05 and robot at 10:00:00 give an
                // offset of 5 s, so PC time 10:30:05 reports robot time 10:30:00.
                if (!palTimeOffSet.HasValue)
	            {
                    var palTime = MachineMaintenanceService.GetDateTime();
	                palTimeOffSet = DateTime.Now.Subtract(palTime);
	            }

	            // Robot time is current PC time minus the cached offset. If the PC clock is
	            // changed after caching, the reported robot time shifts by the same amount.
	            return DateTime.Now.Subtract(palTimeOffSet.Value);
	        }
	        catch (Exception e)
	        {
	            logger.ErrorException("GetCurrentRobotDateTime", e);
	            // DateTime.MaxValue marks a failed read. If the robot query threw, the offset
	            // stays unset and the next call asks again.
	            return DateTime.MaxValue;
	        }
	    }

        /// <summary>
        /// Gets the driver software version. This version is configured by TELBEZO software architecture
        /// and tells the developer or the technical support which version of the driver is currently used. See the following table 
        /// for a detailed description of the Version structure:
        /// - Major: Significant product change, means new platform, protocol or driver version, driver version should be equal to protocol version, not compatible to older software versions, may be compatible in terms of programming (API), or not.
        /// - Minor: Common product improvements and bug fixes, backward compatible. In VB or C# style code of the driver this should only be used for bug fixes (but we think that's not true today).
        /// - Build: Release candidates, snapshots
        /// - Revision: Internal bug fix, internal releases, or may be replaced by a SVN revision number
        /// </summary>
        [Category("Driver")]
        [DisplayName("Driver Software Version")]
        [ReadOnly(true)]
        public Version DriverVersion { get; internal set; }

        /// <summary>
        /// Gets the driver product version. This version is set by the driver product management and specifies the driver version
        /// given to customers. It can contain additional text behind the normal version numbers.
        /// </summary>
        [Category("Driver")]
        [DisplayName("Driver Product Version")]
        [ReadOnly(true)]
        public string DriverProductVersion { get; internal set; }

        /// <summary>
        /// Gets the edition of the driver.
        /// </summary>
        [Category("Driver")]
		[DisplayName("Edition")]
		[ReadOnly(true)]
		[Description("The Edition of the driver")]
        public string Edition { get; internal set; }

        /// <summary>
        /// Gets the edition of the Autosampler.
        /// </summary>
        [Category("System")]
        [DisplayName("Edition")]
        [ReadOnly(true)]
        [Description("The Edition of the Autosampler")]
        public string AutosamplerEdition { get; internal set; }


        /// <summary>
        /// Gets the Encryption type of the Autosampler.
        /// </summary>
        [Category("System")]
        [DisplayName("Encryption")]
        [ReadOnly(true)]
        [Description("The Encryption type of the Autosampler")]
        public string AutosamplerEncryprion { get; internal set; }


        /// <summary>
        /// Gets the name of the Autosampler.
        /// </summary>
        [Category("System")]
        [DisplayName("System Name")]
        [ReadOnly(true)]
        public string SystemName { get; internal set; }

        /// <summary>
        /// Gets the software version of the Autosampler
        /// if the Driver is connected.
        /// </summary>
        [Category("System")]
        [DisplayName("Software Version")]
        [ReadOnly(true)]
        [Description("The version of the software running on the Autosampler if the Driver is connected.")]
        public Version AutosamplerSoftwareVersion { get; internal set; }

        /// <summary>
        /// Gets the software product version of the Autosampler
        /// if the Driver is connected.
        /// </summary>
        [Category("System")]
        [DisplayName("Product Version")]
        [ReadOnly(true)]
        [Description("The product version of the software running on the Autosampler if the Driver is connected.")]
        public string AutosamplerProductVersion { get; internal set; }

        /// <summary>
        /// Gets the version of the communication protocol
        /// used by the connected Autosampler.
        /// The Driver needs to be compatible to this
        /// protocol version in order to be able to
        /// communicate with the Autosampler.
        /// </summary>
        [Category("System")]
		[DisplayName("Protocol Version")]
		[Description("The version of the communication protocol used by the connected Autosampler. The Driver needs to be compatible to this protocol version in order to be able to communicate with the Autosampler.")]
		[ReadOnly(true)]
        public Version AutosamplerProtocolVersion { get; internal set; }

        /// <summary>
        /// Gets the Tool Handling behavior of the left Head.
        /// </summary>
		[Category("Head")]
		[DisplayName("Left tool handling")]
		[Description("Type of Tool Handling behavior of the left Head")]
		[ReadOnly(true)]
        public ToolHandlingBehavior ToolHandlingBehaviorLeft { get; internal set; }

        /// <summary>
		/// Gets the Head based tool handling behavior.
		/// </summary>
		[Category("Head")]
		[DisplayName("Right tool handling")]
		[Description("Type of Tool Handling behavior of the right Head")]
		[ReadOnly(true)]
        public ToolHandlingBehavior ToolHandlingBehaviorRight { get; internal set; }

        /// <summary>
        /// Gets the Features of the left Head.
        /// </summary>
		[Category("Head")]
		[DisplayName("Left features")]
		[Description("The special Features of the left Head")]
		[ReadOnly(true)]
        public HeadSpecialFetures HeadFeaturesLeft { get; internal set; }

        /// <summary>
        /// Gets the Features of the right Head.
        /// </summary>
		[Category("Head")]
		[DisplayName("Right features")]
		[Description("The special Features of the right Head")]
		[ReadOnly(true)]
        public HeadSpecialFetures HeadFeaturesRight { get; internal set; }

	    /// <summary>
	    /// Gets the type of the Autosampler
	    /// </summary>
		[Category("System")]
		[DisplayName("Type Information")]
		[Description("Autosampler Information")]
		[ReadOnly(true)]
		public string AutosamplerTypeInformation
		{
			get
			{
			    // Two configured heads (neither SatamNone) take precedence over the left head's
			    // type. Otherwise only the left head decides, so a setup with only the right head
			    // yields an empty string.
			    if (ToolHandlingBehaviorLeft != ToolHandlingBehavior.SatamNone && ToolHandlingBehaviorRight != ToolHandlingBehavior.SatamNone)
			    {
			        return "Dual Head";
			    }

				switch (ToolHandlingBehaviorLeft)
				{
					case ToolHandlingBehavior.Rtc:
						return "Robotic Tool Change - RTC";
                    case ToolHandlingBehavior.Rsi:
                        return "Robotic Sample Injection - RSI";
					case ToolHandlingBehavior.Lsi:
                        return "Liquid Sample Injection - LSI";
				}
				// Any other left-head behavior, including SatamNone, gives an empty string.
				return string.Empty;
			}
		}

        /// <summary>
        /// Gets the Autosampler Type shortcut.
        /// </summary>
		[Category("System")]
		[DisplayName("Robot Type")]
		[Description("Autosampler Type shortcut")]
		[ReadOnly(true)]
        public PALRobotType RobotType { get; internal set; }


        /// <summary>
        /// Gets the region option used by Autosampler after connect
        /// This appears in control panel
        /// </summary>
        [Category("Regional Settings")]
        [DisplayName("Region")]
        [Description("The robots region culture")]
        public string Region { get; internal set; }

        /// <summary>
        /// Gets the language option used by Autosampler after connect
        /// This appears in control panel
        /// </summary>
        [Category("Regional Settings")]
        [DisplayName("Language")]
        [Description("The robots display language")]
        public string Language { get; internal set; }


        /// <summary>
        /// Gets the timezone option used by Autosampler after connect
        /// This appears in control panel
        /// </summary>
        [Category("Regional Settings")]
        [DisplayName("Time Zone")]
        [Description("The robots time zone")]
        public string TimeZone { get; internal set; }

    }
}
