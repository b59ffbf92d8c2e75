namespace BrariVan.Framework.Component
{
	/// <summary>
	/// A server that can be reached by remote callers.
	/// </summary>
	public interface IRemoteServer
	{
		bool EnableServerMode { get; set; }
	}
}
