using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace BrariVan.Core.Configuration
{
	#region ConfigurationSection Class

	/// <summary>
	/// A section of the configuration store: named parameters, subsections and, for a section that
	/// holds a file, its data. In the file it is a section element whose children are parameter,
	/// section and data elements.
	/// </summary>
	public class ConfigurationSection
	{
		#region Constants

		internal const string ElementName = "section";
		internal const string NameAttributeName = "name";
		private const string DataElementName = "data";

		#endregion

		#region Fields

		private readonly string _path;
		private readonly ConfigurationParametersDictionary _parameters = new ConfigurationParametersDictionary();
		private readonly List<ConfigurationSection> _subsections = new List<ConfigurationSection>();

		#endregion

		#region Constructors

		public ConfigurationSection(string name, string path, ConfigurationSection parentSection)
		{
			Name = name;
			_path = path;
			ParentSection = parentSection;
		}

		#endregion

		#region Properties

		public string Name { get; private set; }

		public ConfigurationSection ParentSection { get; private set; }

		/// <summary>
		/// The file that the section holds; null for a section that holds none.
		/// </summary>
		public ConfigurationData ConfigurationData { get; private set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// Null when there is no subsection of that name.
		/// </summary>
		public ConfigurationSection GetSubsection(string name)
		{
			return _subsections.Find(section => section.Name == name);
		}

		/// <summary>
		/// Adds the section, or replaces the subsection of the same name.
		/// </summary>
		public void SetSubsection(ConfigurationSection section)
		{
			int index = _subsections.FindIndex(existing => existing.Name == section.Name);
			if (index < 0)
				_subsections.Add(section);
			else
				_subsections[index] = section;
		}

		/// <summary>
		/// Null when there is no parameter of that name.
		/// </summary>
		public ConfigurationParameter GetParameter(string name)
		{
			ConfigurationParameter parameter;
			_parameters.TryGetValue(name, out parameter);
			return parameter;
		}

		public ConfigurationParametersDictionary GetParameters()
		{
			return _parameters;
		}

		/// <summary>
		/// Throws ConfigurationException when there is no parameter of that name.
		/// </summary>
		public string GetStringParameterValue(string name)
		{
			ConfigurationParameter parameter = GetParameter(name);
			if (parameter == null)
				throw new ConfigurationException(ConfigurationErrorCode.ConfigurationBoostrapError, String.Format("Parameter {0} is missing from section {1}.", name, _path));
			return parameter.Value;
		}

		/// <summary>
		/// With allowMissing true, a missing parameter reads as null instead of throwing.
		/// </summary>
		public string GetStringParameterValue(string name, bool allowMissing)
		{
			ConfigurationParameter parameter = GetParameter(name);
			if (parameter == null && allowMissing)
				return null;
			return GetStringParameterValue(name);
		}

		/// <summary>
		/// Sets the value, adding the parameter when there is none of that name.
		/// </summary>
		public void SetParameterValue(string name, string value)
		{
			ConfigurationParameter parameter = GetParameter(name);
			if (parameter == null)
				_parameters.Add(name, new ConfigurationParameter(name, value));
			else
				parameter.Value = value;
		}

		#endregion

		#region Internal Methods

		internal static ConfigurationSection Read(XElement element, string path, ConfigurationSection parentSection)
		{
			ConfigurationSection section = new ConfigurationSection((string)element.Attribute(NameAttributeName), path, parentSection);
			foreach (XElement parameterElement in element.Elements(ConfigurationParameter.ElementName))
			{
				ConfigurationParameter parameter = ConfigurationParameter.Read(parameterElement);
				section._parameters[parameter.Name] = parameter;
			}
			foreach (XElement subsectionElement in element.Elements(ElementName))
			{
				section._subsections.Add(Read(subsectionElement, path + "/" + (string)subsectionElement.Attribute(NameAttributeName), section));
			}
			XElement dataElement = element.Element(DataElementName);
			if (dataElement != null)
				section.ConfigurationData = new ConfigurationData(Encoding.UTF8.GetBytes(dataElement.Value));
			return section;
		}

		/// <summary>
		/// The section as an element named as given, which is where the store keeps it.
		/// </summary>
		internal XElement ToXml(string name)
		{
			XElement element = new XElement(ElementName, new XAttribute(NameAttributeName, name));
			element.Add(_parameters.Values.Select(parameter => parameter.ToXml()));
			element.Add(_subsections.Select(section => section.ToXml(section.Name)));
			if (ConfigurationData != null)
				element.Add(new XElement(DataElementName, Encoding.UTF8.GetString(ConfigurationData.Content)));
			return element;
		}

		#endregion
	}

	#endregion
}
