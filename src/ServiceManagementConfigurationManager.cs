/*
 * Reads and edits the ServiceManagement component's plug-in request monitor settings, which live
 * in central configuration sections and in a separate mail-monitor INI blob.
 * PlugInRequestMonitorConfiguration finds its subsections under ComponentRootSection in its
 * constructor and exposes typed getters that log a warning and fall back to defaults or blanks.
 * Its setters change the in-memory sections, mark ConfigurationUpdateFlags by key and raise
 * PropertyChanged. On save, SaveChangesCore first merges flagged values, or whole newly created
 * subsections, into the latest root section, then rewrites the INI, which is loaded lazily only
 * when the MAPI properties are first used. ServiceManagementConfigurationManager returns a new
 * monitor configuration on every access and caches the deployment spec and other settings.
 */
namespace BrariVan.Core.ServiceManagement
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    using BrariVan.Core.Configuration;
    using BrariVan.Utility.Common;
    using BrariVan.Utility.Common.Logging;
    using BrariVan.Utility.Encryption;

    /// <summary>
    /// Wraps the component root section with typed, editable and change-notifying properties.
    /// Values set here stay in memory until the base class's save path calls SaveChangesCore. Edits
    /// and saves must go through the same instance, because the update flags and the detached
    /// subsections belong to that instance alone.
    /// </summary>
    public class PlugInRequestMonitorConfiguration : ConfigurationDataHandler, IEditableObject, INotifyPropertyChanged
    {
        #region Class Variables & Constants
        //
        // Constants
        //
        const string PlugInsSectionName = @"PlugIns";
        const string PlugInsCredentialsSectionName = @"PlugInsCredentials";
        const string ExchangeServerSectionName = @"ExchangeServer";
        const string AllGuidsSectionName = @"AllGUIDs";
        const string AutoCreatedMapiProfilesSectionName = @"AutoCreatedMapiProfiles";
        const string DomainParameterName = @"Domain";
        const string UserNameParameterName = @"UserName";
        const string PasswordParameterName = @"Password";
        const string ExchangeServerParameterName = @"Server";
        const string MailBoxParameterName = @"Mailbox";
        public const string RequestsFolderParameterName = @"RequestsFolder";        
        const string MaxNumberOfConcurrentRequestsParameterName = @"MaxNumberOfConcurrentRequests";
        const string SystemCleanPeriodHoursParameterName = @"SystemCleanupPeriodHours";
        const string EnablePlugInRequestSupportParameterName = @"EnablePlugInRequestSupport";
        public const string MergeDataFolderParameterName = @"MergeDataFolder";
        public const string MergeLogFileParameterName = @"MergeLogFile";
        const string AuditBatchSizeParameterName = @"AuditBatchSize";
        const string ResponseWaitMillisParameterName = @"WaitForResponseMillis";
        const string ProfileParameterName = @"ProfileName";
        const string ProfileNameAttribute = "profilename";
        const string RequestGUIDAttribute = "guid";
        /// <summary>
        /// Fallbacks for the numeric getters below, returned when the stored text cannot be
        /// converted to an Int32.
        /// </summary>
        const int DefaultMaxNumberOfConcurrentRequests = 200;
        const int DefaultSystemCleanupPeriodHours = 24;
        const int DefaultAuditBatchSize = 50;
        const int DefaultResponseWaitMillis = 5000;

        /// <summary>
        /// Key passed to ConfigurationLocatorFactory to find the central section whose content is
        /// the mail-monitor INI file.
        /// </summary>
        const string MonitorIniLocatorKey = @"MonitorConfig";
        /// <summary>
        /// Used only as a ConfigurationUpdateFlags key marking a pending ProfileName change for the
        /// INI; it never names a configuration parameter.
        /// </summary>
        const string MapiMailConfigurationKey = @"MapiMailConfigurationKey";

        const string MapiSectionName = @"Mapi";
        const string EmailSectionName = @"EMail";
        const string EmailTypeKeyName = @"EmailType";
        const string StayConnectedKeyName = @"StayConnected";
        const string MapiProfileKeyName = @"Profile";
        const string MapiPasswordKeyName = @"MapiPasswordEnc";
        /// <summary>
        /// Load and save both round-trip the INI through a temporary file with this fixed name, and
        /// each deletes the file in a finally block when done.
        /// </summary>
        const string TemporaryIniFileName = @"mailmonitor_mapi_timonitor.ini";

        //
        // Variables
        //
        ConfigurationSection _monitorCredentialsConfig;
        /// <summary>
        /// Required plug-ins subsection. Unlike the two sections around it, no fallback is built
        /// when it is missing, so the getters that read it rely on it being present.
        /// </summary>
        ConfigurationSection _monitorPlugInsConfig;
        ConfigurationSection _exchangeServerConfig;

        /// <summary>
        /// Receives BeginEdit, CancelEdit and EndEdit; it is built last in the constructor, after
        /// the wrapped sections are resolved.
        /// </summary>
        protected WrapperClassEditableObjectHelper _editableObjectHelper;
        /// <summary>
        /// True when the constructor had to create the credentials section because the root lacked
        /// it. In that case save attaches the whole section instead of copying flagged values one
        /// at a time.
        /// </summary>
        bool _isNewMonitorCredentialSubsection = false;
        bool _isNewExchangeServerSubsection = false;

        LoggingCategory _plugInRequestMonitorLoggingCategory;
        #endregion

        #region Properties
        public LoggingCategory PlugInRequestMonitorServiceLoggingCategory
        {
            get
            {
                // Created on first use and cached, so every warning from this class goes to the
                // same category.
                if (null == _plugInRequestMonitorLoggingCategory)
                {
                    _plugInRequestMonitorLoggingCategory = new LoggingCategory(ServicesNames.PlugInRequestMonitor);
                }

                return _plugInRequestMonitorLoggingCategory;
            }
        }

        public bool IsPlugInRequestSupportEnabled
        {
            get
            {
                // A value that fails to parse as a boolean leaves isEnabled at false and only logs
                // a warning; for example "yes" returns false, while "True" returns true.
                string enabled = _monitorPlugInsConfig.GetStringParameterValue(EnablePlugInRequestSupportParameterName, true);
                bool isEnabled = false;
                if (!bool.TryParse(enabled, out isEnabled))
                {
                    Log.Warn(PlugInRequestMonitorServiceLoggingCategory, "Invalid boolean value specified for enabling plug-in requests support. Enabling support by default.");
                }
                return isEnabled;
            }
        }

        public Int32 MaxNumberOfConcurrentRequests
        {
            get
            {
                // The default survives only when the lookup or conversion throws. Convert.ToInt32
                // turns a null string into 0 rather than throwing, so a null lookup result gives
                // 0, not 200.
                Int32 maximum = DefaultMaxNumberOfConcurrentRequests;
                try
                {
                    String maxNumOfReqStr = _monitorPlugInsConfig.GetStringParameterValue(MaxNumberOfConcurrentRequestsParameterName);
                    // Non-numeric text throws FormatException and values outside the Int32 range
                    // throw OverflowException; both are caught below.
                    maximum = Convert.ToInt32(maxNumOfReqStr);
                }
                catch (Exception)
                {
                    Log.Warn(PlugInRequestMonitorServiceLoggingCategory, "Could not read maximun number of concurrent requests, returning default {0}.", DefaultMaxNumberOfConcurrentRequests);
                }
                return maximum;
            }
        }

        public Int32 SystemCleanupPeriodHours
        {
            get
            {
                // Same pattern as MaxNumberOfConcurrentRequests: "abc" gives the default of 24,
                // and a null string gives 0.
                Int32 cleanupPeriod = DefaultSystemCleanupPeriodHours;
                try
                {
                    String cleanupPeriodStr = _monitorPlugInsConfig.GetStringParameterValue(SystemCleanPeriodHoursParameterName);
                    cleanupPeriod = Convert.ToInt32(cleanupPeriodStr);
                }
                catch (Exception)
                {
                    Log.Warn(PlugInRequestMonitorServiceLoggingCategory, "Could not read system cleanup period, returning default {0}.", DefaultSystemCleanupPeriodHours);
                }
                return cleanupPeriod;
            }
        }

        public Int32 ResponseWaitMillis
        {
            get
            {
                // Falls back to 5000 only when reading or converting throws; no range check is
                // made, so a stored negative number is returned as is.
                Int32 waitMillis = DefaultResponseWaitMillis;
                try
                {
                    String waitMillisStr = _monitorPlugInsConfig.GetStringParameterValue(ResponseWaitMillisParameterName);
                    waitMillis = Convert.ToInt32(waitMillisStr);
                }
                catch (Exception)
                {
                    Log.Warn(PlugInRequestMonitorServiceLoggingCategory, "Could not read response wait delay, returning default {0} milliseconds.", DefaultResponseWaitMillis);
                }
                return waitMillis;
            }
        }

        public Int32 AuditBatchSize
        {
            get
            {
                // A failed read or conversion gives the default batch size of 50; a stored "10"
                // gives 10.
                Int32 batchSize = DefaultAuditBatchSize;
                try
                {
                    String batchSizeStr = _monitorPlugInsConfig.GetStringParameterValue(AuditBatchSizeParameterName);
                    batchSize = Convert.ToInt32(batchSizeStr);
                }
                catch (Exception)
                {
                    Log.Warn(PlugInRequestMonitorServiceLoggingCategory, "Could not read audit batch size, returning default {0}.", DefaultAuditBatchSize);
                }
                return batchSize;
            }
        }

        public String RequestsFolder
        {
            get
            {
                // The true argument is passed to the lookup, as it is for the two folder and file
                // getters below; what the flag means depends on GetStringParameterValue.
                return _monitorPlugInsConfig.GetStringParameterValue(RequestsFolderParameterName, true);
            }
        }

        public String MergeDataFolder
        {
            get
            {
                return _monitorPlugInsConfig.GetStringParameterValue(MergeDataFolderParameterName, true);
            }
        }

        public String MergeLogFile
        {
            get
            {
                return _monitorPlugInsConfig.GetStringParameterValue(MergeLogFileParameterName, true);
            }
        }

        public ConfigurationParametersDictionary MonitorGUIDs
        {
            get
            {
                // Cached after the first successful read. Both failure paths return null without
                // caching, so the next access tries again.
                if (null == _monitorGUIDs)
                {
                    ConfigurationSection configurationSection = null;
                    try
                    {
                        configurationSection = _monitorPlugInsConfig.GetSubsection(AllGuidsSectionName);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(PlugInRequestMonitorServiceLoggingCategory, ex,
                                        "Could not read MonitorPlugins from configuration");
                        return null;
                    }

                    if (null == configurationSection)
                    {
                        Log.Error(PlugInRequestMonitorServiceLoggingCategory,
                                        @"ConfigurationSection MonitorPlugins --> AllGUIDs is null");
                        return null;
                    }
                    // Later changes to the AllGUIDs section are not picked up, because this
                    // dictionary is reused for the life of the instance.
                    _monitorGUIDs = configurationSection.GetParameters();
                }
                return _monitorGUIDs;
            }
        }

        /// <summary>
        /// The domain for BrariVan service account.
        /// </summary>
        public String MonitorDomainName
        {
            get
            {
                // Any failure, such as a missing parameter, gives an empty string, so callers
                // cannot tell a missing domain from a blank one.
                String value = string.Empty;
                try
                {
                    value = _monitorCredentialsConfig.GetStringParameterValue(DomainParameterName);
                }
                catch (Exception)
                {
                    Log.Warn(PlugInRequestMonitorServiceLoggingCategory, "Could not read monitor domain, returning blank.");
                }
                return value;
            }
            set
            {
                // The setter reads the stored value without a try block, so a failing lookup
                // throws here, unlike the getter.
                if (false == ValueUtility.AreValuesEqual(value, _monitorCredentialsConfig.GetStringParameterValue(DomainParameterName)))
                {
                    _monitorCredentialsConfig.SetParameterValue(DomainParameterName, value);
                    // Flags the parameter so that SaveChangesToServiceManagementConfiguration
                    // copies it onto an existing credentials section on save.
                    ConfigurationUpdateFlags[DomainParameterName] = true;
                    NotifyPropertyChanged("MonitorDomainName");
                }
            }
        }

        /// <summary>
        /// The username for BrariVan service account.
        /// </summary>
        public String MonitorUserName
        {
            get
            {
                String value = string.Empty;
                try
                {
                    value = _monitorCredentialsConfig.GetStringParameterValue(UserNameParameterName);
                }
                catch (Exception)
                {
                    Log.Warn(PlugInRequestMonitorServiceLoggingCategory, "Could not read monitor username, returning blank.");
                }

                return value;
            }
            set
            {
                // The flag and notification are raised only on a real change; setting the same
                // name again leaves the section and the flags as they are.
                if (false == ValueUtility.AreValuesEqual(value, _monitorCredentialsConfig.GetStringParameterValue(UserNameParameterName)))
                {
                    _monitorCredentialsConfig.SetParameterValue(UserNameParameterName, value);
                    ConfigurationUpdateFlags[UserNameParameterName] = true;
                    NotifyPropertyChanged("MonitorUserName");
                }
            }
        }

        /// <summary>
        /// The fully qualified user name for BrariVan service account, in the format {domain-name}\{user-name}.
        /// </summary>
        public String MonitorDomainUser
        {
            get
            {
                // Built from the two separate properties each time, so it always reflects their
                // current values.
                return StringUtility.CombineDomainUserName(MonitorDomainName, MonitorUserName);
            }
            set
            {
                string existingValue = StringUtility.CombineDomainUserName(MonitorDomainName, MonitorUserName);
                if (false == ValueUtility.AreValuesEqual(value, existingValue))
                {
                    string domainName, userName;
                    // The combined value is split and sent through the MonitorDomainName and
                    // MonitorUserName setters, so each part sets its own flag and raises its own
                    // notification before MonitorDomainUser is raised.
                    StringUtility.SplitDomainUserName(value, out domainName, out userName);

                    MonitorDomainName = domainName;
                    MonitorUserName = userName;
                    NotifyPropertyChanged("MonitorDomainUser");
                }
            }
        }

        /// <summary>
        /// The password for BrariVan service account.
        /// </summary>
        public String MonitorPassword
        {
            get
            {
                String storedValue = string.Empty;
                try
                {
                    storedValue = _monitorCredentialsConfig.GetStringParameterValue(PasswordParameterName);
                    // The stored value is ciphertext. A failure to read or decrypt makes the
                    // getter return an empty string rather than throw.
                    storedValue = ComponentEncryption.DecryptData(storedValue);
                }
                catch (Exception)
                {
                    storedValue = string.Empty;
                    Log.Warn(PlugInRequestMonitorServiceLoggingCategory, "Could not read monitor password, returning blank.");
                }
                return storedValue;
            }
            set
            {
                String existingValue = _monitorCredentialsConfig.GetStringParameterValue(PasswordParameterName);
                // The comparison uses plain text, so setting the same password does not re-encrypt
                // it or mark it changed.
                existingValue = ComponentEncryption.DecryptData(existingValue);
                if (false == ValueUtility.AreValuesEqual(value, existingValue))
                {
                    // Only the encrypted form is kept in the section; MonitorPassword decrypts it
                    // again on every read.
                    String newValue = ComponentEncryption.EncryptData(value);
                    _monitorCredentialsConfig.SetParameterValue(PasswordParameterName, newValue);
                    ConfigurationUpdateFlags[PasswordParameterName] = true;
                    NotifyPropertyChanged("MonitorPassword");
                }
            }
        }

        public String ExchangeServerName
        {
            get
            {
                String value = string.Empty;
                try
                {
                    // Reads from the exchange subsection, which the constructor creates in memory
                    // if it is missing, so this field is never null.
                    value = _exchangeServerConfig.GetStringParameterValue(ExchangeServerParameterName);
                }
                catch (Exception)
                {
                    Log.Warn(PlugInRequestMonitorServiceLoggingCategory, "Could not read exchange server value, returning blank.");
                }

                return value;
            }
            set
            {
                // The setter's lookup has no try block, so an error reading the current value
                // reaches the caller.
                if (false == ValueUtility.AreValuesEqual(value, _exchangeServerConfig.GetStringParameterValue(ExchangeServerParameterName)))
                {
                    _exchangeServerConfig.SetParameterValue(ExchangeServerParameterName, value);
                    ConfigurationUpdateFlags[ExchangeServerParameterName] = true;
                    NotifyPropertyChanged("ExchangeServerName");
                }
            }
        }

        public String MailBoxName
        {
            get
            {
                String value = string.Empty;
                try
                {
                    value = _exchangeServerConfig.GetStringParameterValue(MailBoxParameterName);
                }
                catch (Exception)
                {
                    Log.Warn(PlugInRequestMonitorServiceLoggingCategory, "Could not read mailbox value, returning blank.");
                }

                return value;
            }
            set
            {
                // Flag and notification fire only when the mailbox name actually changes.
                if (false == ValueUtility.AreValuesEqual(value, _exchangeServerConfig.GetStringParameterValue(MailBoxParameterName)))
                {
                    _exchangeServerConfig.SetParameterValue(MailBoxParameterName, value);
                    ConfigurationUpdateFlags[MailBoxParameterName] = true;
                    NotifyPropertyChanged("MailBoxName");
                }
            }
        }

        /// <summary>
        /// Backing cache for MonitorGUIDs; it is null until the first successful read.
        /// </summary>
        public ConfigurationParametersDictionary _monitorGUIDs;

        /// <summary>
        /// The per-user profile lives under AutoCreatedMapiProfiles, in a subsection named
        /// domain_user. The getter creates any missing subsections in memory, and the setter reads
        /// it first so that they exist.
        /// </summary>
        public String AutoCreatedMapiProfileName
        {
            get
            {
                // The missing section is created and attached to ComponentRootSection right away,
                // so later GetSubsection calls on the root find it.
                ConfigurationSection autoCreatedProfilesSection = ComponentRootSection.GetSubsection(AutoCreatedMapiProfilesSectionName);
                if (autoCreatedProfilesSection == null)
                {
                    autoCreatedProfilesSection = new ConfigurationSection(AutoCreatedMapiProfilesSectionName,
                                                                     ComponentRootSection.Name + "/AutoCreatedMapiProfiles",
                                                                     ComponentRootSection.ParentSection);
                    ComponentRootSection.SetSubsection(autoCreatedProfilesSection);
                }
                // The subsection name comes from the current domain and user, so changing either
                // makes this point at a different profile entry.
                ConfigurationSection userSection = autoCreatedProfilesSection.GetSubsection(DomainUserAutoProfileSection);
                if (userSection == null)
                {
                    userSection = new ConfigurationSection(DomainUserAutoProfileSection,
                                                           ComponentRootSection.Name + "/AutoCreatedMapiProfiles/" + DomainUserAutoProfileSection,
                                                           ComponentRootSection.ParentSection);
                    autoCreatedProfilesSection.SetSubsection(userSection);
                }
                String value = "";
                try
                {
                    // A missing ProfileName parameter or a lookup failure gives an empty string.
                    value = userSection.GetStringParameterValue(ProfileParameterName);
                }
                catch
                {
                    Log.Warn(PlugInRequestMonitorServiceLoggingCategory, "Could not read MAPI ProfileName value, returning blank.");
                }

                return value;
            }
            set
            {
                // The getter creates the subsections when they are missing.
                String existingValue = AutoCreatedMapiProfileName;
                // Both lookups succeed here because the getter call above attached any missing
                // sections.
                ConfigurationSection autoCreatedProfilesSection = ComponentRootSection.GetSubsection(AutoCreatedMapiProfilesSectionName);
                ConfigurationSection userSection = autoCreatedProfilesSection.GetSubsection(DomainUserAutoProfileSection);
                userSection.SetParameterValue(ProfileParameterName, value);
                // The flag key is the subsection name itself, for example "CORP_svc" for domain
                // CORP and user svc. Save recomputes this name, so the domain and user must not
                // change between setting the profile and saving.
                ConfigurationUpdateFlags[DomainUserAutoProfileSection] = true;
            }
        }

        /// <summary>
        /// Joins domain and user with an underscore; blank values still join, so an empty domain
        /// with user svc gives "_svc".
        /// </summary>
        String DomainUserAutoProfileSection
        {
            get
            {
                return (MonitorDomainName + "_" + MonitorUserName);
            }
        }

        /// <summary>
        /// Fills in only the blank parts from the account that runs the process. It goes through
        /// the setters, so each filled value is flagged for save and raises PropertyChanged.
        /// </summary>
        public void InitializeDomainUserName()
        {
            if (ValueUtility.IsEmptyOrNullString(MonitorDomainName))
            {
                MonitorDomainName = Environment.UserDomainName;
            }
            if (ValueUtility.IsEmptyOrNullString(MonitorUserName))
            {
                MonitorUserName = Environment.UserName;
            }
        }

        /// <summary>
        /// Looks up the request by its ToString name in the AllGUIDs parameters and parses that
        /// entry's guid attribute.
        /// </summary>
        public Guid GetGUIDForRequestName(PlugInRequestName requestName)
        {
            ConfigurationParametersDictionary parameters = MonitorGUIDs;

            if (parameters != null)
            {
                if (parameters.ContainsKey(requestName.ToString()))
                {
                    // new Guid throws if the attribute text is not a valid GUID, and throws
                    // ArgumentNullException if the attribute is null.
                    return new Guid(parameters[requestName.ToString()].GetAttributeValue(RequestGUIDAttribute));
                }
            }
            // Returned both when the GUID section could not be read and when the request name has
            // no entry.
            return Guid.Empty;
        }
        #endregion
        #region interface IEditableObject
        /// <summary>
        /// All three IEditableObject members pass straight to the helper, which was built with this
        /// instance.
        /// </summary>
        public void BeginEdit()
        {
            _editableObjectHelper.BeginEdit();
        }
        public void CancelEdit()
        {
            _editableObjectHelper.CancelEdit();
        }
        public void EndEdit()
        {
            _editableObjectHelper.EndEdit();
        }
        #endregion
        #region Construction & Destruction

        /// <summary>
        /// The base constructor receives the namespace of the ServiceManagement type and true, and
        /// from them supplies ComponentRootSection. Creating an instance therefore reads
        /// configuration.
        /// </summary>
        internal PlugInRequestMonitorConfiguration()
            : base(typeof(ServiceManagement).Namespace, true)
        {
            // A missing subsection is replaced by a new one that is not yet attached to the root.
            // The matching flag makes save attach it later.
            _monitorCredentialsConfig = ComponentRootSection.GetSubsection(PlugInsCredentialsSectionName);
            if (null == _monitorCredentialsConfig)
            {
                _monitorCredentialsConfig = new ConfigurationSection(PlugInsCredentialsSectionName,
                                                                     ComponentRootSection.Name + "/PlugInsCredentials",
                                                                     ComponentRootSection.ParentSection);
                _isNewMonitorCredentialSubsection = true;
            }

            _exchangeServerConfig = ComponentRootSection.GetSubsection(ExchangeServerSectionName);
            if (null == _exchangeServerConfig)
            {
                _exchangeServerConfig = new ConfigurationSection(ExchangeServerSectionName,
                                                                     ComponentRootSection.Name + "/ExchangeServer",
                                                                     ComponentRootSection.ParentSection);
                _isNewExchangeServerSubsection = true;
            }

            // No fallback is created here: if the root lacks the plug-ins subsection, this field
            // stays null, and each getter that reads it either throws or falls into its catch
            // block.
            _monitorPlugInsConfig = ComponentRootSection.GetSubsection(PlugInsSectionName);
            _editableObjectHelper = new WrapperClassEditableObjectHelper(this);
        }
        #endregion
        #region Overrides

        public override ConfigurationDataHandler GetDefaultValues()
        {
            // Throws for every call; this class offers no default set of values.
            throw new NotSupportedException("Method not implemented");
        }

        /// <summary>
        /// Central configuration is updated first and the INI second. If the first step throws, the
        /// INI is not written.
        /// </summary>
        protected override void SaveChangesCore(ConfigurationSection latestComponentRootSection)
        {
            SaveChangesToServiceManagementConfiguration(latestComponentRootSection);
            SaveChangesToMonitorIni();
        }

        /// <summary>
        /// Merges this instance's edits into latestComponentRootSection, which the base class
        /// supplies, instead of replacing it. Parameters that are not flagged keep whatever the
        /// latest section holds.
        /// </summary>
        void SaveChangesToServiceManagementConfiguration(ConfigurationSection latestComponentRootSection)
        {
            if (_isNewMonitorCredentialSubsection)
            {
                // The whole in-memory section, with every value set on it, is attached as is, so
                // no per-parameter copy is needed.
                latestComponentRootSection.SetSubsection(_monitorCredentialsConfig);
            }
            else
            {
                // Only flagged parameters are copied, each read back through its getter to get the
                // current in-memory value.
                ConfigurationSection latestConfigurationSection = latestComponentRootSection.GetSubsection(PlugInsCredentialsSectionName);
                if (ConfigurationUpdateFlags[DomainParameterName])
                {
                    latestConfigurationSection.SetParameterValue(DomainParameterName, MonitorDomainName);
                }
                if (ConfigurationUpdateFlags[UserNameParameterName])
                {
                    latestConfigurationSection.SetParameterValue(UserNameParameterName, MonitorUserName);
                }
                if (ConfigurationUpdateFlags[PasswordParameterName])
                {
                    // MonitorPassword returns plain text, so it is encrypted again before storing;
                    // the ciphertext written may differ from the in-memory one.
                    String value = ComponentEncryption.EncryptData(MonitorPassword);
                    latestConfigurationSection.SetParameterValue(PasswordParameterName, value);
                }
            }

            if (_isNewExchangeServerSubsection)
            {
                latestComponentRootSection.SetSubsection(_exchangeServerConfig);
            }
            else
            {
                ConfigurationSection latestConfigurationSection = latestComponentRootSection.GetSubsection(ExchangeServerSectionName);
                if (ConfigurationUpdateFlags[ExchangeServerParameterName])
                {
                    latestConfigurationSection.SetParameterValue(ExchangeServerParameterName, ExchangeServerName);
                }
                if (ConfigurationUpdateFlags[MailBoxParameterName])
                {
                    latestConfigurationSection.SetParameterValue(MailBoxParameterName, MailBoxName);
                }
            }

            // The key is recomputed from the current domain and user, so it matches the flag only
            // if those did not change after AutoCreatedMapiProfileName was set.
            if (ConfigurationUpdateFlags[DomainUserAutoProfileSection])
            {
                // The user's profile subsection goes on the latest AutoCreatedMapiProfiles
                // section, or the whole section when the latest root has none.
                ConfigurationSection autoCreatedProfilesSection = ComponentRootSection.GetSubsection(AutoCreatedMapiProfilesSectionName);
                ConfigurationSection latestAutoCreatedProfilesSection = latestComponentRootSection.GetSubsection(AutoCreatedMapiProfilesSectionName);
                if (null == latestAutoCreatedProfilesSection)
                {
                    latestComponentRootSection.SetSubsection(autoCreatedProfilesSection);
                }
                else
                {
                    // Only this user's subsection is added or replaced, leaving the profiles of
                    // other users in the latest section untouched.
                    latestAutoCreatedProfilesSection.SetSubsection(autoCreatedProfilesSection.GetSubsection(DomainUserAutoProfileSection));
                }
            }
        }
        #region INotifyPropertyChanged Members

        /// <summary>
        /// Keeps subscribers out of serialization of the instance, since NonSerialized applies to
        /// the event's backing field.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        void NotifyPropertyChanged(string eventInformation)
        {
            // Raises nothing when there are no subscribers; the argument is the property name that
            // bindings match on.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(eventInformation));
            }
        }
        #endregion
        #endregion
        #region MonitorIniSettings
        ConfigurationLocator _monitorIniLocator;
        /// <summary>
        /// Null means not yet loaded; the ProfileName, EmailType and StayConnectedToMAPIEnabled
        /// getters use that to trigger LoadMonitorIniSettings.
        /// </summary>
        String _profileName = null;

        public String ProfileName
        {
            get
            {
                // One load fills all three INI-backed fields. If the INI section is missing they
                // stay unset, so every read tries the load again and this returns null.
                if (null == _profileName)
                    LoadMonitorIniSettings();
                return _profileName;
            }
            set
            {
                // Reading the getter first loads the INI settings, which sets the locator that
                // SaveChangesToMonitorIni needs.
                if (false == ValueUtility.AreValuesEqual(ProfileName, value))
                {
                    // Stored only in memory; the INI is written on save, and only when this
                    // instance's locator was set by a load.
                    _profileName = value;
                    ConfigurationUpdateFlags[MapiMailConfigurationKey] = true;
                    // ProfileParameterName is "ProfileName", which matches this property's name,
                    // so bindings on ProfileName are notified.
                    NotifyPropertyChanged(ProfileParameterName);
                }
            }
        }

        String _emailType = null;
        public String EmailType
        {
            get
            {
                // Loading replaces _profileName as well, so it reads the INI's profile again as a
                // side effect.
                if (null == _emailType)
                    LoadMonitorIniSettings();
                return _emailType;
            }
        }

        bool? _stayConnectedToMapi = null;
        public bool StayConnectedToMAPIEnabled
        {
            get
            {
                // A nullable bool tells "not loaded" apart from a loaded false.
                if (false == _stayConnectedToMapi.HasValue)
                    LoadMonitorIniSettings();
                // Gives false when the INI section was missing and nothing was loaded.
                return _stayConnectedToMapi.GetValueOrDefault(false);
            }
        }

        /// <summary>
        /// Writes the mail-monitor INI back to central configuration. It only runs once
        /// LoadMonitorIniSettings has set the locator, so if ProfileName, EmailType and
        /// StayConnectedToMAPIEnabled were never read or set, nothing is written.
        /// </summary>
        void SaveChangesToMonitorIni()
        {
            if (null != _monitorIniLocator)
            {
                // The INI is read again from central configuration at save time, so other keys
                // changed elsewhere since the load are kept.
                using (Configuration configuration = ConfigurationFactory.GetInstance())
                {
                    ConfigurationSection section = configuration.GetRootSection(_monitorIniLocator);
                    if (null != section)
                    {
                        Byte[] originalContent = section.ConfigurationData.Content;
                        INIWrapper wrapper = INIHandler.ConvertByteArrayToFile(TemporaryIniFileName, originalContent);
                        try
                        {
                            // update values
                            if (ConfigurationUpdateFlags[MapiMailConfigurationKey])
                            {
                                // The stored encrypted MAPI password is cleared whenever the
                                // profile changes, so an old password is not left paired with a
                                // new profile.
                                wrapper.WriteINIValue(MapiSectionName, MapiProfileKeyName, _profileName);
                                wrapper.WriteINIValue(MapiSectionName, MapiPasswordKeyName, string.Empty);
                            }

                            // The content is converted and written back even when no flag is set;
                            // in that case it just round-trips the current INI.
                            byte[] updatedContent = INIHandler.ConvertINIFileToByteArray(wrapper);
                            section.ConfigurationData.Content = updatedContent;

                            configuration.SetSection(_monitorIniLocator, section);
                        }
                        finally
                        {
                            if (null != wrapper)
                            {
                                wrapper.DeleteTemporaryINIFile();
                            }
                        }
                    }
                }
            }
        }

        void LoadMonitorIniSettings()
        {
            // The locator is set before the section is checked, so a missing section still lets
            // SaveChangesToMonitorIni run; it then finds the section null and writes nothing.
            _monitorIniLocator = ConfigurationLocatorFactory.GetSystemConfigurationLocator(MonitorIniLocatorKey);

            using (Configuration configuration = ConfigurationFactory.GetInstance())
            {
                ConfigurationSection section = configuration.GetRootSection(_monitorIniLocator);
                if (null != section)
                {
                    Byte[] originalContent = section.ConfigurationData.Content;
                    INIWrapper wrapper = INIHandler.ConvertByteArrayToFile(TemporaryIniFileName, originalContent);
                    try
                    {
                        // extract values
                        _profileName = wrapper.GetINIValue(MapiSectionName, MapiProfileKeyName);
                        // Missing keys become empty strings instead of null, so a successful load
                        // stops the lazy getters from loading again.
                        if (ValueUtility.IsEmptyOrNullString(_profileName))
                            _profileName = string.Empty;

                        _emailType = wrapper.GetINIValue(EmailSectionName, EmailTypeKeyName);
                        if (ValueUtility.IsEmptyOrNullString(_emailType))
                            _emailType = string.Empty;

                        // Only an integer value of 1 means true; 0, 2 or a missing key (default 0)
                        // all give false.
                        _stayConnectedToMapi = wrapper.GetINIIntegerValue(MapiSectionName, StayConnectedKeyName, 0) == 1;
                    }
                    finally
                    {
                        if (null != wrapper)
                        {
                            wrapper.DeleteTemporaryINIFile();
                        }
                    }
                }
            }
        }
        #endregion
    }
    #region Configuration Management
    /// <summary>
    /// Contains all configuration for the BrariVan! ServiceManagement component
    /// </summary>
    [DebuggerNonUserCode]
    public class ServiceManagementConfigurationManager
    {
        #region Variables
        //
        // Instance Variables
        //
        ComponentDeploymentSpec _componentDeploymentSpec;

        /// <summary>
        /// Created on first access to OtherConfiguration and reused after that.
        /// </summary>
        OtherServiceManagementConfiguration _otherServiceManagementConfiguration;
        #endregion
        #region Properties

        public PlugInRequestMonitorConfiguration PlugInRequestMonitorConfiguration
        {
            get
            {
                // A new instance, which reads configuration, is built on every access. Edits made
                // to one instance are not seen by another, so callers must keep the instance they
                // edit and save that same one.
                return new PlugInRequestMonitorConfiguration();
            }
        }
        #endregion
        #region Construction & Destruction

        /// <summary>
        /// Internal and empty; the cached members are created lazily by their properties.
        /// </summary>
        internal ServiceManagementConfigurationManager()
        {

        }
        #endregion

        /// <summary>
        /// Gets the component deployment specification for ServiceManagement
        /// </summary>
        public virtual ComponentDeploymentSpec DeploymentSpec
        {
            get
            {
                if (null == _componentDeploymentSpec)
                {
                    // Built once from this type's namespace and then cached for this manager.
                    _componentDeploymentSpec = new ComponentDeploymentSpec(typeof(ServiceManagementConfigurationManager).Namespace);
                }
                return _componentDeploymentSpec;
            }
        }

        /// <summary>
        /// Gets uncategorized other BrariVan ServiceManagement configuration parameters
        /// </summary>
        public virtual OtherServiceManagementConfiguration OtherConfiguration
        {
            get
            {
                if (null == _otherServiceManagementConfiguration)
                {
                    _otherServiceManagementConfiguration = new OtherServiceManagementConfiguration();
                }
                return _otherServiceManagementConfiguration;
            }
        }

        /// <summary>
        /// Saves the changes in the specified structure of type ServiceManagementConfigurationManager into the ServiceManagement component configuration section
        /// </summary>
        /// <param name="componentRootSection">Component root section</param>
        public void SaveConfiguration(ConfigurationSection componentRootSection)
        {
            // Passes the namespace and the given root section on to RampComponentConfiguration,
            // which does the actual storage.
            RampComponentConfiguration.SaveComponentConfiguration(typeof(ServiceManagementConfigurationManager).Namespace, componentRootSection);
        }
    }
    #endregion
}
