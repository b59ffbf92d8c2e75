using System;

namespace BrariVan.Framework.ErrorHandling
{
	#region ErrorCode Class

	/// <summary>
	/// Identifies an error. Each code is a static field of its class, and the field's
	/// DefaultErrorMessage attribute holds the message shown for it.
	/// </summary>
	[Serializable]
	public class ErrorCode
	{
		#region Fields

		private readonly string _code;

		#endregion

		#region Constructors

		protected ErrorCode(string code)
		{
			_code = code;
		}

		#endregion

		#region Codes

		[DefaultErrorMessage("The component could not be initialized.")]
		public static readonly ErrorCode ComponentInitializationError = new ErrorCode("Framework.Component.001");

		#endregion
	}

	#endregion
}
