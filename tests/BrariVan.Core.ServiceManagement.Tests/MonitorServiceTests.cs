/*
 * Runs TestMonitor against the PlugInRequestMonitor schedule. StartOnThread runs the schedule loop
 * on another thread until Stop. Each cycle stops at the licence check and logs LicenceRefused,
 * which the tests wait for as the sign that a cycle has run. The schedule is read from the
 * configuration file while the monitor runs, so saving it switches the status between Disabled and
 * Idle.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace BrariVan.Core.ServiceManagement.Tests
{
	public class MonitorServiceTests
	{
		private const string LicenceRefused = "PlugInRequestMonitor did not execute because the license is expired.";

		private static TestEnvironment WithInterval(string sleepInterval)
		{
			return new TestEnvironment(document => TestEnvironment.Monitor(document).SetAttributeValue("sleepInterval", sleepInterval));
		}

		[Fact]
		public void Start_runs_the_schedule_until_Stop_and_the_service_info_follows()
		{
			// 0.2 seconds is the lowest interval accepted, so cycles follow each other quickly
			// without the raising and warning that the interval test checks.
			using (TestEnvironment environment = WithInterval("00:00:00.2"))
			{
				TestMonitor monitor = new TestMonitor();
				// ServiceInfo is set by hand so the test can watch it move from NotRunning to Idle
				// and back.
				monitor.ServiceInfo = new ServiceInfo(monitor.GetInstanceInformation());
				Assert.Equal(ServiceStatus.NotRunning, monitor.ServiceInfo.Status);
				Thread thread = monitor.StartOnThread();

				TestMonitor.WaitFor(() => environment.Log.Contains(LicenceRefused));
				Assert.True(monitor.IsRunning);
				Assert.Equal(ServiceStatus.Idle, monitor.ServiceInfo.Status);

				monitor.Stop();
				// Stop ends the loop, so the thread must finish within five seconds.
				Assert.True(thread.Join(5000));
				Assert.False(monitor.IsRunning);
				Assert.Equal(ServiceStatus.NotRunning, monitor.ServiceInfo.Status);
			}
		}

		[Fact]
		public void Disabling_and_enabling_the_monitor_switch_its_status()
		{
			using (TestEnvironment environment = WithInterval("00:00:00.2"))
			{
				TestMonitor monitor = new TestMonitor();
				Thread thread = monitor.StartOnThread();
				TestMonitor.WaitFor(() => environment.Log.Contains(LicenceRefused));

				MonitorScheduleConfiguration schedule = new MonitorScheduleConfiguration(ServicesNames.PlugInRequestMonitor);
				schedule.IsEnabled = false;
				schedule.SaveChanges();
				// The status becomes Disabled while IsRunning stays true: disabling changes the
				// status but does not end the loop.
				TestMonitor.WaitFor(() => monitor.RunningStatus == ServiceStatus.Disabled);
				Assert.True(monitor.IsRunning);

				schedule.IsEnabled = true;
				schedule.SaveChanges();
				TestMonitor.WaitFor(() => monitor.RunningStatus == ServiceStatus.Idle);

				monitor.Stop();
				Assert.True(thread.Join(5000));
				Assert.Contains("PlugInRequestMonitor service is disabled!", environment.Log);
				Assert.Contains("PlugInRequestMonitor is enabled!", environment.Log);
			}
		}

		[Fact]
		public void An_interval_below_the_minimum_is_raised_to_it_and_logged()
		{
			using (TestEnvironment environment = WithInterval("00:00:00.05"))
			{
				IntervalMonitorScheduler scheduler = Assert.IsType<IntervalMonitorScheduler>(new TestMonitor().Scheduler);

				// 0.05 seconds is under the 200 millisecond minimum, so the scheduler uses 200 ms
				// and logs both values in dd.hh:mm:ss.ms form.
				Assert.Equal(TimeSpan.FromMilliseconds(200), scheduler.MonitorCycleSleepInterval);
				Assert.Contains("The schedule interval value of 00.00:00:00.050 is too low for Monitor Service: PlugInRequestMonitor.  The default value was used (dd.hh:mm:ss.ms): 00.00:00:00.200", environment.Log);
				Assert.Contains("[SystemLog] PlugInRequestMonitor Warning: summary 7359, details 7360", environment.Log);
			}
		}

		/// <summary>
		/// Passing null removes the attribute, so the cases are no interval, an unknown type and no
		/// enable flag.
		/// </summary>
		[Theory]
		[InlineData("sleepInterval", null)]
		[InlineData("scheduleType", "Weekly")]
		[InlineData("enable", null)]
		public void A_broken_schedule_is_logged_and_stops_the_service(string attribute, string value)
		{
			using (TestEnvironment environment = new TestEnvironment(document => TestEnvironment.Monitor(document).SetAttributeValue(attribute, value)))
			{
				TestMonitor monitor = new TestMonitor();
				monitor.Start();

				// Start returns on the test thread because no scheduler could be made, and the
				// monitor stays NotRunning.
				Assert.Equal(ServiceStatus.NotRunning, monitor.RunningStatus);
				Assert.Contains("Cannot create scheduler for PlugInRequestMonitor. Check monitor schedule configuration.", environment.Log);
				Assert.Contains("[SystemLog] PlugInRequestMonitor Error: summary 7357, details 7358, arguments [PlugInRequestMonitor]", environment.Log);
			}
		}

		[Fact]
		public void A_requested_cycle_stops_at_the_licence_check()
		{
			using (TestEnvironment environment = new TestEnvironment())
			{
				// A cycle asked for outside the schedule also meets the licence check and reports
				// Error.
				Assert.Equal(MonitorCycleEndStatus.Error, new TestMonitor().RequestMonitorCycle());
				Assert.Contains(LicenceRefused, environment.Log);
			}
		}

		[Fact]
		public void BeginMonitorCycle_needs_a_running_monitor_and_credentials()
		{
			// The schedule's own cycles come 3 seconds apart, so the requested cycle's licence line can be counted.
			using (TestEnvironment environment = WithInterval("00:00:03"))
			{
				Func<int> refusals = () => environment.Log.Split(LicenceRefused).Length - 1;
				TestMonitor monitor = new TestMonitor();
				// A monitor that has not been started refuses with Stopped.
				Assert.Equal(MonitorCycleBeginStatus.Stopped, monitor.BeginMonitorCycle());

				Thread thread = monitor.StartOnThread();
				TestMonitor.WaitFor(() => environment.Log.Contains(LicenceRefused));
				// An empty login name refuses with NoCredentials, even while the monitor is
				// running.
				monitor.LoginName = "";
				Assert.Equal(MonitorCycleBeginStatus.NoCredentials, monitor.BeginMonitorCycle());

				monitor.LoginName = "monitor";
				// Counting before and after shows that the started cycle ran once on its own and
				// ended at the licence check, all within the three-second gap.
				int before = refusals();
				Assert.Equal(MonitorCycleBeginStatus.Started, monitor.BeginMonitorCycle());
				TestMonitor.WaitFor(() => !monitor.IsNonBlockingMonitorCycleExecuting);
				Assert.Equal(before + 1, refusals());

				monitor.Stop();
				Assert.True(thread.Join(5000));
			}
		}

		[Fact]
		public void Status_values_instance_information_and_verification_describe_the_monitor()
		{
			using (new TestEnvironment())
			{
				TestMonitor monitor = new TestMonitor();

				// The status values are the assembly name, its version and the last cycle time.
				// Before any cycle, the time is a sentence saying none was performed this session.
				Assert.Equal(new[] { "Assembly", "Assembly version", "Last monitor cycle time (UTC)" }, monitor.GetStatusValues().Select(value => value.Name));
				Assert.Equal(new[] { "BrariVan.Core.ServiceManagement.Tests", typeof(TestMonitor).Assembly.GetName().Version.ToString(), "Monitor cycle has not been performed during the current session." }, monitor.GetStatusValues().Select(value => value.Value));
				Assert.Equal(ServicesNames.PlugInRequestMonitor, monitor.GetInstanceInformation().Name);
				Assert.Equal(Dns.GetHostName(), monitor.GetInstanceInformation().Host);
				Assert.Equal("verified x", monitor.VerifyConfiguration("x"));
			}
		}
	}
}
