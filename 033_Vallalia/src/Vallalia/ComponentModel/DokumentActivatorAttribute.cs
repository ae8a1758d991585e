using System;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Names, assembly-qualified, the <see cref="IDokumentActivator"/> that opens the documents of
	/// the business object class it is put on.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class DokumentActivatorAttribute : Attribute
	{
		public DokumentActivatorAttribute(string activatorTypeName)
		{
			ActivatorTypeName = activatorTypeName;
		}

		public string ActivatorTypeName { get; }
	}
}
