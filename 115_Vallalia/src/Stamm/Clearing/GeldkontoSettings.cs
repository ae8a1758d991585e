/*
 * Holds the settings of one money account as a serializable object that reports its own changes.
 * The account number and description are set once in the constructor. Bank data, interim accounts,
 * clearing paths and discount limits are settable properties. Each setter stores a new value and
 * raises PropertyChanged with the property name only when the value differs from the stored one,
 * so bound views see real changes only. The Debitorenzuordnung list is created once and handed out
 * by reference, so callers edit that same list, and BindingList reports those edits through its
 * own ListChanged event rather than PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Transactions;
using Vallalia.Config;
using Vallalia.Data;

namespace Vallalia.Stamm.Clearing
{
	[Serializable()]
	internal class GeldkontoSettings : INotifyPropertyChanged
	{
		#region Felder

		/// <summary>
		/// Readonly, so the account identity cannot change after construction; no setter and no
		/// change event exist for it.
		/// </summary>
		private readonly ulong kontonummer;
		private readonly string bezeichnung;
		private uint bankleitzahl;
		private ulong bankkontonummer;
		private string iban;
		private uint schecknummer;
		private uint referenznummer;
		private string absender;
		private string absender2;
		private bool blankoscheck;
		private bool ohneWaehrung;
		private string steuerungsdateiKontoErw;
		private Ausgabeformat ausgabeformat;
		private bool kontoNullen;
		private string ueberweisungPfad;
		private string lastschriftPfad;
		private ulong interimskonto;
		private ulong interimDebZV;
		private ulong interimKredZV;
		/// <summary>
		/// Null means no date is set; the loader assigns it only when the database column is not
		/// DBNull.
		/// </summary>
		private DateTime? clearingAb;
		private ImportBankdatenZum importBankdatenZum;
		private decimal autoSkontisatz;
		private SkontoSatzGenauigkeit skontoSatzGenauigkeit;
		private decimal autoSkontiBetr;
		private string clearingDaten;
		private string dateierweiterung;
		private string musterAufbauSuche;

		/// <summary>
		/// The reference is fixed, but the entries are not: callers add and remove through the
		/// Debitorenzuordnung property.
		/// </summary>
		private readonly BindingList<Debitorenzuordnung> debitorenzuordnung;

		#endregion

		#region Konstruktion

		/// <summary>
		/// Every other field starts at its type default (0, false, null, or the enum's 0 value),
		/// and no PropertyChanged is raised during construction.
		/// </summary>
		internal GeldkontoSettings(ulong kontonummer, string bezeichnung)
		{
			this.kontonummer = kontonummer;
			this.bezeichnung = bezeichnung;
			this.debitorenzuordnung = new BindingList<Debitorenzuordnung>();
		}

		#endregion

		#region Kontodaten

		public ulong Kontonummer
		{
			get { return this.kontonummer; }
		}

		public string Bezeichnung
		{
			get { return bezeichnung; }
		}

		public uint Bankleitzahl
		{
			get { return bankleitzahl; }
			// Same pattern as every setter here: assigning the current value is a no-op, so
			// repeated loads of unchanged data fire no events.
			set
			{
				if (bankleitzahl != value)
				{
					bankleitzahl = value;
					OnPropertyChanged("Bankleitzahl");
				}
			}
		}

		public ulong Bankkontonummer
		{
			get { return bankkontonummer; }
			set
			{
				if (bankkontonummer != value)
				{
					bankkontonummer = value;
					OnPropertyChanged("Bankkontonummer");
				}
			}
		}

		public string IBAN
		{
			get { return iban; }
			// String != compares by value, and null and empty differ, so replacing null with ""
			// still raises the event.
			set
			{
				if (iban != value)
				{
					iban = value;
					OnPropertyChanged(nameof(IBAN));
				}
			}
		}

		public uint Schecknummer
		{
			get { return schecknummer; }
			set
			{
				if (schecknummer != value)
				{
					schecknummer = value;
					OnPropertyChanged("Schecknummer");
				}
			}
		}

		public uint Referenznummer
		{
			get { return referenznummer; }
			set
			{
				if (referenznummer != value)
				{
					referenznummer = value;
					OnPropertyChanged("Referenznummer");
				}
			}
		}

		public string Absender
		{
			get { return absender; }
			set
			{
				if (absender != value)
				{
					absender = value;
					OnPropertyChanged("Absender");
				}
			}
		}

		public string Absender2
		{
			get { return absender2; }
			set
			{
				if (absender2 != value)
				{
					absender2 = value;
					OnPropertyChanged("Absender2");
				}
			}
		}

		public bool Blankoscheck
		{
			get { return blankoscheck; }
			set
			{
				if (blankoscheck != value)
				{
					blankoscheck = value;
					OnPropertyChanged("Blankoscheck");
				}
			}
		}

		public bool OhneWaehrung
		{
			get { return ohneWaehrung; }
			set
			{
				if (ohneWaehrung != value)
				{
					ohneWaehrung = value;
					OnPropertyChanged("OhneWaehrung");
				}
			}
		}

		public string SteuerungsdateiKontoErw
		{
			get { return steuerungsdateiKontoErw; }
			set
			{
				if (steuerungsdateiKontoErw != value)
				{
					steuerungsdateiKontoErw = value;
					OnPropertyChanged(nameof(SteuerungsdateiKontoErw));
				}
			}
		}

		public Ausgabeformat Ausgabeformat
		{
			get { return ausgabeformat; }
			set
			{
				if (ausgabeformat != value)
				{
					ausgabeformat = value;
					OnPropertyChanged("Ausgabeformat");
				}
			}
		}

		public bool KontoNullen
		{
			get { return kontoNullen; }
			set
			{
				if (kontoNullen != value)
				{
					kontoNullen = value;
					OnPropertyChanged("KontoNullen");
				}
			}
		}

		public string UeberweisungPfad
		{
			get { return ueberweisungPfad; }
			set
			{
				if (ueberweisungPfad != value)
				{
					ueberweisungPfad = value;
					OnPropertyChanged("UeberweisungPfad");
				}
			}
		}

		public string LastschriftPfad
		{
			get { return lastschriftPfad; }
			set
			{
				if (lastschriftPfad != value)
				{
					lastschriftPfad = value;
					OnPropertyChanged("LastschriftPfad");
				}
			}
		}

		public ulong Interimskonto
		{
			get { return interimskonto; }
			set
			{
				if (interimskonto != value)
				{
					interimskonto = value;
					OnPropertyChanged("Interimskonto");
				}
			}
		}

		public ulong InterimDebZV
		{
			get { return interimDebZV; }
			set
			{
				if (interimDebZV != value)
				{
					interimDebZV = value;
					OnPropertyChanged("InterimDebZV");
				}
			}
		}

		public ulong InterimKredZV
		{
			get { return interimKredZV; }
			set
			{
				if (interimKredZV != value)
				{
					interimKredZV = value;
					OnPropertyChanged("InterimKredZV");
				}
			}
		}

		public DateTime? ClearingAb
		{
			get { return clearingAb; }
			// Nullable comparison: null to a date, or a date to null, counts as a change; null to
			// null does not.
			set
			{
				if (clearingAb != value)
				{
					clearingAb = value;
					OnPropertyChanged("ClearingAb");
				}
			}
		}

		public ImportBankdatenZum ImportBankdatenZum
		{
			get { return importBankdatenZum; }
			set
			{
				if (importBankdatenZum != value)
				{
					importBankdatenZum = value;
					OnPropertyChanged("ImportBankdatenZum");
				}
			}
		}

		#endregion

		#region Clearingdaten

		public decimal AutoSkontisatz
		{
			get { return autoSkontisatz; }
			// Decimal != compares numeric value and ignores scale, so setting 5.00 over a stored 5
			// raises no event.
			set
			{
				if (autoSkontisatz != value)
				{
					autoSkontisatz = value;
					OnPropertyChanged("AutoSkontisatz");
				}
			}
		}

		public SkontoSatzGenauigkeit SkontoSatzGenauigkeit
		{
			get { return skontoSatzGenauigkeit; }
			set
			{
				if (skontoSatzGenauigkeit != value)
				{
					skontoSatzGenauigkeit = value;
					OnPropertyChanged("SkontoSatzGenauigkeit");
				}
			}
		}

		public decimal AutoSkontiBetr
		{
			get { return autoSkontiBetr; }
			set
			{
				if (autoSkontiBetr != value)
				{
					autoSkontiBetr = value;
					OnPropertyChanged("AutoSkontiBetr");
				}
			}
		}

		public string ClearingDaten
		{
			get { return clearingDaten; }
			set
			{
				if (clearingDaten != value)
				{
					clearingDaten = value;
					OnPropertyChanged("ClearingDaten");
				}
			}
		}

		public string Dateierweiterung
		{
			get { return dateierweiterung; }
			set
			{
				if (dateierweiterung != value)
				{
					dateierweiterung = value;
					OnPropertyChanged("Dateierweiterung");
				}
			}
		}

		public string MusterAufbauSuche
		{
			get { return musterAufbauSuche; }
			set
			{
				if (musterAufbauSuche != value)
				{
					musterAufbauSuche = value;
					OnPropertyChanged("MusterAufbauSuche");
				}
			}
		}

		/// <summary>
		/// Returns the live list, not a copy; changes made through it are what the save code later
		/// writes out.
		/// </summary>
		public BindingList<Debitorenzuordnung> Debitorenzuordnung
		{
			get { return this.debitorenzuordnung; }
		}

		#endregion

		#region Property-Änderungen

		/// <summary>
		/// The backing delegate is left out of serialization, so a deserialized instance has no
		/// subscribers until handlers attach again.
		/// </summary>
		[field: NonSerialized()]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Wraps the name in event args; this is what all setters call.
		/// </summary>
		private void OnPropertyChanged(string propertyName)
		{
			this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Virtual so that a derived class can intercept notifications; with no handler attached
		/// nothing is raised.
		/// </summary>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}

		#endregion
	}
}
