namespace BrariVan.Core.BOM
{
	/// <summary>
	/// The clock that a time is given in.
	/// </summary>
	public enum DateTimeType
	{
		Database
	}
}
