using System;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Der Hinweistext, den das Eigenschaftenfenster in einer leeren Eigenschaft zeigt, deren Typ über einen Suchtext
	/// gefunden werden kann (<see cref="BaseObjectConverter"/>), z.B. "&lt;Suchen nach Bankleitzahl oder Bankname&gt;".
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class SearchTextDescriptionAttribute : Attribute
	{
		private readonly string description;

		public SearchTextDescriptionAttribute(string description)
		{
			this.description = description;
		}

		/// <summary>Der Hinweistext.</summary>
		public string Description
		{
			get { return description; }
		}
	}
}
