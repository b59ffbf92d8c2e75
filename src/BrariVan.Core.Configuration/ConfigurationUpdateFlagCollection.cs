using System.Collections.Generic;

namespace BrariVan.Core.Configuration
{
	#region ConfigurationUpdateFlagCollection Class

	/// <summary>
	/// A flag by name; a name never set reads false.
	/// </summary>
	public class ConfigurationUpdateFlagCollection
	{
		#region Fields

		private readonly Dictionary<string, bool> _flags = new Dictionary<string, bool>();

		#endregion

		#region Properties

		public bool this[string name]
		{
			get
			{
				bool flag;
				_flags.TryGetValue(name, out flag);
				return flag;
			}
			set
			{
				_flags[name] = value;
			}
		}

		#endregion
	}

	#endregion
}
