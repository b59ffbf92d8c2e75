using BrariVan.Core.Configuration;

namespace BrariVan.Core.DataAccess
{
	#region ConnectionInformationConfiguration Class

	/// <summary>
	/// The database connections named in the data access component's ConnectionInformation
	/// section: a parameter each, with server, database, user and password attributes.
	/// </summary>
	public class ConnectionInformationConfiguration
	{
		#region Constants

		private const string ConnectionInformationSectionName = "ConnectionInformation";
		private const string DefaultConnectionParameterName = "Default";

		#endregion

		#region Constructors

		internal ConnectionInformationConfiguration()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// The default connection, read from the configuration on each access.
		/// </summary>
		public ConnectionInformation Default
		{
			get
			{
				ConfigurationParameter parameter = RampComponentConfiguration.GetComponentConfiguration(typeof(DataAccess).Namespace)
					.GetSubsection(ConnectionInformationSectionName)
					.GetParameter(DefaultConnectionParameterName);
				return new ConnectionInformation(
					parameter.GetAttributeValue("server"),
					parameter.GetAttributeValue("database"),
					parameter.GetAttributeValue("user"),
					parameter.GetAttributeValue("password"));
			}
		}

		#endregion
	}

	#endregion
}
