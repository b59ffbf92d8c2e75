namespace BrariVan.Core.ServiceManagement
{
	using System;
	using System.Diagnostics;
	using BrariVan.Core.Configuration;
	using BrariVan.Core.Credential;
	using BrariVan.Framework.Component;
	using BrariVan.Framework.ErrorHandling;
	using BrariVan.Utility.Common;
	using BrariVan.Utility.Common.Logging;
	


	/// <summary>
	/// Overview: ServiceManagementFactory class is used to allocate and initialize an object of ServiceManagement according to the given instance type.
	/// </summary>
	[DebuggerNonUserCode]
	public static class ServiceManagementFactory
	{
		#region Data Members

		/// <summary>
		/// This guards the one-time resolution of the implementation and observer types, and the
		/// creation of the shared observer.
		/// </summary>
		private static object FactoryInitializationLock = new object();
		private static bool _isInitialized;
		private static string _wrapperImplementationClass;

		/// <summary>
		/// This is the runtime type of the wrapper implementation class.
		/// </summary>
		private static Type _wrapperImplementationClassType;

		/// <summary>
		/// This is the instance type configured in the deployment specification.
		/// </summary>
		private static string _configuredInstanceType;


		/// <summary>
		/// This is created on first need and then shared by all instances.
		/// </summary>
		private static AbstractServiceManagementObserver _observer;

		/// <summary>
		/// This is the full assembly-qualified name of the observer class to instantiate in the ServiceManagement layer.
		/// </summary>
		private static string _observerClass;


		/// <summary>
		/// This is the runtime type of the observer class.
		/// </summary>
		private static Type _observerClassType;
		#endregion

		#region Properties

		/// <summary>
		/// ServiceManagementObserver
		/// </summary>
		private static AbstractServiceManagementObserver Observer
		{
			get { return _observer; }
			set { _observer = value; }
		}

		#endregion

		private static void InitializeDeploymentInformation()
		{
			_wrapperImplementationClass = ServiceManagement.ConfigurationManager.DeploymentSpec.ImplementationClass;
			_observerClass = ServiceManagement.ConfigurationManager.DeploymentSpec.ObserverClass;
			_configuredInstanceType = ServiceManagement.ConfigurationManager.DeploymentSpec.InstanceType;
		}

		/// <summary>
		/// See <see cref="BrariVan.Core.ServiceManagement.ServiceManagement.IsRunning"/> for details.
		/// </summary>
		public static bool IsRunning
		{
			// Each read builds and initializes a fresh instance with null credentials.
			get
			{
				return GetInstance(null).IsRunning;
			}
		}

		/// <summary>
		/// See <see cref="BrariVan.Core.ServiceManagement.ServiceManagement.GetInstanceInformation"/> for details.
		/// </summary>
		public static InstanceInformation GetInstanceInformation()
		{
			// This uses a fresh instance initialized with null credentials.
			return GetInstance(null).GetInstanceInformation();
		}

		/// <summary>
		/// Creates and initializes a ServiceManagement instance of the configured instance type.
		/// </summary>
		public static ServiceManagement GetInstance(SecurityCredentials credentials)
		{
			// Host null and port 0 leave the instance's own host and port in place.
			return GetInstance(ComponentInstanceType.Consumer, credentials, null, 0 /* 0 = default port */);
		}

		/// <summary>
		/// Creates and initializes a ServiceManagement instance of the configured instance type for the given host and port.
		/// </summary>
		public static ServiceManagement GetInstance(SecurityCredentials credentials, string host, int port)
		{
			return GetInstance(ComponentInstanceType.Consumer, credentials, host, port);
		}

		/// <summary>
		/// Creates and initializes a ServiceManagement instance of the requested instance type.
		/// </summary>
		private static ServiceManagement GetInstance(ComponentInstanceType requestedInstanceType, SecurityCredentials credentials, string host, int port)
		{
			try
			{
				// Double-checked initialization runs once per process, and the deployment type is
				// fixed by the first caller's requested instance type. Because the first check
				// happens outside the lock, _isInitialized is only set at the end, after every
				// type has been resolved. A failure before that leaves it false, so the next call
				// tries again.
				if (!_isInitialized)
				{
					lock (FactoryInitializationLock)
					{
						if (_isInitialized)
						{
							//If already initialzized in another thread
						}
						else
						{
							// The deployment spec is read only once, so configuration changes made
							// later are never picked up.
							InitializeDeploymentInformation();

							//Check existence of Implementation class for Service Management
							if (ValueUtility.IsEmptyOrNullString(_wrapperImplementationClass))
							{
								throw new ConfigurationException(ConfigurationErrorCode.ConfigurationBoostrapError, "Implementation class not specified in configuration.");
							}

							// Embedded is the fallback whenever Consumer is requested but no
							// instance type is configured. Any other requested type is used
							// exactly as given.
							string instanceType = ComponentInstanceType.Embedded.ToString();

							if (ComponentInstanceType.Consumer == requestedInstanceType)
							{
								if (ValueUtility.IsNotEmptyOrNullString(_configuredInstanceType))
								{
									instanceType = _configuredInstanceType;
								}
							}
							else
							{
								instanceType = requestedInstanceType.ToString();
							}

							BrariVan.Utility.Common.Stopwatch startTime = Log.TraceIn(ServiceManagement.ServiceLoggingCategory);

							string[] wrapperImplementationClassInfo = _wrapperImplementationClass.Split(',');
							// The assembly part is taken from the configured name, so the variant
							// has to live in the same assembly and namespace as the configured
							// class. For example "A.B.ServiceManagementImpl, Asm" with instance
							// type "Consumer" becomes "A.B.ServiceManagementConsumer, Asm". A name
							// with no comma or no dot fails here and comes back as a
							// ServiceManagementException.
							string implementationClass = wrapperImplementationClassInfo[0].Substring(0, wrapperImplementationClassInfo[0].LastIndexOf(".")) + ".ServiceManagement" +  instanceType + "," + wrapperImplementationClassInfo[1];

							_wrapperImplementationClassType = Type.GetType(implementationClass);

							if (_wrapperImplementationClassType == null)
							{
								throw new ConfigurationException(ConfigurationErrorCode.ConfigurationBoostrapError, "Cannot load type: " + implementationClass);
							}

							// collect Service Management observers for instrumentation
							if (ValueUtility.IsNotEmptyOrNullString(_observerClass))
							{
								_observerClassType = Type.GetType(_observerClass);

								if (_observerClassType == null)
								{
									throw new ConfigurationException(ConfigurationErrorCode.ConfigurationBoostrapError, "Cannot load type: " + _observerClass);
								}
							}

							Log.TraceOut(ServiceManagement.ServiceLoggingCategory, startTime);

							// set flag to true
							_isInitialized = true;
						}

					} //End lock
				}

				// create and return instance of ServiceManagement
				ServiceManagement serviceManagement = null;
				// After a successful initialization this is never null, because initialization
				// throws rather than leaving it unset.
				if (_wrapperImplementationClassType != null)
				{
					serviceManagement = (ServiceManagement)Activator.CreateInstance(_wrapperImplementationClassType);

					// A null or empty host and a port of 0 or below keep the instance's own
					// defaults.
					if (ValueUtility.IsNotEmptyOrNullString(host))
					{
						serviceManagement.Host = host;
					}

					if (port > 0)
					{
						serviceManagement.Port = port;
					}

					// Host and Port are set before OnInit so that initialization sees them.
					serviceManagement.OnInit(credentials);

					// embed observers for instrumentation
					if (_observerClassType != null)
					{
						// instantiate Service Management observer and load it into the ServiceManagement object
						lock (FactoryInitializationLock)
						{
							if (Observer == null)
							{
								Observer = (AbstractServiceManagementObserver)Activator.CreateInstance(_observerClassType);
							}
						}

						serviceManagement.Observer = Observer;
					}
				}

				return serviceManagement;
			}
			catch (BaseException)
			{
				// Don't wrap the BaseException
				throw;
			}
			catch (Exception ex)
			{
				Log.Error(ServiceManagement.ServiceLoggingCategory, ex);
				throw new ServiceManagementException(ex, ErrorCode.ComponentInitializationError); 
			}
		}
	}
}
