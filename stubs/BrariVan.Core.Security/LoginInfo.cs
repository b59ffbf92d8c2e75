// Stand-in for the sign-in service's types, which these machines lack.
namespace BrariVan.Core.Security
{
	/// <summary>
	/// Stand-in: what a component signs in with.
	/// </summary>
	public class LoginInfo
	{
		private readonly string _componentName;
		private readonly string _password;
		private readonly AuthenticationType _authenticationType;

		internal LoginInfo(string componentName, string login, string password, AuthenticationType authenticationType)
		{
			_componentName = componentName;
			Login = login;
			_password = password;
			_authenticationType = authenticationType;
		}

		internal string Login { get; private set; }
	}
}
