using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia;
using Vallalia.Rechnungswesen;
using DrariRia.Update.Konten;

namespace DrariRia.Design
{
	partial class KontenindexFachIdxNummerierungForm
	{
		#region Hilfsklassen
		#region DisplayKonto

		#region class DisplayKonto
		/// <summary>
		/// DisplayKonto
		/// </summary>
		sealed class DisplayKonto : INotifyPropertyChanged
		{
			#region Fields
			private bool selected;
			private readonly Sachkonto konto;
			private readonly string kontoNummer;
			private readonly string alteIndexnummer;
			private readonly bool isReadonly;
			private readonly string readonlyText;
			private string neueIndexnummer;
			#endregion // Fields

			#region Ctor
			/// <summary>
			/// Ctor
			/// </summary>
			/// <param name="konto">Das Konto</param>
			/// <param name="kontenplanNr">wie üblich</param>
			/// <param name="vallaliaKontenFile">konten.hbf inhalt oder null</param>
			/// <param name="selected">Bei dieser Laden der Sachkonten werden alle gelesen, deshalb ist hier immer true</param>
			internal DisplayKonto(Sachkonto konto, long kontenplanNr, KontenFileDatas vallaliaKontenFile, bool selected)
			{
				if (konto == null)
					throw new ArgumentNullException("konto");

				this.konto = konto;

				// If there is no account number in this chart of accounts, the index number is
				// shown in parentheses instead.
				this.kontoNummer = konto.GetKontonummer(kontenplanNr);
				if (String.IsNullOrEmpty(this.kontoNummer))
					this.kontoNummer = "(" + konto.Nummer + ")";

				this.alteIndexnummer = konto.Nummer;

				this.selected = selected;

				// The archive reason is checked first, so it takes precedence over the konten.hbf
				// reason.
				if (konto.ArchivKontoId != 0)
				{
					this.isReadonly = true;
					this.readonlyText = "Das Sachkonto darf in diesem Modus nicht verändert werden.\r\nDas Sachkonto stammt aus dem Archiv.";
				}
				else if (vallaliaKontenFile != null && vallaliaKontenFile.Sachkonten.ContainsKey(konto.Nummer))
				{
					this.isReadonly = true;
					this.readonlyText = "Das Sachkonto darf in diesem Modus nicht verändert werden.\r\nDieses Sachkonto befindet sich schon in der konten.hbf und könnte schon ausgeliefert sein.";
				}
			}
			#endregion // Ctor

			#region Properties
			#region Selected
			/// <summary>
			/// Wird das Sachkonto bearbeitet
			/// <para>
			/// Setzt beim false auch die neue Indexnummer zurück.
			/// </para>
			/// </summary>
			public bool Selected
			{
				// A read-only account never reports itself as selected.
				get { return this.selected && !this.isReadonly; }
				set
				{
					if (this.selected != value)
					{
						this.selected = value;
						// Deselecting clears the pending new number, so nothing stale is saved for
						// it.
						if (!value)
							this.neueIndexnummer = string.Empty;

						this.OnPropertyChanged("Selected");
						this.OnPropertyChanged("NeueIndexnummer");
					}
				}
			}
			#endregion // Selected

			#region KontoNummer
			/// <summary>
			/// Kontodnummer
			/// </summary>
			public string KontoNummer
			{
				get { return this.kontoNummer; }
			}
			#endregion // KontoNummer

			#region KontoBezeichnung
			/// <summary>
			/// Kontobezeichnung
			/// </summary>
			public String KontoBezeichnung
			{
				get { return this.konto.BezeichnungFibu; }
			}
			#endregion // KontoBezeichnung

			#region AlteIndexnummer
			/// <summary>
			/// Alte Indexnummer
			/// </summary>
			public String AlteIndexnummer
			{
				get { return this.alteIndexnummer; }
			}
			#endregion // AlteIndexnummer

			#region NeueIndexnummer
			/// <summary>
			/// Neue Indexnummer
			/// </summary>
			public String NeueIndexnummer
			{
				get { return this.neueIndexnummer; }
				set
				{
					// Writes to read-only or unselected rows are ignored, which keeps the
					// renumbering loop from touching them.
					if (this.IsReadonly || !this.Selected)
						return;

					if (this.neueIndexnummer != value)
					{
						this.neueIndexnummer = value;
						this.OnPropertyChanged("NeueIndexnummer");
					}
				}
			}
			#endregion // NeueIndexnummer

			#region Archivkonto
			/// <summary>
			/// Ist schreibgeschützt
			/// </summary>
			public bool IsReadonly
			{
				// This is also true for a deselected row. In that case ReadonlyText is null,
				// because it is only set for the two stored reasons.
				get { return this.isReadonly || !this.Selected; }
			}
			#endregion // Archivkonto

			#region ReadonlyText
			/// <summary>
			/// Warum der Readonly Status ist
			/// </summary>
			public string ReadonlyText
			{
				get { return this.readonlyText; }
			}
			#endregion // ReadonlyText

			#region Konto
			/// <summary>
			/// Das Konto
			/// </summary>
			internal Sachkonto Konto
			{
				get { return this.konto; }
			}
			#endregion // Konto
			#endregion // Properties

			#region INotifyPropertyChanged
			/// <summary>
			/// OnPropertyChanged
			/// </summary>
			/// <param name="propertyName">Property die geändert wurde</param>
			private void OnPropertyChanged(string propertyName)
			{
				if (this.PropertyChanged != null)
					this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
			/// <summary>
			/// PropertyChanged
			/// </summary>
			public event PropertyChangedEventHandler PropertyChanged;
			#endregion // INotifyPropertyChanged
		}
		#endregion

