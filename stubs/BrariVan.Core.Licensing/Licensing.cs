// Stand-in for the licence server's client, which these machines lack. It always refuses.
using System;

namespace BrariVan.Core.Licensing
{
	/// <summary>
	/// Stand-in: no licence server can be reached here, so no licence is ever given.
	/// </summary>
	public class Licensing : IDisposable
	{
		internal Licensing()
		{
		}

		/// <summary>
		/// Always throws: the licence is refused.
		/// </summary>
		public License GetLicense()
		{
			throw new InvalidOperationException("The licence server refused the licence.");
		}

		public void Dispose()
		{
		}
	}
}
