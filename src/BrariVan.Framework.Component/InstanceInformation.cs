/*
 * Describes a running component instance with ten strings set once in the constructor; only Name
 * and Host can be read back, and the other eight stay in private fields.
 */
using System;

namespace BrariVan.Framework.Component
{
	#region InstanceInformation Class

	/// <summary>
	/// Describes a running component instance: what it is, where it runs and which version.
	/// </summary>
	[Serializable]
	public class InstanceInformation
	{
		#region Fields

		private readonly string _id;
		private readonly string _type;
		private readonly string _description;
		private readonly string _port;
		private readonly string _uri;
		private readonly string _className;
		private readonly string _assemblyName;
		private readonly string _version;

		#endregion

		#region Constructors

		/// <summary>
		/// Arguments are stored as given, with no checks, so null or empty values pass through
		/// unchanged.
		/// </summary>
		public InstanceInformation(string id, string name, string type, string description, string host, string port, string uri, string className, string assemblyName, string version)
		{
			_id = id;
			Name = name;
			_type = type;
			_description = description;
			Host = host;
			_port = port;
			_uri = uri;
			_className = className;
			_assemblyName = assemblyName;
			_version = version;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Set only by the constructor, like Host.
		/// </summary>
		public string Name { get; private set; }

		public string Host { get; private set; }

		#endregion
	}

	#endregion
}
