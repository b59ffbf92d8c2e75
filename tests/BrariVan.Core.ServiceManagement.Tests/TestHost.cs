using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using BrariVan.Framework.Component;
using Xunit;

namespace BrariVan.Core.ServiceManagement.Tests
{
	/// <summary>
	/// A monitor as the host derives it: the plug-in request monitor, with a short minimum interval.
	/// </summary>
	internal class TestMonitor : MonitorServiceSessionBase
	{
		internal string LoginName = "monitor";

		public override string ServiceName { get { return ServicesNames.PlugInRequestMonitor; } }
		protected override string MonitorLoginName { get { return LoginName; } }
		protected override string MonitorLoginPassword { get { return "monitor"; } }
		protected override TimeSpan MinimumMonitorCycleSleepInterval { get { return TimeSpan.FromMilliseconds(200); } }
		public override void ExecuteMonitorCycleCore() { }
		protected override object VerifyConfigurationCore(object configurationParameters) { return "verified " + configurationParameters; }

		/// <summary>
		/// Starts the monitor on a thread of its own, as the host does.
		/// </summary>
		internal Thread StartOnThread()
		{
			Thread thread = new Thread(Start);
			thread.Start();
			return thread;
		}

		internal static void WaitFor(Func<bool> condition)
		{
			Stopwatch stopwatch = Stopwatch.StartNew();
			while (!condition() && stopwatch.Elapsed < TimeSpan.FromSeconds(10))
				Thread.Sleep(20);
			Assert.True(condition());
		}
	}

	/// <summary>
	/// The secure delegator as the host hands it to the interceptor: it records each call and
	/// answers with a new value of the call's return type, or throws Failure from the On calls.
	/// </summary>
	public class RecordingDelegator : DispatchProxy
	{
		internal readonly List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>>();
		internal object LastAnswer;
		internal Exception Failure;

		internal static RecordingDelegator Create()
		{
			return (RecordingDelegator)(object)Create<IServiceManagementSecureDelegator, RecordingDelegator>();
		}

		protected override object Invoke(MethodInfo method, object[] args)
		{
			Calls.Add(new KeyValuePair<string, object[]>(method.Name, args));
			if (Failure != null && method.Name.StartsWith("On"))
				throw Failure;
			Type type = method.ReturnType;
			LastAnswer = type == typeof(void) ? null
				: type == typeof(int) ? 42
				: type == typeof(bool) ? true
				: type.IsEnum ? Enum.GetValues(type).GetValue(1)
				: type == typeof(object) ? new object()
				: type == typeof(InstanceInformation) ? new InstanceInformation("1", "Recorded", "Monitor", "", "host", "", "", "", "", "1.0")
				: Activator.CreateInstance(type);
			return LastAnswer;
		}
	}
}
