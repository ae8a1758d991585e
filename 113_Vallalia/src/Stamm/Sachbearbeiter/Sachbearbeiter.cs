/*
 * Holds one Sachbearbeiter record: number, short name, address code, department, Kostenstelle,
 * Kostenträger, entry and exit dates, hourly rates and representative number. It syncs this record
 * in both directions with a DrariRia.Sachbearbeiter (SBBerater). The first Copy writes changed
 * values from an SBBerater into this object and reports whether anything changed. The second Copy
 * writes this object's values into an SBBerater and its entry for one firm, resolving department,
 * Kostenstelle, Kostenträger and representative through the passed collections. CopyFrom and
 * CopyTo are instance shortcuts for the two, and NummerKurzbezeichnung and Ausgetreten are cached
 * in non-serialised fields.
 */
using Vallalia.Common;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using SBBerater = DrariRia.Sachbearbeiter;

namespace Vallalia.Stamm.Sachbearbeiter
{
	using Kostenstelle = Vallalia.Rechnungswesen.Kostenstelle;

	[Serializable()]
	[DebuggerDisplay("{Nummer} {Kurzbezeichnung}")]
	public class Sachbearbeiter
	{
		private uint nummer;
		private string kurzbezeichnung;
		private string adresscode;
		private uint abteilung;
		private string nebenstelle;
		private ulong kostenstelle;
		private ulong kostentraeger;
		private DateTime eintrittsdatum;
		private DateTime austrittsdatum;

		private bool kanzleiinhaber;
		private bool teamleiter;
		private string passwort;
		private decimal vrSatzExtern;
		private decimal vrSatzIntern;

		/// <summary>
		/// Object reference of the representative, exposed as Vertreter; both Copy methods read and
		/// write only nummerVertreter, not this reference.
		/// </summary>
		private Sachbearbeiter vertretung;
		private uint nummerVertreter;

		private bool anmeldung;
		private bool keineZeiterfassung;

		private string mailAdresse;

		private string eurodataBenutzerkennung;

		private string suchname;

		/// <summary>
		/// Cache for Ausgetreten; it is not serialised, so ausgetretenChecked is false after
		/// deserialisation and the flag is recomputed on the next read.
		/// </summary>
		[NonSerialized]
		private bool ausgetreten;
		[NonSerialized]
		private bool ausgetretenChecked;

		/// <summary>
		/// Cached "Nummer Kurzbezeichnung" text; the Nummer and Kurzbezeichnung setters set it to
		/// null so the next read rebuilds it.
		/// </summary>
		[NonSerialized]
		private string nummerKurzbezeichnung;

		#region Static Interface

		/// <summary>
		/// Returns true as soon as any property of dest is assigned and false when dest already
		/// matched; string values that Like reports as matching are left as they are.
		/// </summary>
		public static bool Copy(SBBerater source, Sachbearbeiter dest, bool isKanzleiinhaber, bool isTeamleiter, long firmaId, string adresscode, bool syncEmptyEintrittAustritt)
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}
			if (dest == null)
			{
				throw new ArgumentNullException(nameof(dest));
			}

			bool changed = false;

			// The adresscode argument, not a value from source, feeds both Adresscode and
			// Suchname, so the two end up with the same text.
			if (!adresscode.Like(dest.Adresscode))
			{
				dest.Adresscode = adresscode;
				changed = true;
			}

			if (!adresscode.Like(dest.Suchname))
			{
				dest.Suchname = adresscode;
				changed = true;
			}

			// A MinValue Beginn counts as empty and replaces a stored Eintrittsdatum only when
			// syncEmptyEintrittAustritt is true; otherwise the existing date is kept. The same
			// rule applies to Ende below.
			if (syncEmptyEintrittAustritt || source.Beginn != DateTime.MinValue)
			{ // Eintritt kann überschrieben werden
				if (source.Beginn != dest.Eintrittsdatum)
				{
					dest.Eintrittsdatum = source.Beginn;
					changed = true;
				}
			}

