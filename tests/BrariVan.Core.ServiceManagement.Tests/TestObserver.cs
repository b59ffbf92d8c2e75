/*
 * Supplies two pieces for the host to load in tests: an observer whose hooks do nothing, and an
 * interceptor subclass that swaps in a recording delegator. The observer gives each hook it
 * overrides an empty body. Hooks around requests, service start and stop, Windows service control,
 * logging and remote publishing therefore leave no trace. The interceptor first runs the base
 * OnInit, then builds a fresh RecordingDelegator. It keeps that delegator in a static field and
 * installs it as SecureDelegator. A test can then reach the same delegator that receives the
 * calls, read its Calls or LastAnswer, or set its Failure.
 */
using System.Collections.Generic;
using BrariVan.Utility.Common.Logging;

namespace BrariVan.Core.ServiceManagement.Tests
{
	/// <summary>
	/// The host's observer, as the deployment spec's observerClass names it; it observes nothing.
	/// </summary>
	public class TestObserver : AbstractServiceManagementObserver
	{
		/// <summary>
		/// Hooks come in Pre and Post pairs with matching parameters. Both bodies are empty, so the
		/// asset ids and progress flag passed in are ignored and nothing is kept between the two
		/// calls of a pair.
		/// </summary>
		public override void PreRequestAuditMergeAssets(IList<int> assetIds, bool trackProgress) { }
		public override void PostRequestAuditMergeAssets(IList<int> assetIds, bool trackProgress) { }
		public override void PreRequestDeleteAuditBaseLines(IList<string> baseLineFilesToDelete) { }
		public override void PostRequestDeleteAuditBaseLines(IList<string> baseLineFilesToDelete) { }
		public override void PreRequestDiscoverAssets(bool trackProgress) { }
		public override void PostRequestDiscoverAssets(bool trackProgress) { }
		public override void PreRequestMerge(bool trackProgress) { }
		public override void PostRequestMerge(bool trackProgress) { }
		public override void PreCancelMergeRequest() { }
		public override void PostCancelMergeRequest() { }
		public override void PreCancelReceiveRequest() { }
		public override void PostCancelReceiveRequest() { }
		public override void PreIsMAPIStayConnectedEnabled() { }
		public override void PostIsMAPIStayConnectedEnabled() { }
		public override void PreIsReceiveRunning() { }
		public override void PostIsReceiveRunning() { }
		/// <summary>
		/// The request id passed to these hooks is neither checked nor stored, so any id, zero or
		/// negative included, passes through them the same way.
		/// </summary>
		public override void PreRequestStopProgressTracking(int requestId) { }
		public override void PostRequestStopProgressTracking(int requestId) { }
		public override void PreRequestStopRequest(int requestId) { }
		public override void PostRequestStopRequest(int requestId) { }
		public override void PreRequestAuditProgress(int auditRequestId) { }
		public override void PostRequestAuditProgress(int auditRequestId) { }
		public override void PreRequestAssetDiscoveryProgress(int assetDiscoveryRequestId) { }
		public override void PostRequestAssetDiscoveryProgress(int assetDiscoveryRequestId) { }
		public override void PreRequestMergeProgress(int mergeRequestId) { }
		public override void PostRequestMergeProgress(int mergeRequestId) { }
		public override void PreRequestEmailReceive() { }
		public override void PostRequestEmailReceive() { }
		/// <summary>
		/// Hooks without a service name cover the services as a whole. The ones that follow take a
		/// single name, which may be null or empty without effect here because nothing reads it.
		/// </summary>
		public override void PreServicesStart() { }
		public override void PostServicesStart() { }
		public override void PreServicesStop() { }
		public override void PostServicesStop() { }
		public override void PreServicesRestart() { }
		public override void PostServicesRestart() { }
		public override void PreServiceStart(string serviceName) { }
		public override void PostServiceStart(string serviceName) { }
		public override void PreServiceStop(string serviceName) { }
		public override void PostServiceStop(string serviceName) { }
		public override void PreServiceRestart(string serviceName) { }
		public override void PostServiceRestart(string serviceName) { }
		public override void PreGetServicesInfos() { }
		public override void PostGetServicesInfos() { }
		public override void PreGetServiceInfo(string serviceName) { }
		public override void PostGetServiceInfo(string serviceName) { }
		public override void PreGetServicesStatus() { }
		public override void PostGetServicesStatus() { }
		public override void PreGetServiceStatus(string serviceName) { }
		public override void PostGetServiceStatus(string serviceName) { }
		public override void PreGetServiceStatusValues(string serviceName) { }
		public override void PostGetServiceStatusValues(string serviceName) { }
		/// <summary>
		/// Monitor hooks receive the monitor's service name and, for verification, the raw
		/// configuration object. Neither is inspected, so this observer does not reject a
		/// configuration.
		/// </summary>
		public override void PreExecuteMonitoringCycle(string monitorServiceName) { }
		public override void PostExecuteMonitoringCycle(string monitorServiceName) { }
		public override void PreBeginMonitoringCycle(string monitorServiceName) { }
		public override void PostBeginMonitoringCycle(string monitorServiceName) { }
		public override void PreIsNonBlockingMonitoringCycleExecuting(string monitorServiceName) { }
		public override void PostIsNonBlockingMonitoringCycleExecuting(string monitorServiceName) { }
		public override void PreVerifyMonitorConfiguration(string monitorServiceName, object configurationParameters) { }
		public override void PostVerifyMonitorConfiguration(string monitorServiceName, object configurationParameters) { }
		/// <summary>
		/// The WSCM hooks are overloaded by target: none, a host name, Windows service names, names
		/// plus host, or a ServiceInfoDictionary. Each overload is overridden on its own. An
		/// IEnumerable argument is never enumerated here, so a lazy sequence is not consumed by the
		/// observer.
		/// </summary>
		public override void PreWSCMRestartServices() { }
		public override void PostWSCMRestartServices() { }
		public override void PreWSCMRestartServices(string hostName) { }
		public override void PostWSCMRestartServices(string hostName) { }
		public override void PreWSCMRestartServices(IEnumerable<string> windowsServicesNames) { }
		public override void PostWSCMRestartServices(IEnumerable<string> windowsServicesNames) { }
		public override void PreWSCMRestartServices(IEnumerable<string> windowsServicesNames, string hostName) { }
		public override void PostWSCMRestartServices(IEnumerable<string> windowsServicesNames, string hostName) { }
		public override void PreWSCMRestartServices(ServiceInfoDictionary serviceInfoDictionary) { }
		public override void PostWSCMRestartServices(ServiceInfoDictionary serviceInfoDictionary) { }
		public override void PreWSCMRestartService(string windowsServiceName) { }
		public override void PostWSCMRestartService(string windowsServiceName) { }
		public override void PreWSCMRestartService(string windowsServiceName, string hostName) { }
		public override void PostWSCMRestartService(string windowsServiceName, string hostName) { }
		public override void PreWSCMStartService(string windowsServiceName) { }
		public override void PostWSCMStartService(string windowsServiceName) { }
		public override void PreWSCMStartServices(IEnumerable<string> windowsServicesNames) { }
		public override void PostWSCMStartServices(IEnumerable<string> windowsServicesNames) { }
		public override void PreWSCMStartServices(IEnumerable<string> windowsServicesNames, string hostName) { }
		public override void PostWSCMStartServices(IEnumerable<string> windowsServicesNames, string hostName) { }
		public override void PreWSCMStartServices(ServiceInfoDictionary serviceInfoDictionary) { }
		public override void PostWSCMStartServices(ServiceInfoDictionary serviceInfoDictionary) { }
		public override void PreWSCMStartService(string windowsServiceName, string hostName) { }
		public override void PostWSCMStartService(string windowsServiceName, string hostName) { }
		public override void PreWSCMStopService(string windowsServiceName) { }
		public override void PostWSCMStopService(string windowsServiceName) { }
		public override void PreWSCMStopServices(IEnumerable<string> windowsServicesNames) { }
		public override void PostWSCMStopServices(IEnumerable<string> windowsServicesNames) { }
		public override void PreWSCMStopServices(IEnumerable<string> windowsServicesNames, string hostName) { }
		public override void PostWSCMStopServices(IEnumerable<string> windowsServicesNames, string hostName) { }
		public override void PreWSCMStopServices(ServiceInfoDictionary serviceInfoDictionary) { }
		public override void PostWSCMStopServices(ServiceInfoDictionary serviceInfoDictionary) { }
		public override void PreWSCMStopService(string windowsServiceName, string hostName) { }
		public override void PostWSCMStopService(string windowsServiceName, string hostName) { }
		public override void PreWSCMGetServiceStatus(string windowsServiceName) { }
		public override void PostWSCMGetServiceStatus(string windowsServiceName) { }
		public override void PreWSCMGetServiceStatus(string windowsServiceName, string hostName) { }
		public override void PostWSCMGetServiceStatus(string windowsServiceName, string hostName) { }
		public override void PreWSCMGetServicesInfo(IEnumerable<string> windowsServicesNames) { }
		public override void PostWSCMGetServicesInfo(IEnumerable<string> windowsServicesNames) { }
		public override void PreWSCMGetServicesInfo(IEnumerable<string> windowsServicesNames, string hostName) { }
		public override void PostWSCMGetServicesInfo(IEnumerable<string> windowsServicesNames, string hostName) { }
		public override void PreWSCMGetServicesInfo(string windowsServicesName) { }
		public override void PostWSCMGetServicesInfo(string windowsServicesName) { }
		public override void PreWSCMGetServicesInfo(string windowsServiceName, string hostName) { }
		public override void PostWSCMGetServicesInfo(string windowsServiceName, string hostName) { }
		/// <summary>
		/// Logging hooks take a level or levels and an enable flag. The levels sequence is not
		/// enumerated, and the flag's value makes no difference.
		/// </summary>
		public override void PreIsFilteredLoggingEnabled() { }
		public override void PostIsFilteredLoggingEnabled() { }
		public override void PreEnableFilteredLogging(bool enable) { }
		public override void PostEnableFilteredLogging(bool enable) { }
		public override void PreSetUnfilteredLoggingLevel(LoggingLevel loggingLevel, bool enable) { }
		public override void PostSetUnfilteredLoggingLevel(LoggingLevel loggingLevel, bool enable) { }
		public override void PreSetServiceLoggingLevel(string serviceName, LoggingLevel loggingLevel, bool enable) { }
		public override void PostSetServiceLoggingLevel(string serviceName, LoggingLevel loggingLevel, bool enable) { }
		public override void PreSetServiceLoggingLevels(string serviceName, IEnumerable<LoggingLevel> loggingLevels, bool enable) { }
		public override void PostSetServiceLoggingLevels(string serviceName, IEnumerable<LoggingLevel> loggingLevels, bool enable) { }
		public override void PreDisableAllServicesLoggingLevels() { }
		public override void PostDisableAllServicesLoggingLevels() { }
		public override void PreDisableServiceLogging(string serviceName) { }
		public override void PostDisableServiceLogging(string serviceName) { }
		public override void PreGetServiceLog(string serviceName) { }
		public override void PostGetServiceLog(string serviceName) { }
		public override void PreResetServiceLog(string serviceName) { }
		public override void PostResetServiceLog(string serviceName) { }
		/// <summary>
		/// RemoteConsumer arguments are neither kept nor compared, so registering the same consumer
		/// twice is invisible to this observer.
		/// </summary>
		public override void PreRegisterRemoteConsumer(RemoteConsumer remoteConsumer) { }
		public override void PostRegisterRemoteConsumer(RemoteConsumer remoteConsumer) { }
		public override void PreUnregisterRemoteConsumer(RemoteConsumer remoteConsumer) { }
		public override void PostUnregisterRemoteConsumer(RemoteConsumer remoteConsumer) { }
		public override void PreEnableRemotePublishing(bool enable) { }
		public override void PostEnableRemotePublishing(bool enable) { }
		public override void PreIsRemotePublishingEnabled() { }
		public override void PostIsRemotePublishingEnabled() { }
	}
}

