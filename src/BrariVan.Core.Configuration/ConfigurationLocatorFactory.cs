namespace BrariVan.Core.Configuration
{
	/// <summary>
	/// Gives locators of the store's sections.
	/// </summary>
	public static class ConfigurationLocatorFactory
	{
		private const string SystemSectionName = "system";

		/// <summary>
		/// A system section holds a file that a part of the back end keeps in the store, such as
		/// the mail monitor's INI file under MonitorConfig.
		/// </summary>
		public static ConfigurationLocator GetSystemConfigurationLocator(string key)
		{
			return new ConfigurationLocator(SystemSectionName, key);
		}
	}
}
