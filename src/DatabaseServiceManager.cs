/*
 * Probes the database behind the default connection information by opening a connection and
 * reading one value from UIMetadataVersion. It reports Running only when that round trip succeeds
 * and reports Unknown otherwise, logging the failure. It also lazily builds two static strings
 * from the default connection configuration and caches them for the rest of the process.
 */
using System;
using System.Text;
using System.Data;
using BrariVan.Core.DataAccess;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using BrariVan.Core.Configuration;

namespace BrariVan.Core.ServiceManagement
{
	/// <summary>
	/// Provides functionality to determine the status of the database service
	/// </summary>
	public class DatabaseServiceManager
	{
		/// <summary>
		/// Built once as server;database;user from the default connection information. Later
		/// configuration changes are not picked up.
		/// </summary>
		public static string DatabaseLocalDefaultConnectionInfo
		{
			get
			{
				if (_databaseLocalDefaultConnectionInfo == null)
				{
					StringBuilder dbConn = new StringBuilder();
					ConnectionInformation connectionInformation = DataAccess.DataAccess.ConfigurationManager.ConnectionInformationConfiguration.Default;
					dbConn.Append(connectionInformation.Server).Append(DatabaseConnectionInfoSeparator).Append(connectionInformation.Database).Append(DatabaseConnectionInfoSeparator).Append(connectionInformation.User);
					_databaseLocalDefaultConnectionInfo = dbConn.ToString();
				}
				return _databaseLocalDefaultConnectionInfo;
			}
		}
		/// <summary>
		/// Cached the same way. The status probe uses it as the spec passed to GetConnection.
		/// </summary>
		private static string DatabaseDefaultConnectionSpec
		{
			get
			{
				if (_databaseDefaultConnectionSpec == null)
					_databaseDefaultConnectionSpec = DataAccess.DataAccess.ConfigurationManager.ConnectionInformationConfiguration.Default.ConnectionString;
				return _databaseDefaultConnectionSpec;
			}
		}

		/// <summary>
		/// The result becomes Running only if the query opens, runs and returns a one-column result
		/// whose first value converts to Int32. Any exception leaves Unknown.
		/// </summary>
		public static ServiceStatus GetDatabaseServiceStatus()
		{
			ServiceStatus status = ServiceStatus.Unknown;
			try
			{
				using (DataAccess.DataAccess db = DataAccessFactory.GetInstance())
				using (IDbConnection conn = db.GetConnection(DatabaseDefaultConnectionSpec))
				{
					try
					{
						conn.Open();
						using (IDbCommand cmd = conn.CreateCommand())
						{
							// get the version count from UIMetadataVersion table
							cmd.CommandText = MetadataVersionSQL;
							cmd.CommandType = CommandType.Text;
							using (IDataReader rdr = cmd.ExecuteReader())
							{
								rdr.Read();
								if (rdr.FieldCount == 1)
								{
									// The converted number is not kept. The call only checks that
									// the value is numeric, and a failure drops into the catch
									// below, so the status stays Unknown.
									Convert.ToInt32(rdr.GetValue(0));
									status = ServiceStatus.Running;
								}
								rdr.Close();
							}
						}
					}
					catch (Exception e)
					{
						// Connection and query failures go to both logs. Failures in the factory
						// or in GetConnection reach the outer catch and go only to Log.
						Log.Error(ServiceManagement.ServiceLoggingCategory, "Could not connect to the database. Details: {0}", e.Message);
						ConfigurationLog.Error("Could not connect to the database. Details: " + e.Message);
					}
					finally
					{
						if (conn != null)
						{
							conn.Close();
							conn.Dispose();
						}
					}
				}
			}
			catch (Exception e)
			{
				Log.Error(ServiceManagement.ServiceLoggingCategory, e, "Data Access error.");
			}
			return status;
		}
		
		#region private members

		private const string DatabaseConnectionInfoSeparator = ";";
		private const string MetadataVersionSQL = "select VersionCount from UIMetadataVersion";
		private static string _databaseLocalDefaultConnectionInfo;
		private static string _databaseDefaultConnectionSpec;
		#endregion
	}
}