		#region DisplayKontoComparer
		/// <summary>
		/// Vergleichsklasse zum Sortieren
		/// </summary>
		private sealed class DisplayKontoComparer : IComparer<DisplayKonto>
		{
			#region Fields
			private readonly List<long> kontenIds;
			private readonly Dictionary<long, int> indexOfs;
			#endregion // Fields

			#region Ctor
			/// <summary>
			/// Ctor
			/// </summary>
			/// <param name="kontenIds">die ids beim Start, damit wird die Grundsortierung mit erschaffen</param>
			internal DisplayKontoComparer(List<long> kontenIds)
			{
				if (kontenIds == null)
					throw new ArgumentNullException("kontenIds");

				this.kontenIds = kontenIds;
				this.indexOfs = new Dictionary<long, int>();
			}
			#endregion // Ctor

			#region IComparer<DisplayKonto> Members
			/// <summary>
			/// Compare
			/// </summary>
			/// <param name="x">erstes obj</param>
			/// <param name="y">zweites obj</param>
			public int Compare(DisplayKonto x, DisplayKonto y)
			{
				int xIndexOf;
				// IndexOf is a linear search, so each id's position is cached after the first
				// lookup. An id missing from kontenIds gets -1 and sorts first.
				if (!this.indexOfs.TryGetValue(x.Konto.Id, out xIndexOf))
				{
					xIndexOf = this.kontenIds.IndexOf(x.Konto.Id);
					this.indexOfs.Add(x.Konto.Id, xIndexOf);
				}

				int yIndexOf;
				if (!this.indexOfs.TryGetValue(y.Konto.Id, out yIndexOf))
				{
					yIndexOf = this.kontenIds.IndexOf(y.Konto.Id);
					this.indexOfs.Add(y.Konto.Id, yIndexOf);
				}

				return xIndexOf.CompareTo(yIndexOf);
			}
			#endregion // IComparer<DisplayKonto> Members
		}
		#endregion // DisplayKontoComparer
		#endregion // DisplayKonto

		#region DisplayHauptkonto
		/// <summary>
		/// Anzeigenobjekt für das Hauptkonto
		/// </summary>
		sealed class DisplayHauptkonto : INotifyPropertyChanged
		{
			#region Fields
			private readonly Sachkonto konto;
			private readonly string kontoNummer;
			private readonly string kontoBezeichnung;
			private Kontenfachbereiche fachbereich;
			#endregion // Fields

			#region Ctor
			/// <summary>
			/// Ctor
			/// </summary>
			/// <param name="konto">Das Konto vom zukünftigen Hauptkonto</param>
			internal DisplayHauptkonto(DisplayKonto konto)
			{
				if (konto == null)
					throw new ArgumentNullException("konto");

				this.konto = konto.Konto;
				this.kontoNummer = konto.KontoNummer;
				this.kontoBezeichnung = konto.KontoBezeichnung;

				// The main account starts with the account's stored Fachbereich.
				this.fachbereich = konto.Konto.Fachbereich;
			}
			#endregion // Ctor

			#region Properties
			#region KontoDisplay
			/// <summary>
			/// Kontodaten für Displayzweck
			/// </summary>
			public string KontoDisplay
			{
				// Example: index number N, account number K and name B display as "N - ( K B )".
				get { return this.konto.Nummer + " - ( " + this.kontoNummer + " " + this.kontoBezeichnung + " )"; }	
			}
			#endregion // KontoDisplay

			#region Konto
			/// <summary>
			/// Das Konto
			/// </summary>
			internal Sachkonto Konto
			{
				get { return this.konto; }
			}
			#endregion // Konto

			#region Fachbereich
			/// <summary>
			/// Fachbereich
			/// </summary>
			public Kontenfachbereiche Fachbereich
			{
				get { return this.fachbereich; }
				set
				{
					// Only a real change raises the event, so selecting the same Fachbereich again
					// renumbers nothing.
					if (this.fachbereich != value)
					{
						this.fachbereich = value;
						this.OnPropertyChanged("Fachbereich");
					}
				}
			}
			#endregion // Fachbereich
			#endregion // Properties

			#region INotifyPropertyChanged
			/// <summary>
			/// OnPropertyChanged
			/// </summary>
			/// <param name="propertyName">Property die geändert wurde</param>
			private void OnPropertyChanged(string propertyName)
			{
				if (this.PropertyChanged != null)
					this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
			/// <summary>
			/// PropertyChanged
			/// </summary>
			public event PropertyChangedEventHandler PropertyChanged;
			#endregion // INotifyPropertyChanged
		}
		#endregion	// DisplayHauptkonto

		#region DisplayEnum
		/// <summary>
		/// Klasse zum Anzeigen von Enum Werten in der Combobox.
		/// </summary>
		private sealed class DisplayEnum
		{
			#region ToString()
			/// <summary>
			/// Gibt die Beschreibung des Enum-Elements zurück.
			/// </summary>
			/// <returns>ElementBeschreibung</returns>
			public override String ToString()
			{
				// The combo box shows this text for each entry.
				return this.Bezeichnung;
			}
			#endregion // ToString()

			#region Bezeichnung
			/// <summary>
			/// Die Beschreibung des Enum-Elements.
			/// </summary>
			public String Bezeichnung { get; set; }
			#endregion	// Bezeichnung

			#region Wert
			/// <summary>
			/// Der EnumWert.
			/// </summary>
			public Enum Wert { get; set; }
			#endregion // Wert
		}
		#endregion // DisplayEnum
		#endregion // Hilfsklassen
	}
}
