/*
 * Status of a managed service; Idle is 0, the default value.
 */
namespace BrariVan.Core.ServiceManagement
{
	#region ServiceStatus Enum

	public enum ServiceStatus
	{
		Idle = 0,
		Disabled = 1,
		NotRunning = 2,
		Running = 3,
		Unknown = 4
	}

	#endregion
}
