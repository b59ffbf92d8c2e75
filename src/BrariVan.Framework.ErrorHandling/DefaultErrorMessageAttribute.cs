using System;

namespace BrariVan.Framework.ErrorHandling
{
	#region DefaultErrorMessageAttribute Class

	/// <summary>
	/// The message of the error code held by the static field it marks; {n} placeholders are
	/// filled from the parameters the exception is raised with.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class DefaultErrorMessageAttribute : Attribute
	{
		#region Constructors

		public DefaultErrorMessageAttribute(string message)
		{
			Message = message;
		}

		#endregion

		#region Properties

		internal string Message { get; private set; }

		#endregion
	}

	#endregion
}
