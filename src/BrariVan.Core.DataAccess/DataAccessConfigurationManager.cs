/*
 * Groups the data access component's configuration readers; it holds one
 * ConnectionInformationConfiguration, created with the manager and returned on every access.
 */
namespace BrariVan.Core.DataAccess
{
	#region DataAccessConfigurationManager Class

	/// <summary>
	/// The configuration of the data access component.
	/// </summary>
	public class DataAccessConfigurationManager
	{
		#region Fields

		/// <summary>
		/// Keeps no connection values itself, since its Default reads them from configuration each
		/// time.
		/// </summary>
		private readonly ConnectionInformationConfiguration _connectionInformationConfiguration = new ConnectionInformationConfiguration();

		#endregion

		#region Constructors

		internal DataAccessConfigurationManager()
		{
		}

		#endregion

		#region Properties

		public ConnectionInformationConfiguration ConnectionInformationConfiguration
		{
			get { return _connectionInformationConfiguration; }
		}

		#endregion
	}

	#endregion
}
