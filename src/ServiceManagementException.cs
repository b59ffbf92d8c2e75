/*
 * Defines an exception for service management failures; every constructor forwards its error code,
 * format parameters or wrapped exception unchanged to BaseException.
 */
namespace BrariVan.Core.ServiceManagement
{
	using System;
	using System.Diagnostics;
	using System.Runtime.Serialization;
	using BrariVan.Framework.ErrorHandling;


	
	[Serializable]
	[DebuggerNonUserCode]
	public class ServiceManagementException : BaseException
	{
		public ServiceManagementException()
		{
		}


		public ServiceManagementException(ErrorCode code, params object[] parameters)
			: base(code, parameters)
		{
		}


		public ServiceManagementException(Exception wrappedException, ErrorCode code, params object[] parameters)
			: base(wrappedException, code, parameters)
		{
		}


		public ServiceManagementException(Exception wrappedException)
			: base(wrappedException)
		{
		}


		/// <summary>
		/// Lets the runtime rebuild the exception during deserialization, which the Serializable
		/// attribute relies on; all restoring is left to the base constructor.
		/// </summary>
		protected ServiceManagementException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
