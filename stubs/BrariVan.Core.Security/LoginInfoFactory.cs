// Stand-in for the sign-in service's types, which these machines lack.
namespace BrariVan.Core.Security
{
	/// <summary>
	/// Stand-in: makes the login information that a component signs in with.
	/// </summary>
	public class LoginInfoFactory
	{
		private LoginInfoFactory()
		{
		}

		public static LoginInfoFactory GetInstance()
		{
			return new LoginInfoFactory();
		}

		public LoginInfo CreateComponentLoginInfo(string componentName, string login, string password, AuthenticationType authenticationType)
		{
			return new LoginInfo(componentName, login, password, authenticationType);
		}
	}
}
