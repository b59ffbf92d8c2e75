using System;
using System.Collections.Generic;

namespace BrariVan.Core.ServiceManagement
{
	/// <summary>
	/// The status values of a service.
	/// </summary>
	[Serializable]
	public class StatusValueCollection : List<StatusValue>
	{
	}
}
