/*
 * Checks that MonitorScheduleConfiguration reads a monitor's attributes from its parameter in the
 * configuration file and saves what its setters changed. Wherever a value can't be parsed, or the
 * monitor isn't there, the property reads null. A second instance made after SaveChanges shows
 * what was written.
 */
using System;
using System.Xml.Linq;
using Xunit;

namespace BrariVan.Core.ServiceManagement.Tests
{
	public class MonitorScheduleConfigurationTests
	{
		[Fact]
		public void Reads_the_schedule_and_saves_what_the_setters_change()
		{
			using (TestEnvironment environment = new TestEnvironment())
			{
				// These values come from the shipped file: enabled, interval type, five minutes,
				// no schedule time and verbose logging off.
				MonitorScheduleConfiguration schedule = new MonitorScheduleConfiguration(ServicesNames.PlugInRequestMonitor);
				Assert.Equal(true, schedule.IsEnabled);
				Assert.Equal(MonitorScheduleType.Interval, schedule.ScheduleType);
				Assert.Equal(TimeSpan.FromMinutes(5), schedule.MonitorCycleSleepInterval);
				Assert.Null(schedule.ScheduleTime);
				Assert.Equal(false, schedule.IsVerboseLogging);

				schedule.IsEnabled = false;
				schedule.ScheduleType = MonitorScheduleType.Daily;
				schedule.ScheduleTime = new TimeSpan(2, 30, 0);
				schedule.MonitorCycleSleepInterval = TimeSpan.FromMinutes(10);
				schedule.IsVerboseLogging = true;
				schedule.SaveChanges();

				MonitorScheduleConfiguration saved = new MonitorScheduleConfiguration(ServicesNames.PlugInRequestMonitor);
				Assert.Equal(false, saved.IsEnabled);
				Assert.Equal(MonitorScheduleType.Daily, saved.ScheduleType);
				Assert.Equal(new TimeSpan(2, 30, 0), saved.ScheduleTime);
				Assert.Equal(TimeSpan.FromMinutes(10), saved.MonitorCycleSleepInterval);
				Assert.Equal(true, saved.IsVerboseLogging);
				// The schedule time is written to the file as hours, minutes and seconds.
				Assert.Equal("02:30:00", (string)TestEnvironment.Monitor(environment.Read()).Attribute("scheduleTime"));
			}
		}

		[Fact]
		public void Saving_writes_only_the_changed_attributes_over_the_latest_file()
		{
			using (TestEnvironment environment = new TestEnvironment())
			{
				MonitorScheduleConfiguration schedule = new MonitorScheduleConfiguration(ServicesNames.PlugInRequestMonitor);
				// Only IsVerboseLogging is changed here. The file's sleepInterval is then changed
				// without the object knowing, and the save must keep 00:07:00 because it writes
				// only the changed attribute onto the file as it now is.
				schedule.IsVerboseLogging = true;
				XDocument changedElsewhere = environment.Read();
				TestEnvironment.Monitor(changedElsewhere).SetAttributeValue("sleepInterval", "00:07:00");
				changedElsewhere.Save(environment.ConfigurationPath);

				schedule.SaveChanges();

				XElement monitor = TestEnvironment.Monitor(environment.Read());
				Assert.Equal("true", (string)monitor.Attribute("verboseLogging"));
				Assert.Equal("00:07:00", (string)monitor.Attribute("sleepInterval"));
			}
		}

		[Fact]
		public void Unreadable_values_and_an_unknown_monitor_read_null()
		{
			using (new TestEnvironment(document =>
			{
				XElement monitor = TestEnvironment.Monitor(document);
				// Each value is unreadable in its own way: a type the enum lacks, a negative
				// interval, a time of day beyond 24 hours and a boolean spelled yes.
				monitor.SetAttributeValue("scheduleType", "Weekly");
				monitor.SetAttributeValue("sleepInterval", "-00:01:00");
				monitor.SetAttributeValue("scheduleTime", "1.02:00:00");
				monitor.SetAttributeValue("enable", "yes");
			}))
			{
				MonitorScheduleConfiguration schedule = new MonitorScheduleConfiguration(ServicesNames.PlugInRequestMonitor);
				Assert.Null(schedule.ScheduleType);
				Assert.Null(schedule.MonitorCycleSleepInterval);
				Assert.Null(schedule.ScheduleTime);
				Assert.Null(schedule.IsEnabled);

				// A monitor name without a parameter reads null for every property.
				MonitorScheduleConfiguration unknown = new MonitorScheduleConfiguration("UnknownMonitor");
				Assert.Null(unknown.IsEnabled);
				Assert.Null(unknown.ScheduleType);
				Assert.Null(unknown.MonitorCycleSleepInterval);
				Assert.Null(unknown.ScheduleTime);
				Assert.Null(unknown.IsVerboseLogging);
			}
		}
	}
}
