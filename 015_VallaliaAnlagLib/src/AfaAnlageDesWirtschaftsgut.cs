/*
 * Builds a readable change history for a fixed asset by comparing stored versions of it field by
 * field. AfaWirtschaftsgutHistory keeps the current version, the list of earlier versions and the
 * booking collections, which are either supplied or created empty. GenerateVerlauf walks the
 * earlier versions in list order and pairs each one with its successor, the last one with the
 * current version. Comparer then records every differing field as a detail entry on the older
 * version of the pair. AfaWirtschaftsgutVersion plays two roles: a full version that carries
 * detail entries, and, through its private constructor, a single field/old value/new value entry.
 * Level tells the tree view which of the two a row is.
 */
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Dataclas für ein historisches AfaFahrzeugdaten Dataobjekt
    /// </summary>
    [Serializable]
    public class AfaFahrzeugdatenVersion : WgKfzDaten
    {
    }

    /// <summary>
    /// Dataclas für ein historisches Gebäude Dataobjekt
    /// </summary>
    [Serializable]
    public class AfaGebaeudedatenVersion : WgGebDaten
    {
    }

    /// <summary>
    /// Adds no members to WgGrStueckDaten; it is the land-parcel counterpart of the two version
    /// classes above.
    /// </summary>
    [Serializable]
    public class AfaGrStueckdatenVersion : WgGrStueckDaten
    {
    }

    /// <summary>
    /// UI unspecific definition of one anlage history data object
    /// </summary>
    [Serializable]
    public class AfaWirtschaftsgutHistory
    {
        /// <summary>
        /// The current version; GenerateVerlauf uses it as the comparison partner of the last
        /// stored version.
        /// </summary>
        private AfaWirtschaftsgutVersion wirtschaftsgut;
        /// <summary>
        /// Earlier versions in the order they are compared. This is never null after construction.
        /// Verlauf returns this same list, and its elements are the objects that receive the detail
        /// entries.
        /// </summary>
        private readonly List<AfaWirtschaftsgutVersion> history;
        /// <summary>
        /// Stored exactly as passed and may be null; unlike the booking collections, no empty
        /// substitute is created here.
        /// </summary>
        private readonly AfaAfaGesetzCollection gesetze;

        /// <summary>
        /// historische Buchungsliste einschließlich del-Level
        /// </summary>
        private readonly AfaAbschreibungsZeileCollection buchungenHb;

        /// <summary>
        /// historische Buchungsliste einschließlich del-Level
        /// </summary>
        private readonly AfaAbschreibungsZeileEStGCollection buchungenSb;

        /// <summary>
        /// historische Datenliste für KfzDaten
        /// </summary>
        private readonly List<AfaFahrzeugdatenVersion> kfzDatenHistory;

        /// <summary>
        /// historische Datenliste für GebäudeaDaten
        /// </summary>
        private readonly List<AfaGebaeudedatenVersion> gebDatenHistory;

        /// <summary>
        /// Like the other two data-history lists, this starts empty in the constructor.
        /// </summary>
        private readonly List<AfaGrStueckdatenVersion> grStueckDatenHistory;

        /// <summary>
        /// Passes null for both booking collections, so the main constructor gives this instance
        /// empty ones.
        /// </summary>
        public AfaWirtschaftsgutHistory(AfaWirtschaftsgutVersion currentWG, List<AfaWirtschaftsgutVersion> history, AfaAfaGesetzCollection gesetze)
            : this(currentWG, history, gesetze, null, null)
        {
        }

        public AfaWirtschaftsgutHistory(AfaWirtschaftsgutVersion currentWG, 
                                        List<AfaWirtschaftsgutVersion> history,
                                        AfaAfaGesetzCollection gesetze,
                                        AfaAbschreibungsZeileCollection buchungenHb,
                                        AfaAbschreibungsZeileEStGCollection buchungenSb)
        {
            // Only the current version is mandatory, because it is always the final comparison
            // partner.
            if (currentWG == null)
            {
                throw new ArgumentNullException("currentWg");
            }
            // Both null and an empty list are replaced by a fresh empty list, so a caller's empty
            // list is not the instance that Verlauf later returns.
            if (history == null || ((history != null) && (history.Count == 0)))
            {
                history = new List<AfaWirtschaftsgutVersion>();
            }

            kfzDatenHistory = new List<AfaFahrzeugdatenVersion>();
            gebDatenHistory = new List<AfaGebaeudedatenVersion>();
            grStueckDatenHistory = new List<AfaGrStueckdatenVersion>();

            // Null booking collections are replaced by empty ones, so BuchungeHb and BuchungenSb
            // never return null.
            this.buchungenHb = buchungenHb;
            if (this.buchungenHb == null)
            {
                this.buchungenHb = new AfaAbschreibungsZeileCollection();
            }
            this.buchungenSb = buchungenSb;
            if (this.buchungenSb == null)
            {
                this.buchungenSb = new AfaAbschreibungsZeileEStGCollection();
            }
            this.gesetze = gesetze;

            this.wirtschaftsgut = currentWG;
            this.history = history;
        }

        /// <summary>
        /// die aktuelle Version des Dataobjektes
        /// </summary>
        public AfaWirtschaftsgutVersion CurrentWirtschaftsgut
        {
            get { return wirtschaftsgut; }
        }

        /// <summary>
        /// die Handelsbilanz-Buchungen des Wirtschschaftsgutes
        /// </summary>
        public AfaAbschreibungsZeileCollection BuchungeHb
        {
            get { return buchungenHb; }
        }

        /// <summary>
        /// die Steuerbilanz-Buchungen des Wirtschschaftsgutes
        /// </summary>
        public AfaAbschreibungsZeileEStGCollection BuchungenSb
        {
            get { return buchungenSb; }
        }

        /// <summary>
        /// Generierung der History für einen Dataobjekt auf grundlage der Datenbank
        /// </summary>
        public void GenerateVerlauf()
        {
            // Detail entries are appended to the versions and nothing clears them first, so
            // calling this twice records every difference twice.
            AfaWirtschaftsgutVersion hist = null;
            AfaWirtschaftsgutVersion next = null;


            //wenn  keine History für den Anlageponten  in der DB liegt 
            //entspricht die CurrentWirtschaftsgut Version
            // das Ergebnis
            if (history.Count == 0)
            {
                hist = wirtschaftsgut;

                return;
            }

            if (history.Count > 0)
            {
                // Example: history [A, B] with current version C compares A with B, then B with C.
                // A receives the A-to-B differences, B receives the B-to-C differences, and C
                // receives none.
                for (int i = 0; i < history.Count; i++)
                {
                    hist = history[i];
                    if (history.Count > (i + 1))
                    {
                        next = history[i + 1];
                    }
                    else
                    {
                        next = wirtschaftsgut;
                    }
                    Comparer(hist, next);
                }
            }
        }

        /// <summary>
        /// führt den Vergleich zweir History-WgVersions durch, und prüft das Historisierung anwendbar wird
        /// </summary>
        private void Comparer(AfaWirtschaftsgutVersion v0, AfaWirtschaftsgutVersion v1)
        {
            // Reads the non-public instance fields declared on Wirtschaftsgut by reflection. Both
            // versions must be instances of that type, or FieldInfo.GetValue throws.
            var hists = typeof(Wirtschaftsgut).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);


            foreach (var field in hists)
            {
                // Only value-type and string fields are compared; fields holding references to
                // other objects are skipped.
                if ((field.FieldType.IsValueType) || (field.FieldType == typeof(string)))
                {
                    // The comparison is further limited to names starting with an underscore and,
                    // by ordinal comparison, not ending in Loaded.
                    if (field.Name.StartsWith("_"))
                    {
                        if (!field.Name.EndsWith("Loaded", StringComparison.Ordinal))
                        {
                            object val0 = field.GetValue(v0);
                            object val1 = field.GetValue(v1);


                            // Object.Equals treats two nulls as equal and compares boxed values by
                            // value, so a null string against an empty string still counts as a
                            // change.
                            if (!Object.Equals(val0, val1))
                            {
                                // For the two depreciation-type id fields, the readable
                                // Bezeichnung of the related object is recorded instead of the id.
                                // A missing related object gives an empty string for that side.
                                if (field.Name == "_afaArtId")
                                {
                                    string text0 = String.Empty;
                                    string text1 = String.Empty;

                                    if (v0.AfaArt != null)
                                    {
                                        text0 = v0.AfaArt.Bezeichnung;
                                    }
                                    if (v1.AfaArt != null)
                                    {
                                        text1 = v1.AfaArt.Bezeichnung;
                                    }

                                    v0.AddVerlaufEntry(field.Name, text0, text1);
                                }
                                else if (field.Name == "_afaArtHGBId")
                                {
                                    string text0 = String.Empty;
                                    string text1 = String.Empty;

                                    if (v0.AfaArtHGB != null)
                                    {
                                        text0 = v0.AfaArtHGB.Bezeichnung;
                                    }
                                    if (v1.AfaArtHGB != null)
                                    {
                                        text1 = v1.AfaArtHGB.Bezeichnung;
                                    }

                                    v0.AddVerlaufEntry(field.Name, text0, text1);

                                }
                                else
                                {
                                    // Every other field is recorded with its raw values, and the
                                    // entry always goes onto the older version v0.
                                    v0.AddVerlaufEntry(field.Name, val0, val1);
                                    
                                }
                                   
                            }
                        }
                    }
                }
            }

            return;
        }

        /// <summary>
        /// das vollständig generierte Verlaufs-Dataobjekt
        /// </summary>
        public List<AfaWirtschaftsgutVersion> Verlauf
        {
            get { return history; }
        }
    }

    /// <summary>
    /// Dataobjekt für eine Version der
    /// Anlage mit Details zu Eigenschafts-Wert-Paaren
    /// Die History wird in die Verlauf_Liste abgelegt
    /// </summary>
    [Serializable]
    public class AfaWirtschaftsgutVersion : AfaWirtschaftsgut 
    {
        private string geaendertVonSbName;
        /// <summary>
        /// Detail entries produced by the comparison. Entries built by the private constructor keep
        /// this list empty unless AddVerlaufEntry is called on them.
        /// </summary>
        private readonly List<AfaWirtschaftsgutVersion> verlauf;
        /// <summary>
        /// feld, valueOld and valueNew are set only for detail entries; on a full version they stay
        /// null.
        /// </summary>
        private string feld;
        private object valueOld;
        private object valueNew;
        private string erstelltVonSbname;

        public AfaWirtschaftsgutVersion() 
        {
            verlauf = new List<AfaWirtschaftsgutVersion>();
        }

        /// <summary>
        /// Creates a detail entry. It gets its own empty list so that VerlaufCount and Level also
        /// work on it.
        /// </summary>
        private AfaWirtschaftsgutVersion(string feld, object valueOld, object valueNew)
        {
            this.feld = feld;
            this.valueOld = valueOld;
            this.valueNew = valueNew;
            verlauf = new List<AfaWirtschaftsgutVersion>();
        }

        /// <summary>
        /// Name des SB der History erstellt hat
        /// </summary>
        public string ErstelltVonSbname
        {
            get { return erstelltVonSbname; }
            set { erstelltVonSbname = value;}
        }

        public int VerlaufCount
        {
            get { return verlauf.Count; }
        }

        /// <summary>
        /// Level im Tree-Control der Gui
        /// </summary>
        public int Level
        {
            // A version with at least one detail entry is at level 0. A version without changes
            // reports 1, just like a detail entry.
            get 
            {
                if (VerlaufCount > 0)
                {
                    return 0;
                }
                return 1; }
        }

        public string GeaendertVonSbName
        {
            get { return geaendertVonSbName; }
            set { geaendertVonSbName = value; }
        }

        public IEnumerable<AfaWirtschaftsgutVersion> VerlaufDetail
        {
            get {
                // Yields lazily from the live list; adding entries while a caller is still
                // enumerating makes the List enumerator throw an InvalidOperationException.
                foreach (AfaWirtschaftsgutVersion item in verlauf)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// fügt einen Verlaufsobjekt mit der Änderung für eine Eigenschaft hinzu
        /// </summary>
        /// <param name="feldName">Eigenschaftsname</param>
        /// <param name="oldValue">alter Wert</param>
        /// <param name="newValue">neuer Wert</param>
        public void AddVerlaufEntry(string feldName, object oldValue, object newValue)
        {
            // There is no duplicate check, so the same field can be recorded more than once.
            verlauf.Add(new AfaWirtschaftsgutVersion(feldName, oldValue, newValue));
        }

        public string Feld
        {
            get { return feld; }
        }
        public object OldValue
        {
            get { return valueOld; }
        }

        public object NewValue
        {
            get { return valueNew; }
        }
    }
}
