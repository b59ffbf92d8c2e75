// The host's part, as short as it can be: a monitor subclass run on a thread of its own, and the
// delegator that the host hands to the service management interceptor. Both answer from what
// they are given; log lines go to standard error.
using System;
using System.Reflection;
using System.Threading;
using BrariVan.Core.Credential;
using BrariVan.Core.ServiceManagement;

/// <summary>
/// Supplies the base class with the service name, the login used for monitoring and a one-second
/// minimum sleep between cycles; the cycle's own work, ExecuteMonitorCycleCore, is empty.
/// </summary>
class ExampleMonitor : MonitorServiceSessionBase
{
	public override string ServiceName { get { return ServicesNames.PlugInRequestMonitor; } }
	protected override string MonitorLoginName { get { return "monitor"; } }
	protected override string MonitorLoginPassword { get { return "monitor"; } }
	protected override TimeSpan MinimumMonitorCycleSleepInterval { get { return TimeSpan.FromSeconds(1); } }
	public override void ExecuteMonitorCycleCore() { }
}

class MonitorDelegator : DispatchProxy
{
	internal ExampleMonitor Monitor;

	/// <summary>
	/// Each call made through the proxy's interface arrives here. The name of the called method
	/// picks the answer, and "get_IsRunning" is the getter of the IsRunning property. A name not
	/// listed throws NotSupportedException.
	/// </summary>
	protected override object Invoke(MethodInfo method, object[] args)
	{
		// The caller is logged only when the first argument is SecurityCredentials, so calls
		// without arguments print nothing.
		if (args.Length > 0 && args[0] is SecurityCredentials caller)
			Console.WriteLine("  delegator: {0} asked by {1}", method.Name, caller.UserName);
		switch (method.Name)
		{
			case "GetServiceStatus": return Monitor.RunningStatus;
			case "get_IsRunning": return Monitor.IsRunning;
			case "OnDispose": return null;
			default: throw new NotSupportedException(method.Name);
		}
	}
}

static class Program
{
	static void Main()
	{
		MonitorScheduleConfiguration schedule = new MonitorScheduleConfiguration(ServicesNames.PlugInRequestMonitor);
		Console.WriteLine("Schedule: enabled {0}, type {1}, interval {2}, time '{3}', verbose {4}", schedule.IsEnabled, schedule.ScheduleType, schedule.MonitorCycleSleepInterval, schedule.ScheduleTime, schedule.IsVerboseLogging);

		ExampleMonitor monitor = new ExampleMonitor();
		// BeginMonitorCycle is called before Start, so this shows its result on a monitor that is
		// not running yet.
		Console.WriteLine("Before Start: {0}, BeginMonitorCycle: {1}", monitor.RunningStatus, monitor.BeginMonitorCycle());
		// ServiceInfo is set before the thread starts, because the lines that print ServiceInfo's
		// name, host and status after the sleep and after Stop read it.
		monitor.ServiceInfo = new ServiceInfo(monitor.GetInstanceInformation());
		Thread thread = new Thread(monitor.Start);
		thread.Start();
		Thread.Sleep(2000);
		Console.WriteLine("Running: {0}, ServiceInfo {1} on {2}: {3}", monitor.RunningStatus, monitor.ServiceInfo.ServiceName, monitor.ServiceInfo.HostName, monitor.ServiceInfo.Status);
		foreach (StatusValue value in monitor.GetStatusValues())
			Console.WriteLine("  {0}: {1}", value.Name, value.Value);
		Console.WriteLine("BeginMonitorCycle: {0}", monitor.BeginMonitorCycle());
		// Polls every 100 ms until the cycle that was begun has finished, so the interceptor below
		// runs only after it is done.
		while (monitor.IsNonBlockingMonitorCycleExecuting)
			Thread.Sleep(100);

		ServiceManagementInterceptor component = (ServiceManagementInterceptor)ServiceManagementFactory.GetInstance(new SecurityCredentials("admin"));
		// DispatchProxy.Create builds a type that derives from MonitorDelegator and implements the
		// interface, so the "as" cast keeps the object. Monitor must be set before any call
		// reaches Invoke.
		MonitorDelegator delegator = DispatchProxy.Create<IServiceManagementSecureDelegator, MonitorDelegator>() as MonitorDelegator;
		delegator.Monitor = monitor;
		component.SecureDelegator = (IServiceManagementSecureDelegator)delegator;
		Console.WriteLine("Component {0}: IsRunning {1}, GetServiceStatus {2}", component.GetType().Name, component.IsRunning, component.GetServiceStatus(monitor.ServiceName));
		component.Dispose();

		monitor.Stop();
		// Joining after Stop makes the status line below run only once the monitor's thread has
		// ended.
		thread.Join();
		Console.WriteLine("After Stop: {0}, ServiceInfo: {1}", monitor.RunningStatus, monitor.ServiceInfo.Status);

		Console.WriteLine("Database {0}: {1}", DatabaseServiceManager.DatabaseLocalDefaultConnectionInfo, DatabaseServiceManager.GetDatabaseServiceStatus());
		Console.WriteLine("Hosts: configuration {0}, search {1}, file storage {2}, service management {3}", ServiceHost.Configuration, ServiceHost.Search, ServiceHost.FileStorage, ServiceHost.ServiceManagement);
	}
}
