using System;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// The long name of a property, shown where the short display name is not clear on its own.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class FullDisplayNameAttribute : Attribute
	{
		public FullDisplayNameAttribute(string fullDisplayName)
		{
			FullDisplayName = fullDisplayName;
		}

		public string FullDisplayName { get; }

		public string DisplayName
		{
			get { return FullDisplayName; }
		}
	}
}
