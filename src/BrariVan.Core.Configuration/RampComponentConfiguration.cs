/*
 * Maps a component namespace to locators under the components section and reads or writes them.
 * Each call works through a Configuration of its own, so every read loads the file again and every
 * save rewrites it. Reads cover the deployment spec and the local, remote and default sections.
 * Saves exist only for the local and remote sections.
 */
namespace BrariVan.Core.Configuration
{
	#region RampComponentConfiguration Class

	/// <summary>
	/// The components' configuration. Each component has a section under "components", named by
	/// its namespace, that holds its deploymentSpec parameter and its local, remote and default
	/// sections.
	/// </summary>
	public static class RampComponentConfiguration
	{
		#region Constants

		private const string ComponentsSectionName = "components";
		private const string DeploymentSpecParameterName = "deploymentSpec";
		private const string LocalSectionName = "local";
		private const string RemoteSectionName = "remote";
		private const string DefaultSectionName = "default";

		#endregion

		#region Public Methods

		/// <summary>
		/// The deployment spec: attributes such as implementationClass, instanceType, observerClass
		/// and remotingHost.
		/// </summary>
		public static ConfigurationParameter GetDeploymentSpec(string componentNamespace)
		{
			// A null section name gives a two-key locator, so the spec is a parameter of the
			// component's own section, not of one of its subsections.
			return GetSection(componentNamespace, null).GetParameter(DeploymentSpecParameterName);
		}

		public static ConfigurationSection GetComponentConfiguration(string componentNamespace)
		{
			return GetSection(componentNamespace, LocalSectionName);
		}

		public static ConfigurationSection GetComponentRemoteConfiguration(string componentNamespace)
		{
			return GetSection(componentNamespace, RemoteSectionName);
		}

		public static ConfigurationSection GetComponentConfigurationDefault(string componentNamespace)
		{
			return GetSection(componentNamespace, DefaultSectionName);
		}

		public static void SaveComponentConfiguration(string componentNamespace, ConfigurationSection componentConfiguration)
		{
			SetSection(componentNamespace, LocalSectionName, componentConfiguration);
		}

		public static void SaveComponentRemoteConfiguration(string componentNamespace, ConfigurationSection componentConfiguration)
		{
			SetSection(componentNamespace, RemoteSectionName, componentConfiguration);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// For namespace X and "local", the keys are components, X, local. GetRootSection joins
		/// them into the section path "components/X/local".
		/// </summary>
		private static ConfigurationLocator GetLocator(string componentNamespace, string sectionName)
		{
			if (sectionName == null)
				return new ConfigurationLocator(ComponentsSectionName, componentNamespace);
			return new ConfigurationLocator(ComponentsSectionName, componentNamespace, sectionName);
		}

		/// <summary>
		/// The result is null when the store has no section at that locator.
		/// </summary>
		private static ConfigurationSection GetSection(string componentNamespace, string sectionName)
		{
			using (Configuration configuration = ConfigurationFactory.GetInstance())
			{
				return configuration.GetRootSection(GetLocator(componentNamespace, sectionName));
			}
		}

		/// <summary>
		/// The store adds any missing sections along the locator and puts the given section in
		/// place of the last one, named by the last key. The whole local or remote section is
		/// replaced.
		/// </summary>
		private static void SetSection(string componentNamespace, string sectionName, ConfigurationSection section)
		{
			using (Configuration configuration = ConfigurationFactory.GetInstance())
			{
				configuration.SetSection(GetLocator(componentNamespace, sectionName), section);
			}
		}

		#endregion
	}

	#endregion
}
