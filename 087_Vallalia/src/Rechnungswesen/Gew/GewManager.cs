using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Vallalia.Security;
using Vallalia.AuthLib;
using Vallalia.Data;
using Vallalia.DB;
using DrariRia;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Data.DataRows;
using Vallalia.Connector;


namespace Vallalia.Rechnungswesen.Gew
{
    /// <summary>
    /// Klasse für die Verwaltung der GewUmAbschluss bezogenen Daten.
    /// </summary>
    public class GewManager : IDisposable
    {
        /// <summary>
        /// Der ManagerPool für den Datenaustausch mit der Datenbank. Wird bei der
        /// Erstellung der Instanz instanziert und zu jedem Zeitpunkt danach wird 
        /// ein geöffneter Pool gefordert.
        /// </summary>
        private ManagerPool managerPool;

        /// <summary>
        /// Gibt an, ob der Manager den ManagerPool selbst angelegt hat und verwaltet oder
        /// er der Klasse außerhalb übergeben wurde.
        /// </summary>
        private Boolean ownManagerPool;


        /// <param name="laufwerk">Pfad zum Zentrallaufwerk</param>
        public GewManager(string laufwerk)
        {
            // Laufwerkbuchstaben testen
            if (String.IsNullOrEmpty(laufwerk))
            {
                // Only null or empty is rejected, so a path of blanks passes.
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            }


            // ManagerPool anlegen und öffnen
            managerPool = new ManagerPool(laufwerk);
            // A pool created here is owned by this manager and disposed with it.
            ownManagerPool = true;
        }

        public GewManager(ManagerPool managerPool)
        {
            this.managerPool = managerPool ?? throw new ArgumentNullException("managerPool");
            // A pool passed in is never disposed by this manager.
            ownManagerPool = false;
        }


        /// <summary>
        /// Zugriff auf den mit dem Manager verbundenen ManagerPool, der sich entweder in der
        /// Instanz befand, oder innen erzeugt wurde.
        /// </summary>
        public ManagerPool Pool
        {
            get { return managerPool; }
        }



