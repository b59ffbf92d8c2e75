/*
 * Lifecycle states of a request; Waiting is 0, the default value.
 */
using System;

namespace BrariVan.Core.ServiceManagement
{
	#region RequestState Enum

	[Serializable]
	public enum RequestState
	{
		Waiting,
		InProgress,
		Stopping,
		Stopped,
		Finished
	}

	#endregion
}
