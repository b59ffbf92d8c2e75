using System;

namespace BrariVan.Utility.Common
{
	#region StringUtility Class

	/// <summary>
	/// Conversions to and from display and account strings.
	/// </summary>
	public static class StringUtility
	{
		#region Constants

		private const char DomainUserSeparator = '\\';

		#endregion

		#region Public Methods

		public static string ConvertBooleanToYesNoString(bool value)
		{
			return value ? "Yes" : "No";
		}

		/// <summary>
		/// Gives domain\user, or the user alone when there is no domain.
		/// </summary>
		public static string CombineDomainUserName(string domainName, string userName)
		{
			if (String.IsNullOrEmpty(domainName))
				return userName;
			return domainName + DomainUserSeparator + userName;
		}

		/// <summary>
		/// The inverse of CombineDomainUserName: a name without a separator has an empty domain.
		/// </summary>
		public static void SplitDomainUserName(string domainUserName, out string domainName, out string userName)
		{
			int separatorIndex = domainUserName.IndexOf(DomainUserSeparator);
			domainName = separatorIndex < 0 ? String.Empty : domainUserName.Substring(0, separatorIndex);
			userName = domainUserName.Substring(separatorIndex + 1);
		}

		#endregion
	}

	#endregion
}
