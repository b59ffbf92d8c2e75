/*
 * Schedules monitor cycles a fixed interval after the last cycle completed, or at once if none has
 * completed yet. The thread's sleep between checks is capped at 15 seconds, so long intervals are
 * still checked often.
 */
using System;

namespace BrariVan.Core.ServiceManagement
{
    /// <summary>
    /// Provides a scheduler which sleeps for intervals of time between monitor thread cycles.
    /// </summary>
    /// <seealso cref="BrariVan.Core.ServiceManagement.DailyMonitorScheduler"/>
    public class IntervalMonitorScheduler : MonitorScheduler
    {
        public TimeSpan MonitorCycleSleepInterval { get; set; }

        private readonly TimeSpan MaximumThreadCycleSleepInterval = TimeSpan.FromSeconds(15);
        public override TimeSpan ThreadCycleSleepInterval
        {
            get
            {
                // Example: a 5 second interval gives a 5 second sleep, while a 10 minute interval
                // gives a 15 second sleep.
                if (MonitorCycleSleepInterval < MaximumThreadCycleSleepInterval)
                    return MonitorCycleSleepInterval;

                return MaximumThreadCycleSleepInterval;
            }
        }

        /// <summary>
        /// Determines whether [is time to execute monitor cycle core].
        /// </summary>
        protected override bool IsTimeToExecuteMonitorCycleCore()
        {
            // A cycle is due once the next cycle date is now or already past.
            return GetNextMonitorCycleDateCore() <= DateTime.Now;
        }

        protected override DateTime GetNextMonitorCycleDateCore()
        {
            DateTime nextMonitorCycleDate;
            if (LastMonitorCycleCompleteDate != null)
                nextMonitorCycleDate = LastMonitorCycleCompleteDate.Value.Add(MonitorCycleSleepInterval);
            else
                nextMonitorCycleDate = DateTime.Now;
            return nextMonitorCycleDate;
        }


        protected override string GetDescriptionCore()
        {
            return string.Format("{0} between cycles", MonitorCycleSleepInterval);
        }
    }
}
