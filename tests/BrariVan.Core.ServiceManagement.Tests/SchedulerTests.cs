/*
 * Checks the interval and daily schedulers' due tests, next dates and descriptions. It also checks
 * that MonitorSchedulerFactory carries the last run dates into a scheduler it builds again from
 * the configuration.
 */
using System;
using Xunit;

namespace BrariVan.Core.ServiceManagement.Tests
{
	public class SchedulerTests
	{
		[Fact]
		public void Interval_scheduler_is_due_an_interval_after_the_last_cycle()
		{
			IntervalMonitorScheduler scheduler = new IntervalMonitorScheduler { MonitorCycleSleepInterval = TimeSpan.FromMinutes(5), IsEnabled = true };
			// With no completed cycle yet, an enabled interval scheduler is due at once.
			Assert.True(scheduler.IsTimeToExecuteMonitorCycle());

			DateTime completed = DateTime.Now;
			scheduler.LastMonitorCycleCompleteDate = completed;
			Assert.False(scheduler.IsTimeToExecuteMonitorCycle());
			// The next date is the completion time plus the interval, so a cycle completed at T is
			// next due at T plus 5 minutes.
			Assert.Equal(completed.AddMinutes(5), scheduler.GetNextMonitorCycleDate());
			Assert.Equal("00:05:00 between cycles", scheduler.GetDescription());
			Assert.Equal(TimeSpan.FromSeconds(15), scheduler.ThreadCycleSleepInterval);

			// Six minutes since completion exceeds the five-minute interval, so a cycle is due.
			scheduler.LastMonitorCycleCompleteDate = completed.AddMinutes(-6);
			Assert.True(scheduler.IsTimeToExecuteMonitorCycle());
		}

		[Fact]
		public void Daily_scheduler_runs_once_when_its_time_has_come_since_the_last_check()
		{
			// Midnight has always passed today, so the test never crosses into another day.
			DateTime cycleTime = DateTime.Today;
			DailyMonitorScheduler scheduler = new DailyMonitorScheduler { ScheduleTime = cycleTime.TimeOfDay, IsEnabled = true };

			// Without a last check date the daily scheduler is not due, even though today's run
			// time has passed.
			Assert.False(scheduler.IsTimeToExecuteMonitorCycle());
			scheduler.LastScheduleCheckDate = cycleTime.AddMinutes(-1);
			// The last check, one minute before midnight, lies before the run time, so a cycle is
			// due once. The check advances the check date, so asking again at once returns false.
			Assert.True(scheduler.IsTimeToExecuteMonitorCycle());
			Assert.False(scheduler.IsTimeToExecuteMonitorCycle());
			Assert.Equal(cycleTime.AddDays(1), scheduler.GetNextMonitorCycleDate());
			Assert.Equal("Daily at " + cycleTime.TimeOfDay, scheduler.GetDescription());
		}

		[Fact]
		public void Disabled_schedule_never_runs_and_has_no_next_date()
		{
			// IsEnabled is left at its default, which is disabled, yet checking still records a
			// check date.
			IntervalMonitorScheduler scheduler = new IntervalMonitorScheduler { MonitorCycleSleepInterval = TimeSpan.FromMinutes(5) };

			Assert.False(scheduler.IsTimeToExecuteMonitorCycle());
			Assert.NotNull(scheduler.LastScheduleCheckDate);
			Assert.Null(scheduler.GetNextMonitorCycleDate());
			Assert.Equal("Disabled", scheduler.GetDescription());
		}

		[Fact]
		public void Rebuilt_scheduler_keeps_the_last_run_dates()
		{
			using (new TestEnvironment(document => TestEnvironment.Monitor(document).SetAttributeValue("verboseLogging", null)))
			{
				MonitorSchedulerFactory factory = new MonitorSchedulerFactory(ServicesNames.PlugInRequestMonitor, ServiceManagement.ServiceLoggingCategory, null, TimeSpan.FromSeconds(1));
				MonitorScheduler first = factory.CreateScheduler();
				DateTime now = DateTime.Now;
				first.LastMonitorCycleStartDate = now.AddMinutes(-2);
				first.LastMonitorCycleCompleteDate = now.AddMinutes(-1);
				first.LastScheduleCheckDate = now;

				MonitorScheduler rebuilt = factory.CreateScheduler();

				Assert.NotSame(first, rebuilt);
				Assert.Equal(first.LastMonitorCycleStartDate, rebuilt.LastMonitorCycleStartDate);
				Assert.Equal(first.LastMonitorCycleCompleteDate, rebuilt.LastMonitorCycleCompleteDate);
				Assert.Equal(first.LastScheduleCheckDate, rebuilt.LastScheduleCheckDate);
				// The duration is the complete date minus the start date: minus 1 minute less
				// minus 2 minutes gives one minute.
				Assert.Equal(TimeSpan.FromMinutes(1), rebuilt.LastMonitorCycleDuration);
				Assert.True(rebuilt.IsEnabled);
				// verboseLogging was removed, and a missing value reads as off.
				Assert.False(rebuilt.IsVerboseLogging);
			}
		}
	}
}
