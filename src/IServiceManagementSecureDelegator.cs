using System;
using System.Collections.Generic;

using BrariVan.Core.Credential;
using BrariVan.Framework.Component;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;

namespace BrariVan.Core.ServiceManagement
{
	#region IServiceManagementSecureDelegator Interface

	/// <summary>
	/// Contract for remotely driving the background services; every operation except
	/// GetInstanceInformation and the lifecycle hooks takes the caller's credentials.
	/// Implementations are disposable, so callers own disposal.
	/// </summary>
	public interface IServiceManagementSecureDelegator : IDisposable
	{
		#region Public Methods

		/// <summary>
		/// Takes no credentials, unlike the other operations, so it must expose only data that may
		/// be read without authorization.
		/// </summary>
		InstanceInformation GetInstanceInformation();
		/// <summary>
		/// Returns the id of the queued request; pass it to RequestAuditProgress,
		/// RequestStopProgressTracking or RequestStopRequest.
		/// </summary>
		int RequestAuditMergeAssets(SecurityCredentials credentials, IList<int> assetIds, bool trackProgress);
		/// <summary>
		/// Unlike the other requests this returns a progress object directly rather than an id.
		/// </summary>
		RequestProgress RequestDeleteAuditBaseLines(SecurityCredentials credentials, IList<string> baseLineFilesToDelete);
		/// <summary>
		/// The returned id is the key for RequestAssetDiscoveryProgress and for stopping the
		/// request.
		/// </summary>
		int RequestDiscoverAssets(SecurityCredentials credentials, bool trackProgress);
		/// <summary>
		/// The returned id is the key for RequestMergeProgress; CancelMergeRequest cancels without
		/// needing it.
		/// </summary>
		int RequestMerge(SecurityCredentials credentials, bool trackProgress);
		void CancelMergeRequest(SecurityCredentials credentials);
		/// <summary>
		/// Cancels the e-mail receive started by RequestEmailReceive; it takes no request id.
		/// </summary>
		void CancelReceiveRequest(SecurityCredentials credentials);
		bool IsMAPIStayConnectedEnabled(SecurityCredentials credentials);
		bool IsReceiveRunning(SecurityCredentials credentials);
		/// <summary>
		/// Stops reporting progress for the request without stopping the request itself, unlike
		/// RequestStopRequest.
		/// </summary>
		void RequestStopProgressTracking(SecurityCredentials credentials, int requestId);
		/// <summary>
		/// Asks the request identified by requestId to stop; its state passes through Stopping
		/// before Stopped.
		/// </summary>
		void RequestStopRequest(SecurityCredentials credentials, int requestId);
		AuditRequestProgress RequestAuditProgress(SecurityCredentials credentials, int auditRequestId);
		AssetDiscoveryRequestProgress RequestAssetDiscoveryProgress(SecurityCredentials credentials, int assetDiscoveryRequestId);
		MergeRequestProgress RequestMergeProgress(SecurityCredentials credentials, int mergeRequestId);
		/// <summary>
		/// Returns a request id, like the other Request methods.
		/// </summary>
		int RequestEmailReceive(SecurityCredentials credentials);
		/// <summary>
		/// Acts on all managed services at once and returns one entry per service keyed by service
		/// name.
		/// </summary>
		ServiceInfoDictionary ServicesStart(SecurityCredentials credentials);
		ServiceInfoDictionary ServicesStop(SecurityCredentials credentials);
		ServiceInfoDictionary ServicesRestart(SecurityCredentials credentials);
		/// <summary>
		/// Acts on one service by name and returns its resulting status.
		/// </summary>
		ServiceStatus ServiceStart(SecurityCredentials credentials, string serviceName);
		ServiceStatus ServiceStop(SecurityCredentials credentials, string serviceName);
		ServiceStatus ServiceRestart(SecurityCredentials credentials, string serviceName);
		ServiceInfoDictionary GetServicesInfos(SecurityCredentials credentials);
		ServiceInfo GetServiceInfo(SecurityCredentials credentials, string serviceName);

