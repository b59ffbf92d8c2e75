using System;

namespace BrariVan.Framework.Component
{
	#region ComponentMethodTypeAttribute Class

	/// <summary>
	/// How a component method is offered; "visible" marks the methods offered to callers.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ComponentMethodTypeAttribute : Attribute
	{
		private readonly string _methodType;

		public ComponentMethodTypeAttribute(string methodType)
		{
			_methodType = methodType;
		}
	}

	#endregion
}
