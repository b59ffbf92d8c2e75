using System;
using System.Data;
using BrariVan.Core.DataAccess;

namespace BrariVan.Core.BOM
{
	#region DateTimeHelper Class

	/// <summary>
	/// Converts this machine's local times to another clock.
	/// </summary>
	public static class DateTimeHelper
	{
		#region Constants

		private const string DatabaseLocalTimeSQL = "select localtimestamp";

		#endregion

		#region Fields

		private static TimeSpan? _databaseClockOffset;

		#endregion

		#region Public Methods

		/// <summary>
		/// The given local time in the database server's clock. The server's clock is read when
		/// refresh is true or when it was never read; a failure to read it throws
		/// DataAccessException.
		/// </summary>
		public static DateTime Get(DateTime localDateTime, DateTimeType dateTimeType, bool refresh)
		{
			if (refresh || _databaseClockOffset == null)
				_databaseClockOffset = ReadDatabaseClockOffset();
			return localDateTime.Add(_databaseClockOffset.Value);
		}

		#endregion

		#region Private Methods

		private static TimeSpan ReadDatabaseClockOffset()
		{
			try
			{
				using (DataAccess.DataAccess db = DataAccessFactory.GetInstance())
				using (IDbConnection conn = db.GetConnection(DataAccess.DataAccess.ConfigurationManager.ConnectionInformationConfiguration.Default.ConnectionString))
				{
					conn.Open();
					using (IDbCommand cmd = conn.CreateCommand())
					{
						cmd.CommandText = DatabaseLocalTimeSQL;
						return (DateTime)cmd.ExecuteScalar() - DateTime.Now;
					}
				}
			}
			catch (Exception e)
			{
				throw new DataAccessException(e);
			}
		}

		#endregion
	}

	#endregion
}
