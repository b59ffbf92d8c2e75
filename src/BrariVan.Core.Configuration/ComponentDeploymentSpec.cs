namespace BrariVan.Core.Configuration
{
	#region ComponentDeploymentSpec Class

	/// <summary>
	/// How a component is deployed, read from its deployment spec on each access.
	/// </summary>
	public class ComponentDeploymentSpec
	{
		#region Fields

		private readonly string _componentNamespace;

		#endregion

		#region Constructors

		public ComponentDeploymentSpec(string componentNamespace)
		{
			_componentNamespace = componentNamespace;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The assembly-qualified name of the component's implementation class.
		/// </summary>
		public string ImplementationClass
		{
			get { return GetAttributeValue("implementationClass"); }
		}

		/// <summary>
		/// The assembly-qualified name of the class that observes the component; empty for none.
		/// </summary>
		public string ObserverClass
		{
			get { return GetAttributeValue("observerClass"); }
		}

		public string InstanceType
		{
			get { return GetAttributeValue("instanceType"); }
		}

		#endregion

		#region Private Methods

		private string GetAttributeValue(string name)
		{
			return RampComponentConfiguration.GetDeploymentSpec(_componentNamespace).GetAttributeValue(name);
		}

		#endregion
	}

	#endregion
}
