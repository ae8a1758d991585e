/*
 * Wraps a stored Dokument together with its file name for preview display, optionally with an icon
 * and with the context it was found in. The three-argument chain decides that context: the booking
 * constructor sets Basisbuchung, the account constructor sets BasisKontoSearchResult and
 * BasisKontoDokument, and the plain constructor sets neither. The IsKontoDokument,
 * IsBuchungsDokument and DokumentenArtText members derive from which of these is non-null.
 */
using System.Diagnostics;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Model;
using Vallalia.Rechnungswesen.UI2;
using DrariRia;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
	/// <summary>
	/// The debugger line reads the private ErstelltAm property, which exists only for this display.
	/// </summary>
	[DebuggerDisplay("Bezeichnung: {Bezeichnung} Erstellt am: {ErstelltAm}")]
	public sealed class PreviewDoc
	{
		private System.Windows.Media.ImageSource _image;
		public Dokument Dokument { get; private set; }
		public string FileName { get; private set; }

		/// <summary>
		/// Uses Dateibezeichnung unless it is null or empty, then falls back to Dateiname.
		/// </summary>
		public string Bezeichnung => !string.IsNullOrEmpty(Dokument.Dateibezeichnung) ? Dokument.Dateibezeichnung : Dokument.Dateiname;

		// ReSharper disable once UnusedMember.Local
		private string ErstelltAm => Dokument.ErstelltAm.ToString(); 
		public System.Windows.Media.ImageSource Image
		{
			get => _image;
			private set => _image = value;
		}

		public BuchungBilanzSeperated Basisbuchung { get; private set; }
		public KontoSearchResult BasisKontoSearchResult { get; private set; }
		public KontoDokument BasisKontoDokument { get; }

		/// <summary>
		/// Getter yields null without a KontoDokument; the setter writes into it, so it needs the
		/// account constructor.
		/// </summary>
		public Wirtschaftsjahr KontoDokumentWirtschaftsjahr
		{
			get => BasisKontoDokument?.Wirtschaftsjahr;
			set => BasisKontoDokument.Wirtschaftsjahr = value;
		}
		
		/// <summary>
		/// Both flags are false for documents built with the two-argument constructor.
		/// </summary>
		public bool IsKontoDokument => BasisKontoSearchResult != null;
		public bool IsBuchungsDokument => Basisbuchung != null;

		/// <summary>
		/// A booking numbered 17 gives "Erf. 17"; account and plain documents both give "Kto.".
		/// </summary>
		public string DokumentenArtText => IsBuchungsDokument ? $"Erf. {Basisbuchung.Nummer}" : "Kto.";

		public PreviewDoc(Dokument dokument, string fileName)
		{
			Dokument = dokument;
			FileName = fileName;
		}

		public PreviewDoc(Dokument dokument, string filename, BuchungBilanzSeperated basBilBuchungen, System.Windows.Media.ImageSource icon)
			: this(dokument, filename)
		{
			Basisbuchung = basBilBuchungen;
			_image = icon;
		}

		public PreviewDoc(Dokument dokument, string filename,
		    KontoSearchResult kontoResult, System.Windows.Media.ImageSource icon, KontoDokument kontoDokument)
			: this(dokument, filename)
		{
			BasisKontoSearchResult = kontoResult;
			BasisKontoDokument = kontoDokument;
			_image = icon;
		}
    }
}
