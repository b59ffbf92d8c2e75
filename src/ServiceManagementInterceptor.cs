/*
 * Exposes the ServiceManagement operations by forwarding each one to a separately supplied
 * IServiceManagementSecureDelegator, adding the SecurityCredentials captured in OnInit as the
 * first argument. Before any forwarding call, the SecureDelegator property must be assigned,
 * because those calls dereference it without a null check; OnInit should also run first, or the
 * delegator receives null credentials. The lifecycle hooks OnReinit, OnRegister, OnRelease and
 * OnDispose pass through to the delegator. Release and dispose failures are caught and logged as
 * warnings, and two static flags keep a run of repeated failures from logging more than once.
 * Dispose drops the delegator, credentials and observer, so the instance needs a new delegator and
 * a new OnInit before it can forward again.
 */
using System;
using System.Collections.Generic;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Framework.Component;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;

namespace BrariVan.Core.ServiceManagement
{
    /// <summary>
    /// Represents an implementation of <see cref="BrariVan.Core.ServiceManagement.ServiceManagement"/> class that intercepts
    /// the secure calls and delegate them to another implementation of <see cref="BrariVan.Core.ServiceManagement.ServiceManagement"/>, ensuring the security of the service.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    public class ServiceManagementInterceptor : ServiceManagement
    {
        #region Member Variables
        /// <summary>
        /// Set only by OnInit and cleared by Dispose; every forwarding call passes this value
        /// unchanged as the delegator's first argument, so OnReinit leaves it as it was.
        /// </summary>
        private SecurityCredentials _credentials = null;
        /// <summary>
        /// Target of every forwarding call; assigned from outside through SecureDelegator and set
        /// to null again by Dispose.
        /// </summary>
        private IServiceManagementSecureDelegator _secureDelegator = null;
        /// <summary>
        /// Held only for the Observer property; nothing in this class reads it to send
        /// notifications.
        /// </summary>
        private AbstractServiceManagementObserver _observer = null;
        /// <summary>
        /// Static, so it is shared by every interceptor in the process: a release failure in one
        /// instance silences release warnings from all of them until some instance releases
        /// successfully again.
        /// </summary>
        private static bool _logOnReleaseError = true;
        /// <summary>
        /// Static like the release flag; it works the same way for dispose failures, and a
        /// successful delegator OnDispose in any instance re-arms the warning.
        /// </summary>
        private static bool _logOnDisposeError = true;
        #endregion Member Variables

        #region Properties
        /// <summary>
        /// Holds a reference to a class of type <see cref="IServiceManagementSecureDelegator"/> to be used
        /// to delegate all secure calls.
        /// </summary>
        public IServiceManagementSecureDelegator SecureDelegator
        {
            // Returns null until a delegator is assigned, and again after Dispose.
            get
            {
                return _secureDelegator;
            }

            // Nothing checks the assigned value, and a new delegator does not receive OnInit or
            // OnRegister from this setter; the caller decides when those hooks run.
            set
            {
                _secureDelegator = value;
            }
        }
        #endregion Properties

        #region implemented abstract members of ServiceManagement

        /// <summary>
        /// Always reports ServiceManagementConstants.InformationNotAvailable because this object
        /// has no endpoint of its own; assignments are accepted and discarded.
        /// </summary>
        public override string Host
        {
            get
            {
                return ServiceManagementConstants.InformationNotAvailable;
            }

            set
            {
                // NOT NEEDED HERE - mainly the secure delegator will be loaded locally.
            }
        }

        /// <summary>
        /// Always returns -1 as a marker for "no port", and values assigned to it are ignored,
        /// matching Host.
        /// </summary>
        public override int Port
        {
            get
            {
                return -1;
            }

            set
            {
                // NOT NEEDED HERE - mainly the secure delegator will be loaded locally.
            }
        }

        /// <summary>
        /// Each override from here to IsRemotePublishingEnabled follows one pattern: call the
        /// delegator method of the same name with _credentials first and the caller's arguments
        /// after it, then return its result unchanged. Nothing is validated here, so null or empty
        /// arguments and any exception the delegator throws reach the caller as they are.
        /// </summary>
        public override int RequestAuditMergeAssets(System.Collections.Generic.IList<int> assetIds, bool trackProgress)
        {
            return SecureDelegator.RequestAuditMergeAssets(_credentials, assetIds, trackProgress);
        }

        public override RequestProgress RequestDeleteAuditBaseLines(System.Collections.Generic.IList<string> baseLineFilesToDelete)
        {
            return SecureDelegator.RequestDeleteAuditBaseLines(_credentials, baseLineFilesToDelete);
        }

        public override int RequestDiscoverAssets(bool trackProgress)
        {
            return SecureDelegator.RequestDiscoverAssets(_credentials, trackProgress);
        }

        public override int RequestMerge(bool trackProgress)
        {
            return SecureDelegator.RequestMerge(_credentials, trackProgress);
        }

        /// <summary>
        /// Cancellation carries no request id, so the delegator works out which merge to cancel
        /// from the credentials alone.
        /// </summary>
        public override void CancelMergeRequest()
        {
            SecureDelegator.CancelMergeRequest(_credentials);
        }

        public override void CancelReceiveRequest()
        {
            SecureDelegator.CancelReceiveRequest(_credentials);
        }

        public override bool IsMAPIStayConnectedEnabled()
        {
            return SecureDelegator.IsMAPIStayConnectedEnabled(_credentials);
        }

        public override bool IsReceiveRunning()
        {
            return SecureDelegator.IsReceiveRunning(_credentials);
        }

        /// <summary>
        /// The request id is the int that calls such as RequestAuditMergeAssets or RequestMerge
        /// returned, passed back through without being checked.
        /// </summary>
        public override void RequestStopProgressTracking(int requestId)
        {
            SecureDelegator.RequestStopProgressTracking(_credentials, requestId);
        }

        public override void RequestStopRequest(int requestId)
        {
            SecureDelegator.RequestStopRequest(_credentials, requestId);
        }

        public override AuditRequestProgress RequestAuditProgress(int auditRequestId)
        {
            return SecureDelegator.RequestAuditProgress(_credentials, auditRequestId);
        }

        public override AssetDiscoveryRequestProgress RequestAssetDiscoveryProgress(int assetDiscoveryRequestId)
        {
            return SecureDelegator.RequestAssetDiscoveryProgress(_credentials, assetDiscoveryRequestId);
        }

        public override MergeRequestProgress RequestMergeProgress(int mergeRequestId)
        {
            return SecureDelegator.RequestMergeProgress(_credentials, mergeRequestId);
        }

        public override int RequestEmailReceive()
        {
            return SecureDelegator.RequestEmailReceive(_credentials);
        }

        /// <summary>
        /// The bulk start, stop and restart calls return a ServiceInfoDictionary, while the
        /// single-service forms below return one ServiceStatus.
        /// </summary>
        public override ServiceInfoDictionary ServicesStart()
        {
            return SecureDelegator.ServicesStart(_credentials);
        }

        public override ServiceInfoDictionary ServicesStop()
        {
            return SecureDelegator.ServicesStop(_credentials);
        }

        public override ServiceInfoDictionary ServicesRestart()
        {
            return SecureDelegator.ServicesRestart(_credentials);
        }

        public override ServiceStatus ServiceStart(string serviceName)
        {
            return SecureDelegator.ServiceStart(_credentials, serviceName);
        }

        public override ServiceStatus ServiceStop(string serviceName)
        {
            return SecureDelegator.ServiceStop(_credentials, serviceName);
        }

        public override ServiceStatus ServiceRestart(string serviceName)
        {
            return SecureDelegator.ServiceRestart(_credentials, serviceName);
        }

        public override ServiceInfoDictionary GetServicesInfos()
        {
            return SecureDelegator.GetServicesInfos(_credentials);
        }

        public override ServiceInfo GetServiceInfo(string serviceName)
        {
            return SecureDelegator.GetServiceInfo(_credentials, serviceName);
        }

        public override ServiceStatusDictionary GetServicesStatus()
        {
            return SecureDelegator.GetServicesStatus(_credentials);
        }

        public override ServiceStatus GetServiceStatus(string serviceName)
        {
            return SecureDelegator.GetServiceStatus(_credentials, serviceName);
        }

        public override StatusValueCollection GetServiceStatusValues(string serviceName)
        {
            return SecureDelegator.GetServiceStatusValues(_credentials, serviceName);
        }

        /// <summary>
        /// The monitor service name and, for VerifyMonitorConfiguration, the untyped configuration
        /// object are forwarded as they are; what the object must contain is set by the delegator.
        /// </summary>
        public override MonitorCycleEndStatus ExecuteMonitoringCycle(string monitorServiceName)
        {
            return SecureDelegator.ExecuteMonitoringCycle(_credentials, monitorServiceName);
        }

        public override MonitorCycleBeginStatus BeginMonitoringCycle(string monitorServiceName)
        {
            return SecureDelegator.BeginMonitoringCycle(_credentials, monitorServiceName);
        }

        public override bool IsNonBlockingMonitoringCycleExecuting(string monitorServiceName)
        {
            return SecureDelegator.IsNonBlockingMonitoringCycleExecuting(_credentials, monitorServiceName);
        }

        public override object VerifyMonitorConfiguration(string monitorServiceName, object configurationParameters)
        {
            return SecureDelegator.VerifyMonitorConfiguration(_credentials, monitorServiceName, configurationParameters);
        }

        /// <summary>
        /// The WSCM overloads differ only in how the target services and the optional host name are
        /// given; each overload maps to the delegator overload that has the same parameter list
        /// plus credentials.
        /// </summary>
        public override ServiceInfoDictionary WSCMRestartServices()
        {
            return SecureDelegator.WSCMRestartServices(_credentials);
        }

        public override ServiceInfoDictionary WSCMRestartServices(string hostName)
        {
            return SecureDelegator.WSCMRestartServices(_credentials, hostName);
        }

        public override ServiceInfoDictionary WSCMRestartServices(System.Collections.Generic.IEnumerable<string> windowsServicesNames)
        {
            return SecureDelegator.WSCMRestartServices(_credentials, windowsServicesNames);
        }

        public override ServiceInfoDictionary WSCMRestartServices(System.Collections.Generic.IEnumerable<string> windowsServicesNames, string hostName)
        {
            return SecureDelegator.WSCMRestartServices(_credentials, windowsServicesNames, hostName);
        }

        public override ServiceInfoDictionary WSCMRestartServices(ServiceInfoDictionary serviceInfoDictionary)
        {
            return SecureDelegator.WSCMRestartServices(_credentials, serviceInfoDictionary);
        }

        public override ServiceStatus WSCMRestartService(string windowsServiceName)
        {
            return SecureDelegator.WSCMRestartService(_credentials, windowsServiceName);
        }

        public override ServiceStatus WSCMRestartService(string windowsServiceName, string hostName)
        {
            return SecureDelegator.WSCMRestartService(_credentials, windowsServiceName, hostName);
        }

        public override ServiceStatus WSCMStartService(string windowsServiceName)
        {
            return SecureDelegator.WSCMStartService(_credentials, windowsServiceName);
        }

        public override ServiceInfoDictionary WSCMStartServices(System.Collections.Generic.IEnumerable<string> windowsServicesNames)
        {
            return SecureDelegator.WSCMStartServices(_credentials, windowsServicesNames);
        }

        public override ServiceInfoDictionary WSCMStartServices(System.Collections.Generic.IEnumerable<string> windowsServicesNames, string hostName)
        {
            return SecureDelegator.WSCMStartServices(_credentials, windowsServicesNames, hostName);
        }

        public override ServiceInfoDictionary WSCMStartServices(ServiceInfoDictionary serviceInfoDictionary)
        {
            return SecureDelegator.WSCMStartServices(_credentials, serviceInfoDictionary);
        }

        public override ServiceStatus WSCMStartService(string windowsServiceName, string hostName)
        {
            return SecureDelegator.WSCMStartService(_credentials, windowsServiceName, hostName);
        }

        public override ServiceStatus WSCMStopService(string windowsServiceName)
        {
            return SecureDelegator.WSCMStopService(_credentials, windowsServiceName);
        }

        public override ServiceInfoDictionary WSCMStopServices(System.Collections.Generic.IEnumerable<string> windowsServicesNames)
        {
            return SecureDelegator.WSCMStopServices(_credentials, windowsServicesNames);
        }

        public override ServiceInfoDictionary WSCMStopServices(System.Collections.Generic.IEnumerable<string> windowsServicesNames, string hostName)
        {
            return SecureDelegator.WSCMStopServices(_credentials, windowsServicesNames, hostName);
        }

        public override ServiceInfoDictionary WSCMStopServices(ServiceInfoDictionary serviceInfoDictionary)
        {
            return SecureDelegator.WSCMStopServices(_credentials, serviceInfoDictionary);
        }

        public override ServiceStatus WSCMStopService(string windowsServiceName, string hostName)
        {
            return SecureDelegator.WSCMStopService(_credentials, windowsServiceName, hostName);
        }

        public override ServiceStatus WSCMGetServiceStatus(string windowsServiceName)
        {
            return SecureDelegator.WSCMGetServiceStatus(_credentials, windowsServiceName);
        }

        public override ServiceStatus WSCMGetServiceStatus(string windowsServiceName, string hostName)
        {
            return SecureDelegator.WSCMGetServiceStatus(_credentials, windowsServiceName, hostName);
        }

        public override ServiceInfoDictionary WSCMGetServicesInfo(System.Collections.Generic.IEnumerable<string> windowsServicesNames)
        {
            return SecureDelegator.WSCMGetServicesInfo(_credentials, windowsServicesNames);
        }

        public override ServiceInfoDictionary WSCMGetServicesInfo(System.Collections.Generic.IEnumerable<string> windowsServicesNames, string hostName)
        {
            return SecureDelegator.WSCMGetServicesInfo(_credentials, windowsServicesNames, hostName);
        }

        /// <summary>
        /// This single-name overload still returns a ServiceInfoDictionary, the same as the
        /// collection-based forms.
        /// </summary>
        public override ServiceInfoDictionary WSCMGetServicesInfo(string windowsServicesName)
        {
            return SecureDelegator.WSCMGetServicesInfo(_credentials, windowsServicesName);
        }

        public override ServiceInfoDictionary WSCMGetServicesInfo(string windowsServiceName, string hostName)
        {
            return SecureDelegator.WSCMGetServicesInfo(_credentials, windowsServiceName, hostName);
        }

        /// <summary>
        /// The logging controls below change or read the delegator's logging settings with the same
        /// credentials; they do not touch this class's own Log calls.
        /// </summary>
        public override bool IsFilteredLoggingEnabled()
        {
            return SecureDelegator.IsFilteredLoggingEnabled(_credentials);
        }

        public override void EnableFilteredLogging(bool enable)
        {
            SecureDelegator.EnableFilteredLogging(_credentials, enable);
        }

        public override void SetUnfilteredLoggingLevel(LoggingLevel loggingLevel, bool enable)
        {
            SecureDelegator.SetUnfilteredLoggingLevel(_credentials, loggingLevel, enable);
        }

        public override void SetServiceLoggingLevel(string serviceName, LoggingLevel loggingLevel, bool enable)
        {
            SecureDelegator.SetServiceLoggingLevel(_credentials, serviceName, loggingLevel, enable);
        }

        public override void SetServiceLoggingLevels(string serviceName, IEnumerable<LoggingLevel> loggingLevels, bool enable)
        {
            SecureDelegator.SetServiceLoggingLevels(_credentials, serviceName, loggingLevels, enable);
        }

        public override void DisableAllServicesLoggingLevels()
        {
            SecureDelegator.DisableAllServicesLoggingLevels(_credentials);
        }

        public override void DisableServiceLogging(string serviceName)
        {
            SecureDelegator.DisableServiceLogging(_credentials, serviceName);
        }

        public override ServiceLog GetServiceLog(string serviceName)
        {
            return SecureDelegator.GetServiceLog(_credentials, serviceName);
        }

        public override void ResetServiceLog(string serviceName)
        {
            SecureDelegator.ResetServiceLog(_credentials, serviceName);
        }

        /// <summary>
        /// The remote consumer object is handed over as it is, so the same instance should be used
        /// when unregistering through the method below.
        /// </summary>
        public override void RegisterRemoteConsumer(RemoteConsumer remoteConsumer)
        {
            SecureDelegator.RegisterRemoteConsumer(_credentials, remoteConsumer);
        }

        public override void UnregisterRemoteConsumer(RemoteConsumer remoteConsumer)
        {
            SecureDelegator.UnregisterRemoteConsumer(_credentials, remoteConsumer);
        }

        public override void EnableRemotePublishing(bool enable)
        {
            SecureDelegator.EnableRemotePublishing(_credentials, enable);
        }

        public override bool IsRemotePublishingEnabled()
        {
            return SecureDelegator.IsRemotePublishingEnabled(_credentials);
        }

        /// <summary>
        /// A direct cast: an initData that is not SecurityCredentials throws InvalidCastException
        /// before any field changes, and a null initData stores null credentials without an error.
        /// </summary>
        public override void OnInit(object initData)
        {
            _credentials = (SecurityCredentials)initData;
        }

        /// <summary>
        /// Forwards initData to the delegator when one is set and otherwise does nothing;
        /// _credentials is not refreshed here, so later calls keep using the credentials from
        /// OnInit.
        /// </summary>
        public override void OnReinit(object initData)
        {
            if (SecureDelegator != null)
            {
                SecureDelegator.OnReinit(initData);
            }
        }

        /// <summary>
        /// Runs the full Dispose path, so disposing the interceptor also calls OnDispose on its
        /// delegator and clears the stored state.
        /// </summary>
        public override void OnDispose()
        {
            this.Dispose();
        }

        /// <summary>
        /// Skipped without error when no delegator is assigned yet, so the order of registration
        /// and delegator assignment is not enforced here.
        /// </summary>
        public override void OnRegister()
        {
            if (SecureDelegator != null)
            {
                SecureDelegator.OnRegister();
            }
        }

        /// <summary>
        /// Errors are reported as warnings rather than thrown, so a caller never sees a release
        /// failure. For example, two failing releases in a row log once, a successful one re-arms
        /// the flag, and the next failure logs again.
        /// </summary>
        public override void OnRelease()
        {
            try
            {
                // There is no null check here, unlike OnRegister and Dispose, so a missing
                // delegator raises NullReferenceException, which the catch below treats as an
                // ordinary release failure.
                SecureDelegator.OnRelease();
                // Reached only when OnRelease returns normally; this re-arms logging for the next
                // failure.
                _logOnReleaseError = true;
            }
            catch (Exception e)
            {
                if (_logOnReleaseError)
                {
                    Log.Warn(ServiceLoggingCategory, "Problems releasing Secure Delegator. Details: " + e.Message);
                    // Clearing the flag after the first warning turns later consecutive failures
                    // into silent no-ops.
                    _logOnReleaseError = false;
                }
            }
        }

        /// <summary>
        /// Hands the delegator its OnDispose hook rather than its Dispose method, then always
        /// clears the references. A second call finds SecureDelegator null, skips the delegator and
        /// only clears the fields again.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                try
                {
                    // With no delegator there is nothing to dispose, so _logOnDisposeError keeps
                    // its current value.
                    if (SecureDelegator != null)
                    {
                        SecureDelegator.OnDispose();
                        _logOnDisposeError = true;
                    }
                }
                catch (Exception e)
                {
                    // Same one-warning-per-run scheme as OnRelease; the exception is swallowed so
                    // that cleanup still continues.
                    if (_logOnDisposeError)
                    {
                        Log.Warn(ServiceLoggingCategory, "Problems disposing Secure Delegator. Details: " + e.Message);
                        _logOnDisposeError = false;
                    }
                }
            }
            finally
            {
                // In the finally block so the references are dropped even if the delegator or
                // Log.Warn throws; because the setter is used, SecureDelegator reads null
                // afterwards.
                SecureDelegator = null;
                _credentials = null;
                _observer = null;
            }
        }

        /// <summary>
        /// Unlike the credentialed calls, instance information and IsRunning come straight from the
        /// delegator without passing _credentials.
        /// </summary>
        public override InstanceInformation GetInstanceInformation()
        {
            return SecureDelegator.GetInstanceInformation();
        }

        /// <summary>
        /// Reflects the delegator's running state and throws NullReferenceException if read before
        /// a delegator is assigned or after Dispose.
        /// </summary>
        public override bool IsRunning
        {
            get
            {
                return SecureDelegator.IsRunning;
            }
        }

        /// <summary>
        /// Stored and returned without being used elsewhere in this class; Dispose resets it to
        /// null.
        /// </summary>
        public override AbstractServiceManagementObserver Observer
        {
            get
            {
                return _observer;
            }

            set
            {
                _observer = value;
            }
        }

        #endregion implemented abstract members of ServiceManagement

    }
}