        /// <summary>
        /// Lädt die GewUmVert für den angegebenen Mandanten zum angegebenen Stichtag, wenn
        /// der Mandant ein Gesellschafter ist.
        /// </summary>
        public GewMandant LoadGewinnverteilung(Mandant mandant, BuchungBilanzTypen typ, DateTime stichtag)
        {
            if (null == mandant)
            {
                throw new ArgumentNullException("mandant");
            }
            // DateTime.MinValue counts as no Stichtag given.
            if (stichtag == DateTime.MinValue)
            {
                throw new ArgumentException("Keinen Stichtag angegeben.", "stichtag");
            }
            if (typ != BuchungBilanzTypen.Handelsbilanz && typ != BuchungBilanzTypen.Steuerbilanz)
            {
                throw new ArgumentException("Typ nicht Handels- oder Steuerbilanz", "typ");
            }

            // Schreibgeschützt -> schmeisst Exception
            AuthContext.CheckPermission(Pool.Laufwerk, MandantPrivilege.AbschlussErgebnisverwendung, mandant.Id, true);

            // Sind die Wirtschaftsjahre geladen?
            if (false == mandant.WirtschaftsjahreLoaded)
            {
                Pool.GetManager<MandantManager>().LoadWirtschaftsjahre(mandant);
            }


            // Wirtschaftsjahre und Kontenpläne laden
            if (mandant.Wirtschaftsjahre.Count > 0)
            {
                Pool.GetManager<WirtschaftsjahrManager>().LoadKontenplaene(mandant.Wirtschaftsjahre, false);
            }


            // WJ ermitteln
            Wirtschaftsjahr wj = mandant.FindWirtschaftsjahr(stichtag);
            if (null == wj)
            {
                throw new ArgumentException(String.Format("Zum angegebenen Stichtag {0:dd.MM.yyyy} konnte beim Mandanten kein Wirtschaftsjahr ermittelt werden.", stichtag), "stichtag");
            }
            if (null == wj.Kontenplan)
            {
                throw new ArgumentException(String.Format("Für das Wirtschaftsjahr zum Stichtag {0:dd.MM.yyyy} wurde kein Kontenplan hinterlegt.", stichtag), "stichtag");
            }


            // Rechtsform besorgen
            if (!mandant.MandantRechtsformLoaded)
            {
                Pool.GetManager<MandantManager>().LoadRechtsform(mandant);
            }
            Stammdaten.MandantRechtsform mandRechtsf = mandant.FindRechtsform(stichtag);
            // Keine Personengesellschaft
            if (null == mandRechtsf || mandRechtsf.Rechtsform.Art != RechtsformArten.Personengesellschaft)
            {
                // Returns null, not an exception, when no Rechtsform applies at the Stichtag or
                // the Rechtsform is not a Personengesellschaft. Callers must handle a null result.
                return null;
            }

            // Gesellschafter laden falls noch nicht im Mandant vorhanden (Stammdaten oder Gew-Daten)
            if (!mandant.GesellschafterLoaded ||
                (mandant.Gesellschafter.Count > 0 &&
                    false == (mandant.Gesellschafter[0].Eigenschaft is Gesellschafter)))
            {
                // Partners are also reloaded when they are already loaded but carry a different
                // Eigenschaft type. Only the first entry is checked.
                Pool.GetManager<MandantManager>().LoadGesellschafter(mandant);
            }

            // Konten laden für WJ inkl. Freie Kontenbereiche und der Kontenzuordnungen(falls vorhanden)
            Sachkonten konten = LoadSachkonten(mandant.Id, stichtag);
            // Kontenzuordnungen are loaded only when the Mandant has Sachkonten.
            if (konten.Count > 0)
            {
                Pool.GetManager<SachkontenManager>().LoadKontenzuordnungen(konten, false);
            }


            // Gesellschafter für den Mandanten falls notwendig laden inkl. Kontenzuordnungen falls vorhanden
            GewMandant gewmandant = new GewMandant(mandant, wj, stichtag, typ);

            // Only partners for the span from the start of the Wirtschaftsjahr to the Stichtag are
            // included. The sorted order below is the order in which they are added to the
            // GewMandant.
            List<Gesellschafter> glist = mandant.GetGesellschafter(wj.Beginndatum, stichtag, true);
            if (glist.Count > 0)
            {
                // Nach Nummer sortieren wie im VB6-System auch
                glist.Sort((x, y) => x.Nummer.CompareTo(y.Nummer));

                // In VB6 fehlen hier die Gesellschafter, die schon eine GLD haben, die aber geloescht sind. Das hier ist die Korrektur.
                Pool.GetManager<GesellschafterManager>().LoadGesellschafterKonten(glist, false);

                // Für jeden neuen Datensatz die Werte aus der Datenbank holen
                Dictionary<long, GewVerteilung> dbValues = LoadDbValues(gewmandant, false);
                foreach (Gesellschafter ges in glist)
                {
                    // The Person is loaded only when an Id is set and the Person isn't loaded yet.
                    if (ges.PersonId > 0 && null == ges.Person)
                    {
                        Pool.GetManager<GesellschafterManager>().LoadPerson(ges, true);
                    }

                    GewVerteilung verteilung;
                    // Partners with a stored, non-deleted row get that row. All others start with
                    // a fresh split.
                    if (dbValues.TryGetValue(ges.Id, out verteilung))
                    {
                        gewmandant.AddGesellschafter(verteilung, ges);
                    }
                    else
                    {
                        gewmandant.AddGesellschafter(ges);
                    }
                }
            }


            // Bilanzergebnis für Mandant
            CalculateBilanzergebnis(gewmandant, konten);

            // Kontenwerte für die Gesellschafterkonten (incl. der geloeschten) ermitteln.
            CalculateKontenwerte(gewmandant, konten);

            // Runs last, after the Bilanzergebnis and the account values have been set.
            gewmandant.RecalcSumme();

            return gewmandant;
        }



