using System;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Marks code that the code-coverage measurement leaves out.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
	public sealed class CoverageExcludeAttribute : Attribute
	{
	}
}