		/// <summary>
		/// Same keys as GetServicesInfos, but holding only each service's status.
		/// </summary>
		ServiceStatusDictionary GetServicesStatus(SecurityCredentials credentials);
		ServiceStatus GetServiceStatus(SecurityCredentials credentials, string serviceName);
		StatusValueCollection GetServiceStatusValues(SecurityCredentials credentials, string serviceName);
		/// <summary>
		/// Runs a monitoring cycle to completion for the named monitor and reports success or
		/// error.
		/// </summary>
		MonitorCycleEndStatus ExecuteMonitoringCycle(SecurityCredentials credentials, string monitorServiceName);
		/// <summary>
		/// Starts a cycle without waiting; poll IsNonBlockingMonitoringCycleExecuting to learn when
		/// it ends. OtherCycleRunning means a cycle was already active.
		/// </summary>
		MonitorCycleBeginStatus BeginMonitoringCycle(SecurityCredentials credentials, string monitorServiceName);
		bool IsNonBlockingMonitoringCycleExecuting(SecurityCredentials credentials, string monitorServiceName);
		/// <summary>
		/// Configuration and result are untyped, so caller and the named monitor must agree on
		/// their shape.
		/// </summary>
		object VerifyMonitorConfiguration(SecurityCredentials credentials, string monitorServiceName, object configurationParameters);

		#region Web Service Control Manager Methods

		/// <summary>Attempts to stop the services and then attempts to start the same services.</summary>
		/// <param name="credentials">The credentials under which the operation on the services should be performed.</param>
		/// <returns>An <see cref="ServiceInfoDictionary"/> where each <see cref="ServiceInfo"/> object will contain the status of each of the windows services.</returns>
		ServiceInfoDictionary WSCMRestartServices(SecurityCredentials credentials);

		/// <summary>Attempts to stop the services on <paramref name="hostName"/> and then attempts to start the same services.</summary>
		/// <param name="credentials">The credentials under which the operation on the services should be performed.</param>
		/// <param name="hostName">The name of the machine that hosts the windows services.</param>
		/// <returns>An <see cref="ServiceInfoDictionary"/> where each <see cref="ServiceInfo"/> object will contain the status of each of the windows services.</returns>
		ServiceInfoDictionary WSCMRestartServices(SecurityCredentials credentials, string hostName);

		/// <summary>Attempts to stop the windows services named <paramref name="windowsServicesNames"/> and then attempts to start the same services.</summary>
		/// <param name="credentials">The credentials under which the operation on the services should be performed.</param>
		/// <param name="windowsServicesNames">The windows services names.</param>
		/// <returns>An <see cref="ServiceInfoDictionary"/> where each <see cref="ServiceInfo"/> object will contain the status of each of the windows services.</returns>
		ServiceInfoDictionary WSCMRestartServices(SecurityCredentials credentials, IEnumerable<string> windowsServicesNames);

		/// <summary>Attempts to stop the windows services named <paramref name="windowsServicesNames"/> and then attempts to start the same services.</summary>
		/// <param name="credentials">The credentials under which the operation on the services should be performed.</param>
		/// <param name="windowsServicesNames">The windows services names.</param>
		/// <param name="hostName">The name of the machine that hosts the windows services.</param>
		/// <returns>An <see cref="ServiceInfoDictionary"/> where each <see cref="ServiceInfo"/> object will contain the status of each of the windows services.</returns>
		ServiceInfoDictionary WSCMRestartServices(SecurityCredentials credentials, IEnumerable<string> windowsServicesNames, string hostName);

		/// <summary>Attempts to stop the services in <paramref name="serviceInfoDictionary"/> and then attempts to start the same services.</summary>
		/// <param name="credentials">The credentials under which the operation on the services should be performed.</param>
		/// <param name="serviceInfoDictionary">The <see cref="ServiceInfo"/> objects for the windows services that need to be restarted.</param>
		/// <returns>An <see cref="ServiceInfoDictionary"/> where each <see cref="ServiceInfo"/> object will contain the status of each of the windows services.</returns>
		ServiceInfoDictionary WSCMRestartServices(SecurityCredentials credentials, ServiceInfoDictionary serviceInfoDictionary);

