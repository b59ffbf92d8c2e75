/*
 * Exercises ServiceManagementFactory and ServiceManagementInterceptor. The factory reads the
 * implementation and observer classes from the deploymentSpec parameter of the service management
 * section, and WithDeploymentSpec rewrites one attribute of it to reach each failure. An
 * interceptor forwards each call to its SecureDelegator with the credentials from OnInit placed
 * first. RecordingDelegator is set as that delegator, records each call's name and arguments and
 * supplies the answer. The life-cycle test checks that repeated delegator failures are logged once
 * until a call succeeds again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Framework.Component;
using BrariVan.Utility.Common.Logging;
using Xunit;

namespace BrariVan.Core.ServiceManagement.Tests
{
	public class FactoryAndInterceptorTests
	{
		private static TestEnvironment WithDeploymentSpec(string attribute, string value)
		{
			return new TestEnvironment(document => TestEnvironment.Parameter(document, "deploymentSpec", "components", "BrariVan.Core.ServiceManagement").SetAttributeValue(attribute, value));
		}

		private static ServiceManagementInterceptor Intercepting(RecordingDelegator delegator, SecurityCredentials credentials)
		{
			ServiceManagementInterceptor interceptor = new ServiceManagementInterceptor();
			interceptor.OnInit(credentials);
			// The cast goes through object because the compiler can't relate RecordingDelegator to
			// the interface, and it succeeds at runtime only if that object implements
			// IServiceManagementSecureDelegator. OnInit runs before the delegator is set, so the
			// credentials are held but OnInit itself is never recorded.
			interceptor.SecureDelegator = (IServiceManagementSecureDelegator)(object)delegator;
			return interceptor;
		}

		/// <summary>
		/// The factory resolves its types once a process, so its failures come first, then success.
		/// </summary>
		[Fact]
		public void Factory_loads_the_configured_implementation_or_says_why_not()
		{
			SecurityCredentials credentials = new SecurityCredentials("admin");
			using (WithDeploymentSpec("implementationClass", ""))
				Assert.Contains("Implementation class not specified in configuration.", Assert.Throws<ConfigurationException>(() => ServiceManagementFactory.GetInstance(credentials)).Message);
			// The message shows the type name built from the instanceType value: ServiceManagement
			// followed by Missing, in the library's own namespace and assembly.
			using (WithDeploymentSpec("instanceType", "Missing"))
				Assert.Contains("Cannot load type: BrariVan.Core.ServiceManagement.ServiceManagementMissing, BrariVan.Core.ServiceManagement", Assert.Throws<ConfigurationException>(() => ServiceManagementFactory.GetInstance(credentials)).Message);
			using (WithDeploymentSpec("observerClass", "NoSuchObserver"))
				Assert.Contains("Cannot load type: NoSuchObserver", Assert.Throws<ConfigurationException>(() => ServiceManagementFactory.GetInstance(credentials)).Message);
			// A class name without an assembly part fails with a ServiceManagementException
			// carrying an inner exception, not with a ConfigurationException.
			using (WithDeploymentSpec("implementationClass", "NoAssemblyName"))
				Assert.NotNull(Assert.Throws<ServiceManagementException>(() => ServiceManagementFactory.GetInstance(credentials)).InnerException);

			// The host's interceptor, which gets its delegator when it is initialized.
			using (new TestEnvironment(document =>
			{
				XElement spec = TestEnvironment.Parameter(document, "deploymentSpec", "components", "BrariVan.Core.ServiceManagement");
				spec.SetAttributeValue("implementationClass", "BrariVan.Core.ServiceManagement.Tests.Host.ServiceManagement, BrariVan.Core.ServiceManagement.Tests");
				spec.SetAttributeValue("observerClass", typeof(TestObserver).AssemblyQualifiedName);
			}))
			{
				ServiceManagementInterceptor interceptor = Assert.IsType<Host.ServiceManagementInterceptor>(ServiceManagementFactory.GetInstance(credentials));
				Assert.IsType<TestObserver>(interceptor.Observer);
				// A second instance asked for with other arguments shares the same observer
				// object.
				Assert.Same(interceptor.Observer, ServiceManagementFactory.GetInstance(credentials, "elsewhere", 9000).Observer);

				interceptor.GetServiceStatus("Monitor");
				// GetServiceStatus is the one recorded call, and its first argument is the very
				// credentials given to the factory.
				Assert.Same(credentials, ((RecordingDelegator)(object)interceptor.SecureDelegator).Calls.Single().Value[0]);

				Assert.True(ServiceManagementFactory.IsRunning);
				// IsRunning goes through the host interceptor's static Delegator, which records
				// the property getter's name get_IsRunning.
				Assert.Equal("get_IsRunning", Host.ServiceManagementInterceptor.Delegator.Calls.Single().Key);
				InstanceInformation information = ServiceManagementFactory.GetInstanceInformation();
				Assert.Same(Host.ServiceManagementInterceptor.Delegator.LastAnswer, information);
			}
		}

		[Fact]
		public void Interceptor_hands_every_visible_call_with_the_credentials_to_the_delegator()
		{
			Dictionary<Type, object> samples = new Dictionary<Type, object>
			{
				{ typeof(string), "name" }, { typeof(int), 7 }, { typeof(bool), true }, { typeof(object), new object() },
				{ typeof(IList<int>), new List<int> { 1 } }, { typeof(IList<string>), new List<string> { "a" } },
				{ typeof(IEnumerable<string>), new List<string> { "a" } }, { typeof(ServiceInfoDictionary), new ServiceInfoDictionary() },
				{ typeof(LoggingLevel), LoggingLevel.Warn }, { typeof(IEnumerable<LoggingLevel>), new List<LoggingLevel>() },
				{ typeof(RemoteConsumer), new RemoteConsumer() },
			};
			SecurityCredentials credentials = new SecurityCredentials("admin");
			RecordingDelegator delegator = RecordingDelegator.Create();
			ServiceManagementInterceptor interceptor = Intercepting(delegator, credentials);

			foreach (MethodInfo method in typeof(ServiceManagement).GetMethods().Where(method => method.IsDefined(typeof(ComponentMethodTypeAttribute))))
			{
				// Arguments come from samples by exact parameter type, so a component method with
				// a new parameter type makes this lookup throw until a sample is added.
				object[] args = method.GetParameters().Select(parameter => samples[parameter.ParameterType]).ToArray();
				object answer = method.Invoke(interceptor, args);

				KeyValuePair<string, object[]> call = delegator.Calls.Last();
				Assert.Equal(method.Name, call.Key);
				Assert.Same(credentials, call.Value[0]);
				Assert.Equal(args, call.Value.Skip(1));
				Assert.Equal(delegator.LastAnswer, answer);
			}
			// With each method's call already matched by name, an equal count shows that no method
			// made extra delegator calls.
			Assert.Equal(typeof(ServiceManagement).GetMethods().Count(method => method.IsDefined(typeof(ComponentMethodTypeAttribute))), delegator.Calls.Count);
		}

		[Fact]
		public void Interceptor_life_cycle_reaches_the_delegator_and_logs_failures_once_a_run()
		{
			using (TestEnvironment environment = new TestEnvironment())
			{
				// An interceptor with no delegator must accept OnReinit and OnRegister without
				// throwing.
				ServiceManagementInterceptor withoutDelegator = new ServiceManagementInterceptor();
				withoutDelegator.OnReinit("data");
				withoutDelegator.OnRegister();

				RecordingDelegator delegator = RecordingDelegator.Create();
				ServiceManagementInterceptor interceptor = Intercepting(delegator, new SecurityCredentials("admin"));
				interceptor.Observer = new TestObserver();
				interceptor.OnReinit("data");
				interceptor.OnRegister();
				interceptor.OnRelease();
				Assert.Equal(new[] { "OnReinit", "OnRegister", "OnRelease" }, delegator.Calls.Select(call => call.Key));

				// Fail, fail, succeed, fail: the first two failures log one line between them, and
				// the success re-arms the log, so the last failure logs again, giving two lines in
				// all.
				delegator.Failure = new InvalidOperationException("release failed");
				interceptor.OnRelease();
				interceptor.OnRelease();
				delegator.Failure = null;
				interceptor.OnRelease();
				delegator.Failure = new InvalidOperationException("release failed");
				interceptor.OnRelease();
				Assert.Equal(2, environment.Log.Split("Problems releasing Secure Delegator. Details: release failed").Length - 1);

				// Dispose still reaches the failing delegator and logs its own message, then
				// clears both SecureDelegator and Observer.
				interceptor.Dispose();
				Assert.Contains("Problems disposing Secure Delegator. Details: release failed", environment.Log);
				Assert.Null(interceptor.SecureDelegator);
				Assert.Null(interceptor.Observer);
			}
		}
	}
}
