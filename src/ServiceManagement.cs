/*
 * Defines the error codes for service management and monitoring, and an abstract base class that
 * service management components derive from. The base declares the remotely visible operations:
 * request-style actions that return an int, with progress and stop methods that take an int id;
 * start, stop and status control of named services and of Windows services with an optional host;
 * monitoring-cycle hooks; and logging control. The lifecycle and connection members at the end
 * carry no ComponentMethodType attribute. Static members share one logging category, one
 * configuration manager and the component configuration sections across all derived classes, all
 * under the same component key.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.Threading;
using System.Collections;
using System.Collections.Generic;

using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using BrariVan.Core.Configuration;
using BrariVan.Core.SystemLog;
using BrariVan.Core.ClientSession;
using BrariVan.Core.SessionManagement;
using BrariVan.Core.Security;
using BrariVan.Core.Licensing;
using BrariVan.Core.BOM;
using BrariVan.Core.DataAccess;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Framework.Component;

#endregion

/*
 * WARNINGS:
 * All public and virtual methods must only use data types, 
 * including classes and enumerators, appropriate for a 
 * Web Service. They can not contain references to internal 
 * libraries and system resources.
 */

namespace BrariVan.Core.ServiceManagement
{
    #region ServiceManagementErrorCode

    /// <summary>
    /// Each instance pairs a code string with a DefaultErrorMessage template in which {0} and {1}
    /// mark where arguments go.
    /// </summary>
    [Serializable]
    public sealed class ServiceManagementErrorCode : ErrorCode
    {        
        /// <summary>
        /// Private, so only the static fields below exist; a new code means a new static field
        /// here, with a code string distinct from the others.
        /// </summary>
        private ServiceManagementErrorCode(string code)
            : base(code)
        {
        }

        /// <summary>
        /// {0} is the service name. This code and the next use the Core.SystemManagement prefix;
        /// the rest use Core.Monitoring.
        /// </summary>
        [DefaultErrorMessage("The service could not be started in the time allowed. Name={0}")]
        public static readonly ServiceManagementErrorCode FailedToStartService = new ServiceManagementErrorCode("Core.SystemManagement.001");

        [DefaultErrorMessage("The service could not be stopped in the time allowed. Name={0}")]
        public static readonly ServiceManagementErrorCode FailedToStopService = new ServiceManagementErrorCode("Core.SystemManagement.002");

        [DefaultErrorMessage("Unknown Error")]
        public static readonly ServiceManagementErrorCode UnknownMonitoringError = new ServiceManagementErrorCode("Core.Monitoring.000");

        /// <summary>
        /// {0} is the limit on the number of actions that can hold an id at once.
        /// </summary>
        [DefaultErrorMessage("Could not associate this action with an ID. The number of actions runnine went over the system's limit of {0}")]
        public static readonly ServiceManagementErrorCode TooManyActionsRunning = new ServiceManagementErrorCode("Core.Monitoring.001");

        [DefaultErrorMessage("Merge cannot be stopped.  The action will keep on running")]
        public static readonly ServiceManagementErrorCode MergeCannotBeStopped = new ServiceManagementErrorCode("Core.Monitoring.002");

        [DefaultErrorMessage("Merge process already in progress.  Cannot launch another merge process.")]
        public static readonly ServiceManagementErrorCode MergeAlreadyInProgress = new ServiceManagementErrorCode("Core.Monitoring.003");

        [DefaultErrorMessage("Audit Merge cannot be canceled.  It will keep on happening on the background")]
        public static readonly ServiceManagementErrorCode AuditMergeCannotBeStopped = new ServiceManagementErrorCode("Core.Monitoring.004");

        /// <summary>
        /// {0} is the action id that was looked up; the next code also puts the expected type in
        /// {1}.
        /// </summary>
        [DefaultErrorMessage("The Monitoring Service is not keeping track of any action whose id is {0}")]
        public static readonly ServiceManagementErrorCode ActionIdNotFound = new ServiceManagementErrorCode("Core.Monitoring.005");

        [DefaultErrorMessage("The action id {0} is not of the expected type {1}")]
        public static readonly ServiceManagementErrorCode ActionIdDoesNotMatchType = new ServiceManagementErrorCode("Core.Monitoring.006");

        [DefaultErrorMessage("Action {0} of Tye {1} is in unknown state")]
        public static readonly ServiceManagementErrorCode ActionInUnknownState = new ServiceManagementErrorCode("Core.Monitoring.007");

