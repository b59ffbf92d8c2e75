using System;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.Configuration
{
	#region ConfigurationErrorCode Class

	/// <summary>
	/// Errors of the configuration store.
	/// </summary>
	[Serializable]
	public sealed class ConfigurationErrorCode : ErrorCode
	{
		private ConfigurationErrorCode(string code)
			: base(code)
		{
		}

		/// <summary>
		/// {0} says what could not be read or loaded.
		/// </summary>
		[DefaultErrorMessage("The configuration could not be read: {0}")]
		public static readonly ConfigurationErrorCode ConfigurationBoostrapError = new ConfigurationErrorCode("Core.Configuration.001");
	}

	#endregion
}
