/*
 * Resolves the host names of core services on first read and caches each one in a static field for
 * the rest of the process. The configuration host comes from the configuration component's own
 * instance information. The search, file storage and service management hosts come from the
 * "remotingHost" attribute of each namespace's deployment spec.
 */
using BrariVan.Core.Configuration;
using BrariVan.Framework.Component;

namespace BrariVan.Core.ServiceManagement
{
    /// <summary>
    /// Provides server names of services.
    /// </summary>
    public static class ServiceHost
    {
        /// <summary>
        /// Each cache field stays null until its property is first read. A lookup that yields null
        /// is tried again on the next read.
        /// </summary>
        static string _configurationHost;
        static string _searchHost;
        static string _fileStorageHost;
        static string _serviceManagementHost;

        public static string Configuration
        {
            get
            {
                if (_configurationHost == null)
                {
                    // The configuration instance is disposed as soon as its host has been read.
                    using (Configuration.Configuration cfg = ConfigurationFactory.GetInstance())
                    {
                        InstanceInformation info = cfg.GetInstanceInformation();
                        _configurationHost = info.Host;
                    }
                }

                return _configurationHost;
            }
        }

        public static string Search
        {
            get
            {
                if (_searchHost == null)
                {
                    _searchHost = GetHostNameFromConfiguration("BrariVan.Core.Search");
                }

                return _searchHost;
            }
        }

        public static string FileStorage
        {
            get
            {
                if (_fileStorageHost == null)
                {
                    _fileStorageHost = GetHostNameFromConfiguration("BrariVan.Core.FileStorage");
                }

                return _fileStorageHost;
            }
        }

        public static string ServiceManagement
        {
            get
            {
                if (_serviceManagementHost == null)
                {
                    _serviceManagementHost = GetHostNameFromConfiguration("BrariVan.Core.ServiceManagement");
                }

                return _serviceManagementHost;
            }
        }

        /// <summary>
        /// Shared by the three deployment-spec hosts; only the namespace string passed in differs.
        /// </summary>
        static string GetHostNameFromConfiguration(string serviceNamespace)
        {
            ConfigurationParameter parameter = RampComponentConfiguration.GetDeploymentSpec(serviceNamespace);
            return parameter.GetAttribute("remotingHost").Value;
        }
    }
}