        [DefaultErrorMessage("Problems reading Monitoring Service configuration file.")]
        public static readonly ServiceManagementErrorCode ConfigurationFileError = new ServiceManagementErrorCode("Core.Monitoring.008");

        [DefaultErrorMessage("Asset Discovery process already in progress.  Cannot launch another Asset Discovery process.")]
        public static readonly ServiceManagementErrorCode AssetDiscoveryAlreadyInProgress = new ServiceManagementErrorCode("Core.Monitoring.009");

        [DefaultErrorMessage("Argument {0} cannot be null or empty.")]
        public static readonly ServiceManagementErrorCode NullOrEmptyParameter = new ServiceManagementErrorCode("Core.Monitoring.010");

        /// <summary>
        /// {0} is the lowest id accepted, as the template's mention of FirstValidActionId shows.
        /// </summary>
        [DefaultErrorMessage("The Action Id cannot be less than {0}, FirstValidActionId")]
        public static readonly ServiceManagementErrorCode InvalidId = new ServiceManagementErrorCode("Core.Monitoring.011");

        /// <summary>
        /// The template is just {0} followed by fixed text, so the message is essentially whatever
        /// argument fills {0}.
        /// </summary>
        [DefaultErrorMessage("{0}  // The exception comes from the pluggin, no meesage here.")]
        public static readonly ServiceManagementErrorCode PlugInException = new ServiceManagementErrorCode("Core.Monitoring.012");

        [DefaultErrorMessage("The timer to execute automatic clean up could not be initialized.  The system will not perform any automatic clean up")]
        public static readonly ServiceManagementErrorCode AutomaticCleanupInitialization = new ServiceManagementErrorCode("Core.Monitoring.014");

        [DefaultErrorMessage("One or all of the assets to audit could not be accessed.  Make sure the assets actually exists.")]
        public static readonly ServiceManagementErrorCode CouldNoAccessAssetsToAudit = new ServiceManagementErrorCode("Core.Monitoring.018");

        [DefaultErrorMessage("The action {0} was not in progress when it was stopped. The Monitoring service cannot stop an action that has not being initiaded yet.")]
        public static readonly ServiceManagementErrorCode ActionNotInProgress = new ServiceManagementErrorCode("Core.Monitoring.019");

        [DefaultErrorMessage("The service cannot process more actions at the time, please try later.")]
        public static readonly ServiceManagementErrorCode Busy = new ServiceManagementErrorCode("Core.Monitoring.020");

        /// <summary>
        /// {0} is the batch id whose queue entries were being deleted.
        /// </summary>
        [DefaultErrorMessage("There was a problem deleting the AuditQueue entries for auditnowbatchId = {0}.")]
        public static readonly ServiceManagementErrorCode ErrorCleaningAuditQueue = new ServiceManagementErrorCode("Core.Monitoring.021");

        /// <summary>
        /// {0} carries the text of the error raised while deleting the baseline files.
        /// </summary>
        [DefaultErrorMessage("The following error occured trying to delete the audit baseline files: {0}")]
        public static readonly ServiceManagementErrorCode DeleteAuditBaseLineFilesError = new ServiceManagementErrorCode("Core.Monitoring.022");

        [DefaultErrorMessage("The E-Mail Monitor is currently checking for new messages.  Please wait until this process is finished before attempting to check again.")]
        public static readonly ServiceManagementErrorCode ReceiveAlreadyInProgress = new ServiceManagementErrorCode("Core.Monitoring.023");
    }

    #endregion

    /// <summary>
    /// This is the base class for remotable Service Management components.
    /// Is is not Serializable, nor MarshalByRefObject.  The derived components need
    /// to wrap their implementations in concrete remotable classes or make the 
    /// derived components remotable
    /// </summary>
    [ComponentName("ServiceManagement")]
    [ComponentType("Service")] 
    public abstract class ServiceManagement : IService 
    {
    	#region Variables

        // About Service
        private static LoggingCategory _serviceLoggingCategory = null;
        private static ServiceManagementConfigurationManager _configurationManager = null;
        private static ConfigurationSection _componentConfigurationDefault = null;

		#endregion
		

        #region Abstract Methods

        /// <summary>
        /// Returns an int, as do the discovery and merge starters; trackProgress is passed along
        /// with the asset ids.
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract int RequestAuditMergeAssets(IList<int> assetIds, bool trackProgress);
       

        /// <summary>
        /// Unlike the other starters, this returns a RequestProgress object directly instead of an
        /// int.
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract RequestProgress RequestDeleteAuditBaseLines(IList<string> baseLineFilesToDelete);


