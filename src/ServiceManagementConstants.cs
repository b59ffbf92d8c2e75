/*
 * String constants shared across service management: placeholder text, implementation kind labels,
 * Windows service name parts, configuration section and attribute names, and status variable
 * labels.
 */
namespace BrariVan.Core.ServiceManagement
{
	#region ServiceManagementConstants Consts

	public static class ServiceManagementConstants
	{
		public const string InformationNotAvailable = "N/A";
		public const string ServiceTypeImplementation = "Service";
		public const string MonitorTypeImplementation = "Monitor";
		public const string WindowsServicesNamePrefix = "TI";
		public const string WindowsServicesNameWildCard = "*";
		public const string ServicesInstancesSectionName = "services";
		public const string ServiceTypeAttributeName = "class";
		public const string ServiceThreadPriorityAttributeName = "priority";
		public const string ManagementAssemblyFilteringValue = "ManagementAssemblyFiltering";
		public const string AssemblyNameStatusVariableName = "Assembly";
		/// <summary>
		/// Status variable names are display text with spaces, not identifiers.
		/// </summary>
		public const string AssemblyVersionStatusVariableName = "Assembly version";
		public const string LastMonitorCycleTimeStatusVariableName = "Last monitor cycle time (UTC)";
	}

	#endregion
}
