using System;

namespace BrariVan.Utility.Common
{
	#region DateUtility Class

	/// <summary>
	/// Formats of dates and durations.
	/// </summary>
	public static class DateUtility
	{
		#region Public Methods

		/// <summary>
		/// Formats as dd.hh:mm:ss.ms, for example 00.00:02:30.000 for two and a half minutes.
		/// </summary>
		public static string FormatTimeSpan(TimeSpan value)
		{
			return value.ToString(@"dd\.hh\:mm\:ss\.fff");
		}

		#endregion
	}

	#endregion
}
