/*
 * Orders StatusValue objects by Name with culture-sensitive String.Compare, placing nulls after
 * every non-null item.
 */
using System;
using System.Collections.Generic;

namespace BrariVan.Core.ServiceManagement
{
	public class StatusValueComparer : IComparer<StatusValue>
	{
		#region IComparer<StatusValue> Members

		public int Compare(StatusValue x, StatusValue y)
		{
			if (x == null && y == null)
				return 0;
			if (x != null && y == null)
				return -1;
			if (x == null && y != null)
				return 1;
			return String.Compare(x.Name, y.Name);
		}

		#endregion
	}
}
