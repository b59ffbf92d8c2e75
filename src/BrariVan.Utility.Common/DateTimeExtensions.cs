using System;
using System.Globalization;

namespace BrariVan.Utility.Common
{
	#region DateTimeExtensions Class

	/// <summary>
	/// The back end's default text form of a date.
	/// </summary>
	public static class DateTimeExtensions
	{
		#region Public Methods

		public static string ToDefaultString(this DateTime value)
		{
			return value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		#endregion
	}

	#endregion
}