        private void CalculateBilanzergebnis(GewMandant gewmandant, Sachkonten sachkonten)
        {
            GliederungCalculator gliCalc = null;

            // Bilanzergebnis
            if (gewmandant.Typ == BuchungBilanzTypen.Handelsbilanz && gewmandant.Wirtschaftsjahr.GliederungHBId > 0)
            {
                // HGB-Bilanz
                gliCalc = LoadGliederung(gewmandant.Mandant, sachkonten, gewmandant.Wirtschaftsjahr.GliederungHBId, gewmandant.Stichtag);
            }
            else if (gewmandant.Typ == BuchungBilanzTypen.Steuerbilanz && gewmandant.Wirtschaftsjahr.GliederungSBId > 0)
            {
                // Steuerbilanz
                gliCalc = LoadGliederung(gewmandant.Mandant, sachkonten, gewmandant.Wirtschaftsjahr.GliederungSBId, gewmandant.Stichtag);
            }

            // Ergebnis der Gliederung zunächst holen
            if (null == gliCalc)
            {
                // There is no Gliederung id for this type (0 or less), or no Gliederung was
                // loaded. Bilanzergebnis is then not set here.
                return;
            }

            GliederungPosition posTerm = null, posNichtTerm = null, posSonstigesErgebnis = null;
            // If several positions share a type, the last one in GetPositionen order is used.
            foreach (GliederungPosition gp in gliCalc.Gliederung.GetPositionen())
            {
                if (gp.CurrentDaten.Positionstyp == GliederungPositionstyp.Ergebnistermin)
                {
                    posTerm = gp;
                }
                else if (gp.CurrentDaten.Positionstyp == GliederungPositionstyp.ErgebnisnichtTermin)
                {
                    posNichtTerm = gp;
                }
                else if (gp.CurrentDaten.Positionstyp == GliederungPositionstyp.SonstigesErgebnis)
                {
                    posSonstigesErgebnis = gp;
                }
            }

            if (posTerm == null && posNichtTerm == null && posSonstigesErgebnis == null)
            {
                // Haben wir gar nicht bekommen. In VB6 bleibt das Bilanzergebnis dann stehen auf Zero.
                return;
            }

            // Bei Berechnung des Wertes das Gliederungsdatum des Wirtschaftsjahreswechsels nutzen.
            KontenwertArt kontenwertArt = KontenwertArt.Bilanz;
            if (gewmandant.Typ == BuchungBilanzTypen.Handelsbilanz)
            {
                kontenwertArt = KontenwertArt.Bilanz;
            }
            else if (gewmandant.Typ == BuchungBilanzTypen.Steuerbilanz)
            {
                kontenwertArt = KontenwertArt.BilanzST;
            }
            else if (gewmandant.Typ == BuchungBilanzTypen.Bwa)
            {
                kontenwertArt = KontenwertArt.Endstand;
            }

            // Den Zeitraum für die Ermittlung der Summen holen
            GliederungCalculator.CalcZeitraum zeitraum = new GliederungCalculator.CalcZeitraum(gewmandant.Wirtschaftsjahr.Beginndatum, gewmandant.Stichtag, kontenwertArt);

            // Kalkulation im Gliederungscalculator vorhanden?
            if (false == gliCalc.IsLoaded(zeitraum))
            {
                // The computation for a Zeitraum is loaded once and reused by the GetWert calls
                // below.
                gliCalc.Load(zeitraum, Pool, gewmandant.Stichtag);
            }

            decimal wert = default(decimal);
            if (posTerm != null)
            {
                wert = gliCalc.GetWert(gewmandant.Stichtag, zeitraum, posTerm);
            }
            // A result of exactly zero counts as missing, and the next position type is tried. The
            // order is Ergebnistermin, ErgebnisnichtTermin, SonstigesErgebnis. Example:
            // Ergebnistermin 0 and ErgebnisnichtTermin 12.500 give 12.500.
            if (wert == decimal.Zero && posNichtTerm != null)
            {
                wert = gliCalc.GetWert(gewmandant.Stichtag, zeitraum, posNichtTerm);
            }
            if (wert == decimal.Zero && posSonstigesErgebnis != null)
            {
                wert = gliCalc.GetWert(gewmandant.Stichtag, zeitraum, posSonstigesErgebnis);
            }

            gewmandant.Bilanzergebnis = wert;
        }



