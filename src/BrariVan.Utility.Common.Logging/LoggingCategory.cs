namespace BrariVan.Utility.Common.Logging
{
	#region LoggingCategory Class

	/// <summary>
	/// The name under which a part of the back end writes its log lines.
	/// </summary>
	public class LoggingCategory
	{
		#region Constructors

		public LoggingCategory(string name)
		{
			Name = name;
		}

		#endregion

		#region Properties

		internal string Name { get; private set; }

		#endregion
	}

	#endregion
}
