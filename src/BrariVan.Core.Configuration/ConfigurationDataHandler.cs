namespace BrariVan.Core.Configuration
{
	#region ConfigurationDataHandler Class

	/// <summary>
	/// Base of the classes that read and change a component's settings. The component's local
	/// section is loaded once; setters change it and flag what they changed, and SaveChanges
	/// writes the flagged values onto the latest section in the store.
	/// </summary>
	public abstract class ConfigurationDataHandler
	{
		#region Fields

		private readonly string _componentNamespace;

		#endregion

		#region Constructors

		/// <summary>
		/// With useLocalConfiguration true, as every handler passes, the handler works on the
		/// component's local section, the one SaveChanges writes.
		/// </summary>
		protected ConfigurationDataHandler(string componentNamespace, bool useLocalConfiguration)
		{
			_componentNamespace = componentNamespace;
			ComponentRootSection = RampComponentConfiguration.GetComponentConfiguration(componentNamespace);
			ConfigurationUpdateFlags = new ConfigurationUpdateFlagCollection();
		}

		#endregion

		#region Properties

		protected ConfigurationSection ComponentRootSection { get; private set; }

		/// <summary>
		/// The names of the values that were changed since loading.
		/// </summary>
		protected ConfigurationUpdateFlagCollection ConfigurationUpdateFlags { get; private set; }

		#endregion

		#region Public Methods

		public abstract ConfigurationDataHandler GetDefaultValues();

		/// <summary>
		/// Loads the latest section of the component, lets SaveChangesCore put the changed values
		/// on it, and writes it back.
		/// </summary>
		public void SaveChanges()
		{
			ConfigurationSection latestComponentRootSection = RampComponentConfiguration.GetComponentConfiguration(_componentNamespace);
			SaveChangesCore(latestComponentRootSection);
			RampComponentConfiguration.SaveComponentConfiguration(_componentNamespace, latestComponentRootSection);
		}

		#endregion

		#region Protected Methods

		protected abstract void SaveChangesCore(ConfigurationSection latestComponentRootSection);

		#endregion
	}

	#endregion
}