        private void CalculateKontenwerte(GewMandant gewmandant, Sachkonten sachkonten)
        {
            // Alle Gesellschafterkonten aller Felder holen.
            // Kontenwerte holen, ohne die Geloeschten. Ergebnis in Dictionary packen.
            // Die in den Feldern abgelegten Konten an die Ergebniswerte zuordnen,
            // immer dann, wenn ein Feld bereits als "Geloescht" abgelegt wurde,
            // das Konto an den Wert anhängen.
            // Im Feld "Geloescht" die welche übernehmen, die es bei der Gesellschaft
            // nicht mehr gibt.

            Dictionary<long, Kontowert> konten = LoadKontenwerte(gewmandant, Array.Empty<long>());
            // Account values are loaded once before the loop and shared by all partners and
            // fields.
            foreach (GewVerteilung gew in gewmandant.Gesellschafter)
            {
                Dictionary<GewinnverteilungFelder, Dictionary<long, Sachkonto>> gVals = GetKonten(gew.Gesellschafter, sachkonten);
                foreach (GewinnverteilungFelder gfeld in gVals.Keys)
                {
                    foreach (long skid in gVals[gfeld].Keys)
                    {
                        Kontowert kontowert;
                        // For an account without a value, kontowert stays null and AddKonto
                        // receives null.
                        konten.TryGetValue(skid, out kontowert);
                        gew.AddKonto(gfeld, gVals[gfeld][skid], kontowert, true);
                    }
                }
            }
        }



        /// <summary>
        /// Läd die Sachkonten des Mandanten
        /// </summary>
        protected virtual Sachkonten LoadSachkonten(long mandantid, DateTime stichtag)
        {
            Sachkonten konten = Pool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandantid);
            konten.Auswertungsdatum = stichtag;
            return konten;
        }


        /// <summary>
        /// Returns null when no Gliederung is found for the id. CalculateBilanzergebnis then leaves
        /// the result unset.
        /// </summary>
        protected virtual GliederungCalculator LoadGliederung(Mandant mandant, Sachkonten sachkonten, long gliederungId, DateTime stichtag)
        {
            Gliederung gli = Pool.GetManager<GliederungManager>().LoadGliederung(gliederungId, sachkonten);
            if (null == gli)
            {
                return null;
            }
            // Für die Kalkulation wichtig
            gli.Auswertungsdatum = stichtag;
            return new GliederungCalculator(Pool.Laufwerk, gli, mandant);
        }




        /// <summary>
        /// Lädt alle Daten aus der DB-Tabelle (incl. der logisch gelöschten, falls gewünscht).
        /// </summary>
        private Dictionary<long, GewVerteilung> LoadDbValues(GewMandant mandant, bool includeDeleted)
        {
            // Reads the rows for this Wirtschaftsjahr and balance type, keyed by GesellschafterId.
            // The join limits them to a year belonging to this Mandant.
            string sql = @"SELECT " + GewinnverteilungManager.StandardFieldList +
                @" FROM " + GewinnverteilungManager.StandardFromList +
                @" INNER JOIN wirtschaftsjahr ON wirtschaftsjahr.mandantid = " + mandant.Mandant.Id +
                        " AND wirtschaftsjahr.id = gewinnverteilung.wirtschaftsjahrid" +
                @" WHERE gewinnverteilung.wirtschaftsjahrid = " + mandant.Wirtschaftsjahr.Id +
                        " AND gewinnverteilung.buchungbilanztyp = " + (int)mandant.Typ;

            if (false == includeDeleted)
            {
                sql += " AND gewinnverteilung.geloescht = FALSE";
            }
            else
            {
                // With deleted rows included, non-deleted rows (FALSE) sort first. Combined with
                // the first-wins check below, a partner with both an active and a deleted row maps
                // to the active one.
                sql += " ORDER BY gewinnverteilung.geloescht ASC";
            }


            Dictionary<long, GewVerteilung> result = new Dictionary<long, GewVerteilung>();
            using (DbDataReader dr = VallaliaDataConnector.ExecuteReader(Pool.Connection, sql))
            {
                while (dr.Read())
                {
                    GewVerteilung verteilung = new GewVerteilung(mandant);
                    ((System.ComponentModel.ISupportInitialize)(verteilung)).BeginInit();
                    GewinnverteilungManager.LoadFromReader(dr, verteilung);
                    verteilung.ClearValues(false, null);
                    ((System.ComponentModel.ISupportInitialize)(verteilung)).EndInit();

                    // Only the first row per GesellschafterId is kept, and later rows for the same
                    // partner are dropped. Without ORDER BY, which row comes first is up to the
                    // database.
                    if (false == result.ContainsKey(verteilung.GesellschafterId))
                    {
                        result.Add(verteilung.GesellschafterId, verteilung);
                    }
                }
            }


            return result;
        }


