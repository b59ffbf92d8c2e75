/*
 * Checks the database status against the UIMetadataVersion table. With its row in place the status
 * is Running. With the table emptied the status is Unknown and a connection message goes to the
 * log. Execute opens its own Npgsql connection on the library's default connection string for each
 * statement, so the tests can change the table directly.
 */
using BrariVan.Core.DataAccess;
using Npgsql;
using Xunit;

namespace BrariVan.Core.ServiceManagement.Tests
{
	/// <summary>
	/// Needs this machine's PostgreSQL with the shipped schema: scripts/setup-database.sh.
	/// </summary>
	public class DatabaseServiceManagerTests
	{
		private static void Execute(string sql)
		{
			using (NpgsqlConnection connection = new NpgsqlConnection(DataAccess.DataAccess.ConfigurationManager.ConnectionInformationConfiguration.Default.ConnectionString))
			{
				connection.Open();
				using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
					command.ExecuteNonQuery();
			}
		}

		[Fact]
		public void Database_with_a_metadata_version_is_running()
		{
			using (new TestEnvironment())
			{
				Assert.Equal(ServiceStatus.Running, DatabaseServiceManager.GetDatabaseServiceStatus());
				Assert.Equal("localhost;brarivan;brarivan", DatabaseServiceManager.DatabaseLocalDefaultConnectionInfo);
			}
		}

		[Fact]
		public void Database_without_a_metadata_version_is_unknown_and_logged()
		{
			using (TestEnvironment environment = new TestEnvironment())
			{
				Execute("delete from UIMetadataVersion");
				try
				{
					Assert.Equal(ServiceStatus.Unknown, DatabaseServiceManager.GetDatabaseServiceStatus());
					Assert.Contains("Could not connect to the database. Details:", environment.Log);
				}
				finally
				{
					// Puts a row back even when an assertion fails, so later tests still find the
					// database Running.
					Execute("insert into UIMetadataVersion (VersionCount) values (1)");
				}
			}
		}
	}
}