        [ComponentMethodType("visible")]
        public abstract int RequestDiscoverAssets(bool trackProgress);


        [ComponentMethodType("visible")]
        public abstract int RequestMerge(bool trackProgress);

        /// <summary>
        /// Takes no id; this cancel and the receive cancel below act on their kind of work as a
        /// whole.
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract void CancelMergeRequest();

        [ComponentMethodType("visible")]
        public abstract void CancelReceiveRequest();

        [ComponentMethodType("visible")]
        public abstract bool IsMAPIStayConnectedEnabled();

        
        [ComponentMethodType("visible")]
        public abstract bool IsReceiveRunning();


        /// <summary>
        /// Both stop methods take an int id; the error codes above include messages for an unknown
        /// id, an id below the first valid value and an action not in progress.
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract void RequestStopProgressTracking(int requestId);


        [ComponentMethodType("visible")]
        public abstract void RequestStopRequest(int requestId);


        /// <summary>
        /// Each progress query takes an int id and returns a progress type specific to its action;
        /// ActionIdDoesNotMatchType has a message for an id that is not of the expected type.
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract AuditRequestProgress RequestAuditProgress(int auditRequestId);


        [ComponentMethodType("visible")]
        public abstract AssetDiscoveryRequestProgress RequestAssetDiscoveryProgress(int assetDiscoveryRequestId);


        [ComponentMethodType("visible")]
        public abstract MergeRequestProgress RequestMergeProgress(int mergeRequestId);

        /// <summary>
        /// Takes no trackProgress flag, unlike the merge and discovery starters.
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract int RequestEmailReceive();


        /// <summary>
        /// The plural forms return a ServiceInfoDictionary holding ServiceInfo entries; the
        /// single-name forms below return only a ServiceStatus.
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary ServicesStart();


        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary ServicesStop();

       
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary ServicesRestart();
        
        
        [ComponentMethodType("visible")]
        public abstract ServiceStatus ServiceStart(string serviceName);


        [ComponentMethodType("visible")]
        public abstract ServiceStatus ServiceStop(string serviceName);


        [ComponentMethodType("visible")]
        public abstract ServiceStatus ServiceRestart(string serviceName);


        // Used primarily by the Monitor Administration to show the overall status of the services
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary GetServicesInfos();


        /// <summary>
        /// Returns one ServiceInfo, whose name, host and monitor timings come from the fields
        /// described in ServiceInfo.
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract ServiceInfo GetServiceInfo(string serviceName);


        [ComponentMethodType("visible")]
        public abstract ServiceStatusDictionary GetServicesStatus();

        [ComponentMethodType("visible")]
        public abstract ServiceStatus GetServiceStatus(string serviceName);

        
        // This is just used by the Monitor when showing the Monitor Admin Status
        [ComponentMethodType("visible")]
        public abstract StatusValueCollection GetServiceStatusValues(string serviceName);


        /// <summary>
        /// Both cycle methods take the monitor service's name; BeginMonitoringCycle returns a begin
        /// status and ExecuteMonitoringCycle an end status.
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract MonitorCycleEndStatus ExecuteMonitoringCycle(string monitorServiceName);


        [ComponentMethodType("visible")]
        public abstract MonitorCycleBeginStatus BeginMonitoringCycle(string monitorServiceName);


        // This was added to allow threaded non-blocking execution of Monitoring Cycle
        [ComponentMethodType("visible")]
        public abstract bool IsNonBlockingMonitoringCycleExecuting(string monitorServiceName);

        
        // This is used by the monitor to verify the correctness of the Monitoring Cycle parameters
        [ComponentMethodType("visible")]
        public abstract object VerifyMonitorConfiguration(string monitorServiceName, object configurationParameters);
        #endregion
                
		#region Methods (Public Virtual)

        /// <summary>
        /// This indicates if the service is ready for the actions invocated by the calling comopnent.
        /// </summary>
        public abstract bool IsRunning
        { get; }

        /// <summary>
        /// Restart is the only action with forms that take no names or only a host name. It also
        /// has name-list and ServiceInfoDictionary forms, whose entries carry WindowsServiceName
        /// and HostName.
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary WSCMRestartServices();
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary WSCMRestartServices(string hostName);
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary WSCMRestartServices(IEnumerable<string> windowsServicesNames);
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary WSCMRestartServices(IEnumerable<string> windowsServicesNames, string hostName);
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary WSCMRestartServices(ServiceInfoDictionary serviceInfoDictionary);
        [ComponentMethodType("visible")]
        public abstract ServiceStatus WSCMRestartService(string windowsServiceName);
        [ComponentMethodType("visible")]
        public abstract ServiceStatus WSCMRestartService(string windowsServiceName, string hostName);