namespace BrariVan.Core.ServiceManagement.Tests.Host
{
	/// <summary>
	/// The host's interceptor, as the deployment spec names it: it gets its delegator when it is initialized.
	/// </summary>
	public class ServiceManagementInterceptor : BrariVan.Core.ServiceManagement.ServiceManagementInterceptor
	{
		/// <summary>
		/// Static, so it is shared by every interceptor instance and by the tests. It stays null
		/// until the first OnInit. Each later OnInit replaces it, so tests see only the delegator
		/// of the latest initialization.
		/// </summary>
		internal static RecordingDelegator Delegator;

		/// <summary>
		/// Runs when the interceptor is initialized with its init data. After it returns, calls
		/// made through SecureDelegator land in the RecordingDelegator. That delegator logs the
		/// method name and arguments and answers with a made-up value, for example 42 for an int or
		/// true for a bool.
		/// </summary>
		public override void OnInit(object initData)
		{
			// Base initialization runs first. Because the assignment below follows it, the
			// recording delegator is what remains in SecureDelegator even if base initialization
			// set one.
			base.OnInit(initData);
			// A fresh delegator per initialization starts with an empty Calls list and no Failure,
			// so records and failure settings from an earlier initialization do not carry over.
			Delegator = RecordingDelegator.Create();
			// DispatchProxy builds a generated subclass of RecordingDelegator that implements the
			// interface, but the compiler only sees RecordingDelegator, so the cast goes through
			// object. At run time it succeeds because of that generated type.
			SecureDelegator = (IServiceManagementSecureDelegator)(object)Delegator;
		}
	}
}
