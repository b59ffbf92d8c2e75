/*
 * Holds a serializable snapshot of one managed service, plus a string-keyed dictionary of such
 * snapshots. ServiceInfo takes its name and host from an attached InstanceInformation. When none
 * is attached it falls back to ServiceManagementConstants.InformationNotAvailable, and it builds
 * its Windows service name from that name on first read. Monitor timing fields feed the duration
 * and display properties, and setting a new cycle start clears the previous completion time.
 * Equality, hashing and ordering all go through ServiceName alone, so two snapshots with the same
 * name are interchangeable as dictionary keys or sort entries.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Runtime.Serialization;
using System.Security.Permissions;

using BrariVan.Utility.Encryption;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using BrariVan.Core.Configuration;
using BrariVan.Core.SystemLog;
using BrariVan.Framework.Component;
using BrariVan.Framework.ErrorHandling;

#endregion


namespace BrariVan.Core.ServiceManagement
{
    /// <summary>
    /// Serializable Dictionary of services.
    /// </summary>
    [Serializable]
    public class ServiceInfoDictionary : Dictionary<string, ServiceInfo>
    {
        /// <summary>
        /// Declaring the serialization constructor below removes the implicit parameterless one, so
        /// this explicit one is needed for ordinary construction.
        /// </summary>
        public ServiceInfoDictionary() { }
        /// <summary>
        /// Dictionary&lt;TKey,TValue&gt; implements ISerializable, so a derived serializable type
        /// needs this constructor to be rebuilt on deserialization; it hands the stored entries
        /// straight to the base.
        /// </summary>
        protected ServiceInfoDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }

    #region ServiceInfo Class

    /// <summary>
    /// This is ugly, but its just a shortcut for the sake of Rules
    /// </summary>
    /// 
    /// This is to shortcut the InstanceInformation Ugliness

    [Serializable]
    public sealed class ServiceInfo : IComparable
    {
        #region Constants
        /// <summary>
        /// Returned by the display properties below instead of a value, for example when the
        /// service is not a monitor type; it is separate from the InformationNotAvailable
        /// placeholder used for name and host.
        /// </summary>
        public const string NotAvailableString = "-";
        #endregion

        #region Fields

        // Instance Information
        private InstanceInformation _instanceInformation = null;

        // Generic Service Information
        private string _windowsServiceName = string.Empty;
        /// <summary>
        /// Stays Unknown unless a caller sets it; of the constructors, only the (name, host,
        /// status) one sets it.
        /// </summary>
        private ServiceStatus _status = ServiceStatus.Unknown;
        private bool _isLicensed = true;
        private ThreadPriority _threadPriority = ThreadPriority.Normal;

        // Logging Information
        private LoggingLevelCollection  _loggingLevels  = new LoggingLevelCollection();
        /// <summary>
        /// Overwritten on every read of LoggingLevelsCSV just before being returned, so it only
        /// ever holds the latest built string.
        /// </summary>
        private string                  _loggingLevelsCSV = string.Empty;

        // Monitor Information
        private bool _isMonitorTypeService = false;
        private DateTime? _startDateTime = null;
        private DateTime? _stopDateTime = null;
        /// <summary>
        /// Assigned through the LastMonitorCycleStartedDateTime setter, which also nulls the
        /// completion time on the next line.
        /// </summary>
        private DateTime? _lastMonitorCycleStartedDateTime = null;
        private DateTime? _lastMonitorCycleCompletedDateTime = null;
        /// <summary>
        /// Null until assigned; unlike _loggingLevels, no constructor creates a collection here.
        /// </summary>
        private StatusValueCollection _statusValues = null;
        #endregion

        #region Properties

        #region Generic Service Info Properties
        /// <summary>
        /// With no InstanceInformation every ServiceInfo reports the same placeholder name, so such
        /// instances compare, hash and test as equal to one another.
        /// </summary>
        public string ServiceName
        {
            get
            {
                if (InstanceInformation != null)
                {
                    return InstanceInformation.Name;
                }
                return ServiceManagementConstants.InformationNotAvailable;
            }
        }

        /// <summary>
        /// This can't be the ServiceName property as all execution belong to the ServiceManagement that is the same for all
        /// </summary>
        public string WindowsServiceName
        {
            // Built lazily. When the field is empty or null and instance information exists, the
            // prefix plus ServiceName is stored and then reused; for example, a prefix of "X_" and
            // the name Audit store "X_Audit". Later changes to InstanceInformation do not alter a
            // stored name unless the setter first clears it. Without instance information, an
            // unset field is returned as is.
            get
            {
                // If its an empty string, just use the Service Name
                if (ValueUtility.IsEmptyOrNullString(_windowsServiceName) &&
                    InstanceInformation != null)
                {
                    _windowsServiceName = ServiceManagementConstants.WindowsServicesNamePrefix + ServiceName;
                }

                return _windowsServiceName;
            }
            set
            {
                _windowsServiceName = value;
            }
        }

        /// <summary>
        /// Like ServiceName, this reads from InstanceInformation and falls back to the placeholder
        /// when it is null.
        /// </summary>
        public string HostName
        {
            get
            {
                if (InstanceInformation != null)
                {
                    return InstanceInformation.Host;
                }
                return ServiceManagementConstants.InformationNotAvailable;
            }
        }

        /// <summary>
        /// Replacing this changes ServiceName and so the hash code; do not swap it while the
        /// instance sits in a hashed collection or as a dictionary key.
        /// </summary>
        public InstanceInformation InstanceInformation
        {
            get
            {
                return _instanceInformation;
            }
            set
            {
                _instanceInformation = value;
            }
        }
        public ServiceStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }
        public bool IsLicensed
        {
            get
            {
                return _isLicensed;
            }
            set
            {
                _isLicensed = value;
            }
        }
        public string IsLicensedDisplay
        {
            get
            {
                return StringUtility.ConvertBooleanToYesNoString(this.IsLicensed);
            }
        }
        public bool IsMonitorTypeService
        {
            get
            {
                return _isMonitorTypeService;
            }
            set
            {
                _isMonitorTypeService = value;
            }
        }
        public ThreadPriority ThreadPriority
        {
            get
            {
                return _threadPriority;
            }
            set
            {
                _threadPriority = value;
            }
        }
        #endregion

        #region Logging Info Properties
        public LoggingLevelCollection LoggingLevels
        {
            get
            {
                return _loggingLevels;
            }
        }
        /// <summary>
        /// Every level is followed by " - ", including the last one: levels A and B give "A - B -
        /// ", and an empty collection gives an empty string. No commas are produced.
        /// </summary>
        public string LoggingLevelsCSV
        {
            get
            {
                StringBuilder loggingLevelsBuffer = new StringBuilder();

                foreach (LoggingLevel loggingLevel in this.LoggingLevels)
                {
                    loggingLevelsBuffer.Append(loggingLevel.ToString()).Append(" - ");
                }

                _loggingLevelsCSV = loggingLevelsBuffer.ToString();

                return _loggingLevelsCSV;
            }
        }
        #endregion

        #region Monitor Specific Info
        public DateTime? StartDateTime
        {
            get
            {
                return _startDateTime;
            }
            set
            {
                _startDateTime = value;
            }
        }
        public DateTime? StopDateTime
        {
            get
            {
                return _stopDateTime;
            }
            set
            {
                _stopDateTime = value;
            }
        }
        public DateTime? LastMonitorCycleStartedDateTime
        {
            get
            {
                return _lastMonitorCycleStartedDateTime;
            }
            // Starting a new cycle discards the previous completion time, so the start must be set
            // before the completion. In the reverse order, the completion is lost and
            // LastMonitorCycleDuration reads zero.
            set
            {
                _lastMonitorCycleStartedDateTime = value;
                _lastMonitorCycleCompletedDateTime = null;
            }
        }
        public string ScheduleDescription
        {
            get;
            set;
        }
        public DateTime? NextMonitorCycleStartDateTime
        {
            get;
            set;
        }
        /// <summary>
        /// Unlike the started and completed displays, this checks for a value instead of
        /// IsMonitorTypeService.
        /// </summary>
        public string NextMonitorCycleStartDateTimeDisplay
        {
            get
            {
                if (NextMonitorCycleStartDateTime != null)
                {
                    return NextMonitorCycleStartDateTime.ToString();
                }

                return NotAvailableString;
            }
        }
        /// <summary>
        /// Gated only on IsMonitorTypeService: a monitor service with no start time yields an empty
        /// string, because a null DateTime? formats as empty rather than as NotAvailableString.
        /// </summary>
        public string LastMonitorCycleStartedDateTimeDisplay
        {
            get
            {
                if (this.IsMonitorTypeService)
                {
                    return LastMonitorCycleStartedDateTime.ToString();
                }
                return NotAvailableString;
            }
        }
        public DateTime? LastMonitorCycleCompletedDateTime
        {
            get
            {
                return _lastMonitorCycleCompletedDateTime;
            }
            set
            {
                _lastMonitorCycleCompletedDateTime = value;
            }
        }
        /// <summary>
        /// Same gating as the started display; while a cycle is running this is empty, since the
        /// start setter nulled the completion time.
        /// </summary>
        public string LastMonitorCycleCompletedDateTimeDisplay
        {
            get
            {
                if (this.IsMonitorTypeService)
                {
                    return LastMonitorCycleCompletedDateTime.ToString();
                }
                return NotAvailableString;
            }
        }
        /// <summary>
        /// Zero unless both times exist. For example, a start of 10:00:00 and a completion of
        /// 10:00:45 give 45 seconds; right after a new start it is zero again.
        /// </summary>
        public TimeSpan LastMonitorCycleDuration
        {
            get
            {
                if (_lastMonitorCycleStartedDateTime.HasValue &&
                    _lastMonitorCycleCompletedDateTime.HasValue)
                {
                    return _lastMonitorCycleCompletedDateTime.Value.Subtract(_lastMonitorCycleStartedDateTime.Value);
                }
                return TimeSpan.Zero;
            }
        }
        /// <summary>
        /// DateUtility formats the duration; non-monitor services show NotAvailableString instead.
        /// </summary>
        public string LastMonitorCycleDurationDisplay
        {
            get
            {
                if (this.IsMonitorTypeService)
                {
                    return DateUtility.FormatTimeSpan(LastMonitorCycleDuration);
                }
                return NotAvailableString;
            }
        }
        public StatusValueCollection StatusValues
        {
            get
            {
                return _statusValues;
            }
            set
            {
                _statusValues = value;
            }
        }
        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves InstanceInformation null, so ServiceName and HostName read as the placeholder
        /// until it is assigned.
        /// </summary>
        public ServiceInfo()
            : base()
        {
            
        }

        /// <summary>
        /// Chains to the three-string constructor with the placeholder as service class.
        /// </summary>
        public ServiceInfo(string serviceName, string hostName)
            : this(serviceName, hostName, ServiceManagementConstants.InformationNotAvailable)
        {
            
        }

        /// <summary>
        /// Also chains with the placeholder class, then replaces the default Unknown status with
        /// the given one.
        /// </summary>
        public ServiceInfo(string serviceName, string hostName, ServiceStatus serviceStatus)
            : this(serviceName, hostName, ServiceManagementConstants.InformationNotAvailable)
        {
            this.Status = serviceStatus;
        }

        /// <summary>
        /// Fills every InstanceInformation field other than name, host and class with the
        /// placeholder and fixes the type to ServiceTypeImplementation. The version comes from the
        /// assembly that contains ServiceInfo.
        /// </summary>
        public ServiceInfo(string serviceName, string hostName, string serviceClass)
        {
            this.InstanceInformation = new InstanceInformation(
                                                    ServiceManagementConstants.InformationNotAvailable,
                                                    serviceName,
                                                    ServiceManagementConstants.ServiceTypeImplementation,
                                                    ServiceManagementConstants.InformationNotAvailable,
                                                    hostName,
                                                    ServiceManagementConstants.InformationNotAvailable,
                                                    ServiceManagementConstants.InformationNotAvailable,
                                                    serviceClass,
                                                    ServiceManagementConstants.InformationNotAvailable,
                                                    SystemUtility.GetAssemblyVersionAsString(this));
        }

        /// <summary>
        /// Runs the parameterless constructor first, then attaches the given instance information
        /// as the source of name and host.
        /// </summary>
        public ServiceInfo(InstanceInformation instanceInformation) : this()
        {
            this.InstanceInformation = instanceInformation;
        }

        #endregion

        #region Interface IComparable(Implementation)
        /// <summary>
        /// Orders by ServiceName using string.CompareTo, which is culture-sensitive; a null or
        /// non-ServiceInfo argument throws ArgumentException instead of sorting first.
        /// </summary>
        public int CompareTo(object serviceInfo)
        {
            if (serviceInfo == null || !(serviceInfo is ServiceInfo))
            {
                throw new ArgumentException("Invalid ServiceInfo instance");
            }
            ServiceInfo temp = (ServiceInfo)serviceInfo;
            return this.ServiceName.CompareTo(temp.ServiceName);
        }
        #endregion

        #region Equality + Comparison Overrides

        /// <summary>
        /// Only ServiceName counts, so instances that differ in status, times or logging levels are
        /// still equal; null and other types give false rather than throwing.
        /// </summary>
        public override bool Equals(object serviceInfo)
        {
            if (serviceInfo == null || !(serviceInfo is ServiceInfo))
            {
                return false;
            }
            ServiceInfo temp = (ServiceInfo)serviceInfo;
            return (this.ServiceName.Equals(temp.ServiceName));
        }

        /// <summary>
        /// Hashes the same name Equals compares, keeping the two consistent for dictionary and set
        /// use.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ServiceName.GetHashCode();
        }


        /// <summary>
        /// ReferenceEquals covers both-null and same-instance. The casts to object in the next
        /// check make it a reference comparison; without them that check would call this operator
        /// again and recurse.
        /// </summary>
        public static bool operator ==(ServiceInfo a, ServiceInfo b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Return true if the fields match:
            return a.Equals(b);
        }

        public static bool operator !=(ServiceInfo a, ServiceInfo b)
        {
            return !(a == b);
        }

        #endregion
    }
    #endregion
}
