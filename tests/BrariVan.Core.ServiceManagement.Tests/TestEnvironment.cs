using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

// The tests share the configuration file setting, the factory's one-time initialization and
// standard error, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrariVan.Core.ServiceManagement.Tests
{
	/// <summary>
	/// Points the library at a fresh copy of the shipped configuration file, changed as a test
	/// needs, and captures the log lines written meanwhile.
	/// </summary>
	internal sealed class TestEnvironment : IDisposable
	{
		private readonly TextWriter _standardError = Console.Error;
		private readonly StringWriter _log = new StringWriter();

		internal TestEnvironment(Action<XDocument> change = null)
		{
			XDocument document = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "config", "BrariVan.config.xml"));
			if (change != null)
				change(document);
			ConfigurationPath = Path.Combine(Path.GetTempPath(), "brarivan-test-" + Guid.NewGuid() + ".xml");
			document.Save(ConfigurationPath);
			Environment.SetEnvironmentVariable("BRARIVAN_CONFIG", ConfigurationPath);
			Console.SetError(TextWriter.Synchronized(_log));
		}

		internal string ConfigurationPath { get; private set; }

		internal string Log
		{
			get { return _log.ToString(); }
		}

		internal XDocument Read()
		{
			return XDocument.Load(ConfigurationPath);
		}

		/// <summary>
		/// The section element at the path of section names, from the top of the file.
		/// </summary>
		internal static XElement Section(XDocument document, params string[] names)
		{
			XElement element = document.Root;
			foreach (string name in names)
				element = element.Elements("section").Single(section => (string)section.Attribute("name") == name);
			return element;
		}

		internal static XElement Parameter(XDocument document, string name, params string[] sectionNames)
		{
			return Section(document, sectionNames).Elements("parameter").Single(parameter => (string)parameter.Attribute("name") == name);
		}

		internal static XElement ServiceManagementSection(XDocument document, params string[] names)
		{
			return Section(document, new[] { "components", "BrariVan.Core.ServiceManagement" }.Concat(names).ToArray());
		}

		internal static XElement Monitor(XDocument document)
		{
			return Parameter(document, ServicesNames.PlugInRequestMonitor, "components", "BrariVan.Core.ServiceManagement", "local", "services");
		}

		public void Dispose()
		{
			Console.SetError(_standardError);
			File.Delete(ConfigurationPath);
		}
	}
}