			if (syncEmptyEintrittAustritt || source.Ende != DateTime.MinValue)
			{ // Austritt kann überschrieben werden
				if (source.Ende != dest.Austrittsdatum)
				{
					dest.Austrittsdatum = source.Ende;
					changed = true;
				}
			}

			if (isKanzleiinhaber != dest.Kanzleiinhaber)
			{
				dest.Kanzleiinhaber = isKanzleiinhaber;
				changed = true;
			}

			if (isTeamleiter != dest.Teamleiter)
			{
				dest.Teamleiter = isTeamleiter;
				changed = true;
			}

			// A null name leaves Kurzbezeichnung untouched; longer names are cut before the
			// comparison, so a 60-character name keeps characters 0 to 49.
			string nameVorname = source.NameVorname;
			if (nameVorname != null)
			{
				if (nameVorname.Length > 50)
				{
					nameVorname = nameVorname.Substring(0, 50);
				}
				if (!nameVorname.Like(dest.Kurzbezeichnung))
				{
					dest.Kurzbezeichnung = nameVorname;
					changed = true;
				}
			}

			// Mail, Nebenstelle and Eurodata identifier are taken over as they are whenever Like
			// reports a difference, with no length limit.
			if (!source.MailIntern.Like(dest.MailAdresse))
			{
				dest.MailAdresse = source.MailIntern;
				changed = true;
			}

			if (!source.Nebenstelle.Like(dest.Nebenstelle))
			{
				dest.Nebenstelle = source.Nebenstelle;
				changed = true;
			}

			if (!source.EurodataBenutzerkennung.Like(dest.EurodataBenutzerkennung))
			{
				dest.EurodataBenutzerkennung = source.EurodataBenutzerkennung;
				changed = true;
			}