		/// <summary>Attempts to stop the windows service named <paramref name="windowsServiceName"/> and then attempts to start it.</summary>
		/// <param name="credentials">The credentials under which the operation on the service should be performed.</param>
		/// <param name="windowsServiceName">The windows service name.</param>
		/// <returns>The status of the service after the attempt to restart it.</returns>
		ServiceStatus WSCMRestartService(SecurityCredentials credentials, string windowsServiceName);

		/// <summary>Attempts to stop the windows service named <paramref name="windowsServiceName"/> and then attempts to start it.</summary>
		/// <param name="credentials">The credentials under which the operation on the service should be performed.</param>
		/// <param name="windowsServiceName">The windows service name.</param>
		/// <param name="hostName">The name of the machine that hosts the windows service.</param>
		/// <returns>The status of the service after the attempt to restart it.</returns>
		ServiceStatus WSCMRestartService(SecurityCredentials credentials, string windowsServiceName, string hostName);

		/// <summary>Attempts to start the windows service named <paramref name="windowsServiceName"/>.</summary>
		/// <param name="credentials">The credentials under which the operation on the service should be performed.</param>
		/// <param name="windowsServiceName">The windows service name.</param>
		/// <returns>The status of the service after the attempt to start it.</returns>
		ServiceStatus WSCMStartService(SecurityCredentials credentials, string windowsServiceName);

		/// <summary>Attempts to start the windows services named <paramref name="windowsServicesNames"/>.</summary>
		/// <param name="credentials">The credentials under which the operation on the services should be performed.</param>
		/// <param name="windowsServicesNames">The windows services names.</param>
		/// <returns>An <see cref="ServiceInfoDictionary"/> where each <see cref="ServiceInfo"/> object will contain the status of each of the windows services.</returns>
		ServiceInfoDictionary WSCMStartServices(SecurityCredentials credentials, IEnumerable<string> windowsServicesNames);

		/// <summary>Attempts to start the windows services named <paramref name="windowsServicesNames"/>.</summary>
		/// <param name="credentials">The credentials under which the operation on the services should be performed.</param>
		/// <param name="windowsServicesNames">The windows services names.</param>
		/// <param name="hostName">The name of the machine that hosts the windows services.</param>
		/// <returns>An <see cref="ServiceInfoDictionary"/> where each <see cref="ServiceInfo"/> object will contain the status of each of the windows services.</returns>
		ServiceInfoDictionary WSCMStartServices(SecurityCredentials credentials, IEnumerable<string> windowsServicesNames, string hostName);

		/// <summary>Attempts to start the services in <paramref name="serviceInfoDictionary"/>.</summary>
		/// <param name="credentials">The credentials under which the operation on the services should be performed.</param>
		/// <param name="serviceInfoDictionary">The <see cref="ServiceInfo"/> objects for the windows services that need to be started.</param>
		/// <returns>An <see cref="ServiceInfoDictionary"/> where each <see cref="ServiceInfo"/> object will contain the status of each of the windows services.</returns>
		ServiceInfoDictionary WSCMStartServices(SecurityCredentials credentials, ServiceInfoDictionary serviceInfoDictionary);

		/// <summary>Attempts to start the windows service named <paramref name="windowsServiceName"/>.</summary>
		/// <param name="credentials">The credentials under which the operation on the service should be performed.</param>
		/// <param name="windowsServiceName">The windows service name.</param>
		/// <param name="hostName">The name of the machine that hosts the windows service.</param>
		/// <returns>The status of the service after the attempt to start it.</returns>
		ServiceStatus WSCMStartService(SecurityCredentials credentials, string windowsServiceName, string hostName);

