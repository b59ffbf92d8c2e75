using System;

namespace BrariVan.Framework.Component
{
	#region ComponentTypeAttribute Class

	/// <summary>
	/// The kind of component, such as Service.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ComponentTypeAttribute : Attribute
	{
		private readonly string _type;

		public ComponentTypeAttribute(string type)
		{
			_type = type;
		}
	}

	#endregion
}
