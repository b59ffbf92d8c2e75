namespace BrariVan.Framework.Component
{
	#region ComponentInstanceType Enum

	/// <summary>
	/// How a component instance is used: Consumer takes the instance type that the deployment
	/// spec configures, Embedded runs the implementation in the caller's process.
	/// </summary>
	public enum ComponentInstanceType
	{
		Consumer,
		Embedded
	}

	#endregion
}