		/// <summary>Attempts to stop the windows service named <paramref name="windowsServiceName"/>.</summary>
		/// <param name="credentials">The credentials under which the operation on the service should be performed.</param>
		/// <param name="windowsServiceName">The windows service name.</param>
		/// <returns>The status of the service after the attempt to stop it.</returns>
		ServiceStatus WSCMStopService(SecurityCredentials credentials, string windowsServiceName);

		/// <summary>Attempts to stop the windows services named <paramref name="windowsServicesNames"/>.</summary>
		/// <param name="credentials">The credentials under which the operation on the services should be performed.</param>
		/// <param name="windowsServicesNames">The windows services names.</param>
		/// <returns>An <see cref="ServiceInfoDictionary"/> where each <see cref="ServiceInfo"/> object will contain the status of each of the windows services.</returns>
		ServiceInfoDictionary WSCMStopServices(SecurityCredentials credentials, IEnumerable<string> windowsServicesNames);

		/// <summary>Attempts to stop the windows services named <paramref name="windowsServicesNames"/>.</summary>
		/// <param name="credentials">The credentials under which the operation on the services should be performed.</param>
		/// <param name="windowsServicesNames">The windows services names.</param>
		/// <param name="hostName">The name of the machine that hosts the windows services.</param>
		/// <returns>An <see cref="ServiceInfoDictionary"/> where each <see cref="ServiceInfo"/> object will contain the status of each of the windows services.</returns>
		ServiceInfoDictionary WSCMStopServices(SecurityCredentials credentials, IEnumerable<string> windowsServicesNames, string hostName);

		/// <summary>Attempts to stop the services in <paramref name="serviceInfoDictionary"/>.</summary>
		/// <param name="credentials">The credentials under which the operation on the services should be performed.</param>
		/// <param name="serviceInfoDictionary">The <see cref="ServiceInfo"/> objects for the windows services that need to be stopped.</param>
		/// <returns>An <see cref="ServiceInfoDictionary"/> where each <see cref="ServiceInfo"/> object will contain the status of each of the windows services.</returns>
		ServiceInfoDictionary WSCMStopServices(SecurityCredentials credentials, ServiceInfoDictionary serviceInfoDictionary);

		/// <summary>Attempts to stop the windows service named <paramref name="windowsServiceName"/>.</summary>
		/// <param name="credentials">The credentials under which the operation on the service should be performed.</param>
		/// <param name="windowsServiceName">The windows service name.</param>
		/// <param name="hostName">The name of the machine that hosts the windows service.</param>
		/// <returns>The status of the service after the attempt to stop it.</returns>
		ServiceStatus WSCMStopService(SecurityCredentials credentials, string windowsServiceName, string hostName);

		/// <summary>Attempts to retrieve the status of the given windows service.</summary>
		/// <param name="credentials">The credentials under which the operation on the service should be performed.</param>
		/// <param name="windowsServiceName">The name of the windows service that is being queried for status.</param>
		/// <returns>The status of the service being queried.</returns>
		ServiceStatus WSCMGetServiceStatus(SecurityCredentials credentials, string windowsServiceName);

		/// <summary>Attempts to retrieve the status of the given windows service.</summary>
		/// <param name="credentials">The credentials under which the operation on the service should be performed.</param>
		/// <param name="windowsServiceName">The name of the windows service that is being queried for status.</param>
		/// <param name="hostName">The name of the machine that hosts the windows service.</param>
		/// <returns>The status of the service being queried.</returns>
		ServiceStatus WSCMGetServiceStatus(SecurityCredentials credentials, string windowsServiceName, string hostName);

		/// <summary>Gets the <see cref="ServiceInfo"/>s for the given windows services.</summary>
		/// <param name="credentials">The credentials under which the operation on the services should be performed.</param>
		/// <param name="windowsServicesNames">The windows services names.</param>
		/// <returns>An <see cref="ServiceInfoDictionary"/> that represents the requested windows services.</returns>
		ServiceInfoDictionary WSCMGetServicesInfo(SecurityCredentials credentials, IEnumerable<string> windowsServicesNames);

