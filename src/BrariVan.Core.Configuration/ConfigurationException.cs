using System;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.Configuration
{
	/// <summary>
	/// A setting that is missing or cannot be used.
	/// </summary>
	[Serializable]
	public class ConfigurationException : BaseException
	{
		public ConfigurationException()
		{
		}

		public ConfigurationException(ErrorCode code, params object[] parameters)
			: base(code, parameters)
		{
		}
	}
}
