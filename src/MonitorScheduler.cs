using System;

namespace BrariVan.Core.ServiceManagement
{
    /// <summary>
    /// Provides a mechanism independent scheduling option for the monitor objects used in <see cref="BrariVan.Core.ServiceManagement.IMonitorServer"/> threads.  Schedule options are encapsulated by this object to allow for flexibility, including scheduling options without making engine changes to run a different schedule.
    /// </summary>
    public abstract class MonitorScheduler
    {
        #region Properties
        /// <summary>
        /// The date / time that the last cycle started.
        /// </summary>
        public DateTime? LastMonitorCycleStartDate { get; internal set; }

        /// <summary>
        /// The date / time that the last cycle completed.
        /// </summary>
        public DateTime? LastMonitorCycleCompleteDate { get; internal set; }

        /// <summary>
        /// The total time it took to complete the last cycle.
        /// </summary>
        public TimeSpan LastMonitorCycleDuration
        {
            get
            {
                // Zero is returned when either date is missing or when completion is not after
                // start, for example while a new cycle is running after the previous one
                // completed.
                if (LastMonitorCycleStartDate != null && LastMonitorCycleCompleteDate != null && LastMonitorCycleCompleteDate.Value > LastMonitorCycleStartDate.Value)
                    return LastMonitorCycleCompleteDate.Value - LastMonitorCycleStartDate.Value;

                return TimeSpan.Zero;
            }
        }
        
        /// <summary>
        /// The last date / time the monitor thread checked to see if it was necessary to run a cycle.
        /// </summary>
        public DateTime? LastScheduleCheckDate { get; internal set; }

        /// <summary>
        /// Flag which specified whether or not this schedule is enabled.  When this is true, threads will run on this schedule.  When this is false, they will not.
        /// </summary>
        public bool IsEnabled { get; internal set; }

        /// <summary>
        /// Flag which specifies whether or not verbose logging is enabled.
        /// </summary>
        public bool IsVerboseLogging { get; internal set; } 
        #endregion
        #region Interfaces
        /// <summary>
        /// The duration the monitor thread should sleep between checks.
        /// </summary>
        public abstract TimeSpan ThreadCycleSleepInterval { get; }

        /// <summary>
        /// When this method is called, it will check to see if the thread should run a monitor cycle unconditionally.
        /// </summary>
        /// <returns>
        /// true, if a cycle should be run.  false if not.
        /// </returns>
        protected abstract bool IsTimeToExecuteMonitorCycleCore();

        /// <summary>
        /// Gets the date and time of the next time the monitor should run.
        /// </summary>
        /// <returns>The date and time the monitor should perform its next monitor cycle.</returns>
        protected abstract DateTime GetNextMonitorCycleDateCore();

        /// <summary>
        /// When this method is called, a description of the monitor's schedule is returned.
        /// </summary>
        /// <returns>A string containing a human-readable description of the monitor scheduler.</returns>
        protected abstract string GetDescriptionCore();

        /// <summary>
        /// When this method is called by the monitoring service, the schedule object will check to see if a monitor cycle should be run.  Property values may be changed by this call.
        /// </summary>
        /// <returns>
        /// true, if a cycle should be run.  false if not.
        /// </returns>
        internal bool IsTimeToExecuteMonitorCycle()
        {
            // A disabled schedule never runs a cycle, but the check date below is still recorded
            // so callers can see the thread is alive.
            bool timeToExecuteMonitorCycle = false;
            if (IsEnabled)
                // Prevent the check if this monitor is not enabled.
                timeToExecuteMonitorCycle = IsTimeToExecuteMonitorCycleCore();
            // This is set after the core check so a subclass reading LastScheduleCheckDate sees
            // the previous check, not this one.
            LastScheduleCheckDate = DateTime.Now;
            return timeToExecuteMonitorCycle;
        }

        /// <summary>
        /// Null means disabled; callers must not treat it as "run now".
        /// </summary>
        public DateTime? GetNextMonitorCycleDate()
        {
            if (!IsEnabled)
                return null;

            return GetNextMonitorCycleDateCore();
        }

        public string GetDescription()
        {
            // Disabled takes precedence over any subclass description.
            if (!IsEnabled)
                return "Disabled";

            return GetDescriptionCore();
        }
        #endregion
    }
}
