using System;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.DataAccess
{
	/// <summary>
	/// A failure to reach or query the database.
	/// </summary>
	[Serializable]
	public class DataAccessException : BaseException
	{
		public DataAccessException(Exception wrappedException)
			: base(wrappedException)
		{
		}
	}
}