        /// <summary>
        /// Writes every partner's split inside one transaction. Deleted rows are loaded as well, so
        /// a partner added again reuses its old row.
        /// </summary>
        public void SaveValues(GewMandant mandant)
        {
            if (null == mandant)
            {
                throw new ArgumentNullException("mandant");
            }

            GewinnverteilungManager gewManager = Pool.GetManager<GewinnverteilungManager>();

            // Bereits vorhandene Datensätze aus der DB laden
            Dictionary<long, GewVerteilung> dbValues = LoadDbValues(mandant, true);

            using (VallaliaDbTransaction trans = Pool.StartTransaction())
            {
                foreach (GewVerteilung verteilung in mandant.Gesellschafter)
                {
                    GewVerteilung dbVal;
                    // Id bisher 0 und in der DB vorhanden?
                    if (0 == verteilung.Id &&
                        dbValues.TryGetValue(verteilung.GesellschafterId, out dbVal) && dbVal.Geloescht)
                    {
                        // A new split (Id 0) whose partner has only a logically deleted row takes
                        // over that row's Id and is flagged as changed, so Save works on the
                        // existing row. Because active rows win in dbValues, Geloescht is true
                        // here only when the partner has no active row.
                        verteilung.Id = dbVal.Id;
                        verteilung.Changed = true;
                    }

                    gewManager.Save(verteilung);
                }


                // Commits only when a transaction object was returned. An exception from Save
                // leaves the block before Commit.
                if (null != trans)
                {
                    trans.Commit();
                }
            }
        }


        /// <summary>
        /// Adds the given accounts to one field of a partner's split and mirrors that field into
        /// the partner's stored accounts. Returns false without touching the database in these
        /// cases: the list is empty, the field takes no accounts, the split has no partner, or
        /// AddKonto accepted none of the accounts.
        /// </summary>
        public bool AddKonten(GewMandant mandant, GewVerteilung verteilung, GewinnverteilungFelder feld, List<Sachkonto> konten)
        {
            if (null == mandant)
            {
                throw new ArgumentNullException("mandant");
            }
            if (null == verteilung)
            {
                throw new ArgumentNullException("verteilung");
            }
            if (null == konten)
            {
                throw new ArgumentNullException("konten");
            }


            // Nichts zu tun?
            if (0 == konten.Count)
            {
                return false;
            }
            // Konten sind hier nur für Ergänzung möglich
            if (GesellschafterKontoart.Unbekannt == GetGesellschafterKontoArt(feld))
            {
                return false;
            }

            // Verteilung gehört nicht zu einem Gesellschafter?
            if (null == verteilung.Gesellschafter)
            {
                return false;
            }

            // Kontenwerte
            long[] ids = Array.ConvertAll(konten.ToArray(), x => x.Id);
            Dictionary<long, Kontowert> kWerte = LoadKontenwerte(mandant, ids);

            List<Sachkonto> newKonten = new List<Sachkonto>();
            foreach (Sachkonto sk in konten)
            {
                // Für das übergebene Feld holen
                Kontowert kWert;
                // For an account without a value, kWert stays null.
                kWerte.TryGetValue(sk.Id, out kWert);

                // Kontenwert kann auch null sein
                if (verteilung.AddKonto(feld, sk, kWert, true))
                {
                    newKonten.Add(sk);
                }
            }


            // Hat sich am Inhalt des Objekts was geändert?
            if (newKonten.Count == 0)
            {
                return false;
            }

            // Auch in die entsprechenden Datenbankfelder übernehmen
            AssignGesellschafterDbKonten(verteilung, feld);
            return true;
        }



