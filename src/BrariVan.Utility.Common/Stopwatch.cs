using System;

namespace BrariVan.Utility.Common
{
	#region Stopwatch Class

	/// <summary>
	/// Measures the time from Log.TraceIn to Log.TraceOut.
	/// </summary>
	public sealed class Stopwatch
	{
		#region Fields

		private readonly System.Diagnostics.Stopwatch _stopwatch = System.Diagnostics.Stopwatch.StartNew();

		#endregion

		#region Properties

		internal TimeSpan Elapsed
		{
			get { return _stopwatch.Elapsed; }
		}

		#endregion
	}

	#endregion
}
