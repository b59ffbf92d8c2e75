/*
 * Reads and edits the scheduling attributes of one named monitor parameter in the service
 * instances configuration subsection. Getters parse attribute strings into nullable values and
 * return null when the parameter is absent or the text does not parse. Setters write onto the
 * parameter loaded at construction and mark that attribute in ConfigurationUpdateFlags.
 * SaveChangesCore then looks the monitor up again in the latest root section and copies over only
 * the flagged attributes, so attributes this object never set keep their latest stored values.
 */
using System;
using BrariVan.Core.Configuration;
using BrariVan.Utility.Common;

namespace BrariVan.Core.ServiceManagement
{
	/// <summary>
	/// Configuration object for monitor scheduling
	/// </summary>
	public class MonitorScheduleConfiguration : ConfigurationDataHandler
	{
		/// <summary>
		/// Attribute names on the monitor parameter. The enabled flag uses the literal "enable"
		/// inline instead of a constant.
		/// </summary>
		private const string ScheduleTypeAttributeName = "scheduleType";
		private const string SleepIntervalAttributeName = "sleepInterval";
		private const string ScheduleTimeAttributeName = "scheduleTime";
		private const string VerboseLoggingAttributeName = "verboseLogging";

		protected string _monitorName;
		/// <summary>
		/// Looked up once in the constructor. Getters treat null as not configured; setters require
		/// it to be non-null.
		/// </summary>
		protected ConfigurationParameter _monitorConfiguration;

		/// <summary>
		/// Indicates a monitor is enabled or not
		/// </summary>
		public bool? IsEnabled
		{
			get
			{
				bool? result = null;
				if (_monitorConfiguration != null)
				{
					string attribStr = _monitorConfiguration.GetAttributeValue("enable");
					// The comparison ignores case, so "TRUE" and "true" both read as true. A
					// missing value or any other text yields null.
					if (String.Compare(attribStr, Boolean.TrueString, true) == 0)
						result = true;
					else if (String.Compare(attribStr, Boolean.FalseString, true) == 0)
						result = false;
				}
				return result;
			}
			set
			{
				// The value is written in lower case. Assigning null writes an empty string, which
				// reads back as null.
				_monitorConfiguration.SetAttribute(new ParameterAttribute("enable", value.ToString().ToLower(), _monitorConfiguration));
				base.ConfigurationUpdateFlags["enable"] = true;
			}
		}

		/// <summary>
		/// Indicates verbose logging is enabled for a monitor or not
		/// </summary>
		public bool? IsVerboseLogging
		{
			get
			{
				bool? result = null;
				if (_monitorConfiguration != null)
				{
					string attribStr = _monitorConfiguration.GetAttributeValue(MonitorScheduleConfiguration.VerboseLoggingAttributeName);
					if (String.Compare(attribStr, Boolean.TrueString, true) == 0)
						result = true;
					else if (String.Compare(attribStr, Boolean.FalseString, true) == 0)
						result = false;
				}
				return result;
			}
			set
			{
				_monitorConfiguration.SetAttribute(new ParameterAttribute(MonitorScheduleConfiguration.VerboseLoggingAttributeName, value.ToString().ToLower(), _monitorConfiguration));
				base.ConfigurationUpdateFlags[MonitorScheduleConfiguration.VerboseLoggingAttributeName] = true;
			}
		}

		/// <summary>
		/// Schedule type for a monitor
		/// </summary>
		public MonitorScheduleType? ScheduleType
		{
			get
			{
				MonitorScheduleType? scheduleType = null;
				if (_monitorConfiguration != null)
				{
					string attribStr = _monitorConfiguration.GetAttributeValue(MonitorScheduleConfiguration.ScheduleTypeAttributeName);
					try
					{
						// Enum.Parse here is case-sensitive. A missing or unknown name throws and
						// is caught as null, while a numeric string parses to that enum value.
						scheduleType = (MonitorScheduleType)(Enum.Parse(typeof(MonitorScheduleType), attribStr));
					}
					catch
					{
						scheduleType = null;
					}
				}
				return scheduleType;
			}
			set
			{
				_monitorConfiguration.SetAttribute(new ParameterAttribute(MonitorScheduleConfiguration.ScheduleTypeAttributeName, value.ToString(), _monitorConfiguration));
				base.ConfigurationUpdateFlags[MonitorScheduleConfiguration.ScheduleTypeAttributeName] = true;
			}
		}

