/*
 * Managed layout of the Win32 QUERY_SERVICE_CONFIG record; Sequential layout and field order must
 * stay as they are for marshaling to work.
 */
using System;
using System.Runtime.InteropServices;

namespace BrariVan.Core.ServiceManagement
{
	#region QueryServiceConfigStruct Structure

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	internal struct QueryServiceConfigStruct
	{
		public int serviceType;
		public int startType;
		public int errorControl;
		/// <summary>
		/// Pointers to native Unicode strings, read with Marshal.PtrToStringUni.
		/// </summary>
		public IntPtr binaryPathName;
		public IntPtr loadOrderGroup;
		public int tagID;
		public IntPtr dependencies;
		public IntPtr startName;
		public IntPtr displayName;
	}

	#endregion
}
