namespace BrariVan.Core.BOM.SystemLog
{
	/// <summary>
	/// The kind of a system log entry.
	/// </summary>
	public enum EventType
	{
		Information,
		Warning,
		Error
	}
}
