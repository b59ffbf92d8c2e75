/*
 * Holds one attribute of a parameter element as a name and a value. ConfigurationParameter.Read
 * creates these, and ToXml writes them back out.
 */
namespace BrariVan.Core.Configuration
{
	#region ParameterAttribute Class

	/// <summary>
	/// A named attribute of a configuration parameter.
	/// </summary>
	public class ParameterAttribute
	{
		#region Fields

		private readonly ConfigurationParameter _parameter;

		#endregion

		#region Constructors

		public ParameterAttribute(string name, string value, ConfigurationParameter parameter)
		{
			Name = name;
			Value = value;
			_parameter = parameter;
		}

		#endregion

		#region Properties

		internal string Name { get; private set; }

		/// <summary>
		/// Value may be null, and the parameter's ToXml writes null as an empty attribute.
		/// </summary>
		public string Value { get; private set; }

		#endregion
	}

	#endregion
}