        /// <summary>
        /// Start comes in single-name, name-list and dictionary forms, each single or list form
        /// also with a hostName.
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract ServiceStatus WSCMStartService(string windowsServiceName);
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary WSCMStartServices(IEnumerable<string> windowsServicesNames);
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary WSCMStartServices(IEnumerable<string> windowsServicesNames, string hostName);
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary WSCMStartServices(ServiceInfoDictionary serviceInfoDictionary);
        [ComponentMethodType("visible")]
        public abstract ServiceStatus WSCMStartService(string windowsServiceName, string hostName);

        /// <summary>
        /// Stop mirrors the start overloads one for one.
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract ServiceStatus WSCMStopService(string windowsServiceName);
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary WSCMStopServices(IEnumerable<string> windowsServicesNames);
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary WSCMStopServices(IEnumerable<string> windowsServicesNames,string hostName);
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary WSCMStopServices(ServiceInfoDictionary serviceInfoDictionary);
        [ComponentMethodType("visible")]
        public abstract ServiceStatus WSCMStopService(string windowsServiceName, string hostName);

        /// <summary>
        /// Status has only single-name forms, with or without a host.
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract ServiceStatus WSCMGetServiceStatus(string windowsServiceName);
        [ComponentMethodType("visible")]
        public abstract ServiceStatus WSCMGetServiceStatus(string windowsServiceName, string hostName);

        /// <summary>
        /// Info lookups come in single-name and name-list forms, with or without a host, but not in
        /// a dictionary form.
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary WSCMGetServicesInfo(IEnumerable<string> windowsServicesNames);
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary WSCMGetServicesInfo(IEnumerable<string> windowsServicesNames, string hostName);
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary WSCMGetServicesInfo(string windowsServicesName);
        [ComponentMethodType("visible")]
        public abstract ServiceInfoDictionary WSCMGetServicesInfo(string windowsServiceName, string hostName);

        /// <summary>
        /// Filtered logging is read and toggled through this method and the next; levels used
        /// outside filtering are set through SetUnfilteredLoggingLevel.
        /// </summary>
        [ComponentMethodType("visible")]
		public abstract bool IsFilteredLoggingEnabled();

        [ComponentMethodType("visible")]
		public abstract void EnableFilteredLogging(bool enable);

        [ComponentMethodType("visible")]
		public abstract void SetUnfilteredLoggingLevel(LoggingLevel loggingLevel, bool enable);
		
        [ComponentMethodType("visible")]
		public abstract void SetServiceLoggingLevel(string serviceName, LoggingLevel loggingLevel, bool enable);

        /// <summary>
        /// Applies one enable flag to every level in the sequence, while the previous method
        /// changes a single level.
        /// </summary>
        [ComponentMethodType("visible")]
		public abstract void SetServiceLoggingLevels(string serviceName, IEnumerable<LoggingLevel> loggingLevels, bool enable);

        /// <summary>
        /// Acts on all services at once, whereas DisableServiceLogging takes one service name.
        /// </summary>
        [ComponentMethodType("visible")]
		public abstract void DisableAllServicesLoggingLevels();

        [ComponentMethodType("visible")]
		public abstract void DisableServiceLogging(string serviceName);

        /// <summary>
        /// The log is fetched and reset per service name.
        /// </summary>
        [ComponentMethodType("visible")]
		public abstract ServiceLog GetServiceLog(string serviceName);

        [ComponentMethodType("visible")]
		public abstract void ResetServiceLog(string serviceName);

        /// <summary>
        /// Consumers are registered and unregistered one at a time; publishing to them is toggled
        /// separately through EnableRemotePublishing.
        /// </summary>
        [ComponentMethodType("visible")]
		public abstract void RegisterRemoteConsumer(RemoteConsumer remoteConsumer);

        [ComponentMethodType("visible")]
		public abstract void UnregisterRemoteConsumer(RemoteConsumer remoteConsumer);

        [ComponentMethodType("visible")]
		public abstract void EnableRemotePublishing(bool enable);

        [ComponentMethodType("visible")]
		public abstract bool IsRemotePublishingEnabled();

