// Stand-in for the sign-in service's types, which these machines lack.
using BrariVan.Core.Credential;

namespace BrariVan.Core.ClientSession
{
	/// <summary>
	/// Stand-in: a signed-in session and the credentials it gives.
	/// </summary>
	public interface IClientSession
	{
		SecurityCredentials ClientCredentials { get; }

		void Close();
	}
}
