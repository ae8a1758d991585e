using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Bescheide
{
	/// <summary>
	/// Notices keyed and ordered by id; ids must be unique.
	/// </summary>
	[Serializable]
	[ComVisible(false)]
	[ComDefaultInterface(typeof(IComBescheidCollection))]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("0D3C047D-FC25-48B0-A6EB-32DDDCEE402D")]
	[DebuggerDisplay("Count: {Count}")]
	public class BescheidCollection<T> : IComBescheidCollection, IEnumerable, IEnumerable<T> where T : BescheidBase
	{
		private readonly SortedDictionary<int, T> dict;

		#region Konstruktoren
		public BescheidCollection()
		{
			this.dict = new SortedDictionary<int, T>();
		}
		#endregion

		public int Count
		{
			get
			{
				return this.dict.Count;
			}
		}

		/// <summary>
		/// Holt anhand der Bescheid-id die verlangte Instanz
		/// </summary>
		public bool TryGetBescheid(int id, out T bescheid)
		{
			//Es kann nur eine Exakte Übereinstimmung gefunden werden!
			return this.dict.TryGetValue(id, out bescheid);
		}

		/// <summary>
		/// Erstellt eine Collection anhand der in der Collection vorhandenen Bescheide
		/// </summary>
		/// <param name="faelligVon">Datum, an dem die Fälligkeit der </param>
		public List<ZahlungBase> GetZahlungen(DateTime faelligVon, DateTime faelligBis)
		{
			return this.GetZahlungen(faelligVon, faelligBis, true);
		}
		/// <summary>
		/// Erstellt eine Collection anhand der in der Collection vorhandenen Bescheide
		/// </summary>
		/// <param name="faelligVon">Datum, an dem die Fälligkeit der </param>
		public List<ZahlungBase> GetZahlungen(DateTime faelligVon, DateTime faelligBis, bool ignoreNulls)
		{
			List<ZahlungBase> result = new List<ZahlungBase>();
			foreach (T bescheid in this.dict.Values)
			{
				//Nur ungesperrte Bescheide hinzufügen!
				if (bescheid.Status != BescheidStatus.Gesperrt && !bescheid.Storniert)
				{
					//NuE/Erstattung nur falls nicht schon vorhanden und Datum innerhalb des angegebenen Zeitraums
					if (bescheid.NachzahlungErstattung.SummeSteuer != decimal.Zero
						&& DatumPasst(bescheid.NachzahlungErstattung.FaelligAm, faelligVon, faelligBis))
					{
						result.Add(bescheid.NachzahlungErstattung);
					}
					//Nachträgliche Vorauszahlung nur falls nicht schon vorhanden und Datum innerhalb des angegebenen Zeitraums
					if (bescheid.NachtraeglicheVorauszahlung.SummeSteuer != decimal.Zero
						&& DatumPasst(bescheid.NachtraeglicheVorauszahlung.FaelligAm, faelligVon, faelligBis)
						&& this.NachtrVorauszahlungRelevant(bescheid.NachtraeglicheVorauszahlung))
					{
						result.Add(bescheid.NachtraeglicheVorauszahlung);
					}
					//Vorauszahlungen nur falls aktuelle bzw. erstes BA nicht sperrt und Datum innerhalb des angegebenen Zeitraums
					foreach (Vorauszahlung vorauszahlung in bescheid.Vorauszahlungen)
					{
						if (DatumPasst(vorauszahlung.FaelligAm, faelligVon, faelligBis)
							&& this.VorauszahlungRelevant(vorauszahlung))
						{
							result.Add(vorauszahlung);
						}
					}
				}
			}
			//Leere Zahlungen entfernen
			if (ignoreNulls)
			{
				result.RemoveAll(zahlung => zahlung.SummeSteuer == decimal.Zero);
			}
			return result;
		}
		protected internal void Add(T bescheid)
		{
			if (bescheid == null)
				throw new ArgumentNullException("bescheid");

			this.dict.Add(bescheid.Id, bescheid);
		}

		/// <summary>
		/// Inclusive on both ends; bis = MinValue leaves the range open, so (1 Mar, 1 Jan,
		/// MinValue) matches.
		/// </summary>
		private static bool DatumPasst(DateTime datum, DateTime von, DateTime bis)
		{
			return datum >= von && (datum <= bis || bis == DateTime.MinValue);
		}
		/// <summary>
		/// A prepayment drops out when a newer, unlocked notice for the same client, property, site
		/// and payment reference, with the same or an overriding type, has a prepayment for the
		/// same quarter.
		/// </summary>
		private bool VorauszahlungRelevant(Vorauszahlung vorauszahlung)
		{
			BescheidBase bescheid = vorauszahlung.Bescheid;
			foreach (T bes in this.dict.Values)
			{
				//Prüfen, ob es sich im selben Objekt und Bescheidtyp/Gleichstellung handelt
				if (!ReferenceEquals(bes, vorauszahlung.Bescheid) && bes.Status != BescheidStatus.Gesperrt
					&& bes.MdNummer == bescheid.MdNummer
					&& (bes.Typ.Id == bescheid.Typ.Id || bescheid.Typ.CanOverrideVorauszahlung(bes.Typ.Id))
					&& string.Equals(bes.Flurnummer, bescheid.Flurnummer, StringComparison.OrdinalIgnoreCase)
					&& bes.Betriebsstaette == bescheid.Betriebsstaette
					&& bes.Kassenzeichen == bescheid.Kassenzeichen
					&& bes.BescheidDatum > vorauszahlung.Bescheid.BescheidDatum)
				{
					//Prüfen, ob Vorauszahlung für selben Monat im selben Objekt vorhanden!
					foreach (Vorauszahlung vorauszahlung2 in bes.Vorauszahlungen)
					{
						if (vorauszahlung2.Quartal == vorauszahlung.Quartal)
						{
							return false;
						}
					}
				}
			}

			return true;
		}
		/// <summary>
		/// Same rule as VorauszahlungRelevant, but it compares the year of the later payment
		/// instead of the quarter.
		/// </summary>
		private bool NachtrVorauszahlungRelevant(NachtraeglicheVorauszahlung vorauszahlung)
		{
			BescheidBase bescheid = vorauszahlung.Bescheid;
			foreach (T bes in this.dict.Values)
			{
				//Prüfen, ob es sich im selben Objekt und Bescheidtyp/Gleichstellung handelt
				if (!ReferenceEquals(bes, vorauszahlung.Bescheid) && bes.Status != BescheidStatus.Gesperrt
					&& bes.MdNummer == bescheid.MdNummer
					&& (bes.Typ.Id == bescheid.Typ.Id || bescheid.Typ.CanOverrideVorauszahlung(bes.Typ.Id))
					&& string.Equals(bes.Flurnummer, bescheid.Flurnummer, StringComparison.OrdinalIgnoreCase)
					&& bes.Betriebsstaette == bescheid.Betriebsstaette
					&& bes.Kassenzeichen == bescheid.Kassenzeichen
					&& bes.BescheidDatum > vorauszahlung.Bescheid.BescheidDatum
					&& bes.NachtraeglicheVorauszahlung.Jahr == vorauszahlung.Jahr)
				{
					return false;
				}
			}
			return true;
		}

		#region IComBescheidCollection Members

		IComZahlung[] IComBescheidCollection.GetZahlungen(Zahlungstypen onlyTyp, int zustSbNummer, bool onlyLastschrift, bool onlyUeberweisung, DateTime faelligVon, DateTime faelligBis)
		{
			//Hole Liste aller Bescheide
			List<ZahlungBase> zahlungen = this.GetZahlungen(faelligVon, faelligBis > NullDate.Value ? faelligBis : DateTime.MaxValue);
			//Liste macht es einfach, Elemente davon zu entferen, deshalb werden die im Array erlaubten Elemente in eine Liste gepackt
			List<ZahlungBase> final = new List<ZahlungBase>(zahlungen.Count);
			//Nach jeder Liste den ensprechenden Zahlungstyp, Sachbearbeiter und Lastschrift/Überweisung filtern
			zahlungen.ForEach(delegate(ZahlungBase zahlung)
			{
				//nach Sachbearbeiter
				if (zustSbNummer < 1 || zustSbNummer == zahlung.Bescheid.ZustSbNum)
				{
					//nach Zahlungstyp
					if (onlyTyp == Zahlungstypen.None || onlyTyp == zahlung.Zahlungstyp)
					{
						//nach Lastschrift oder Überweisung
						bool addZahlung = true;
						// Neither flag or both flags together let every payment through; a single
						// flag keeps only debits or only transfers.
						if (onlyLastschrift || onlyUeberweisung)
						{
							addZahlung = (onlyLastschrift && zahlung.Bescheid.Lastschrift) || (onlyUeberweisung && !zahlung.Bescheid.Lastschrift);
						}
						if (addZahlung)
						{
							final.Add(zahlung);
						}
					}
				}
			});
			return final.ToArray();
		}

		#endregion

		#region IEnumerable<T> Members

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			return this.dict.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.dict.Values.GetEnumerator();
		}

		#endregion
	}

	/// <summary>
	/// Order: newest period first, then type name, notice id and due date.
	/// </summary>
	public class ZahlungComparer: IComparer<ZahlungBase>
	{
		public static readonly ZahlungComparer JahrBescheidFaelligkeit = new ZahlungComparer();

		private ZahlungComparer()
		{
		}

		public int Compare(ZahlungBase x, ZahlungBase y)
		{
			// Arguments are swapped so the period sorts descending.
			Int32 result = y.Bescheid.VZR.CompareTo(x.Bescheid.VZR);
			if (result != 0)
			{
				return result;
			}
			result = String.Compare(x.Bescheid.Typ.Bezeichnung, y.Bescheid.Typ.Bezeichnung, StringComparison.OrdinalIgnoreCase);
			if (result != 0)
			{
				return result;
			}
			//nach ID sortieren, wenn alles andere sortiert ist
			result = x.Bescheid.Id.CompareTo(y.Bescheid.Id);
			if (result != 0)
			{
				return result;
			}
			return DateTime.Compare(x.FaelligAm, y.FaelligAm);
			}
	}
}
