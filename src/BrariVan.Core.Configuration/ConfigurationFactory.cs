namespace BrariVan.Core.Configuration
{
	/// <summary>
	/// Gives access to the configuration store.
	/// </summary>
	public static class ConfigurationFactory
	{
		public static Configuration GetInstance()
		{
			return new Configuration();
		}
	}
}
