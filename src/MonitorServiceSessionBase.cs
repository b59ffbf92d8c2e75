using System;
using System.Threading;
using BrariVan.Core.BOM;
using BrariVan.Core.ClientSession;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Licensing;
using BrariVan.Core.Security;
using BrariVan.Core.SessionManagement;
using BrariVan.Core.SystemLog;
using BrariVan.Framework.Component;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using EventType = BrariVan.Core.BOM.SystemLog.EventType;

namespace BrariVan.Core.ServiceManagement
{
    /// <summary>
    /// Abstract base class for all BrariVan Monitor services. This class 
    /// provides mechanisms to configure, start, and monitor multiple 
    /// instances of Monitor services.
    /// </summary>
    public abstract class MonitorServiceSessionBase : IMonitorServer, IRemoteServer
    {
        private const int LoginRetryIntervalMinutes = 1;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorServiceSessionBase"/> class.
        /// </summary>
        protected MonitorServiceSessionBase()
        {
        }

        #endregion

        #region Start / Stop

        /// <summary>
        /// Starts this instance's scheduler.
        /// </summary>
        public void Start()
        {
            // Status starts at NotRunning so that PreStartNotification sees a stopped service;
            // IsRunning is false until the next assignment.
            RunningStatus = ServiceStatus.NotRunning;

            PreStartNotification();

            // Idle must be set before StartMonitoring, because its loop exits at once while
            // IsRunning is false.
            RunningStatus = ServiceStatus.Idle;

            // StartMonitoring loops until the status becomes NotRunning, so Start blocks here and
            // PostStartNotification runs only after the loop ends, either from Stop or from a
            // scheduler creation failure.
            StartMonitoring();

            PostStartNotification();
        }

        /// <summary>
        /// Called before the service is Started
        /// </summary>
        protected virtual void PreStartNotification()
        {
        }

        /// <summary>
        /// Called after the service is Started
        /// </summary>
        protected virtual void PostStartNotification()
        {
        }

        /// <summary>
        /// Creates the scheduler.
        /// </summary>
        /// <returns></returns>
        protected virtual MonitorScheduler CreateScheduler()
        {
            return SchedulerFactory.CreateScheduler();
        }

        /// <summary>
        /// Stops this instance's scheduler.
        /// </summary>
        public void Stop()
        {
            // PreStopNotification runs while the status still reflects the running state.
            PreStopNotification();

            // Setting NotRunning is what ends the StartMonitoring loop on its next pass; a cycle
            // that is already executing is not interrupted.
            RunningStatus = ServiceStatus.NotRunning;

            // Closing the session also clears the cached credentials, so the next cycle logs in
            // again.
            CloseMonitoringSession();

            PostStopNotification();
        }

        /// <summary>
        /// Called before the service is Stopped
        /// </summary>
        protected virtual void PreStopNotification()
        {
        }

        /// <summary>
        /// Called after the service is Stopped
        /// </summary>
        protected virtual void PostStopNotification()
        {
        }

        public void Reinitialize(object initData)
        {
        }

        #endregion

        #region MonitorCycle

        /// <summary>
        /// Requests the monitor cycle.
        /// </summary>
        public MonitorCycleEndStatus RequestMonitorCycle()
        {
            // The flag is cleared in finally so that a failed requested cycle does not make later
            // scheduled cycles look user-requested.
            try
            {
                IsRequestedMonitorCycle = true;

                return ExecuteMonitorCycle();
            }
            finally
            {
                IsRequestedMonitorCycle = false;
            }
        }

