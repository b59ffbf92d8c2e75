/*
 * Builds the scheduler for one named monitor from its schedule configuration. It picks an interval
 * or daily scheduler by schedule type and throws ConfigurationException when the type is unknown
 * or a needed value is missing. Interval values below the given minimum are raised to that minimum
 * and reported. The most recently created scheduler is kept, so each later call copies its last
 * start, completion and check dates onto the new one and a rebuilt schedule keeps its timing.
 */
using System;
using BrariVan.Core.BOM.SystemLog;
using BrariVan.Core.Configuration;
using BrariVan.Core.SystemLog;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;

namespace BrariVan.Core.ServiceManagement
{
    internal class MonitorSchedulerFactory
    {
        private const int InvalidSleepIntervalSummaryMetadataId = 7359;
        private const int InvalidSleepIntervalDetailsMetadataId = 7360;
        private readonly string _monitorName;
        /// <summary>
        /// Null until the first CreateScheduler call, and afterwards the source of the cycle dates
        /// that are carried over.
        /// </summary>
        private MonitorScheduler _lastScheduler = null;
        private LoggingCategory _loggingCategory = null;
        private Context? _systemLogContext;

        private TimeSpan _minimumMonitorCycleSleepInterval;

        internal MonitorSchedulerFactory(string monitorName, LoggingCategory loggingCategory, Context? systemLogContext, TimeSpan minimumMonitorCycleSleepInterval)
        {
            _monitorName = monitorName;
            _loggingCategory = loggingCategory;
            _systemLogContext = systemLogContext;
            _minimumMonitorCycleSleepInterval = minimumMonitorCycleSleepInterval;
        }
            
        internal MonitorScheduler CreateScheduler()
        {
            // A new configuration object for the monitor is constructed on each call.
            MonitorScheduleConfiguration monitorScheduleConfiguration = new MonitorScheduleConfiguration(_monitorName);

            MonitorScheduler scheduler = CreateScheduler(monitorScheduleConfiguration);

            // This check comes after the type-specific build, so an unknown type or a missing
            // interval or schedule time throws first.
            if (monitorScheduleConfiguration.IsEnabled == null)
                throw new ConfigurationException();

            scheduler.IsEnabled = monitorScheduleConfiguration.IsEnabled.Value;
            // Carrying these dates over lets an interval scheduler compute its next cycle from the
            // previous completion instead of running at once.
            scheduler.LastMonitorCycleStartDate = _lastScheduler == null ? null : _lastScheduler.LastMonitorCycleStartDate;
            scheduler.LastMonitorCycleCompleteDate = _lastScheduler == null ? null : _lastScheduler.LastMonitorCycleCompleteDate;
            scheduler.LastScheduleCheckDate = _lastScheduler == null ? null : _lastScheduler.LastScheduleCheckDate;
            // Verbose logging defaults to off when it is not configured.
            scheduler.IsVerboseLogging = monitorScheduleConfiguration.IsVerboseLogging ?? false;

            _lastScheduler = scheduler;
            return _lastScheduler;
        }
        private MonitorScheduler CreateScheduler(MonitorScheduleConfiguration monitorScheduleConfiguration)
        {
            switch (monitorScheduleConfiguration.ScheduleType)
            {
                case (MonitorScheduleType.Interval):
                    return CreateIntervalScheduler(monitorScheduleConfiguration);
                case (MonitorScheduleType.Daily):
                    return CreateDailyScheduler(monitorScheduleConfiguration);
                default:
                    throw new ConfigurationException();
            }
        }

        private IntervalMonitorScheduler CreateIntervalScheduler(MonitorScheduleConfiguration monitorScheduleConfiguration)
        {
            IntervalMonitorScheduler scheduler = new IntervalMonitorScheduler();

            TimeSpan? monitorCycleSleepInterval = monitorScheduleConfiguration.MonitorCycleSleepInterval;

            if (monitorCycleSleepInterval == null)
                throw new ConfigurationException();

            // Example: a configured 5 seconds against a 30 second minimum is logged and replaced
            // by 30 seconds, while a value equal to the minimum passes unchanged.
            if (monitorCycleSleepInterval < _minimumMonitorCycleSleepInterval)
            {
                Log.InfoForce(_loggingCategory, "The schedule interval value of {0} is too low for Monitor Service: {1}.  The default value was used (dd.hh:mm:ss.ms): {2}", DateUtility.FormatTimeSpan(monitorCycleSleepInterval.Value), _monitorName, DateUtility.FormatTimeSpan(_minimumMonitorCycleSleepInterval));

                // The system log warning is written only when a context was supplied, while the
                // forced log entry above is always written.
                if (_systemLogContext != null)
                {
                    SystemLogHelper.Create(_systemLogContext.Value, EventType.Warning, InvalidSleepIntervalSummaryMetadataId, InvalidSleepIntervalDetailsMetadataId, DateUtility.FormatTimeSpan(monitorCycleSleepInterval.Value), _monitorName, DateUtility.FormatTimeSpan(_minimumMonitorCycleSleepInterval));
                }

                monitorCycleSleepInterval = _minimumMonitorCycleSleepInterval;
            }

            scheduler.MonitorCycleSleepInterval = monitorCycleSleepInterval.Value;
            return scheduler;
        }

        private DailyMonitorScheduler CreateDailyScheduler(MonitorScheduleConfiguration monitorScheduleConfiguration)
        {
            DailyMonitorScheduler scheduler = new DailyMonitorScheduler();

            // A daily scheduler cannot be built without a schedule time.
            if (monitorScheduleConfiguration.ScheduleTime == null)
                throw new ConfigurationException();

            scheduler.ScheduleTime = monitorScheduleConfiguration.ScheduleTime.Value;
            return scheduler;
        }
    }
}
