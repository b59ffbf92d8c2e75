using System;
using System.Collections.Generic;

namespace BrariVan.Utility.Common.Logging
{
	/// <summary>
	/// A list of logging levels.
	/// </summary>
	[Serializable]
	public class LoggingLevelCollection : List<LoggingLevel>
	{
	}
}