        /// <summary>
        /// Begin the monitor cycle without waiting for it to actually completely execute.
        /// </summary>
        /// <returns></returns>
        public MonitorCycleBeginStatus BeginMonitorCycle()
        {
            MonitorCycleBeginStatus ret = MonitorCycleBeginStatus.Error;

            try
            {
                // Checking the status on the caller's thread lets Stopped, OtherCycleRunning and
                // NoCredentials be reported at once instead of from the background thread.
                ret = GetMonitorCycleBeginStatus();

                // Spawn the nonBlockingMonitorCycleExecution thread.
                if (ret == MonitorCycleBeginStatus.Ready)
                {
                    // The worker runs RequestMonitorCycle, which checks license and status again,
                    // so it can still end without executing if the state changed after this check.
                    Thread thd = new Thread(new ThreadStart(ExecuteNonBlockingMonitorCycle));
                    // The flag is set before Start, so the worker's finally always clears it
                    // after, even for a very short cycle.
                    IsNonBlockingMonitorCycleExecuting = true;
                    thd.Start();
                    ret = MonitorCycleBeginStatus.Started;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from thread creation, is reported as Error and clears
                // the executing flag.
                ret = MonitorCycleBeginStatus.Error;
                IsNonBlockingMonitorCycleExecuting = false;

                Log.Error(ServiceLoggingCategory, ex, "Could not begin non-blocking monitoring cycle.");
            }

            return ret;
        }

        /// <summary>
        /// Executes the non blocking monitor cycle.
        /// </summary>
        void ExecuteNonBlockingMonitorCycle()
        {
            try
            {
                RequestMonitorCycle();
            }
            finally
            {
                // Cleared in finally so that a failed cycle does not leave the service reporting a
                // non-blocking cycle in progress.
                IsNonBlockingMonitorCycleExecuting = false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is non blocking monitor cycle executing].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is non blocking monitor cycle executing]; otherwise, <c>false</c>.
        /// </value>
        public bool IsNonBlockingMonitorCycleExecuting
        {
            get
            {
                return _isNonBlockingMonitorCycleExecuting;
            }
            private set
            {
                _isNonBlockingMonitorCycleExecuting = value;
            }
        }

        #endregion

        /// <summary>
        /// Verify the service configuration.
        /// </summary>
        public object VerifyConfiguration(object configurationParameters)
        {
            return VerifyConfigurationCore(configurationParameters);
        }

        protected virtual object VerifyConfigurationCore(object configurationParameters)
        {
            return null;
        }

        #region StartMonitoring

        /// <summary>
        /// Monitoring cycle, i.e. performs monitoring cycle, is enabled, disabled, etc.
        /// </summary>
        public void StartMonitoring()
        {
            // Each pass rebuilds the scheduler so that schedule configuration changes are picked
            // up without a restart; the pass length is Scheduler.ThreadCycleSleepInterval.
            while (true)
            {
                try
                {
                    if (IsRunning == false)
                    {
                        break;
                    }

                    MonitorScheduler oldScheduler = null;

                    try
                    {
                        // The Scheduler getter creates a scheduler on first use, so oldScheduler
                        // is not null here unless creation itself failed.
                        oldScheduler = Scheduler;
                        Scheduler = CreateScheduler();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(this.ServiceLoggingCategory, ex, "Cannot create scheduler for {0}. Check monitor schedule configuration.", ServiceName);

                        AppendSystemLogMessage(
                            true,
                            EventType.Error,
                            ScheduleConfigurationErrorSummaryMetadataId,
                            ScheduleConfigurationErrorDetailsMetadataId,
                            ServiceName);

                        // A bad schedule configuration stops the whole service instead of
                        // retrying, and it is always written to the system log.
                        Stop();

                        break;
                    }

                    // Status and log messages change only when the enabled state flips, or when
                    // the service starts Idle on a disabled schedule, so a disabled service logs
                    // the warning once rather than on every pass.
                    if (oldScheduler.IsEnabled != Scheduler.IsEnabled || (RunningStatus == ServiceStatus.Idle && Scheduler.IsEnabled == false))
                    {
                        if (Scheduler.IsEnabled)
                        {
                            RunningStatus = ServiceStatus.Idle;
                            Log.InfoForce(this.ServiceLoggingCategory, "{0} is enabled!", ServiceName);
                        }
                        else
                        {
                            RunningStatus = ServiceStatus.Disabled;
                            Log.WarnForce(this.ServiceLoggingCategory, "{0} service is disabled! Will check status every {1} until service is enabled or stopped.", ServiceName, Scheduler.ThreadCycleSleepInterval);
                        }
                    }

                    // While disabled, the loop keeps polling at the sleep interval so that
                    // re-enabling takes effect without a restart.
                    if (Scheduler.IsTimeToExecuteMonitorCycle())
                    {
                        ExecuteMonitorCycle();
                    }

                    Log.Debug(this.ServiceLoggingCategory, "Next {0} thread cycle to start in {1}.", ServiceName, Scheduler.ThreadCycleSleepInterval);
                    // The interval is truncated to int milliseconds, which limits it to about 24.8
                    // days.
                    SystemUtility.Sleep((int)Scheduler.ThreadCycleSleepInterval.TotalMilliseconds);
                }
                catch (ThreadAbortException)
                {
                }
                catch (Exception ex)
                {
                    // If the service log itself fails, the error falls back to the configuration
                    // log so the loop never dies from a logging failure.
                    try
                    {
                        Log.Error(this.ServiceLoggingCategory, ex, "Unexpected problem in thread cycle loop.");
                    }
                    catch
                    {
                        ConfigurationLog.Error(ex, "Unexpected problem in thread cycle loop.");
                    }
                }
            }
        }

        #endregion

        #region Status / Configuration

        /// <summary>
        /// Gets the status values.
        /// </summary>
        /// <returns></returns>
        public virtual StatusValueCollection GetStatusValues()
        {
            StatusValueCollection ret = new StatusValueCollection();

            ret.Add(new StatusValue(ServiceManagementConstants.AssemblyNameStatusVariableName, ImplementationAssemblyName));
            ret.Add(new StatusValue(ServiceManagementConstants.AssemblyVersionStatusVariableName, ImplementationAssemblyVersion));
            // Before the first completed cycle the value is a sentence rather than a date.
            ret.Add(new StatusValue(ServiceManagementConstants.LastMonitorCycleTimeStatusVariableName, Scheduler.LastMonitorCycleCompleteDate.HasValue ? Scheduler.LastMonitorCycleCompleteDate.Value.ToUniversalTime().ToDefaultString() : "Monitor cycle has not been performed during the current session."));

            return ret;
        }

        #endregion

        #region LicenseKey

        public string LicenseKey
        {
            get
            {
                return _licenseKey;
            }

            protected set
            {
                _licenseKey = value;
            }
        }

        #endregion

        #region ServiceName

        protected abstract string MonitorLoginName
        {
            get;
        }

        protected abstract string MonitorLoginPassword
        {
            get;
        }

        /// <summary>
        /// Gets the name of the service.
        /// </summary>
        /// <value>The name of the service.</value>
        public abstract string ServiceName
        {
            get;
        }

        #endregion

        #region System Log

        /// <summary>
        /// Null when the service name has no system log context; in that case
        /// AppendSystemLogMessage writes nothing.
        /// </summary>
        BrariVan.Core.BOM.SystemLog.Context? SystemLogContext
        {
            get
            {
                return ServicesNames.GetSystemLogContext(ServiceName);
            }
        }

        #endregion

        #region Scheduler

        /// <summary>
        /// Gets the scheduler factory.
        /// </summary>
        /// <value>The scheduler factory.</value>
        MonitorSchedulerFactory SchedulerFactory
        {
            get
            {
                // The factory captures ServiceName, SystemLogContext and
                // MinimumMonitorCycleSleepInterval on first use, so later changes to them are not
                // seen.
                if (_schedulerFactory == null)
                {
                    _schedulerFactory = new MonitorSchedulerFactory(
                        ServiceName,
                        ServiceLoggingCategory,
                        SystemLogContext,
                        MinimumMonitorCycleSleepInterval);
                }

                return _schedulerFactory;
            }
        }

        /// <summary>
        /// Gets or sets the scheduler.
        /// </summary>
        /// <value>The scheduler.</value>
        public MonitorScheduler Scheduler
        {
            get
            {
                // Lazily created, so reading Scheduler before Start already evaluates the schedule
                // configuration and may throw.
                if (_scheduler == null)
                {
                    _scheduler = CreateScheduler();
                }

                return _scheduler;
            }

            private set
            {
                _scheduler = value;
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the service info.
        /// </summary>
        /// <value>The service info.</value>
        public ServiceInfo ServiceInfo
        {
            get
            {
                return _serviceInfo;
            }

            set
            {
                // The new ServiceInfo receives the current status at once; RunningStatus keeps it
                // in sync after that.
                _serviceInfo = value;

                if (_serviceInfo != null)
                {
                    _serviceInfo.Status = RunningStatus;
                }
            }
        }

        /// <summary>
        /// Gets or sets the credentials. If credentials are null a security session is opened using the monitor login.
        /// </summary>
        /// <value>The credentials.</value>
        protected SecurityCredentials Credentials
        {
            get
            {
                // Reading Credentials may block: OpenMonitoringSession retries login every minute
                // until it succeeds or the service stops. It stays null when the login name is
                // empty or no login succeeded before the service stopped.
                if (_credentials == null)
                {
                    OpenMonitoringSession();

                    _credentials = _clientSession != null ? _clientSession.ClientCredentials : null;
                }

                return _credentials;
            }

            set
            {
                //If setting credentials to null and the client session is open close it.
                if (_clientSession != null && value == null)
                {
                    CloseMonitoringSession();
                }
                
                _credentials = value; 
            }
        }

        /// <summary>
        /// Gets or sets the status of the service.
        /// </summary>
        /// <value>The status.</value>
        public ServiceStatus RunningStatus
        {
            get
            {
                return _runningStatus;
            }

            private set
            {
                _runningStatus = value;

                // Every status change is copied to ServiceInfo, which is how the status is shown
                // outside this instance.
                if (ServiceInfo != null)
                {
                    ServiceInfo.Status = value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is running.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is running; otherwise, <c>false</c>.
        /// </value>
        public bool IsRunning
        {
            get
            {
                // Idle, Disabled and Running all count as running; only NotRunning and Unknown do
                // not.
                return !((RunningStatus == ServiceStatus.NotRunning || RunningStatus == ServiceStatus.Unknown));
            }
        }

        public InstanceInformation GetInstanceInformation()
        {
            // Built once and cached, so the host name and version are those at first call.
            if (_instanceInformation == null)
            {
                _instanceInformation = new InstanceInformation(
                    ServiceManagementConstants.InformationNotAvailable,
                    ServiceName,
                    ServiceManagementConstants.MonitorTypeImplementation,
                    ServiceManagementConstants.InformationNotAvailable,
                    SystemUtility.GetHostName(),
                    ServiceManagementConstants.InformationNotAvailable,
                    ServiceManagementConstants.InformationNotAvailable,
                    GetType().Namespace,
                    ServiceManagementConstants.InformationNotAvailable,
                    ImplementationAssemblyVersion);
            }

            return _instanceInformation;
        }

        #region LoggingCategory

        /// <summary>
        /// Gets the logging category.
        /// </summary>
        /// <value>The logging category.</value>
        public LoggingCategory ServiceLoggingCategory
        {
            get
            {
                if (_serviceLoggingCategory == null)
                {
                    _serviceLoggingCategory = new LoggingCategory(ServiceName);
                }

                return _serviceLoggingCategory;
            }
        }

        public object LoggingCategory { get { return ServiceLoggingCategory; } }

        #endregion

        #region Assembly Info

        /// <summary>
        /// Gets the name of the implementation assembly.
        /// </summary>
        /// <value>The name of the implementation assembly.</value>
        public string ImplementationAssemblyName
        {
            get
            {
                if (_implementationAssemblyName == null)
                {
                    _implementationAssemblyName = SystemUtility.GetAssemblyName(this);
                }

                return _implementationAssemblyName;
            }
        }

        /// <summary>
        /// Gets the implementation assembly version.
        /// </summary>
        /// <value>The implementation assembly version.</value>
        public string ImplementationAssemblyVersion
        {
            get
            {
                if (_implementationAssemblyVersion == null)
                {
                    _implementationAssemblyVersion = SystemUtility.GetAssemblyVersionAsString(this);
                }

                return _implementationAssemblyVersion;
            }
        }

        #endregion

        #region IsRequestedMonitorCycle

        /// <summary>
        /// Gets a value indicating whether this state is requested monitor cycle.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this is a requested monitor cycle; otherwise, <c>false</c>.
        /// </value>
        public bool IsRequestedMonitorCycle
        {
            get
            {
                return _isRequestedMonitorCycle;
            }

            private set
            {
                _isRequestedMonitorCycle = value;
            }
        }

        #endregion

        #region GetMonitorCycleBeginStatus

        /// <summary>
        /// Gets the begin status.
        /// </summary>
        /// <returns></returns>
        protected virtual MonitorCycleBeginStatus GetMonitorCycleBeginStatus()
        {
            // Ready needs a status of Idle or Disabled, which lets a requested cycle run even
            // while the schedule is disabled, plus non-null credentials. Evaluating Credentials
            // here may open a session and block on login retries.
            if ((RunningStatus == ServiceStatus.Disabled || RunningStatus == ServiceStatus.Idle) && Credentials != null)
            {
                return MonitorCycleBeginStatus.Ready;
            }

            MonitorCycleBeginStatus ret = MonitorCycleBeginStatus.Error;
            string reason = string.Format("{0} did not execute monitoring cycle because ", ServiceName);

            if (RunningStatus == ServiceStatus.NotRunning)
            {
                ret = MonitorCycleBeginStatus.Stopped;
                reason += "it was stopped.";
            }
            else if (RunningStatus == ServiceStatus.Running)
            {
                ret = MonitorCycleBeginStatus.OtherCycleRunning;
                reason += "another monitoring cycle was in progress.";
            }
            else if (Credentials == null)
            {
                ret = MonitorCycleBeginStatus.NoCredentials;
                reason += "credentials were null.";
            }
            else
            {
                reason += "of an unexpected error.";
            }

            Log.InfoForce(ServiceLoggingCategory, reason);

            return ret;
        }

        #endregion

        #region IsServerTimeSynchronizationEnabled

        bool _isServerTimeSynchronizationEnabled = true;

        protected virtual bool IsServerTimeSynchronizationEnabled
        {
            get
            {
                return _isServerTimeSynchronizationEnabled;
            }

            set
            {
                _isServerTimeSynchronizationEnabled = value;
            }
        }

        #endregion

        /// <summary>
        /// Gets the license info.
        /// </summary>
        /// <value>The license info.</value>
        public BrariVan.Core.Licensing.License LicenseInfo
        {
            get
            {
                // A failed lookup leaves the value null and is retried on the next read, so each
                // cycle tries again until a license is obtained.
                if (_licenseInfo == null)
                {
                    try
                    {
                        using (BrariVan.Core.Licensing.Licensing licensing = LicensingFactory.GetInstance(null))
                        {
                            _licenseInfo = licensing.GetLicense();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ServiceManagement.ServiceLoggingCategory, ex, "Could not obtain license file information.");
                    }
                }

                return _licenseInfo;
            }
        }

        #region MinimumMonitorCycleSleepInterval

        protected abstract TimeSpan MinimumMonitorCycleSleepInterval
        {
            get;
        }

        #endregion

        #region ExecuteMonitorCycleCore

        /// <summary>
        /// Executes the monitor core.
        /// </summary>
        public abstract void ExecuteMonitorCycleCore();

        #endregion

        #region AppendSystemLogMessage

        void AppendSystemLogMessage(
            bool appendAlways,
            EventType eventType,
            int summaryMetadataId,
            int? detailsMetadataId,
            string[] args,
            string details)
        {
            if (SystemLogContext != null)
            {
                // Messages with appendAlways false are written only when the scheduler has verbose
                // logging on.
                if (appendAlways || Scheduler.IsVerboseLogging)
                {
                    SystemLogHelper.Create(SystemLogContext.Value, eventType, summaryMetadataId, detailsMetadataId, args, details);
                }
            }
        }

        void AppendSystemLogMessage(
            bool appendAlways,
            EventType eventType,
            int summaryMetadataId,
            int? detailsMetadataId,
            params string[] args)
        {
            AppendSystemLogMessage(appendAlways, eventType, summaryMetadataId, detailsMetadataId, args, null);
        }

        #endregion

        #region IsNonBlockingMonitorCycleExecuting / IsRequestedMonitorCycle

        bool _isNonBlockingMonitorCycleExecuting;
        bool _isRequestedMonitorCycle;
        BrariVan.Core.Licensing.License _licenseInfo;

        #endregion

        #region ExecuteMonitorCycle

        /// <summary>
        /// Executes a monitor cycle if it is ready to begin, synchronizing with the database server time first when enabled.
        /// </summary>
        /// <returns>Whether the cycle completed without errors</returns>
        MonitorCycleEndStatus ExecuteMonitorCycle()
        {
            MonitorCycleEndStatus ret = MonitorCycleEndStatus.Error;

            //Check if lincense file is expired. If license is not retreived yet, dot not execute monitoring cycle.
            if (LicenseInfo == null || LicenseInfo.IsLicenseExpired())
            {
                string message = string.Format("{0} did not execute because the license is expired.", ServiceName);
                Log.InfoForce(ServiceLoggingCategory, message);
                return ret;
            }

            MonitorCycleBeginStatus monitorCycleBeginStatus = GetMonitorCycleBeginStatus();

            if (monitorCycleBeginStatus == MonitorCycleBeginStatus.Ready)
            {
                // Running is set before the work so that a concurrent begin request reports
                // OtherCycleRunning.
                RunningStatus = BrariVan.Core.ServiceManagement.ServiceStatus.Running;

                bool hasErrors = false;

                // The start date is local time; the completion date set in finally is also local,
                // and the cycle duration is taken from the two.
                Scheduler.LastMonitorCycleStartDate = DateTime.Now;

                try
                {
                    if (IsServerTimeSynchronizationEnabled)
                    {
                        Log.Debug(ServiceLoggingCategory, "*** Synchronizing with server time...");
                        // Synchronizing runs inside the try, so a database failure here counts as
                        // a cycle error and may drop the credentials.
                        DateTimeHelper.Get(DateTime.Now, DateTimeType.Database, true);
                    }

                    //Monitor cycle has been requested by the user
                    if (IsRequestedMonitorCycle)
                    {
                        Log.Info(ServiceLoggingCategory, "*** {0} monitoring cycle requested by user...", ServiceName);
                        AppendSystemLogMessage(true, EventType.Warning, MonitorCycleRequestedSummaryMetadataId, null);
                    }

                    Log.Info(ServiceLoggingCategory, "*** Starting {0} monitoring cycle...", ServiceName);
                    // Start and completion entries always go to the system log for user-requested
                    // cycles; for scheduled cycles only with verbose logging.
                    AppendSystemLogMessage(IsRequestedMonitorCycle, EventType.Information, MonitorCycleStartedSummaryMetadataId, MonitorCycleStartedDetailsMetadataId, ServiceName);

                    ExecuteMonitorCycleCore();
                }
                catch (Exception ex)
                {
                    hasErrors = true;

                    Log.Error(ServiceLoggingCategory, ex, "An unexpected error occurred during the monitor cycle in Monitor Service: {0}. ", ServiceName);

                    AppendSystemLogMessage(
                        true,
                        EventType.Error,
                        UnexpectedErrorSummaryMetadataId,
                        UnexpectedErrorDetailsMetadataId,
                        ServiceName,
                        ex.ToString());

                    // A data access failure drops the credentials and closes the session, so the
                    // next cycle logs in afresh.
                    if (ex is DataAccessException)
                    {
                        Credentials = null;
                    }
                }
                finally
                {
                    // The finally block always records completion, logs the duration and returns
                    // the status to Idle or Disabled, even after an error, so the service never
                    // stays in Running; a Stop during the cycle leaves it NotRunning.
                    Scheduler.LastMonitorCycleCompleteDate = DateTime.Now;
                    SystemUtility.FlushMemory();
                    DateTime? nextCycle = Scheduler.GetNextMonitorCycleDate();
                    Log.Info(ServiceLoggingCategory, "{0} monitor cycle completed in {1}. Next cycle to start at {2}.", ServiceName, DateUtility.FormatTimeSpan(Scheduler.LastMonitorCycleDuration), nextCycle.HasValue ? nextCycle.ToString() : "<Unknown>");
                    AppendSystemLogMessage(IsRequestedMonitorCycle, EventType.Information, MonitorCycleCompletedSummaryMetadataId, MonitorCycleCompletedDetailsMetadataId, ServiceName, DateUtility.FormatTimeSpan(Scheduler.LastMonitorCycleDuration));
                    // Disabled is chosen if the schedule was turned off during the cycle.
                    if (RunningStatus != BrariVan.Core.ServiceManagement.ServiceStatus.NotRunning)
                    {
                        RunningStatus = (Scheduler.IsEnabled ? BrariVan.Core.ServiceManagement.ServiceStatus.Idle : BrariVan.Core.ServiceManagement.ServiceStatus.Disabled);
                    }

                    ret = hasErrors ? MonitorCycleEndStatus.Error : MonitorCycleEndStatus.Success;
                }
            }

            return ret;
        }

        #endregion

        #region OpenMonitoringSession / CloseMonitoringSession

        /// <summary>
        /// Opens the monitoring session.
        /// </summary>
        void OpenMonitoringSession()
        {
            // With no login name no session is opened and Credentials stays null, which makes
            // cycles report NoCredentials.
            if (ValueUtility.IsEmptyOrNullString(MonitorLoginName))
            {
                Log.WarnForce(ServiceLoggingCategory, "Could not create database session for {0}. Login name is null or empty.", ServiceName);
                return;
            }

            LoginInfo loginInfo = LoginInfoFactory.GetInstance().CreateComponentLoginInfo(GetType().Name, MonitorLoginName, MonitorLoginPassword, AuthenticationType.Database);

            using (BrariVan.Core.SessionManagement.SessionManagement sessionManager = SessionManagementFactory.GetInstance())
            {
                // Retries until login succeeds or the service is stopped; the caller's thread
                // blocks for the whole time, including Start's loop or a begin request.
                while (true)
                {
                    try
                    {
                        _clientSession = sessionManager.OpenSession(loginInfo);
                    }
                    catch (Exception ex)
                    {
                        _clientSession = null;
                        Log.Error(ServiceLoggingCategory, ex, "{0} service could not login as {1}", ServiceName, MonitorLoginName);
                    }

                    if (_clientSession != null || IsRunning == false)
                    {
                        break;
                    }

                    Log.InfoForce(ServiceLoggingCategory, "{0} service will attempt to login again in {1} minute(s)", ServiceName, LoginRetryIntervalMinutes);
                    // With LoginRetryIntervalMinutes of 1 this sleeps for 60000 ms.
                    SystemUtility.Sleep(LoginRetryIntervalMinutes * 60000);
                }
            }
        }

        /// <summary>
        /// Closes the monitoring session.
        /// </summary>
        void CloseMonitoringSession()
        {
            if (_clientSession != null)
            {
                try
                {
                    Log.InfoForce(ServiceLoggingCategory, "Closing {0} database session...", ServiceName);
                    // A close failure is only logged; the references below are cleared either way.
                    _clientSession.Close();
                    Log.InfoForce(ServiceLoggingCategory, "{0} database session closed.", ServiceName);
                }
                catch (Exception ex)
                {
                    Log.Error(ServiceLoggingCategory, ex, "Could not close {0} database session.", ServiceName);
                }
            }

            // The credentials are cleared together with the session, because they come from it.
            _clientSession = null;
            _credentials = null;
        }

        #endregion

        #region MonitorServiceSessionBase members

        IClientSession _clientSession;
        SecurityCredentials _credentials;
        MonitorScheduler _scheduler;
        MonitorSchedulerFactory _schedulerFactory;
        ServiceInfo _serviceInfo;
        string _licenseKey;
        ServiceStatus _runningStatus = ServiceStatus.NotRunning;
        InstanceInformation _instanceInformation;
        LoggingCategory _serviceLoggingCategory;

        protected string _implementationAssemblyName = null;
        protected string _implementationAssemblyVersion = null;

        const int MonitorCycleStartedSummaryMetadataId = 7351;
        const int MonitorCycleStartedDetailsMetadataId = 7353;
        const int MonitorCycleCompletedSummaryMetadataId = 7352;
        const int MonitorCycleCompletedDetailsMetadataId = 7354;
        const int MonitorCycleRequestedSummaryMetadataId = 7343;
        const int ScheduleConfigurationErrorSummaryMetadataId = 7357;
        const int ScheduleConfigurationErrorDetailsMetadataId = 7358;
        const int UnexpectedErrorSummaryMetadataId = 7355;
        const int UnexpectedErrorDetailsMetadataId = 7356;

        #endregion

        #region IRemoteServer Members

        /// <summary>
        /// Always true; assignments are ignored.
        /// </summary>
        public bool EnableServerMode
        {
            get
            {
                return true;
            }

            set
            { 
            }
        }

        #endregion
    }
}
