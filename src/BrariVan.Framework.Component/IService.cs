namespace BrariVan.Framework.Component
{
	/// <summary>
	/// Marks a component that the back end offers as a service.
	/// </summary>
	public interface IService
	{
	}
}
