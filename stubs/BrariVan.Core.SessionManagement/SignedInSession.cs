// Stand-in for the sign-in service, which these machines lack: it signs in the login it is given.
using BrariVan.Core.ClientSession;
using BrariVan.Core.Credential;

namespace BrariVan.Core.SessionManagement
{
	/// <summary>
	/// Stand-in: the session of a signed-in login.
	/// </summary>
	internal class SignedInSession : IClientSession
	{
		internal SignedInSession(string login)
		{
			ClientCredentials = new SecurityCredentials(login);
		}

		public SecurityCredentials ClientCredentials { get; private set; }

		public void Close()
		{
		}
	}
}
