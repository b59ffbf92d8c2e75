/*
 * Enums for the result of beginning or ending a monitoring cycle and for the kind of schedule a
 * monitor follows.
 */
using System;

namespace BrariVan.Core.ServiceManagement
{
	#region MonitorCycleBeginStatus Enum

	public enum MonitorCycleBeginStatus
	{
		NoCredentials = 1,
		Ready = 3,
		Started = 4,
		/// <summary>
		/// Zero, so an unassigned value reads as Error.
		/// </summary>
		Error = 0,
		Stopped = 5,
		OtherCycleRunning = 2
	}

	#endregion

	#region MonitorCycleEndStatus Enum

	public enum MonitorCycleEndStatus
	{
		Error,
		Success
	}

	#endregion

	#region MonitorScheduleType

	public enum MonitorScheduleType
	{
		Daily,
		Interval
	}

	#endregion
}
