using System;
using BrariVan.Core.Configuration;

namespace BrariVan.Core.ServiceManagement
{
	/// <summary>
	/// Uncategorized other ServiceManagement configuration parameters: the component's local
	/// section, with no settings of its own to save.
	/// </summary>
	public class OtherServiceManagementConfiguration : ConfigurationDataHandler
	{
		internal OtherServiceManagementConfiguration()
			: base(typeof(ServiceManagement).Namespace, true)
		{
		}

		public override ConfigurationDataHandler GetDefaultValues()
		{
			throw new NotSupportedException();
		}

		protected override void SaveChangesCore(ConfigurationSection latestComponentRootSection)
		{
		}
	}
}
