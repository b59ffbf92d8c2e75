using System;
using System.Net;
using System.Threading;

namespace BrariVan.Utility.Common
{
	#region SystemUtility Class

	/// <summary>
	/// Facts about this machine and the running code.
	/// </summary>
	public static class SystemUtility
	{
		#region Public Methods

		public static string GetHostName()
		{
			return Dns.GetHostName();
		}

		/// <summary>
		/// The simple name of the assembly that defines the object's class.
		/// </summary>
		public static string GetAssemblyName(object value)
		{
			return value.GetType().Assembly.GetName().Name;
		}

		/// <summary>
		/// The version of the assembly that defines the object's class, such as "1.0.0.0".
		/// </summary>
		public static string GetAssemblyVersionAsString(object value)
		{
			return value.GetType().Assembly.GetName().Version.ToString();
		}

		public static void Sleep(int milliseconds)
		{
			Thread.Sleep(milliseconds);
		}

		/// <summary>
		/// Returns the memory that a finished piece of work left behind.
		/// </summary>
		public static void FlushMemory()
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		#endregion
	}

	#endregion
}
