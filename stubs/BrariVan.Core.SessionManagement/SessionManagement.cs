// Stand-in for the sign-in service, which these machines lack: it signs in the login it is given.
using System;
using BrariVan.Core.ClientSession;
using BrariVan.Core.Security;

namespace BrariVan.Core.SessionManagement
{
	/// <summary>
	/// Stand-in: opens a session for any login, with credentials in the login's name.
	/// </summary>
	public class SessionManagement : IDisposable
	{
		internal SessionManagement()
		{
		}

		public IClientSession OpenSession(LoginInfo loginInfo)
		{
			return new SignedInSession(loginInfo.Login);
		}

		public void Dispose()
		{
		}
	}
}
