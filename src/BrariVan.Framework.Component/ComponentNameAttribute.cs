using System;

namespace BrariVan.Framework.Component
{
	#region ComponentNameAttribute Class

	/// <summary>
	/// The component's name, as the host registers it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ComponentNameAttribute : Attribute
	{
		private readonly string _name;

		public ComponentNameAttribute(string name)
		{
			_name = name;
		}
	}

	#endregion
}
