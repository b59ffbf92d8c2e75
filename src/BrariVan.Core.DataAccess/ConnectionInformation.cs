/*
 * Holds the server, database, user and password of one PostgreSQL connection and turns them into
 * an Npgsql connection string when asked.
 */
using Npgsql;

namespace BrariVan.Core.DataAccess
{
	#region ConnectionInformation Class

	/// <summary>
	/// Where a database is and who connects to it.
	/// </summary>
	public class ConnectionInformation
	{
		#region Fields

		/// <summary>
		/// Used only to build the connection string; no property exposes it.
		/// </summary>
		private readonly string _password;

		#endregion

		#region Constructors

		internal ConnectionInformation(string server, string database, string user, string password)
		{
			Server = server;
			Database = database;
			User = user;
			_password = password;
		}

		#endregion

		#region Properties

		public string Server { get; private set; }

		public string Database { get; private set; }

		public string User { get; private set; }

		public string ConnectionString
		{
			get
			{
				// Built anew on each read from the four values, and the resulting string includes
				// the password.
				NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder();
				builder.Host = Server;
				builder.Database = Database;
				builder.Username = User;
				builder.Password = _password;
				return builder.ConnectionString;
			}
		}

		#endregion
	}

	#endregion
}
