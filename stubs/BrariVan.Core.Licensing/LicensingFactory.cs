// Stand-in for the licence server's client, which these machines lack. It always refuses.
using BrariVan.Core.Credential;

namespace BrariVan.Core.Licensing
{
	/// <summary>
	/// Stand-in: gives the licence server client, which refuses every licence.
	/// </summary>
	public static class LicensingFactory
	{
		public static Licensing GetInstance(SecurityCredentials credentials)
		{
			return new Licensing();
		}
	}
}
