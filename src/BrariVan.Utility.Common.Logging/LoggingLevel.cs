namespace BrariVan.Utility.Common.Logging
{
	#region LoggingLevel Enum

	/// <summary>
	/// The levels of a log line, from the most detailed to the most severe.
	/// </summary>
	public enum LoggingLevel
	{
		Trace,
		Debug,
		Info,
		Warn,
		Error
	}

	#endregion
}
