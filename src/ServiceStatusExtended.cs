/*
 * Immutable value pairing a ServiceStatus with an optional stopped flag and machine name; each
 * constructor chains to this() so unset properties keep their defaults.
 */
using System;

namespace BrariVan.Core.ServiceManagement
{
	#region ServiceStatusExtended Value Structure

	[Serializable]
	public struct ServiceStatusExtended
	{
		#region Constructors

		public ServiceStatusExtended(ServiceStatus serviceStatus) : this()
		{
			ServiceStatus = serviceStatus;
			ProcessMachineName = null;
		}

		public ServiceStatusExtended(ServiceStatus serviceStatus, bool isWindowsServiceStopped) : this()
		{
			ServiceStatus = serviceStatus;
			IsServiceStopped = isWindowsServiceStopped;
			ProcessMachineName = null;
		}

		/// <summary>
		/// IsServiceStopped stays null here and in the one-argument constructor, so null means the
		/// flag was never given.
		/// </summary>
		public ServiceStatusExtended(ServiceStatus serviceStatus, string processMachineName) : this()
		{
			ServiceStatus = serviceStatus;
			ProcessMachineName = processMachineName;
		}

		#endregion

		#region Public Properties

		public bool? IsServiceStopped { get; private set; }

		/// <summary>Gets the name of the machine where the service process is/was running.</summary>
		public string ProcessMachineName { get; private set; }

		/// <summary>
		/// In a default instance this is Idle, the zero value.
		/// </summary>
		public ServiceStatus ServiceStatus { get; private set; }

		#endregion
	}

	#endregion
}
