using System;
using BrariVan.Core.BOM.SystemLog;
using BrariVan.Utility.Common.Logging;

namespace BrariVan.Core.SystemLog
{
	#region SystemLogHelper Class

	/// <summary>
	/// Writes entries to the system log, which here is the "SystemLog" logging category. An entry
	/// names its context and type, the metadata ids of its summary and details texts, and the
	/// arguments of those texts.
	/// </summary>
	public static class SystemLogHelper
	{
		#region Fields

		private static readonly LoggingCategory SystemLogLoggingCategory = new LoggingCategory("SystemLog");

		#endregion

		#region Public Methods

		public static void Create(Context context, EventType eventType, int summaryMetadataId, int? detailsMetadataId, params string[] args)
		{
			Create(context, eventType, summaryMetadataId, detailsMetadataId, args, null);
		}

		public static void Create(Context context, EventType eventType, int summaryMetadataId, int? detailsMetadataId, string[] args, string details)
		{
			string entry = String.Format("{0} {1}: summary {2}, details {3}, arguments [{4}]", context, eventType, summaryMetadataId, detailsMetadataId, String.Join(", ", args));
			if (details != null)
				entry += ", details: " + details;

			if (eventType == EventType.Error)
				Log.Error(SystemLogLoggingCategory, entry);
			else if (eventType == EventType.Warning)
				Log.WarnForce(SystemLogLoggingCategory, entry);
			else
				Log.InfoForce(SystemLogLoggingCategory, entry);
		}

		#endregion
	}

	#endregion
}