        /// <summary>
        /// Removes accounts from one field and mirrors the field into the partner's stored
        /// accounts. Returns false without a database write in these cases: the list is empty, the
        /// field takes no accounts, the split has no partner, or RemoveKonto removed nothing.
        /// </summary>
        public bool RemoveKonten(GewMandant mandant, GewVerteilung verteilung, GewinnverteilungFelder feld, List<long> kontenIds)
        {
            if (null == mandant)
            {
                throw new ArgumentNullException("mandant");
            }
            if (null == verteilung)
            {
                throw new ArgumentNullException("verteilung");
            }
            if (null == kontenIds)
            {
                throw new ArgumentNullException("kontenIds");
            }


            // Nichts zu tun?
            if (0 == kontenIds.Count)
            {
                return false;
            }

            // Konten sind hier nur für Ergänzung möglich
            if (GesellschafterKontoart.Unbekannt == GetGesellschafterKontoArt(feld))
            {
                return false;
            }

            // Verteilung gehört nicht zu einem Gesellschafter?
            if (null == verteilung.Gesellschafter)
            {
                return false;
            }


            Boolean changes = false;
            foreach (long skid in kontenIds)
            {
                if (verteilung.RemoveKonto(feld, skid, true))
                {
                    changes = true;
                }
            }

            // Hat sich am Inhalt des Objekts was geändert?
            if (false == changes)
            {
                return false;
            }

            // Auch in die entsprechenden Datenbankfelder entfernen
            AssignGesellschafterDbKonten(verteilung, feld);

            return true;
        }



        /// <summary>
        /// Sorgt dafür, dass die Konten im Objekt in der Datenbank enthalten sind bzw.
        /// nicht mehr vorhanden sind im Gesellschafter. (Es wird nur der Parameter
        /// feld berücksichtigt.
        /// </summary>
        private void AssignGesellschafterDbKonten(GewVerteilung verteilung, GewinnverteilungFelder feld)
        {
            // Die Konten bezüglich der Felder aktualisieren
            // Offene Szenarien:
            // -> Für das Feld in VB6 wurden Konten als Logisch gelöscht gespeichert oder tatsächlich entfernt,
            //    doch zwischenzeitlich im VALLALIA "wieder geholt"
            // -> Der Gesellschafter in der DB ist bereits asynchron von Benutzer 2 neu gespeichert worden. Die Konten wurden gelöscht
            //    und neu angelegt -> die Konten haben aber eine neue Primärschlüsselid
            GesellschafterKontoart kontoArt = GetGesellschafterKontoArt(feld);
            // Fields without a Kontoart leave the partner's accounts and the database untouched.
            if (GesellschafterKontoart.Unbekannt == kontoArt)
            {
                return;
            }


            // Alle Konten der GLD werden ermittelt deren Konten in der eigenen Logik als logisch gelöscht gilt.
            List<long> eventuellLoeschen = new List<long>();
            // Collects every Sachkonto currently in the field. Partner accounts of this Kontoart
            // missing from this list are marked deleted below.
            foreach (KeyValuePair<Sachkonto, Kontowert> kwPair in verteilung.GetKonten(feld))
            {
                eventuellLoeschen.Add(kwPair.Key.Id);
            }

            // Die Konten der GLD, die aktuell im Objekt gelöscht sind, im Gesellschafter läschen. Das betrifft auch die, deren SKids
            // sich im Gesellschafterkonto gerade geändert haben.
            foreach (GesellschafterKonto gfc in verteilung.Gesellschafter.Konten)
            {
                // Only entries of this field's Kontoart are touched. An entry whose Sachkonto has
                // left the field is marked deleted, not removed from the list.
                if (!gfc.Geloescht && kontoArt == gfc.Kontoart && !eventuellLoeschen.Contains(gfc.SachkontoId))
                {
                    // Kein VALLALIA-Konto mehr
                    gfc.Geloescht = true;
                }
            }

            // Konten der GLD mit den Konten im Gesellschafter abgleichen. Änderungen InMemory vornehmen.
            foreach (KeyValuePair<Sachkonto, Kontowert> kwPair in verteilung.GetKonten(feld))
            {
                Sachkonto sk = kwPair.Key;

                // Konnte Konto gefunden werden?
                GesellschafterKonto gfc = verteilung.Gesellschafter.Konten.Find(x => (x.SachkontoId == sk.Id && kontoArt == x.Kontoart));
                // The first entry with the same Sachkonto and Kontoart decides. A deleted one is
                // revived instead of being duplicated, and a new entry is added only when none
                // exists. All changes stay in memory until the partner's whole account list, of
                // every Kontoart, is saved at the end.
                if (null == gfc || gfc.Geloescht)
                {
                    if (null != gfc)
                    {
                        // Already there - but deleted
                        gfc.Geloescht = false;
                    }
                    else
                    {
                        gfc = new GesellschafterKonto
                        {
                            Gesellschafter = verteilung.Gesellschafter,
                            Kontoart = kontoArt,
                            Sachkonto = sk,
                        };

                        verteilung.Gesellschafter.Konten.Add(gfc);
                    }
                }
            }

            // Datenbank aktualisieren
            Pool.GetManager<GesellschafterManager>().SaveGesellschafterKonten(verteilung.Gesellschafter.Konten);
        }


