namespace BrariVan.Core.DataAccess
{
	/// <summary>
	/// Gives access to the database.
	/// </summary>
	public static class DataAccessFactory
	{
		public static DataAccess GetInstance()
		{
			return new DataAccess();
		}
	}
}
