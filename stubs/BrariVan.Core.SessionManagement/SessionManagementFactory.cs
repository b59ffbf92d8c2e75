// Stand-in for the sign-in service, which these machines lack: it signs in the login it is given.
namespace BrariVan.Core.SessionManagement
{
	/// <summary>
	/// Stand-in: gives the sign-in service.
	/// </summary>
	public static class SessionManagementFactory
	{
		public static SessionManagement GetInstance()
		{
			return new SessionManagement();
		}
	}
}
