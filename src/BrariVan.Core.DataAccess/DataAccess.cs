using System;
using System.Data;
using Npgsql;

namespace BrariVan.Core.DataAccess
{
	#region DataAccess Class

	/// <summary>
	/// Access to the back end's PostgreSQL database.
	/// </summary>
	public class DataAccess : IDisposable
	{
		#region Fields

		private static readonly DataAccessConfigurationManager _configurationManager = new DataAccessConfigurationManager();

		#endregion

		#region Constructors

		internal DataAccess()
		{
		}

		#endregion

		#region Properties

		public static DataAccessConfigurationManager ConfigurationManager
		{
			get { return _configurationManager; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// A connection, not yet open, for the connection string.
		/// </summary>
		public IDbConnection GetConnection(string connectionString)
		{
			return new NpgsqlConnection(connectionString);
		}

		public void Dispose()
		{
		}

		#endregion
	}

	#endregion
}
