using System;

namespace BrariVan.Utility.Common.Logging
{
	/// <summary>
	/// A remote party that receives published log lines.
	/// </summary>
	[Serializable]
	public class RemoteConsumer
	{
	}
}
