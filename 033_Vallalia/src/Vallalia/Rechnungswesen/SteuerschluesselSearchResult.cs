using System;
using Vallalia.ApplicationServices;

namespace Vallalia.Rechnungswesen
{
	/// <summary >
	/// Represents the quick search result for the
	/// <see cref="Steuerschluessel" />
	/// business object.
	/// </summary >
	[Serializable]
	public sealed class SteuerschluesselSearchResult : Vallalia.Data.ISearchResult
	{
		/// <summary>
		/// Gets or sets the id of the searched object.
		/// </summary>
		public long Id { get; set; }

		/// <summary>
		/// Gets or sets the number of the searched object.
		/// </summary>
		public string Number { get; set; }

		/// <summary>
		/// Gets or sets the name of the searched object.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the tax area the tax code belongs to. See <see cref="Vallalia.Steuerbereiche" />.
		/// </summary>
		public Vallalia.Steuerbereiche Steuerbereich { get; set; }
		
	}
}