        /// <summary>
        /// Returns account values keyed by KontoId for the span from the start of the Mandant's
        /// year to the Stichtag. The values are of the kind that matches the balance type.
        /// </summary>
        private Dictionary<long, Kontowert> LoadKontenwerte(GewMandant mand, IEnumerable<long> kontenIds)
        {
            if (null == mand)
            {
                throw new ArgumentNullException("mand");
            }
            if (null == kontenIds)
            {
                throw new ArgumentNullException("kontenIds");
            }


            Dictionary<long, Kontowert> eregebnis = new Dictionary<long, Kontowert>();

            // Kontenwert aus der Kontenwert-Tabelle nehmen, oder, falls das zum Zeitpunkt noch nicht erzeugt wurde,
            // den Kontenwert als Hypothetisch direkt aus der Buchungbilanz berechnen.


            // Kontenwert-Art
            KontenwertArt kwart = KontenwertArt.Bilanz;
            if (mand.Typ == BuchungBilanzTypen.Handelsbilanz)
            {
                kwart = KontenwertArt.Bilanz;
            }
            else if (mand.Typ == BuchungBilanzTypen.Steuerbilanz)
            {
                kwart = KontenwertArt.BilanzST;
            }
            else if (mand.Typ == BuchungBilanzTypen.Bwa)
            {
                kwart = KontenwertArt.Endstand;
            }


            // Datum: wenn Stichtag gleich Jahresabschlussdatum im WJ? (Der Stichtag wird bereits im WJ Original gesetzt:
            // Endedatum oder letzter des Monats)
            if (mand.Stichtag.Date != mand.Wirtschaftsjahr.Endedatum.Date && mand.Stichtag.Day != DateTime.DaysInMonth(mand.Stichtag.Year, mand.Stichtag.Month))
            {
                //Kontenwert von Wirtschaftsjahresbeginn bis Stichtag summieren.
                Dictionary<long, BuchungBilanzKontenwert> kontenwerte = new Dictionary<long, BuchungBilanzKontenwert>();
                // The summed path below applies only when the Stichtag is neither the last day of
                // the Wirtschaftsjahr nor a month end. With a year ending 31.12., a Stichtag of
                // 15.06. is summed from Beginndatum here, while 30.06. or 31.12. is read from the
                // Kontenwert table in the else branch. This path passes the balance type itself,
                // not kwart.
                using (BuchungBilanzManager bbm = new BuchungBilanzManager(Pool))
                {
                    kontenwerte = bbm.LoadKontenwerte(kontenIds, mand.Mandant.Id, mand.Wirtschaftsjahr.Beginndatum, mand.Stichtag, mand.Typ);
                }

                foreach (var bbkontenwert in kontenwerte.Values)
                {
                    Kontowert ektwert = new Kontowert()
                    {
                        KontoId = bbkontenwert.KontoId,
                        EB = bbkontenwert.EB,
                        JvzHaben = bbkontenwert.JvzHaben,
                        JvzSoll = bbkontenwert.JvzSoll,
                        UmbHaben = bbkontenwert.UmbHaben,
                        UmbSoll = bbkontenwert.UmbSoll
                    };

                    // Add throws on a repeated KontoId.
                    eregebnis.Add(ektwert.KontoId, ektwert);
                }
            }
            else
            {
                // In VB6 gibt es hier den Zweig "Datum <> Zeitinterval: Static Datum Verändern",
                // was wohl aber im VALLALIA nicht mehr notwendig ist.
                using (KontenwertManager km = new KontenwertManager(Pool))
                {
                    eregebnis = km.LoadKontenwerte(kontenIds, mand.Mandant.Id, mand.Wirtschaftsjahr.Beginndatum, mand.Stichtag, kwart);
                }
            }


            return eregebnis;
        }


