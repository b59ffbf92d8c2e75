using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BrariVan.Framework.Component;
using BrariVan.Utility.Common;

namespace BrariVan.Core.Configuration
{
	#region Configuration Class

	/// <summary>
	/// The configuration store: one XML file on this machine, the shipped config/BrariVan.config.xml
	/// beside the program, or the file that the BRARIVAN_CONFIG environment variable names. Every
	/// read loads the file afresh and every save writes it back.
	/// </summary>
	public class Configuration : IDisposable
	{
		#region Constants

		private const string ConfigurationFileVariableName = "BRARIVAN_CONFIG";

		#endregion

		#region Constructors

		internal Configuration()
		{
		}

		#endregion

		#region Properties

		private static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable(ConfigurationFileVariableName);
				if (ValueUtility.IsEmptyOrNullString(path))
					path = Path.Combine(AppContext.BaseDirectory, "config", "BrariVan.config.xml");
				return path;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The store is this machine's file, so the configuration server is this host.
		/// </summary>
		public InstanceInformation GetInstanceInformation()
		{
			return new InstanceInformation("N/A", "Configuration", "Service", "N/A", SystemUtility.GetHostName(), "N/A", "N/A", GetType().FullName, "N/A", SystemUtility.GetAssemblyVersionAsString(this));
		}

		/// <summary>
		/// Null when the store holds no section where the locator points.
		/// </summary>
		public ConfigurationSection GetRootSection(ConfigurationLocator locator)
		{
			XElement element = FindElement(XDocument.Load(FilePath).Root, locator, false);
			return element == null ? null : ConfigurationSection.Read(element, String.Join("/", locator.Keys), null);
		}

		/// <summary>
		/// Writes the section where the locator points, in place of what was there.
		/// </summary>
		public void SetSection(ConfigurationLocator locator, ConfigurationSection section)
		{
			string path = FilePath;
			XDocument document = XDocument.Load(path);
			FindElement(document.Root, locator, true).ReplaceWith(section.ToXml(locator.Keys.Last()));
			document.Save(path);
		}

		public void Dispose()
		{
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Follows the locator's keys down the section elements; a missing one is added when create
		/// is true, else the result is null.
		/// </summary>
		private static XElement FindElement(XElement element, ConfigurationLocator locator, bool create)
		{
			foreach (string key in locator.Keys)
			{
				XElement child = element.Elements(ConfigurationSection.ElementName).FirstOrDefault(candidate => (string)candidate.Attribute(ConfigurationSection.NameAttributeName) == key);
				if (child == null)
				{
					if (!create)
						return null;
					child = new XElement(ConfigurationSection.ElementName, new XAttribute(ConfigurationSection.NameAttributeName, key));
					element.Add(child);
				}
				element = child;
			}
			return element;
		}

		#endregion
	}

	#endregion
}
