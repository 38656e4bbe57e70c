namespace CoreLibrary.Core.General
{
	/// <summary>
	/// Marker for the module classes that Registry.GetModule loads by name; the caller's classes
	/// implement it.
	/// </summary>
	public interface ICoreModule
	{
	}
}
