/*
 * Checks ServiceInfo's display strings and its equality and ordering by service name. It also
 * covers converting a ServiceInfoDictionary to statuses, StatusValueComparer's order and how
 * ServiceManagementException builds its message.
 */
using System;
using System.Collections.Generic;
using BrariVan.Utility.Common.Logging;
using Xunit;

namespace BrariVan.Core.ServiceManagement.Tests
{
	public class ServiceInfoTests
	{
		[Fact]
		public void Service_info_names_and_display_strings()
		{
			ServiceInfo unknown = new ServiceInfo();
			// A ServiceInfo made without arguments shows N/A for both names and an empty Windows
			// service name.
			Assert.Equal(new[] { "N/A", "N/A", "" }, new[] { unknown.ServiceName, unknown.HostName, unknown.WindowsServiceName });

			ServiceInfo info = new ServiceInfo("Mail", "host1", ServiceStatus.Running);
			// The Windows service name is the service name with a TI prefix.
			Assert.Equal(new[] { "Mail", "host1", "TIMail", "Yes" }, new[] { info.ServiceName, info.HostName, info.WindowsServiceName, info.IsLicensedDisplay });

			info.LoggingLevels.Add(LoggingLevel.Info);
			info.LoggingLevels.Add(LoggingLevel.Error);
			// Each level is followed by a dash separator, the last one included.
			Assert.Equal("Info - Error - ", info.LoggingLevelsCSV);

			Assert.Equal(new[] { "-", "-", "-" }, new[] { info.LastMonitorCycleDurationDisplay, info.LastMonitorCycleStartedDateTimeDisplay, info.NextMonitorCycleStartDateTimeDisplay });
			info.IsMonitorTypeService = true;
			info.LastMonitorCycleCompletedDateTime = new DateTime(2026, 1, 1, 10, 2, 30);
			info.LastMonitorCycleStartedDateTime = new DateTime(2026, 1, 1, 10, 0, 0);
			// The duration is taken when the completed time is assigned. Set before the start
			// time, it stays zero; set again afterwards, it becomes 2 minutes 30 seconds.
			Assert.Equal(TimeSpan.Zero, info.LastMonitorCycleDuration);
			info.LastMonitorCycleCompletedDateTime = new DateTime(2026, 1, 1, 10, 2, 30);
			Assert.Equal("00.00:02:30.000", info.LastMonitorCycleDurationDisplay);
		}

		[Fact]
		public void Service_info_equality_order_and_status_conversion_follow_the_service_name()
		{
			ServiceInfo mailHere = new ServiceInfo("Mail", "host1", ServiceStatus.Idle);
			ServiceInfo mailThere = new ServiceInfo("Mail", "host2");
			ServiceInfo audit = new ServiceInfo("Audit", "host1");
			// Equality, hash and order use only the service name; host and status are ignored.
			Assert.True(mailHere == mailThere);
			Assert.True(mailHere != audit);
			Assert.False(mailHere == null);
			Assert.Equal(mailHere.GetHashCode(), mailThere.GetHashCode());
			Assert.True(audit.CompareTo(mailHere) < 0);
			// Comparing with null throws rather than ordering null first.
			Assert.Throws<ArgumentException>(() => audit.CompareTo(null));

			ServiceInfoDictionary infos = new ServiceInfoDictionary { { "Mail", mailHere }, { "Audit", audit } };
			ServiceStatusDictionary statuses = (ServiceStatusDictionary)infos;
			Assert.Equal(ServiceStatus.Idle, statuses["Mail"]);
			// Audit was made without a status, so it converts to Unknown, and a null dictionary
			// converts to null.
			Assert.Equal(ServiceStatus.Unknown, statuses["Audit"]);
			Assert.Null((ServiceStatusDictionary)(ServiceInfoDictionary)null);

			List<StatusValue> values = new List<StatusValue> { null, new StatusValue("b", "2"), new StatusValue("a", "1") };
			// Named values are sorted by name, and null goes last.
			values.Sort(new StatusValueComparer());
			Assert.Equal("a", values[0].Name);
			Assert.Equal("b", values[1].Name);
			Assert.Null(values[2]);
		}

		[Fact]
		public void Exceptions_read_their_code_message_with_its_parameters()
		{
			Assert.Equal("The service could not be started in the time allowed. Name=X", new ServiceManagementException(ServiceManagementErrorCode.FailedToStartService, "X").Message);
		}
	}
}