			// Firmenspezifische Daten
			if (source.Firmen.TryGetValue(firmaId, out SBFirmen f) && f.Aktiv)
			{
				// Everything in this block runs only for an active firm entry of firmaId; without
				// one, Nummer, department, cost assignments, rates and representative stay
				// unchanged. A firm number of 0 also keeps the current Nummer.
				if (f.SbNrFirma > 0 && dest.Nummer != f.SbNrFirma)
				{
					dest.Nummer = (uint)f.SbNrFirma;
					changed = true;
				}
				// An Id above 0 with a null Abteilung means the object was not loaded, so the
				// method throws instead of clearing the department; values assigned earlier in
				// this call stay on dest.
				if (f.AbteilungId > 0 && f.Abteilung == null)
				{
					throw new InvalidOperationException("Die Abteilung des Sachbearbeiter wurde nicht eingelesen.");
				}
				// A missing or deleted department resets Abteilung to 0.
				if (f.Abteilung != null && !f.Abteilung.Geloescht)
				{
					if (f.Abteilung.Nummer != dest.Abteilung)
					{
						dest.Abteilung = (uint)f.Abteilung.Nummer;
						changed = true;
					}
				}
				else
				{
					if (dest.Abteilung != 0)
					{
						dest.Abteilung = 0;
						changed = true;
					}
				}
				// SolmeRex feeds Kostenstelle under the same rule: an unloaded object throws, and
				// a missing or deleted one sets 0.
				if (f.SolmeRexId > 0 && f.SolmeRex == null)
				{
					throw new InvalidOperationException("Die Kostenstelle des Sachbearbeiter wurde nicht eingelesen.");
				}
				if (f.SolmeRex != null && !f.SolmeRex.Geloescht)
				{
					if (f.SolmeRex.Nummer != (long)dest.Kostenstelle)
					{
						dest.Kostenstelle = (ulong)f.SolmeRex.Nummer;
						changed = true;
					}
				}
				else
				{
					if (dest.Kostenstelle != 0)
					{
						dest.Kostenstelle = 0;
						changed = true;
					}
				}
				// KTr feeds Kostentraeger under the same rule as SolmeRex.
				if (f.KTrId > 0 && f.KTr == null)
				{
					throw new InvalidOperationException("Der Kostenträger des Sachbearbeiter wurde nicht eingelesen.");
				}
				if (f.KTr != null && !f.KTr.Geloescht)
				{
					if (f.KTr.Nummer != (long)dest.Kostentraeger)
					{
						dest.Kostentraeger = (ulong)f.KTr.Nummer;
						changed = true;
					}
				}
				else
				{
					if (dest.Kostentraeger != 0)
					{
						dest.Kostentraeger = 0;
						changed = true;
					}
				}
				// A rate is checked only when it differs from the stored one. The accepted range
				// is 0 to 167772.15 inclusive, so 167772.15 passes and 167772.16 throws before
				// anything is assigned.
				if (f.StdSatzIntern != dest.StdSatzIntern)
				{
					if (f.StdSatzIntern < 0 || f.StdSatzIntern > 167772.15m)
					{
						throw new ArgumentOutOfRangeException(nameof(StdSatzIntern), f.StdSatzIntern, $"Der interne Stundensatz darf nicht negativ oder größer als {167772.15m:N2} sein.");
					}
					dest.StdSatzIntern = f.StdSatzIntern;
					changed = true;
				}
				if (f.StdSatzExtern != dest.StdSatzExtern)
				{
					if (f.StdSatzExtern < 0 || f.StdSatzExtern > 167772.15m)
					{
						throw new ArgumentOutOfRangeException(nameof(StdSatzExtern), f.StdSatzExtern, $"Der externe Stundensatz darf nicht negativ oder größer als {167772.15m:N2} sein.");
					}
					dest.StdSatzExtern = f.StdSatzExtern;
					changed = true;
				}
				// The Vertreter list must be loaded even when it turns out to be empty, or the
				// method throws.
				if (!source.VertreterLoaded)
				{
					throw new InvalidOperationException("Die Vertreter des Sachbearbeiter wurden nicht eingelesen.");
				}
				// Stays 0 when there is no undeleted entry or its Vertreter is not an undeleted
				// SBBerater, and that 0 then clears a stored representative number.
				int nummerVertreter = 0;
				if (source.Vertreter.Count > 0)
				{
					// Only the first undeleted entry in list order counts; later entries are
					// ignored.
					SbVertreter v = source.Vertreter.FirstOrDefault(x => !x.Geloescht);
					if (v != null)
					{
						if (!v.VertreterLoaded)
						{
							throw new InvalidOperationException("Der erste Vertreter des Sachbearbeiter wurde nicht eingelesen.");
						}
						SBBerater b = v.Vertreter as SBBerater;
						if (b != null && !b.Geloescht)
						{
							// As FindWithFirmaNummer reads it back: the firm's number, else the
							// global one.
							nummerVertreter = b.NummerForFirma(firmaId, true);
							// For example, a firm number of 0 with SBNummer 7 stores 7.
							if (nummerVertreter < 1)
							{
								nummerVertreter = b.SBNummer;
							}
						}
					}
				}
				if (dest.NummerVertreter != nummerVertreter)
				{
					dest.NummerVertreter = (uint)nummerVertreter;
					changed = true;
				}
			}
			return changed;
		}

		/// <summary>
		/// Overwrites dates, mail, Nebenstelle and Eurodata identifier of dest without comparing
		/// them. It may add a placeholder department to abteilungen, and it returns nothing.
		/// </summary>
		public static void Copy(Sachbearbeiter source, SBBerater dest, long firmaId,
			AbteilungCollection abteilungen, DrariRia.SachbearbeiterCollection allSBs,
			SortedDictionary<long, Kostenstelle> solmerexDict, SortedDictionary<long, Kostenstelle> ktrDict)
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}
			if (dest == null)
			{
				throw new ArgumentNullException(nameof(dest));
			}

			// Dates at or below NullDate.Value are written as MinValue; later dates are written
			// without their time part.
			if (source.Eintrittsdatum > NullDate.Value)
			{
				dest.Beginn = source.Eintrittsdatum.Date;
			}
			else
			{
				dest.Beginn = DateTime.MinValue;
			}
			if (source.Austrittsdatum > NullDate.Value)
			{
				dest.Ende = source.Austrittsdatum.Date;
			}
			else
			{
				dest.Ende = DateTime.MinValue;
			}
			dest.MailIntern = source.MailAdresse;
			dest.Nebenstelle = source.Nebenstelle;
			dest.EurodataBenutzerkennung = source.EurodataBenutzerkennung;

			// Representative handling comes before the firm check, so it also runs when the firm
			// entry is missing or inactive.
			if (source.NummerVertreter > 0)
			{
				SBBerater sb = allSBs.FindWithFirmaNummer(firmaId, (int)source.NummerVertreter);
				if (sb != null && !sb.Geloescht)
				{
					// Moves the representative to index 0. An absent one is inserted there and an
					// existing one with a Prio other than 0 is moved to the front; an existing one
					// with Prio 0 stays where it is.
					SbVertreter v = dest.Vertreter.FirstOrDefault(x => x.VertreterId == sb.Id);
					if (v == null)
					{
						dest.Vertreter.Insert(0, sb);
					}
					else if (v.Prio != 0)
					{
						dest.Vertreter.Remove(v);
						dest.Vertreter.Insert(0, v);
					}
				}
				else
				{
					// A number that is not found or points to a deleted record is only traced, and
					// dest.Vertreter stays unchanged.
					Trace.TraceWarning("Vertreter Nummer {0} von {1} nicht gefunden oder gelöscht: {2}", source.NummerVertreter, source, sb);
				}
			}

			// Without an active firm entry, department, cost assignments and rates are not
			// written.
			if (!dest.Firmen.TryGetValue(firmaId, out SBFirmen f) || !f.Aktiv)
			{
				return;
			}

			if (source.Abteilung > 0)
			{
				// An unknown number gets a placeholder that is added to abteilungen, so 4 gives
				// "Abteilung 4". A deleted match is restored by clearing Geloescht.
				Abteilung abteilung = abteilungen.FirstOrDefault(x => x.Nummer == source.Abteilung);
				if (abteilung == null)
				{
					abteilung = new Abteilung()
					{
						Nummer = (int)source.Abteilung,
						Bezeichnung = "Abteilung " + source.Abteilung,
					};
					abteilungen.Add(abteilung);
				}
				else
				{
					if (abteilung.Geloescht)
					{
						abteilung.Geloescht = false;
					}
				}
				f.Abteilung = abteilung;
			}
			else
			{
				f.Abteilung = null;
			}

			Kostenstelle solmerexZh;
			// When the navigation object is loaded it is set directly; otherwise only SolmeRexId
			// is set. A null dictionary, a number of 0 or a number missing from the dictionary
			// sets SolmeRex to null.
			if (solmerexDict != null && source.Kostenstelle > 0 && solmerexDict.TryGetValue((long)source.Kostenstelle, out solmerexZh))
			{
				if (f.SolmeRexLoaded)
				{
					f.SolmeRex = solmerexZh;
				}
				else
				{
					f.SolmeRexId = solmerexZh.Id;
				}
			}
			else
			{
				f.SolmeRex = null;
			}

			Kostenstelle ktrZh;
			// Same pattern for Kostentraeger through ktrDict and KTr.
			if (ktrDict != null && source.Kostentraeger > 0 && ktrDict.TryGetValue((long)source.Kostentraeger, out ktrZh))
			{
				if (f.KTrLoaded)
				{
					f.KTr = ktrZh;
				}
				else
				{
					f.KTrId = ktrZh.Id;
				}
			}
			else
			{
				f.KTr = null;
			}

			// Rates are copied without the range check that the other Copy applies.
			f.StdSatzIntern = source.StdSatzIntern;
			f.StdSatzExtern = source.StdSatzExtern;
		}

		#endregion

		#region Instanzmethoden

		/// <summary>
		/// Returns the change flag of Copy for this instance.
		/// </summary>
		public bool CopyFrom(SBBerater source, bool isKanzleiinhaber, bool isTeamleiter, long firmaId, string adresscode, bool syncEmptyEintrittAustritt)
		{
			return Copy(source, this, isKanzleiinhaber, isTeamleiter, firmaId, adresscode, syncEmptyEintrittAustritt);
		}

		public void CopyTo(SBBerater dest, long firmaId,
			AbteilungCollection abteilungen, DrariRia.SachbearbeiterCollection allSBs,
			SortedDictionary<long, Kostenstelle> solmerexDict, SortedDictionary<long, Kostenstelle> ktrDict)
		{
			Copy(this, dest, firmaId, abteilungen, allSBs, solmerexDict, ktrDict);
		}

		#endregion

		#region Konstruktoren

		public Sachbearbeiter() { }

		/// <summary>
		/// Assigns fields directly, bypassing the setters. A date equal to NullDate.Value leaves
		/// the field at default(DateTime), which is MinValue, and any other date keeps its time
		/// part, even the exit date that the Austrittsdatum setter would cut to the date.
		/// </summary>
		[CLSCompliant(false)]
		public Sachbearbeiter(uint nummer, string kurzbezeichnung, string adresscode,
		uint abteilung, string nebenstelle, ulong kostenstelle, ulong kostentraeger, DateTime eintrittsdatum,
		DateTime austrittsdatum, bool kanzleiinhaber, bool teamleiter, string passwort,
		decimal stdSatzIntern, decimal stdSatzExtern,
			uint nummerVertreter, bool anmeldung, bool keineZeiterfassung)
		{
			this.nummer = nummer;
			this.kurzbezeichnung = kurzbezeichnung;
			this.adresscode = adresscode;
			this.abteilung = abteilung;
			this.nebenstelle = nebenstelle;
			this.kostenstelle = kostenstelle;
			this.kostentraeger = kostentraeger;
			if (eintrittsdatum != NullDate.Value)
			{
				this.eintrittsdatum = eintrittsdatum;
			}
			if (austrittsdatum != NullDate.Value)
			{
				this.austrittsdatum = austrittsdatum;
			}

			this.kanzleiinhaber = kanzleiinhaber;
			this.teamleiter = teamleiter;
			this.passwort = passwort;
			this.vrSatzExtern = stdSatzExtern;
			this.vrSatzIntern = stdSatzIntern;
			this.nummerVertreter = nummerVertreter;

			this.anmeldung = anmeldung;
			this.keineZeiterfassung = keineZeiterfassung;
		}

		#endregion

		#region Eigenschaften

		[CLSCompliant(false)]
		public uint Nummer
		{
			get { return nummer; }
			// Only a real change drops the cached display text.
			protected internal set
			{
				if (nummer != value)
				{
					nummer = value;
					nummerKurzbezeichnung = null;
				}
			}
		}

		[DisplayName("Name")]
		public string Kurzbezeichnung
		{
			get { return kurzbezeichnung; }
			protected internal set
			{
				if (kurzbezeichnung != value)
				{
					kurzbezeichnung = value;
					nummerKurzbezeichnung = null;
				}
			}
		}

		[CLSCompliant(false)]
		public uint Abteilung
		{
			get { return abteilung; }
			internal set { abteilung = value; }
		}

		public string Adresscode
		{
			get { return adresscode; }
			internal set { adresscode = value; }
		}

		public DateTime Austrittsdatum
		{
			get { return austrittsdatum; }
			// Values at or below NullDate.Value become MinValue, and other values keep only their
			// date. The cached Ausgetreten flag is not reset here.
			internal set
			{
				if (value > NullDate.Value)
				{
					austrittsdatum = value.Date;
				}
				else
				{
					austrittsdatum = DateTime.MinValue;
				}
			}
		}

		public DateTime Eintrittsdatum
		{
			get { return eintrittsdatum; }
			// Unlike Austrittsdatum, the time part is kept.
			internal set
			{
				if (value > NullDate.Value)
				{
					eintrittsdatum = value;
				}
				else
				{
					eintrittsdatum = DateTime.MinValue;
				}
			}
		}

		public bool Kanzleiinhaber
		{
			get { return kanzleiinhaber; }
			internal set { kanzleiinhaber = value; }
		}

		public bool Teamleiter
		{
			get { return teamleiter; }
			internal set { teamleiter = value; }
		}

		[CLSCompliant(false)]
		public ulong Kostenstelle
		{
			get { return kostenstelle; }
			internal set { kostenstelle = value; }
		}

		[DisplayName("Kostenträger")]
		[CLSCompliant(false)]
		public ulong Kostentraeger
		{
			get { return kostentraeger; }
			internal set { kostentraeger = value; }
		}

		public string Nebenstelle
		{
			get { return nebenstelle; }
			internal set { nebenstelle = value; }
		}

		public string Passwort
		{
			get { return passwort; }
			internal set { passwort = value; }
		}

		public Sachbearbeiter Vertreter
		{
			get { return vertretung; }
			internal set { vertretung = value; }
		}

		[DisplayName("Stundensatz extern")]
		public decimal StdSatzExtern
		{
			get { return vrSatzExtern; }
			internal set { vrSatzExtern = value; }
		}

		[DisplayName("Stundensatz intern")]
		public decimal StdSatzIntern
		{
			get { return vrSatzIntern; }
			internal set { vrSatzIntern = value; }
		}

		/// <summary>
		/// Built on first read and reused until Nummer or Kurzbezeichnung changes; Nummer 12 and
		/// Kurzbezeichnung "Abc" give "12 Abc".
		/// </summary>
		public string NummerKurzbezeichnung
		{
			get
			{
				if (nummerKurzbezeichnung == null)
				{
					nummerKurzbezeichnung = $"{Nummer} {Kurzbezeichnung}";
				}
				return nummerKurzbezeichnung;
			}
		}

		public bool Anmeldung
		{
			get { return anmeldung; }
			internal set { anmeldung = value; }
		}

		public bool KeineZeiterfassung
		{
			get { return keineZeiterfassung; }
			internal set { keineZeiterfassung = value; }
		}

		[ReadOnly(true)]
		public bool Ausgetreten
		{
			// Computed on the first read and then kept: true only when the exit date is after
			// NullDate.Value and before today, so an exit dated today still reads false. Later
			// changes to Austrittsdatum or to the current day do not refresh it.
			get
			{
				if (!ausgetretenChecked)
				{
					DateTime austrittsdatumLocal = Austrittsdatum.Date;
					ausgetreten = austrittsdatumLocal > NullDate.Value && austrittsdatumLocal < DateTime.Today;
					ausgetretenChecked = true;
				}
				return ausgetreten;
			}
		}

		public string MailAdresse
		{
			get { return mailAdresse; }
			set { mailAdresse = value; }
		}

		public string EurodataBenutzerkennung
		{
			get { return eurodataBenutzerkennung; }
			internal set { eurodataBenutzerkennung = value; }
		}

		public string Suchname
		{
			get { return suchname; }
			set { suchname = value; }
		}

		/// <summary>
		/// Number of the representative, stored by the first Copy and resolved per firm by the
		/// second.
		/// </summary>
		internal uint NummerVertreter
		{
			get => nummerVertreter;
			set => nummerVertreter = value;
		}

		#endregion

		/// <summary>
		/// Returns only the short name, while the debugger display also shows Nummer.
		/// </summary>
		public override string ToString()
		{
			return kurzbezeichnung;
		}
	}
}