		/// <summary>
		/// Sleep interval of monitor thread
		/// </summary>
		public TimeSpan? MonitorCycleSleepInterval
		{
			get
			{
				TimeSpan? sleepInterval = null;
				if (_monitorConfiguration != null)
				{
					string durationStr = _monitorConfiguration.GetAttributeValue(MonitorScheduleConfiguration.SleepIntervalAttributeName);
					TimeSpan tmpInterval;
					// "00:05:00" gives five minutes, and a bare "5" parses as five days. Negative
					// intervals are ignored and give null.
					if (TimeSpan.TryParse(durationStr, out tmpInterval))
						if (tmpInterval >= TimeSpan.Zero)
							sleepInterval = tmpInterval;
				}
				return sleepInterval;
			}
			set
			{
				_monitorConfiguration.SetAttribute(new ParameterAttribute(MonitorScheduleConfiguration.SleepIntervalAttributeName, value.ToString(), _monitorConfiguration));
				base.ConfigurationUpdateFlags[MonitorScheduleConfiguration.SleepIntervalAttributeName] = true;
			}
		}

		/// <summary>
		/// ScheduleTime in the day for a monitor
		/// </summary>
		public TimeSpan? ScheduleTime
		{
			get
			{
				TimeSpan? scheduleTime = null;
				if (_monitorConfiguration != null)
				{
					try
					{
						string durationStr = _monitorConfiguration.GetAttributeValue(MonitorScheduleConfiguration.ScheduleTimeAttributeName);
						TimeSpan tmpTime;
						// Only values from zero up to but excluding one day are accepted. For
						// example, "23:59:59" is kept and "1.00:00:00" gives null.
						if (TimeSpan.TryParse(durationStr, out tmpTime))
							if (tmpTime >= TimeSpan.Zero && tmpTime < TimeSpan.FromDays(1))
								scheduleTime = tmpTime;
					}
					catch
					{
						scheduleTime = null;
					}
				}
				return scheduleTime;
			}
			set
			{
				// Unlike the other setters, this one reads value.Value, so assigning null throws
				// InvalidOperationException.
				_monitorConfiguration.SetAttribute(new ParameterAttribute(MonitorScheduleConfiguration.ScheduleTimeAttributeName, value.Value.ToString(), _monitorConfiguration));
				base.ConfigurationUpdateFlags[MonitorScheduleConfiguration.ScheduleTimeAttributeName] = true;
			}
		}

		/// <summary>
		/// The name must be non-empty. Its parameter is fetched once here and later edits apply to
		/// this copy until SaveChangesCore.
		/// </summary>
		public MonitorScheduleConfiguration(string monitorName)
			: base(typeof(ServiceManagement).Namespace, true)
		{
			ValueUtility.AssertNotEmptyOrNullString("monitorName", monitorName);
			this._monitorName = monitorName;

			ConfigurationSection monitorsSection = ComponentRootSection.GetSubsection(ServiceManagementConstants.ServicesInstancesSectionName);
			_monitorConfiguration = monitorsSection.GetParameter(monitorName);
		}

		/// <summary>
		/// This handler has no default values, so asking for them always throws.
		/// </summary>
		public override ConfigurationDataHandler GetDefaultValues()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Values are taken back through the getters, so flagged attributes are stored in
		/// re-formatted form. For example, a sleep interval of "5" is saved as "5.00:00:00", and a
		/// null is saved as an empty string.
		/// </summary>
		protected override void SaveChangesCore(ConfigurationSection latestComponentRootSection)
		{
			ConfigurationSection monitorsSection = latestComponentRootSection.GetSubsection(ServiceManagementConstants.ServicesInstancesSectionName);
			ConfigurationParameter monitorConfiguration = monitorsSection.GetParameter(this._monitorName);

			this.SetMonitorScheduleParameterAttribute(monitorConfiguration, "enable", IsEnabled.ToString().ToLower());
			this.SetMonitorScheduleParameterAttribute(monitorConfiguration, MonitorScheduleConfiguration.ScheduleTypeAttributeName, ScheduleType.ToString());
			this.SetMonitorScheduleParameterAttribute(monitorConfiguration, MonitorScheduleConfiguration.SleepIntervalAttributeName, MonitorCycleSleepInterval.ToString());
			this.SetMonitorScheduleParameterAttribute(monitorConfiguration, MonitorScheduleConfiguration.ScheduleTimeAttributeName, ScheduleTime.ToString());
			this.SetMonitorScheduleParameterAttribute(monitorConfiguration, MonitorScheduleConfiguration.VerboseLoggingAttributeName, IsVerboseLogging.ToString().ToLower());
		}

		/// <summary>
		/// An attribute is written only when its update flag is true.
		/// </summary>
		private void SetMonitorScheduleParameterAttribute(ConfigurationParameter monitorConfiguration, string attributeName, string attributeValue)
		{
			if (this.ConfigurationUpdateFlags[attributeName])
				monitorConfiguration.SetAttribute(new ParameterAttribute(attributeName, attributeValue, monitorConfiguration));
		}
	}
}
