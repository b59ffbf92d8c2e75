using System;
using BrariVan.Utility.Common.Logging;

namespace BrariVan.Core.Configuration
{
	/// <summary>
	/// The log of configuration problems, written under the "Configuration" category.
	/// </summary>
	public static class ConfigurationLog
	{
		private static readonly LoggingCategory ConfigurationLoggingCategory = new LoggingCategory("Configuration");

		public static void Error(string message)
		{
			Log.Error(ConfigurationLoggingCategory, message);
		}

		public static void Error(Exception exception, string message)
		{
			Log.Error(ConfigurationLoggingCategory, exception, message);
		}
	}
}
