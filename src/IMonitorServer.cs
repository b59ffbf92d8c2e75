namespace BrariVan.Core.ServiceManagement
{
	/// <summary>
	/// A monitor service that the host runs.
	/// </summary>
	public interface IMonitorServer
	{
	}
}
