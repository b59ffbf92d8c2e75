namespace BrariVan.Core.Configuration
{
	#region ConfigurationLocator Class

	/// <summary>
	/// Points at a section of the store: the names of the sections from the top down.
	/// </summary>
	public class ConfigurationLocator
	{
		#region Constructors

		internal ConfigurationLocator(params string[] keys)
		{
			Keys = keys;
		}

		#endregion

		#region Properties

		internal string[] Keys { get; private set; }

		#endregion
	}

	#endregion
}
