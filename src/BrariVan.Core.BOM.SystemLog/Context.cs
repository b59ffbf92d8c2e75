namespace BrariVan.Core.BOM.SystemLog
{
	/// <summary>
	/// The part of the back end that a system log entry is about: a value per monitor service
	/// that writes to the system log.
	/// </summary>
	public enum Context
	{
		PlugInRequestMonitor
	}
}
