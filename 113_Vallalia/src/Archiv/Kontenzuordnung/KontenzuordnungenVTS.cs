/*
 * Keeps KontenzuordnungVTS entries in a hashtable keyed by the GetKey value of their VTS
 * coordinates, with at most one entry per key, together with the program settings and the period
 * properties. The indexer creates a missing entry on demand, so reading through it can grow the
 * table. GetUnSelectedKonten and IstKontoZugeordnet read the current account lists of all entries.
 * AddKonto takes a number back into a current list only if an archive list holds it. Enumeration
 * yields the entries in hashtable order.
 */
using System;
using System.Collections;
using Vallalia.Archiv.Kontenzuordnung;
using Vallalia.Stamm;
using Vallalia.Utils.VTS;

namespace Vallalia.Archiv.Kontenzuordnung
{
	/// <summary>
	/// Kollektion der Kontenzuordnungen nach VZ und Position (VTS) 
	/// </summary>
    [Serializable]
    public class KontenzuordnungenVTS : KontenzuordnungenBase, IEnumerable
    {
    	private KontenzuordnungenPropertiesProgramm propProg;
    	private KontenzuordnungenProperties propKtz;
        private Hashtable table;

        /// <summary>
        /// The program settings are built from the program type here, so an unsupported type makes
        /// this constructor throw NotSupportedException.
        /// </summary>
        internal KontenzuordnungenVTS(KontenzuordnungProgrammArtEnum Programm, KontenzuordnungenProperties KtzProperties)
        {
        	propProg = new KontenzuordnungenPropertiesProgramm(Programm);
        	propKtz = KtzProperties;
        	table = new Hashtable();
        }

		/// <summary>
		/// Kontenzuordnung VTS abfragen
		/// </summary>
		/// <param name="koord">VTS Position</param>
		/// <returns>NULL wenn nicht vorhanden, KontenzuordnungVTS</returns>
        public KontenzuordnungVTS this[KoordinatenVTS koord]
        {
            get
            {
            	// For a null position the result is null. Any other key that is not yet present
            	// gets a new entry, so for a non-null position the getter returns an entry.
            	if (koord == null) return null;

                if(!table.ContainsKey(koord.GetKey()))
                {
                    Add(new KontenzuordnungVTS(koord));
                }

                return((KontenzuordnungVTS) table[koord.GetKey()]);
            }
        }

		/// <summary>
		/// Properties des Programms abfragen
		/// </summary>
		public override KontenzuordnungenPropertiesProgramm ProgrammProperties
		{
			get { return propProg; }
		}

		/// <summary>
		/// Kontenzuordnungseigenschaften abfragen
		/// </summary>
		public override KontenzuordnungenProperties Properties
		{
			get { return propKtz; }
		}

		/// <summary>
		/// Kontenzuordnung hinzufügen
		/// </summary>
		/// <param name="zuordnung">KontenzuordnungVTS</param>
		public void Add(KontenzuordnungVTS zuordnung)
		{
			if (zuordnung != null)
			{
				// Removing an existing entry with the same key first makes Add a replace. Without
				// it, Hashtable.Add would throw for the duplicate key.
				if (table.ContainsKey(zuordnung.Koordinaten.GetKey()))
				{
					table.Remove(zuordnung.Koordinaten.GetKey());
				}

				table.Add(zuordnung.Koordinaten.GetKey(), zuordnung);
			}
			else
				throw new ArgumentException("KontenzuordnungenVTS.Add:zuordnung darf nicht NULL sein!", "zuordnung");
		}

		/// <summary>
		/// Kontenzuordnung nicht selektierte Konten abfragen
		/// </summary>
		/// <param name="kontenListe">Konten für Mandant</param>
		/// <returns>Konten</returns>
		public Konten GetUnSelectedKonten(Konten kontenListe)
		{
			if (kontenListe == null)
				throw new ArgumentException("KontenzuordnungVTS.GetUnSelectedKonten: kontenListe darf nicht NULL sein!", "kontenListe");

			// Works in two passes. First it collects every account selected by any entry, then it
			// keeps the accounts of kontenListe that are missing from that set. Example:
			// kontenListe 100, 200, 300 with one entry selecting 100 and another selecting 300
			// returns only 200.
			Konten allSelectedKonten = new Konten();
			Konten unselectedKonten = new Konten();

			foreach (KontenzuordnungVTS zuordnung in table.Values)
			{
				foreach (Konto konto in zuordnung.GetSelectedKonten(kontenListe))
				{
					allSelectedKonten.AddKonto(konto);
				}
			}

			foreach (Konto konto in kontenListe)
			{
				if (!allSelectedKonten.ExistKonto(konto.Nummer))
				{
					unselectedKonten.AddKonto(konto);
				}
			}

			return unselectedKonten;
		}

        [CLSCompliant(false)]
		public bool IstKontoZugeordnet(UInt64 kontonummer)
		{
			// Compares against the raw numbers in each entry's current list, so a number counts as
			// assigned even if the client's account list does not contain it.
			foreach (KontenzuordnungVTS zuordnung in table.Values)
			{
                foreach (KontenzuordnungKonto konto in zuordnung.Aktuell.KontenListe)
				{
					if (konto.Kontonummer == kontonummer) return true;
				}
			}

			return false;
		}

        [CLSCompliant(false)]
		public bool AddKonto(UInt64 kontoNummer)
		{
			// A number that is already in any current list is not added again, and the call
			// returns false. Otherwise the Archiv lists of all entries are searched before any
			// ArchivAlle list. The first entry that holds the number gets it in its current list,
			// and the call returns true. If no archive list holds it, the call returns false.
			if (!IstKontoZugeordnet(kontoNummer))
			{
				foreach (KontenzuordnungVTS zuordnung in table.Values)
				{
					foreach (KontenzuordnungKonto konto in zuordnung.Archiv.KontenListe)
					{
						if (konto.Kontonummer == kontoNummer)
						{
							zuordnung.Aktuell.KontenListe.Add(new KontenzuordnungKonto(kontoNummer));
							return true;
						}
					}
				}

				foreach (KontenzuordnungVTS zuordnung in table.Values)
				{
					foreach (KontenzuordnungKonto konto in zuordnung.ArchivAlle.KontenListe)
					{
						if (konto.Kontonummer == kontoNummer)
						{
							zuordnung.Aktuell.KontenListe.Add(new KontenzuordnungKonto(kontoNummer));
							return true;
						}
					}
				}
			}

			return false;
		}

		#region IEnumerable-Schnittstelle

		/// <summary>
		/// Methode GetEnumerator
		/// </summary>
		/// <returns>KontenzuordnungVTS</returns>
		public IEnumerator GetEnumerator()
		{
			return table.Values.GetEnumerator();
		}

		#endregion
	}
}
