using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BrariVan.Core.Configuration
{
	#region ConfigurationParameter Class

	/// <summary>
	/// A named value of a section, with attributes. In the file it is a parameter element: its
	/// name attribute, its other attributes, and its text as the value.
	/// </summary>
	public class ConfigurationParameter
	{
		#region Constants

		internal const string ElementName = "parameter";

		#endregion

		#region Fields

		private readonly List<ParameterAttribute> _attributes = new List<ParameterAttribute>();

		#endregion

		#region Constructors

		internal ConfigurationParameter(string name, string value)
		{
			Name = name;
			Value = value;
		}

		#endregion

		#region Properties

		internal string Name { get; private set; }

		internal string Value { get; set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// Null when the parameter has no attribute of that name.
		/// </summary>
		public string GetAttributeValue(string name)
		{
			ParameterAttribute attribute = GetAttribute(name);
			return attribute == null ? null : attribute.Value;
		}

		/// <summary>
		/// Null when the parameter has no attribute of that name.
		/// </summary>
		public ParameterAttribute GetAttribute(string name)
		{
			return _attributes.Find(attribute => attribute.Name == name);
		}

		/// <summary>
		/// Adds the attribute, or replaces the one of the same name.
		/// </summary>
		public void SetAttribute(ParameterAttribute attribute)
		{
			int index = _attributes.FindIndex(existing => existing.Name == attribute.Name);
			if (index < 0)
				_attributes.Add(attribute);
			else
				_attributes[index] = attribute;
		}

		#endregion

		#region Internal Methods

		internal static ConfigurationParameter Read(XElement element)
		{
			ConfigurationParameter parameter = new ConfigurationParameter((string)element.Attribute(ConfigurationSection.NameAttributeName), element.Value);
			foreach (XAttribute attribute in element.Attributes().Where(attribute => attribute.Name != ConfigurationSection.NameAttributeName))
			{
				parameter._attributes.Add(new ParameterAttribute(attribute.Name.LocalName, attribute.Value, parameter));
			}
			return parameter;
		}

		internal XElement ToXml()
		{
			return new XElement(ElementName,
				new XAttribute(ConfigurationSection.NameAttributeName, Name),
				_attributes.Select(attribute => new XAttribute(attribute.Name, attribute.Value ?? string.Empty)),
				Value);
		}

		#endregion
	}

	#endregion
}
