namespace Vallalia.Core.Wpf {
	/// <summary>
	/// Which attribute text of a bound property is shown: its DisplayName or its Description.
	/// </summary>
	public enum PropertyAttributeMarkupAttributeTypes {
		DisplayName,
		Description
	}
}
