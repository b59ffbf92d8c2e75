namespace BrariVan.Core.Configuration
{
	#region ConfigurationData Class

	/// <summary>
	/// The content of a file that a section holds.
	/// </summary>
	public class ConfigurationData
	{
		#region Constructors

		internal ConfigurationData(byte[] content)
		{
			Content = content;
		}

		#endregion

		#region Properties

		public byte[] Content { get; set; }

		#endregion
	}

	#endregion
}
