using System;

namespace BrariVan.Core.Credential
{
	#region SecurityCredentials Class

	/// <summary>
	/// Who is calling: the user name that the caller was signed in as.
	/// </summary>
	[Serializable]
	public class SecurityCredentials
	{
		#region Constructors

		public SecurityCredentials(string userName)
		{
			UserName = userName;
		}

		#endregion

		#region Properties

		public string UserName { get; private set; }

		#endregion
	}

	#endregion
}
