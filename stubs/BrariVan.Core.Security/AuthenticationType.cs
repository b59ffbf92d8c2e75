// Stand-in for the sign-in service's types, which these machines lack.
namespace BrariVan.Core.Security
{
	/// <summary>
	/// Stand-in: how a login is checked.
	/// </summary>
	public enum AuthenticationType
	{
		Database
	}
}
