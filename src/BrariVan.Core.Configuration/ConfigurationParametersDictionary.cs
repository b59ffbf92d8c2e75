using System.Collections.Generic;

namespace BrariVan.Core.Configuration
{
	/// <summary>
	/// The parameters of a section, by name.
	/// </summary>
	public class ConfigurationParametersDictionary : Dictionary<string, ConfigurationParameter>
	{
	}
}
