using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BrariVan.Core.Configuration
{
	#region WrapperClassEditableObjectHelper Class

	/// <summary>
	/// Gives a settings class IEditableObject: BeginEdit keeps the values of its public read-write
	/// properties, CancelEdit puts them back through the setters, EndEdit drops what was kept.
	/// </summary>
	public class WrapperClassEditableObjectHelper
	{
		#region Fields

		private readonly object _wrapped;
		private Dictionary<PropertyInfo, object> _keptValues;

		#endregion

		#region Constructors

		public WrapperClassEditableObjectHelper(object wrapped)
		{
			_wrapped = wrapped;
		}

		#endregion

		#region Public Methods

		public void BeginEdit()
		{
			_keptValues = _wrapped.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(property => property.GetGetMethod() != null && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
				.ToDictionary(property => property, property => property.GetValue(_wrapped));
		}

		public void CancelEdit()
		{
			if (_keptValues == null)
				return;
			foreach (KeyValuePair<PropertyInfo, object> kept in _keptValues)
			{
				kept.Key.SetValue(_wrapped, kept.Value);
			}
			_keptValues = null;
		}

		public void EndEdit()
		{
			_keptValues = null;
		}

		#endregion
	}

	#endregion
}