		/// <summary>Gets the <see cref="ServiceInfo"/>s for the windows services under the specified host.</summary>
		/// <param name="credentials">The credentials under which the operation on the services should be performed.</param>
		/// <param name="windowsServicesNames">The windows services names.</param>
		/// <param name="hostName">The name of the machine that hosts the requested windows services.</param>
		/// <returns>An <see cref="ServiceInfoDictionary"/> that represents the windows services residing on the given hosting machine.</returns>
		ServiceInfoDictionary WSCMGetServicesInfo(SecurityCredentials credentials, IEnumerable<string> windowsServicesNames, string hostName);

		/// <summary>Gets the <see cref="ServiceInfo"/>s for the given windows service.</summary>
		/// <param name="credentials">The credentials under which the operation on the services should be performed.</param>
		/// <param name="windowsServicesName">The windows service name.</param>
		/// <returns>An <see cref="ServiceInfoDictionary"/> that represents the requested windows service.</returns>
		ServiceInfoDictionary WSCMGetServicesInfo(SecurityCredentials credentials, string windowsServicesName);

		/// <summary>Gets the <see cref="ServiceInfo"/>s for the windows service under the specified host.</summary>
		/// <param name="credentials">The credentials under which the operation on the services should be performed.</param>
		/// <param name="windowsServiceName">The windows service name.</param>
		/// <param name="hostName">The name of the machine that hosts the requested windows service.</param>
		/// <returns>An <see cref="ServiceInfoDictionary"/> that represents the windows service residing on the given hosting machine.</returns>
		ServiceInfoDictionary WSCMGetServicesInfo(SecurityCredentials credentials, string windowsServiceName, string hostName);

		/// <summary>
		/// Logging control: filtered logging is per service, unfiltered levels apply across
		/// services.
		/// </summary>
		bool IsFilteredLoggingEnabled(SecurityCredentials credentials);
		void EnableFilteredLogging(SecurityCredentials credentials, bool enable);
		void SetUnfilteredLoggingLevel(SecurityCredentials credentials, LoggingLevel loggingLevel, bool enable);
		void SetServiceLoggingLevel(SecurityCredentials credentials, string serviceName, LoggingLevel loggingLevel, bool enable);
		/// <summary>
		/// The enable flag applies to every level in loggingLevels.
		/// </summary>
		void SetServiceLoggingLevels(SecurityCredentials credentials, string serviceName, IEnumerable<LoggingLevel> loggingLevels, bool enable);
		void DisableAllServicesLoggingLevels(SecurityCredentials credentials);
		void DisableServiceLogging(SecurityCredentials credentials, string serviceName);
		ServiceLog GetServiceLog(SecurityCredentials credentials, string serviceName);
		void ResetServiceLog(SecurityCredentials credentials, string serviceName);
		/// <summary>
		/// Remote consumers receive published log output only while remote publishing is enabled.
		/// </summary>
		void RegisterRemoteConsumer(SecurityCredentials credentials, RemoteConsumer remoteConsumer);
		void UnregisterRemoteConsumer(SecurityCredentials credentials, RemoteConsumer remoteConsumer);
		void EnableRemotePublishing(SecurityCredentials credentials, bool enable);
		bool IsRemotePublishingEnabled(SecurityCredentials credentials);

		/// <summary>
		/// Host and Port locate the endpoint the delegator talks to; set them before use.
		/// </summary>
		bool IsRunning { get; }
		string Host { get; set; }
		int Port { get; set; }

		#endregion

		#region Lifecycle Methods

		/// <summary>
		/// Lifecycle hooks called by the hosting framework; initData is passed through untyped.
		/// </summary>
		void OnInit(object initData);
		void OnReinit(object initData);
		void OnRegister();
		void OnDispose();
		void OnRelease();

		#endregion

		#endregion
	}

	#endregion
}
