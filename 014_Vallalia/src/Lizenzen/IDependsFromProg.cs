namespace Vallalia.Lizenzen
{
    /// <summary>
    /// Provides methods for iterating a dependency graph for programs and features.
    /// </summary>
    public interface IDependsFromProg
	{
		/// <summary>
		/// Returns true if the given program is contained as a dependency.
		/// </summary>
		bool ContainsDependency(Programmdefinition item);
		/// <summary>
		/// Unlike ContainsDependency, this asks about a dependency of the implementing item itself
		/// on the given program.
		/// </summary>
		bool DependsOn(Programmdefinition item);
	}
}
