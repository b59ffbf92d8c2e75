using BrariVan.Core.BOM.SystemLog;

namespace BrariVan.Core.ServiceManagement
{
	#region ServicesNames Class

	/// <summary>
	/// The names of the monitor services, and the system log context of those that write to the
	/// system log.
	/// </summary>
	public static class ServicesNames
	{
		#region Constants

		public const string PlugInRequestMonitor = "PlugInRequestMonitor";

		#endregion

		#region Public Methods

		/// <summary>
		/// Null for a service that does not write to the system log.
		/// </summary>
		public static Context? GetSystemLogContext(string serviceName)
		{
			switch (serviceName)
			{
				case PlugInRequestMonitor:
					return Context.PlugInRequestMonitor;
				default:
					return null;
			}
		}

		#endregion
	}

	#endregion
}
