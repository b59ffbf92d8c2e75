/*
 * Checks the plug-in request monitor settings that ServiceManagement.ConfigurationManager reads
 * from the local section of the service management configuration. These come from the PlugIns,
 * PlugInsCredentials and ExchangeServer sections, plus a mail profile kept as key=value text in
 * the system MonitorConfig section. Tests change parameters through the section path helpers and
 * read the settings. After SaveChanges they reread both the file and a fresh Settings value.
 * Editing follows a begin, change and cancel pattern with change notification.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Xunit;

namespace BrariVan.Core.ServiceManagement.Tests
{
	public class PlugInRequestMonitorConfigurationTests
	{
		/// <summary>
		/// These are the section names from the top of the file down to the local section; In adds
		/// one child section below it.
		/// </summary>
		private static readonly string[] Local = { "components", "BrariVan.Core.ServiceManagement", "local" };

		private static string[] In(string section)
		{
			return new[] { Local[0], Local[1], Local[2], section };
		}

		private static PlugInRequestMonitorConfiguration Settings
		{
			get { return ServiceManagement.ConfigurationManager.PlugInRequestMonitorConfiguration; }
		}

		[Fact]
		public void Reads_the_plug_in_settings_account_and_mail_profile()
		{
			using (new TestEnvironment(document =>
			{
				TestEnvironment.Parameter(document, "MaxNumberOfConcurrentRequests", In("PlugIns")).Value = "150";
				TestEnvironment.Parameter(document, "SystemCleanupPeriodHours", In("PlugIns")).Value = "12";
				TestEnvironment.Parameter(document, "WaitForResponseMillis", In("PlugIns")).Value = "3000";
				TestEnvironment.Parameter(document, "AuditBatchSize", In("PlugIns")).Value = "40";
			}))
			{
				PlugInRequestMonitorConfiguration settings = Settings;
				Assert.True(settings.IsPlugInRequestSupportEnabled);
				// The four parameters appear as these properties in the same order, with
				// WaitForResponseMillis read as ResponseWaitMillis.
				Assert.Equal(new[] { 150, 12, 3000, 40 }, new[] { settings.MaxNumberOfConcurrentRequests, settings.SystemCleanupPeriodHours, settings.ResponseWaitMillis, settings.AuditBatchSize });
				Assert.Equal("/var/lib/brarivan/requests", settings.RequestsFolder);
				Assert.Equal("/var/lib/brarivan/merge", settings.MergeDataFolder);
				Assert.Equal("/var/lib/brarivan/merge/merge.log", settings.MergeLogFile);
				Assert.Equal(new Guid("0b2ef3b3-9930-46c0-bf45-17059c192bef"), settings.GetGUIDForRequestName(PlugInRequestName.MailMonitor));
				Assert.Equal("", settings.MonitorDomainUser);
				Assert.Equal("", settings.MonitorPassword);
				Assert.Equal("BrariVan", settings.ProfileName);
				Assert.Equal("MAPI", settings.EmailType);
				Assert.True(settings.StayConnectedToMAPIEnabled);
				Assert.Equal("", settings.AutoCreatedMapiProfileName);
			}
		}

		[Fact]
		public void Missing_or_unreadable_values_fall_back_to_their_defaults()
		{
			using (new TestEnvironment(document =>
			{
				// Each change meets a different fallback. Text that isn't a number gives 200 and a
				// removed parameter gives 24. A small but valid 10 is kept. A request name missing
				// from AllGUIDs gives Guid.Empty, and a password stored as plain text reads empty.
				TestEnvironment.Parameter(document, "MaxNumberOfConcurrentRequests", In("PlugIns")).Value = "many";
				TestEnvironment.Parameter(document, "SystemCleanupPeriodHours", In("PlugIns")).Remove();
				TestEnvironment.Parameter(document, "WaitForResponseMillis", In("PlugIns")).Value = "10";
				TestEnvironment.Parameter(document, "AuditServer", Local[0], Local[1], Local[2], "PlugIns", "AllGUIDs").Remove();
				TestEnvironment.Parameter(document, "Password", In("PlugInsCredentials")).Value = "not encrypted";
			}))
			{
				PlugInRequestMonitorConfiguration settings = Settings;
				Assert.Equal(200, settings.MaxNumberOfConcurrentRequests);
				Assert.Equal(24, settings.SystemCleanupPeriodHours);
				Assert.Equal(10, settings.ResponseWaitMillis);
				Assert.Equal(Guid.Empty, settings.GetGUIDForRequestName(PlugInRequestName.AuditServer));
				Assert.Equal("", settings.MonitorPassword);
			}
		}

		[Fact]
		public void SaveChanges_writes_the_changed_values_to_the_section_and_the_INI()
		{
			using (TestEnvironment environment = new TestEnvironment())
			{
				PlugInRequestMonitorConfiguration settings = Settings;
				Assert.Equal("BrariVan", settings.ProfileName);
				settings.MonitorDomainUser = @"CORP\svc";
				settings.MonitorPassword = "secret";
				settings.ExchangeServerName = "mail.corp";
				settings.ProfileName = "Monitor";
				// Mailbox is changed in the file after the settings were read. The save writes
				// only what the setters changed, so this outside change survives and is read back.
				XDocument changedElsewhere = environment.Read();
				TestEnvironment.Parameter(changedElsewhere, "Mailbox", In("ExchangeServer")).Value = "monitor@corp";
				changedElsewhere.Save(environment.ConfigurationPath);

				settings.SaveChanges();

				XDocument saved = environment.Read();
				Assert.Equal("CORP", TestEnvironment.Parameter(saved, "Domain", In("PlugInsCredentials")).Value);
				Assert.Equal("svc", TestEnvironment.Parameter(saved, "UserName", In("PlugInsCredentials")).Value);
				// The password is written in a form that does not contain the plain text, yet it
				// reads back as secret.
				Assert.DoesNotContain("secret", TestEnvironment.Parameter(saved, "Password", In("PlugInsCredentials")).Value);
				Assert.Equal("monitor@corp", TestEnvironment.Parameter(saved, "Mailbox", In("ExchangeServer")).Value);
				// The profile settings are key=value lines joined by newlines inside the data
				// element.
				Assert.Contains("Profile=Monitor\nStayConnected=1\nMapiPasswordEnc=\n", TestEnvironment.Section(saved, "system", "MonitorConfig").Element("data").Value);

				PlugInRequestMonitorConfiguration reloaded = Settings;
				Assert.Equal(@"CORP\svc", reloaded.MonitorDomainUser);
				Assert.Equal("secret", reloaded.MonitorPassword);
				Assert.Equal("mail.corp", reloaded.ExchangeServerName);
				Assert.Equal("monitor@corp", reloaded.MailBoxName);
				Assert.Equal("Monitor", reloaded.ProfileName);
			}
		}

		[Fact]
		public void Values_set_before_any_read_are_saved()
		{
			using (new TestEnvironment())
			{
				PlugInRequestMonitorConfiguration settings = Settings;
				// Setting a value before any getter has run must still mark it as changed for
				// SaveChanges.
				settings.ProfileName = "Monitor";
				settings.AutoCreatedMapiProfileName = "Auto";
				settings.SaveChanges();

				PlugInRequestMonitorConfiguration reloaded = Settings;
				Assert.Equal("Monitor", reloaded.ProfileName);
				Assert.Equal("Auto", reloaded.AutoCreatedMapiProfileName);
			}
		}

		[Fact]
		public void CancelEdit_puts_values_back_and_only_a_real_change_is_notified()
		{
			using (new TestEnvironment())
			{
				PlugInRequestMonitorConfiguration settings = Settings;
				List<string> changed = new List<string>();
				settings.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

				settings.BeginEdit();
				// MailBoxName starts empty, so setting it to empty raises no PropertyChanged, and
				// only the real change is recorded.
				settings.MailBoxName = "";
				settings.MailBoxName = "monitor@corp";
				Assert.Equal(new[] { "MailBoxName" }, changed);
				// CancelEdit restores the value held at BeginEdit.
				settings.CancelEdit();

				Assert.Equal("", settings.MailBoxName);
			}
		}

		[Fact]
		public void InitializeDomainUserName_fills_only_a_blank_domain_and_user()
		{
			// Only UserName is filled in and the domain stays blank, so InitializeDomainUserName
			// supplies the current user's domain and keeps svc.
			using (new TestEnvironment(document => TestEnvironment.Parameter(document, "UserName", In("PlugInsCredentials")).Value = "svc"))
			{
				PlugInRequestMonitorConfiguration settings = Settings;
				settings.InitializeDomainUserName();

				Assert.Equal(Environment.UserDomainName, settings.MonitorDomainName);
				Assert.Equal("svc", settings.MonitorUserName);
			}
		}
	}
}
