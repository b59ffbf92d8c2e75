/*
 * Dictionary from service name to status, with an explicit cast that keeps each key of a
 * ServiceInfoDictionary and takes only the Status of its ServiceInfo.
 */
using System;
using System.Collections.Generic;
using BrariVan.Core.ServiceManagement;

namespace BrariVan.Core.ServiceManagement
{
	#region ServiceStatusDictionary Class

	[Serializable]
	public class ServiceStatusDictionary : Dictionary<string, ServiceStatus>
	{
		#region Static Methods

		public static explicit operator ServiceStatusDictionary(ServiceInfoDictionary serviceInfoCollection)
		{
			// A null source yields null, not an empty dictionary.
			if (serviceInfoCollection == null) return null;

			ServiceStatusDictionary servicesStatusDictionary = new ServiceStatusDictionary();

			foreach (KeyValuePair<string, ServiceInfo> entry in serviceInfoCollection)
				servicesStatusDictionary.Add(entry.Key, entry.Value.Status);

			return servicesStatusDictionary;
		}

		#endregion
	}

	#endregion
}
