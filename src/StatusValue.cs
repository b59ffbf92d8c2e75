using System;

namespace BrariVan.Core.ServiceManagement
{
	#region StatusValue Class

	/// <summary>
	/// A named value that a service reports about its state, such as its assembly version.
	/// </summary>
	[Serializable]
	public class StatusValue
	{
		#region Constructors

		public StatusValue(string name, string value)
		{
			Name = name;
			Value = value;
		}

		#endregion

		#region Properties

		public string Name { get; private set; }

		public string Value { get; private set; }

		#endregion
	}

	#endregion
}