        private static GesellschafterKontoart GetGesellschafterKontoArt(GewinnverteilungFelder feld)
        {
            if (!GewVerteilung.CanAddRemoveKonten(feld))
            {
                return GesellschafterKontoart.Unbekannt;
            }

            
            GesellschafterKontoart kontoart = GesellschafterKontoart.Unbekannt;
            // Each field that allows accounts maps to exactly one Kontoart, which lets
            // AssignGesellschafterDbKonten match partner accounts by Kontoart alone. A field
            // allowed by CanAddRemoveKonten but not listed here still yields Undefiniert.
            switch (feld)
            {
                case GewinnverteilungFelder.VorabGewinn:
                    kontoart = GesellschafterKontoart.GewinnvorabOhneBetrag;
                    break;
                case GewinnverteilungFelder.VorabVerlust:
                    kontoart = GesellschafterKontoart.VerlustvorabOhneBetrag;
                    break;
                case GewinnverteilungFelder.ZugewinnHbe:
                    kontoart = GesellschafterKontoart.HaftendeOhneBetrag;
                    break;
                case GewinnverteilungFelder.ZugewinnKap:
                    kontoart = GesellschafterKontoart.KapitalOhneBetrag;
                    break;
                case GewinnverteilungFelder.ZugewinnRvl:
                    kontoart = GesellschafterKontoart.RuecklageOhneBetrag;
                    break;
                case GewinnverteilungFelder.ZugewinnVor:
                    kontoart = GesellschafterKontoart.VorabOhneBetrag;
                    break;
                case GewinnverteilungFelder.ZugewinnEvg:
                    kontoart = GesellschafterKontoart.EigenverguetungOhneBetrag;
                    break;
                default:
                    kontoart = GesellschafterKontoart.Unbekannt;
                    break;
            }

            return kontoart;
        }


        /// <summary>
        /// Ermittelt die Konten als vorgelagerte Funktion von GetKonten(Sachkonten, GesellschafterBase, IEnumerable&lt;GesellschafterKontoart&gt;)
        /// </summary>
        private static Dictionary<GewinnverteilungFelder, Dictionary<long, Sachkonto>> GetKonten(GesellschafterBase ges, Sachkonten sachkonten)
        {
            Dictionary<GewinnverteilungFelder, Dictionary<long, Sachkonto>> result = new Dictionary<GewinnverteilungFelder, Dictionary<long, Sachkonto>>();

            // Verarbeitung für alle Felder getrennt
            foreach (GewinnverteilungFelder feld in Enum.GetValues(typeof(GewinnverteilungFelder)))
            {
                GesellschafterKontoart kontoArt = GetGesellschafterKontoArt(feld);
                // The result has a key, possibly holding an empty dictionary, for every field with
                // a Kontoart. Fields without one get no key.
                if (GesellschafterKontoart.Unbekannt == kontoArt) { continue; }
                result.Add(feld, GetKonten(sachkonten, ges, new GesellschafterKontoart[] { kontoArt }));
            }

            return result;
        }


        private static Dictionary<long, Sachkonto> GetKonten(Sachkonten sachkonten, GesellschafterBase ges, IEnumerable<GesellschafterKontoart> kontoArten)
        {
            List<GesellschafterKontoart> kArten = new List<GesellschafterKontoart>(kontoArten);
            Dictionary<long, Sachkonto> konten = new Dictionary<long, Sachkonto>();
            foreach (GesellschafterKonto gfk in ges.Konten)
            {
                // Deleted partner accounts are skipped.
                if (!gfk.Geloescht && kArten.Contains(gfk.Kontoart))
                {
                    Sachkonto sk = sachkonten.FindKontoById(gfk.SachkontoId);
                    // Accounts not found among the Mandant's Sachkonten are skipped, and a
                    // Sachkonto linked twice is listed once.
                    if (null != sk && false == konten.ContainsKey(sk.Id))
                    {
                        konten.Add(sk.Id, sk);
                    }
                }
            }
            return konten;
        }




        #region ------------------ IDisposable Member ------------------


        /// <summary>
        /// Führt anwendungsspezifische Aufgaben durch, die mit der Freigabe, der Zurückgabe oder dem Zurücksetzen von nicht verwalteten Ressourcen verbunden sind.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only an owned pool is disposed. The flag is reset and the reference cleared, so
                // a second Dispose does nothing. After Dispose, Pool returns null.
                if (ownManagerPool && null != managerPool)
                {
                    managerPool.Dispose();
                    ownManagerPool = false;
                }

                managerPool = null;
            }
        }

        #endregion
    }
}