		/// <summary>
		/// From here to Port, members carry no ComponentMethodType attribute, unlike the operations
		/// above.
		/// </summary>
		public abstract void OnDispose();

		/// <summary>
		/// OnInit and OnReinit take initData as a plain object, so its shape is up to each derived
		/// class.
		/// </summary>
		public abstract void OnInit(object initData);

		public abstract void OnReinit(object initData);

        /// <summary>
        /// OnRegister is called on the Start channel 
        /// </summary>
		public abstract void OnRegister();

        /// <summary>
        /// OnRelease is called on the Finish channel
        /// </summary>
        public abstract void OnRelease();

        /// <summary>
        /// Used by the monitor to get a remote reference to the Monitoring Service
        /// </summary>
        public abstract InstanceInformation GetInstanceInformation();

        /// <summary>
        /// Used by the monitor to verify if the object has been disposed
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// This is used to listen to changes in the status of the Monitoring Service.
        /// This is required for remotable objects, as multicast events cannot be published. Also
        /// we only have one subscriber (the Monitor).
        /// </summary>
        public abstract AbstractServiceManagementObserver Observer
        {
            get;
            set;
        }

        /// <summary>
        /// Host and Port are abstract and settable, so each derived class decides where the values
        /// are stored.
        /// </summary>
        public abstract string Host
        {
            get;
            set;
        }

        public abstract int Port
        { 
            get;
            set;
        }
		
        #endregion

		#region Properties

        /// <summary>
        /// Created on first read and then reused; because the field is static, one category is
        /// shared by every derived instance.
        /// </summary>
        public static LoggingCategory ServiceLoggingCategory
        {
            // DebuggerNonUserCode marks these getters as non-user code, so the debugger steps over
            // them.
            [DebuggerNonUserCode]
            get
            {
                if (_serviceLoggingCategory == null)
                {
                    _serviceLoggingCategory = new LoggingCategory("ServiceManagement");
                }
                return _serviceLoggingCategory;
            }
        }
        /// <summary>
        /// Same lazy pattern as the logging category: created on first read, then one manager is
        /// shared by all derived instances.
        /// </summary>
        public static ServiceManagementConfigurationManager ConfigurationManager
        {
            [DebuggerNonUserCode]
            get
            {
                if (_configurationManager == null)
                {
                    _configurationManager = new ServiceManagementConfigurationManager();
                }
                return _configurationManager;
            }
        }
        /// <summary>
        /// Not cached: every read calls RampComponentConfiguration again, unlike
        /// ConfigurationDefault.
        /// </summary>
        public static ConfigurationSection Configuration
        {
            [DebuggerNonUserCode]
            get
            {
                return RampComponentConfiguration.GetComponentConfiguration("BrariVan.Core.ServiceManagement");
            }
        }
        /// <summary>
        /// Remote counterpart of Configuration, also fetched on every read.
        /// </summary>
        public static ConfigurationSection RemoteConfiguration
        {
            [DebuggerNonUserCode]
            get
            {
                return RampComponentConfiguration.GetComponentRemoteConfiguration("BrariVan.Core.ServiceManagement");
            }
        }
        /// <summary>
        /// Cached after the first non-null result; a null result is fetched again on the next read,
        /// and once cached, the section is returned without calling RampComponentConfiguration
        /// again.
        /// </summary>
        public static ConfigurationSection ConfigurationDefault
        {
            [DebuggerNonUserCode]
            get
            {
                if (_componentConfigurationDefault == null)
                {
                    _componentConfigurationDefault = RampComponentConfiguration.GetComponentConfigurationDefault("BrariVan.Core.ServiceManagement");
                }
                return _componentConfigurationDefault;
            }
        }
        /// <summary>
        /// Saves under the same component key string the getters read from; the key is repeated in
        /// each member, so any change to it must be made in all of them.
        /// </summary>
        public static void SaveConfiguration(ConfigurationSection componentConfiguration)
        {
            RampComponentConfiguration.SaveComponentConfiguration("BrariVan.Core.ServiceManagement", componentConfiguration);
        }
        /// <summary>
        /// Remote counterpart of SaveConfiguration, paired with RemoteConfiguration.
        /// </summary>
        public static void SaveRemoteConfiguration(ConfigurationSection componentConfiguration)
        {
            RampComponentConfiguration.SaveComponentRemoteConfiguration("BrariVan.Core.ServiceManagement", componentConfiguration);
        }
		#endregion
	}
}
