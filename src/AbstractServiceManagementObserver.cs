namespace BrariVan.Core.ServiceManagement
{
	using System.Collections.Generic;
	using System.Diagnostics;
	using BrariVan.Utility.Common;
	using BrariVan.Utility.Common.Logging;


	
	/// <summary>
	/// This is the base for the observer type named in the deployment spec. The factory creates it
	/// with Activator.CreateInstance, so a concrete subclass needs a public parameterless
	/// constructor. A single instance is shared across every ServiceManagement object the factory
	/// returns, so implementations must tolerate calls from several instances and threads. Every
	/// hook is abstract, which means a subclass has to override all of them, even ones it ignores.
	/// Each operation has a Pre hook and a Post hook that receive the same arguments, which lets an
	/// implementation pair the two calls, for example to time them.
	/// </summary>
	[DebuggerNonUserCode]
	public abstract class AbstractServiceManagementObserver
	{
		#region Logging-related

		/// <summary>
		/// (As observer) Called before the RequestAuditMergeAssets() posts a request.
		/// </summary>
		public abstract void PreRequestAuditMergeAssets(IList<int> assetIds, bool trackProgress);

		/// <summary>
		/// (As observer) Called after the RequestAuditMergeAssets() returns its result.
		/// </summary>
		public abstract void PostRequestAuditMergeAssets(IList<int> assetIds, bool trackProgress);

		/// <summary>
		/// (As observer) Called before the RequestDeleteAuditBaseLines() posts a request.
		/// </summary>
		public abstract void PreRequestDeleteAuditBaseLines(IList<string> baseLineFilesToDelete);

		/// <summary>
		/// (As observer) Called after the RequestDeleteAuditBaseLines() returns its result.
		/// </summary>
		public abstract void PostRequestDeleteAuditBaseLines(IList<string> baseLineFilesToDelete);

		/// <summary>
		/// (As observer) Called before the RequestDiscoverAssets() posts a request.
		/// </summary>
		public abstract void PreRequestDiscoverAssets(bool trackProgress);

		/// <summary>
		/// (As observer) Called after the RequestDiscoverAssets() returns its result.
		/// </summary>
		public abstract void PostRequestDiscoverAssets(bool trackProgress);

		/// <summary>
		/// (As observer) Called before the RequestMerge() posts a request.
		/// </summary>
		/// 
		/// <param name="trackProgress">
		/// Indicate if progress track is needed.
		/// true:  Do progress track.
		/// false: Don't do progress track and need to delete merge request from database and delete merge log file from disk.
		/// </param>
		public abstract void PreRequestMerge(bool trackProgress);

		/// <summary>
		/// (As observer) Called after the RequestMerge() returns its result.
		/// </summary>
		/// 
		/// <param name="trackProgress">
		/// Indicate if progress track is needed.
		/// true:  Do progress track.
		/// false: Don't do progress track and need to delete merge request from database and delete merge log file from disk.
		/// </param>
		public abstract void PostRequestMerge(bool trackProgress);

		/// <summary>
		/// (As observer) Called before the CancelMergeRequest() returns its result.
		/// </summary>
		public abstract void PreCancelMergeRequest();

		/// <summary>
		/// (As observer) Called after the CancelMergeRequest() returns its result.
		/// </summary>
		public abstract void PostCancelMergeRequest();

		/// <summary>
		/// (As observer) Called before the CancelReceiveRequest() returns its result.
		/// </summary>
		public abstract void PreCancelReceiveRequest();

		/// <summary>
		/// (As observer) Called after the CancelReceiveRequest() returns its result.
		/// </summary>
		public abstract void PostCancelReceiveRequest();

		/// <summary>
		/// (As observer) Called before the IsMAPIStayConnectedEnabled() returns its result.
		/// </summary>
		public abstract void PreIsMAPIStayConnectedEnabled();

		/// <summary>
		/// (As observer) Called after the IsMAPIStayConnectedEnabled() returns its result.
		/// </summary>
		public abstract void PostIsMAPIStayConnectedEnabled();

		/// <summary>
		/// (As observer) Called before the IsReceiveRunning() returns its result.
		/// </summary>
		public abstract void PreIsReceiveRunning();

		/// <summary>
		/// (As observer) Called after the IsReceiveRunning() returns its result.
		/// </summary>
		public abstract void PostIsReceiveRunning();
		
		/// <summary>
		/// (As observer) Called before the RequestStopProgressTracking() function begins.
		/// </summary>
		public abstract void PreRequestStopProgressTracking(int requestId);

		/// <summary>
		/// (As observer) Called after the RequestStopProgressTracking() function returns.
		/// </summary>
		public abstract void PostRequestStopProgressTracking(int requestId);

		/// <summary>
		/// (As observer) Called before the RequestStopRequest() function begins.
		/// </summary>
		public abstract void PreRequestStopRequest(int requestId);

		/// <summary>
		/// (As observer) Called after the RequestStopRequest() function returns.
		/// </summary>
		public abstract void PostRequestStopRequest(int requestId);

		/// <summary>
		/// (As observer) Called before the RequestAuditProgress() function begins.
		/// </summary>
		public abstract void PreRequestAuditProgress(int auditRequestId);

		/// <summary>
		/// (As observer) Called after the RequestAuditProgress() function returns.
		/// </summary>
		public abstract void PostRequestAuditProgress(int auditRequestId);

		/// <summary>
		/// (As observer) Called before the RequestAssetDiscoveryProgress() function begins.
		/// </summary>
		public abstract void PreRequestAssetDiscoveryProgress(int assetDiscoveryRequestId);

		/// <summary>
		/// (As observer) Called after the RequestAssetDiscoveryProgress() function returns.
		/// </summary>
		public abstract void PostRequestAssetDiscoveryProgress(int assetDiscoveryRequestId);

		/// <summary>
		/// (As observer) Called before the RequestMergeProgress() function begins.
		/// </summary>
		public abstract void PreRequestMergeProgress(int mergeRequestId);

		/// <summary>
		/// (As observer) Called after the RequestMergeProgress() function returns.
		/// </summary>
		public abstract void PostRequestMergeProgress(int mergeRequestId);

		/// <summary>
		/// (As Observer) Called before the RequestEmailReceive() function returns its result.
		/// </summary>
		public abstract void PreRequestEmailReceive();

		/// <summary>
		/// (As Observer) Called after the RequestEmailReceive() function returns its result.
		/// </summary>
		public abstract void PostRequestEmailReceive();

		#endregion

		#region Monitoring-related

		/// <summary>
		/// This is called before all services are started. It is paired with PostServicesStart.
		/// </summary>
		public abstract void PreServicesStart();

		public abstract void PostServicesStart();

		/// <summary>
		/// This is called before all services are stopped. It is paired with PostServicesStop.
		/// </summary>
		public abstract void PreServicesStop();

		public abstract void PostServicesStop();

		/// <summary>
		/// This is called before all services are restarted. It is paired with PostServicesRestart.
		/// </summary>
		public abstract void PreServicesRestart();

		public abstract void PostServicesRestart();

		/// <summary>
		/// This is called before the named service is started. The same name is passed to
		/// PostServiceStart.
		/// </summary>
		public abstract void PreServiceStart(string serviceName);

		public abstract void PostServiceStart(string serviceName);

		/// <summary>
		/// This is called before the named service is stopped. The same name is passed to
		/// PostServiceStop.
		/// </summary>
		public abstract void PreServiceStop(string serviceName);

		public abstract void PostServiceStop(string serviceName);

		/// <summary>
		/// This is called before the named service is restarted. The same name is passed to
		/// PostServiceRestart.
		/// </summary>
		public abstract void PreServiceRestart(string serviceName);

		public abstract void PostServiceRestart(string serviceName);

		/// <summary>
		/// This is called before information for all services is fetched.
		/// </summary>
		public abstract void PreGetServicesInfos();

		public abstract void PostGetServicesInfos();

		/// <summary>
		/// This is called before information for the named service is fetched.
		/// </summary>
		public abstract void PreGetServiceInfo(string serviceName);

		public abstract void PostGetServiceInfo(string serviceName);

		/// <summary>
		/// This is called before the status of all services is fetched.
		/// </summary>
		public abstract void PreGetServicesStatus();

		public abstract void PostGetServicesStatus();

		/// <summary>
		/// This is called before the status of the named service is fetched.
		/// </summary>
		public abstract void PreGetServiceStatus(string serviceName);

		public abstract void PostGetServiceStatus(string serviceName);

		/// <summary>
		/// This is called before the status values of the named service are fetched.
		/// </summary>
		public abstract void PreGetServiceStatusValues(string serviceName);

		public abstract void PostGetServiceStatusValues(string serviceName);

		/// <summary>
		/// This is called before a monitoring cycle runs for the named monitor service.
		/// </summary>
		public abstract void PreExecuteMonitoringCycle(string monitorServiceName);

		public abstract void PostExecuteMonitoringCycle(string monitorServiceName);

		/// <summary>
		/// This is called before a monitoring cycle is started for the named monitor service.
		/// </summary>
		public abstract void PreBeginMonitoringCycle(string monitorServiceName);

		public abstract void PostBeginMonitoringCycle(string monitorServiceName);

		/// <summary>
		/// This is called before checking whether a non-blocking monitoring cycle is executing for
		/// the named monitor service.
		/// </summary>
		public abstract void PreIsNonBlockingMonitoringCycleExecuting(string monitorServiceName);

		public abstract void PostIsNonBlockingMonitoringCycleExecuting(string monitorServiceName);

		/// <summary>
		/// This is called before the named monitor's configuration is verified. The parameters are
		/// passed as an untyped object, so an implementation must cast them itself.
		/// </summary>
		public abstract void PreVerifyMonitorConfiguration(string monitorServiceName, object configurationParameters);

		public abstract void PostVerifyMonitorConfiguration(string monitorServiceName, object configurationParameters);

		/// <summary>
		/// (As observer) called before the WSCMRestartServices() function begins.
		/// </summary>
		public abstract void PreWSCMRestartServices();

		/// <summary>
		/// (As observer) called after the WSCMRestartServices() function is finished.
		/// </summary>
		public abstract void PostWSCMRestartServices();

		/// <summary>
		/// (As observer) called before the WSCMRestartServices() function begins.
		/// </summary>
		public abstract void PreWSCMRestartServices(string hostName);

		/// <summary>
		/// (As observer) called after the WSCMRestartServices() function is finished.
		/// </summary>
		public abstract void PostWSCMRestartServices(string hostName);

		/// <summary>
		/// (As observer) called before the WSCMRestartServices() function begins.
		/// </summary>
		public abstract void PreWSCMRestartServices(IEnumerable<string> windowsServicesNames);

		/// <summary>
		/// (As observer) called after the WSCMRestartServices() function is finished.
		/// </summary>
		public abstract void PostWSCMRestartServices(IEnumerable<string> windowsServicesNames);

		/// <summary>
		/// (As observer) called before the WSCMRestartServices() function begins.
		/// </summary>
		public abstract void PreWSCMRestartServices(IEnumerable<string> windowsServicesNames, string hostName);

		/// <summary>
		/// (As observer) called after the WSCMRestartServices() function is finished.
		/// </summary>
		public abstract void PostWSCMRestartServices(IEnumerable<string> windowsServicesNames, string hostName);


		/// <summary>
		/// (As observer) called before the WSCMRestartServices() function begins.
		/// </summary>
		public abstract void PreWSCMRestartServices(ServiceInfoDictionary serviceInfoDictionary);

		/// <summary>
		/// (As observer) called after the WSCMRestartServices() function is finished.
		/// </summary>
		public abstract void PostWSCMRestartServices(ServiceInfoDictionary serviceInfoDictionary);


		/// <summary>
		/// (As observer) called before the WSCMRestartService() function begins.
		/// </summary>
		public abstract void PreWSCMRestartService(string windowsServiceName);

		/// <summary>
		/// (As observer) called after the WSCMRestartService() function is finished.
		/// </summary>
		public abstract void PostWSCMRestartService(string windowsServiceName);

		/// <summary>
		/// (As observer) called before the WSCMRestartService() function begins.
		/// </summary>
		public abstract void PreWSCMRestartService(string windowsServiceName, string hostName);

		/// <summary>
		/// (As observer) called after the WSCMRestartService() function is finished.
		/// </summary>
		public abstract void PostWSCMRestartService(string windowsServiceName, string hostName);

		/// <summary>
		/// (As observer) called before the WSCMStartService() function begins.
		/// </summary>
		public abstract void PreWSCMStartService(string windowsServiceName);

		/// <summary>
		/// (As observer) called after the WSCMStartService() function is finished.
		/// </summary>
		public abstract void PostWSCMStartService(string windowsServiceName);

		/// <summary>
		/// (As observer) called before the WSCMStartServices() function begins.
		/// </summary>
		public abstract void PreWSCMStartServices(IEnumerable<string> windowsServicesNames);

		/// <summary>
		/// (As observer) called after the WSCMStartServices() function is finished.
		/// </summary>
		public abstract void PostWSCMStartServices(IEnumerable<string> windowsServicesNames);

		/// <summary>
		/// (As observer) called before the WSCMStartServices() function begins.
		/// </summary>
		public abstract void PreWSCMStartServices(IEnumerable<string> windowsServicesNames, string hostName);

		/// <summary>
		/// (As observer) called after the WSCMStartServices() function is finished.
		/// </summary>
		public abstract void PostWSCMStartServices(IEnumerable<string> windowsServicesNames, string hostName);


		/// <summary>
		/// (As observer) called before the WSCMStartServices() function begins.
		/// </summary>
		public abstract void PreWSCMStartServices(ServiceInfoDictionary serviceInfoDictionary);

		/// <summary>
		/// (As observer) called after the WSCMStartServices() function is finished.
		/// </summary>
		public abstract void PostWSCMStartServices(ServiceInfoDictionary serviceInfoDictionary);


		/// <summary>
		/// (As observer) called before the WSCMStartService() function begins.
		/// </summary>
		public abstract void PreWSCMStartService(string windowsServiceName, string hostName);

		/// <summary>
		/// (As observer) called after the WSCMStartService() function is finished.
		/// </summary>
		public abstract void PostWSCMStartService(string windowsServiceName, string hostName);

		/// <summary>
		/// (As observer) called before the WSCMStopService() function begins.
		/// </summary>
		public abstract void PreWSCMStopService(string windowsServiceName);

		/// <summary>
		/// (As observer) called after the WSCMStopService() function is finished.
		/// </summary>
		public abstract void PostWSCMStopService(string windowsServiceName);

		/// <summary>
		/// (As observer) called before the WSCMStopServices() function begins.
		/// </summary>
		public abstract void PreWSCMStopServices(IEnumerable<string> windowsServicesNames);

		/// <summary>
		/// (As observer) called after the WSCMStopServices() function is finished.
		/// </summary>
		public abstract void PostWSCMStopServices(IEnumerable<string> windowsServicesNames);

		/// <summary>
		/// (As observer) called before the WSCMStopServices() function begins.
		/// </summary>
		public abstract void PreWSCMStopServices(IEnumerable<string> windowsServicesNames, string hostName);

		/// <summary>
		/// (As observer) called after the WSCMStopServices() function is finished.
		/// </summary>
		public abstract void PostWSCMStopServices(IEnumerable<string> windowsServicesNames, string hostName);


		/// <summary>
		/// (As observer) called before the WSCMStopServices() function begins.
		/// </summary>
		public abstract void PreWSCMStopServices(ServiceInfoDictionary serviceInfoDictionary);

		/// <summary>
		/// (As observer) called after the WSCMStopServices() function is finished.
		/// </summary>
		public abstract void PostWSCMStopServices(ServiceInfoDictionary serviceInfoDictionary);


		/// <summary>
		/// (As observer) called before the WSCMStopService() function begins.
		/// </summary>
		public abstract void PreWSCMStopService(string windowsServiceName, string hostName);

		/// <summary>
		/// (As observer) called after the WSCMStopService() function is finished.
		/// </summary>
		public abstract void PostWSCMStopService(string windowsServiceName, string hostName);

		/// <summary>
		/// (As observer) called before the WSCMGetServiceStatus() function begins.
		/// </summary>
		public abstract void PreWSCMGetServiceStatus(string windowsServiceName);

		/// <summary>
		/// (As observer) called after the WSCMGetServiceStatus() function is finished.
		/// </summary>
		public abstract void PostWSCMGetServiceStatus(string windowsServiceName);

		/// <summary>
		/// (As observer) called before the WSCMGetServiceStatus() function begins.
		/// </summary>
		public abstract void PreWSCMGetServiceStatus(string windowsServiceName, string hostName);

		/// <summary>
		/// (As observer) called after the WSCMGetServiceStatus() function is finished.
		/// </summary>
		public abstract void PostWSCMGetServiceStatus(string windowsServiceName, string hostName);

		/// <summary>
		/// (As observer) called before the WSCMGetServicesInfo() function begins.
		/// </summary>
		public abstract void PreWSCMGetServicesInfo(IEnumerable<string> windowsServicesNames);

		/// <summary>
		/// (As observer) called after the WSCMGetServicesInfo() function is finished.
		/// </summary>
		public abstract void PostWSCMGetServicesInfo(IEnumerable<string> windowsServicesNames);

		/// <summary>
		/// (As observer) called before the WSCMGetServicesInfo() function begins.
		/// </summary>
		public abstract void PreWSCMGetServicesInfo(IEnumerable<string> windowsServicesNames, string hostName);

		/// <summary>
		/// (As observer) called after the WSCMGetServicesInfo() function is finished.
		/// </summary>
		public abstract void PostWSCMGetServicesInfo(IEnumerable<string> windowsServicesNames, string hostName);

		/// <summary>
		/// (As observer) called before the WSCMGetServicesInfo() function begins.
		/// </summary>
		public abstract void PreWSCMGetServicesInfo(string windowsServicesName);

		/// <summary>
		/// (As observer) called after the WSCMGetServicesInfo() function is finished.
		/// </summary>
		public abstract void PostWSCMGetServicesInfo(string windowsServicesName);

		/// <summary>
		/// (As observer) called before the WSCMGetServicesInfo() function begins.
		/// </summary>
		public abstract void PreWSCMGetServicesInfo(string windowsServiceName, string hostName);

		/// <summary>
		/// (As observer) called after the WSCMGetServicesInfo() function is finished.
		/// </summary>
		public abstract void PostWSCMGetServicesInfo(string windowsServiceName, string hostName);

		#endregion

		#region Service Logging-related

		/// <summary>
		/// (As observer) called before the IsFilteredLoggingEnabled() function is finished.
		/// </summary>
		public abstract void PreIsFilteredLoggingEnabled();

		/// <summary>
		/// (As observer) called after the IsFilteredLoggingEnabled() function is finished.
		/// </summary>
		public abstract void PostIsFilteredLoggingEnabled();

		/// <summary>
		/// (As observer) called before the EnableFilteredLogging() function is finished.
		/// </summary>
		public abstract void PreEnableFilteredLogging(bool enable);

		/// <summary>
		/// (As observer) called after the EnableFilteredLogging() function is finished.
		/// </summary>
		public abstract void PostEnableFilteredLogging(bool enable);

		/// <summary>
		/// (As observer) called before the SetUnfilteredLoggingLevel() function is finished.
		/// </summary>
		public abstract void PreSetUnfilteredLoggingLevel(LoggingLevel loggingLevel, bool enable);

		/// <summary>
		/// (As observer) called after the SetUnfilteredLoggingLevel() function is finished.
		/// </summary>
		public abstract void PostSetUnfilteredLoggingLevel(LoggingLevel loggingLevel, bool enable);

		/// <summary>
		/// (As observer) called before the SetServiceLoggingLevel() function is finished.
		/// </summary>
		public abstract void PreSetServiceLoggingLevel(string serviceName, LoggingLevel loggingLevel, bool enable);

		/// <summary>
		/// (As observer) called after the SetServiceLoggingLevel() function is finished.
		/// </summary>
		public abstract void PostSetServiceLoggingLevel(string serviceName, LoggingLevel loggingLevel, bool enable);

		/// <summary>
		/// (As observer) called before the SetServiceLoggingLevels() function is finished.
		/// </summary>
		public abstract void PreSetServiceLoggingLevels(string serviceName, IEnumerable<LoggingLevel> loggingLevels, bool enable);

		/// <summary>
		/// (As observer) called after the SetServiceLoggingLevels() function is finished.
		/// </summary>
		public abstract void PostSetServiceLoggingLevels(string serviceName, IEnumerable<LoggingLevel> loggingLevels, bool enable);

		/// <summary>
		/// (As observer) called before the DisableAllServicesLoggingLevels() function is finished.
		/// </summary>
		public abstract void PreDisableAllServicesLoggingLevels();

		/// <summary>
		/// (As observer) called after th DisableAllServicesLoggingLevels() function is finished.
		/// </summary>
		public abstract void PostDisableAllServicesLoggingLevels();

		/// <summary>
		/// (As observer) called before the DisableServiceLogging() function is finished.
		/// </summary>
		public abstract void PreDisableServiceLogging(string serviceName);

		/// <summary>
		/// (As observer) called after the DisableServiceLogging() function is finished.
		/// </summary>
		public abstract void PostDisableServiceLogging(string serviceName);

		/// <summary>
		/// (As observer) called before the GetServiceLog() function is finished.
		/// </summary>
		public abstract void PreGetServiceLog(string serviceName);

		/// <summary>
		/// (As observer) called after the GetServiceLog() function is finished.
		/// </summary>
		public abstract void PostGetServiceLog(string serviceName);

		/// <summary>
		/// (As observer) called before the ResetServiceLog() function is finished.
		/// </summary>
		public abstract void PreResetServiceLog(string serviceName);

		/// <summary>
		/// (As observer) called after the ResetServiceLog() function is finished.
		/// </summary>
		public abstract void PostResetServiceLog(string serviceName);
		
		/// <summary>
		/// (As observer) called before the RegisterRemoteConsumer() function is finished.
		/// </summary>
		public abstract void PreRegisterRemoteConsumer(RemoteConsumer remoteConsumer);

		/// <summary>
		/// (As observer) called after the RegisterRemoteConsumer() function is finished.
		/// </summary>
		public abstract void PostRegisterRemoteConsumer(RemoteConsumer remoteConsumer);

		/// <summary>
		/// (As observer) called before the UnregisterRemoteConsumer() function is finished.
		/// </summary>
		public abstract void PreUnregisterRemoteConsumer(RemoteConsumer remoteConsumer);

		/// <summary>
		/// (As observer) called after the UnregisterRemoteConsumer() function is finished.
		/// </summary>
		public abstract void PostUnregisterRemoteConsumer(RemoteConsumer remoteConsumer);

		/// <summary>
		/// (As observer) called before the EnableRemotePublishing() function is finished.
		/// </summary>
		public abstract void PreEnableRemotePublishing(bool enable);

		/// <summary>
		/// (As observer) called after the EnableRemotePublishing() function is finished.
		/// </summary>
		public abstract void PostEnableRemotePublishing(bool enable);

		/// <summary>
		/// (As observer) called before the IsRemotePublishingEnabled() function is finished.
		/// </summary>
		public abstract void PreIsRemotePublishingEnabled();

		/// <summary>
		/// (As observer) called after the IsRemotePublishingEnabled() function is finished.
		/// </summary>
		public abstract void PostIsRemotePublishingEnabled();
		#endregion
	}
}
