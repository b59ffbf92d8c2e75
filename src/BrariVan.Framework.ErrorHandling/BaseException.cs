using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace BrariVan.Framework.ErrorHandling
{
	#region BaseException Class

	/// <summary>
	/// Base of the back end's exceptions. An exception raised with an error code reads that code's
	/// default message, formatted with the parameters it was raised with.
	/// </summary>
	[Serializable]
	public class BaseException : Exception
	{
		#region Constructors

		public BaseException()
		{
		}

		public BaseException(ErrorCode code, params object[] parameters)
			: base(GetMessage(code, parameters))
		{
		}

		public BaseException(Exception wrappedException, ErrorCode code, params object[] parameters)
			: base(GetMessage(code, parameters), wrappedException)
		{
		}

		public BaseException(Exception wrappedException)
			: base(wrappedException.Message, wrappedException)
		{
		}

		protected BaseException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Finds the static field that holds the code, in the code's class or one it derives from,
		/// and formats the message of its DefaultErrorMessage attribute.
		/// </summary>
		private static string GetMessage(ErrorCode code, object[] parameters)
		{
			for (Type type = code.GetType(); type != null; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
				{
					DefaultErrorMessageAttribute attribute = field.GetCustomAttribute<DefaultErrorMessageAttribute>();
					if (attribute != null && ReferenceEquals(field.GetValue(null), code))
					{
						return String.Format(attribute.Message, parameters);
					}
				}
			}
			return null;
		}

		#endregion
	}

	#endregion
}
