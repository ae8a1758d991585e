using System;


namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Argumente für den Auswertung.
	/// </summary>
	[Serializable]
	public struct ReportArgumentsAfaESt
	{
		/// <summary>
		/// ViewGuid.
		/// </summary>
		public readonly Guid EStGuid;
		/// <summary>
		/// Jahr.
		/// </summary>
		public readonly int Jahr;
		/// <summary>
		/// Steuerart.
		/// </summary>
		public readonly Steuerarten Steuerart;
		/// <summary>
		/// AfaAnlage.
		/// </summary>
		public readonly int AfaAnlage;
		/// <summary>
		/// Argumente sind gültig.
		/// </summary>
		public readonly bool IsValid;


		/// <summary>
		/// Initialisiert die Argumente.
		/// </summary>
		public ReportArgumentsAfaESt(Guid eStGuid, int jahr, Steuerarten steuerart, int afaAnlage)
		{
			this.EStGuid = eStGuid;
			this.Jahr = jahr;
			this.Steuerart = steuerart;
			this.AfaAnlage = afaAnlage;
			// A default-constructed struct has IsValid false, which tells it apart from arguments
			// created through this constructor.
			this.IsValid = true;
		}
	}
}
