/*
 * Every public method passes into Write with a fixed level and force flag. Only WarnForce and
 * InfoForce force their lines, so under the Info threshold Trace and Debug lines are dropped,
 * including those of TraceIn and TraceOut. TraceOut needs the Stopwatch that TraceIn returned.
 */
using System;
using System.Globalization;

namespace BrariVan.Utility.Common.Logging
{
	#region Log Class

	/// <summary>
	/// Writes one line an entry to standard error: time, level, category and message, then the
	/// exception if there is one. Lines below Info are not written; the Force variants are written
	/// whatever the level.
	/// </summary>
	public static class Log
	{
		#region Constants

		/// <summary>
		/// Fixed, with no setter, so raising or lowering the threshold means editing this constant.
		/// </summary>
		private const LoggingLevel DefaultLoggingLevel = LoggingLevel.Info;

		#endregion

		#region Public Methods

		public static void Error(LoggingCategory category, string format, params object[] args)
		{
			Write(LoggingLevel.Error, false, category, null, format, args);
		}

		public static void Error(LoggingCategory category, Exception exception, string format, params object[] args)
		{
			Write(LoggingLevel.Error, false, category, exception, format, args);
		}

		public static void Error(LoggingCategory category, Exception exception)
		{
			// The message goes in as the format with no arguments, so Write uses it as-is and
			// braces in it are not read as placeholders.
			Write(LoggingLevel.Error, false, category, exception, exception.Message);
		}

		public static void Warn(LoggingCategory category, string format, params object[] args)
		{
			Write(LoggingLevel.Warn, false, category, null, format, args);
		}

		public static void WarnForce(LoggingCategory category, string format, params object[] args)
		{
			Write(LoggingLevel.Warn, true, category, null, format, args);
		}

		public static void Info(LoggingCategory category, string format, params object[] args)
		{
			Write(LoggingLevel.Info, false, category, null, format, args);
		}

		public static void InfoForce(LoggingCategory category, string format, params object[] args)
		{
			Write(LoggingLevel.Info, true, category, null, format, args);
		}

		public static void Debug(LoggingCategory category, string format, params object[] args)
		{
			Write(LoggingLevel.Debug, false, category, null, format, args);
		}

		/// <summary>
		/// Marks the start of a traced piece of work; TraceOut takes what this returns.
		/// </summary>
		public static Stopwatch TraceIn(LoggingCategory category)
		{
			Write(LoggingLevel.Trace, false, category, null, "Trace in.");
			// The stopwatch starts here even when the trace line itself is dropped.
			return new Stopwatch();
		}

		public static void TraceOut(LoggingCategory category, Stopwatch stopwatch)
		{
			Write(LoggingLevel.Trace, false, category, null, "Trace out after {0}.", DateUtility.FormatTimeSpan(stopwatch.Elapsed));
		}

		#endregion

		#region Private Methods

		private static void Write(LoggingLevel level, bool force, LoggingCategory category, Exception exception, string format, params object[] args)
		{
			if (!force && level < DefaultLoggingLevel)
				return;

			// Without arguments the format is taken literally, so text holding braces, such as
			// "{id}", does not make String.Format throw.
			string message = args.Length == 0 ? format : String.Format(format, args);
			// Invariant culture keeps the timestamp digits and separators the same on any machine.
			// The time is local, and the level prints in capitals, as in "WARN [SystemLog] ...".
			string line = String.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} {1} [{2}] {3}", DateTime.Now, level.ToString().ToUpperInvariant(), category.Name, message);
			if (exception != null)
				line += " " + exception.ToString().Replace(Environment.NewLine, " | ");
			Console.Error.WriteLine(line);
		}

		#endregion
	}

	#endregion
}
