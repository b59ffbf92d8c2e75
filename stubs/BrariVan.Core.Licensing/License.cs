// Stand-in for the licence server's licence, which these machines lack. It is always expired.
namespace BrariVan.Core.Licensing
{
	/// <summary>
	/// Stand-in: a licence from the licence server; none is ever given, and any reads expired.
	/// </summary>
	public class License
	{
		private License()
		{
		}

		public bool IsLicenseExpired()
		{
			return true;
		}
	}
}
