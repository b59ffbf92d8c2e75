/*
 * Decides when a once-a-day monitor cycle is due and polls every 15 seconds. Today's cycle instant
 * is the current local date plus ScheduleTime, and a cycle fires when that instant lies after the
 * last schedule check and at or before now.
 */
using System;

namespace BrariVan.Core.ServiceManagement
{
	/// <summary>
	/// Supports daily scheduling of a monitor
	/// </summary>
	public class DailyMonitorScheduler : MonitorScheduler
	{
		/// <summary>
		/// For a daily scheduled monitor, this property indicates the scheduled time in the day for the monitor's cycle
		/// </summary>
		public TimeSpan ScheduleTime { get; internal set; }

		private const int ThreadCycleSleepIntervalSeconds = 15;
		public override TimeSpan ThreadCycleSleepInterval
		{
			get
			{
				return TimeSpan.FromSeconds(ThreadCycleSleepIntervalSeconds);
			}
		}

		/// <summary>
		/// With ScheduleTime 02:00, a last check at 01:59:50 and now 02:00:05, the result is true;
		/// the next check, after 02:00:05, gives false. With no last check the result is false.
		/// </summary>
		protected override bool IsTimeToExecuteMonitorCycleCore()
		{
			bool result = false;
			DateTime now = DateTime.Now;
			DateTime dailyMonitorCycleTime = GetMonitorCycleDateTimeForDate(now);
			if (LastScheduleCheckDate != null)
				result = (dailyMonitorCycleTime > LastScheduleCheckDate.Value) && (dailyMonitorCycleTime <= now);
			return result;
		}

		protected override DateTime GetNextMonitorCycleDateCore()
		{
			DateTime nextMonitorCycleTime;
			DateTime now = DateTime.Now;
			DateTime todayCycleDateTime = GetMonitorCycleDateTimeForDate(now);
			// A cycle time equal to now still counts as today. With 14:00 and now 15:00, the next
			// cycle is tomorrow at 14:00.
			if (todayCycleDateTime < now)
				nextMonitorCycleTime = todayCycleDateTime.AddDays(1);
			else
				nextMonitorCycleTime = todayCycleDateTime;
			return nextMonitorCycleTime;
		}

		private DateTime GetMonitorCycleDateTimeForDate(DateTime date)
		{
			return date.Date.Add(this.ScheduleTime);
		}

		protected override string GetDescriptionCore()
		{
			return String.Format("Daily at {0}", ScheduleTime);
		}
	}
}
