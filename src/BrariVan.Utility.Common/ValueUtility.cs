using System;

namespace BrariVan.Utility.Common
{
	#region ValueUtility Class

	/// <summary>
	/// Checks on values.
	/// </summary>
	public static class ValueUtility
	{
		#region Public Methods

		public static bool IsEmptyOrNullString(string value)
		{
			return String.IsNullOrEmpty(value);
		}

		public static bool IsNotEmptyOrNullString(string value)
		{
			return !String.IsNullOrEmpty(value);
		}

		/// <summary>
		/// Throws ArgumentException, naming the argument, when the value is null or empty.
		/// </summary>
		public static void AssertNotEmptyOrNullString(string name, string value)
		{
			if (IsEmptyOrNullString(value))
				throw new ArgumentException(String.Format("Argument {0} cannot be null or empty.", name), name);
		}

		/// <summary>
		/// True when both are null or the first equals the second.
		/// </summary>
		public static bool AreValuesEqual(object first, object second)
		{
			return Object.Equals(first, second);
		}

		#endregion
	}

	#endregion
}
