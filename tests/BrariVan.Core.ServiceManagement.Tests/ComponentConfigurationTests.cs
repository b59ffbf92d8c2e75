/*
 * Tests the ServiceManagement component's configuration inside a TestEnvironment, which the using
 * block disposes at the end of each test. The tests cover reading and saving the local and remote
 * sections and the deployment spec, and resolving service hosts from remotingHost attributes in
 * the deployment specs.
 */
using System.Net;
using BrariVan.Core.Configuration;
using Xunit;

namespace BrariVan.Core.ServiceManagement.Tests
{
	public class ComponentConfigurationTests
	{
		[Fact]
		public void Component_sections_and_deployment_spec_are_read_and_saved()
		{
			using (new TestEnvironment())
			{
				Assert.NotNull(ServiceManagement.Configuration.GetSubsection("services").GetParameter(ServicesNames.PlugInRequestMonitor));
				Assert.NotNull(ServiceManagement.ConfigurationDefault.GetSubsection("services"));
				Assert.Equal("Interceptor", ServiceManagement.ConfigurationManager.DeploymentSpec.InstanceType);

				// The local section is saved twice, through ServiceManagement and through its
				// ConfigurationManager. Each check re-reads Configuration instead of relying on
				// the object in hand.
				ConfigurationSection local = ServiceManagement.Configuration;
				local.SetParameterValue("Saved", "locally");
				ServiceManagement.SaveConfiguration(local);
				Assert.Equal("locally", ServiceManagement.Configuration.GetStringParameterValue("Saved"));

				// Remote saves go through their own pair of members and are checked the same way.
				ConfigurationSection remote = ServiceManagement.RemoteConfiguration;
				remote.SetParameterValue("Saved", "remotely");
				ServiceManagement.SaveRemoteConfiguration(remote);
				Assert.Equal("remotely", ServiceManagement.RemoteConfiguration.GetStringParameterValue("Saved"));

				local.SetParameterValue("Saved", "by the manager");
				ServiceManagement.ConfigurationManager.SaveConfiguration(local);
				Assert.Equal("by the manager", ServiceManagement.Configuration.GetStringParameterValue("Saved"));
			}
		}

		[Fact]
		public void Service_hosts_come_from_the_deployment_specs()
		{
			using (new TestEnvironment(document =>
			{
				TestEnvironment.Parameter(document, "deploymentSpec", "components", "BrariVan.Core.Search").SetAttributeValue("remotingHost", "search-host");
				TestEnvironment.Parameter(document, "deploymentSpec", "components", "BrariVan.Core.FileStorage").SetAttributeValue("remotingHost", "file-host");
				TestEnvironment.Parameter(document, "deploymentSpec", "components", "BrariVan.Core.ServiceManagement").SetAttributeValue("remotingHost", "management-host");
			}))
			{
				// Configuration got no remotingHost in the callback, and the test expects the
				// local machine's host name for it.
				Assert.Equal(Dns.GetHostName(), ServiceHost.Configuration);
				Assert.Equal("search-host", ServiceHost.Search);
				Assert.Equal("file-host", ServiceHost.FileStorage);
				Assert.Equal("management-host", ServiceHost.ServiceManagement);
			}
		}
	}
}
