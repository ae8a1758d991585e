using System;
using System.Collections;
using System.Collections.Generic;
namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Liste der gelieferten ContaxBuchungen, die sich
    /// auf ein Wirtschaftsgut im ContaxImport beziehen.
    /// </summary>
    [System.Serializable]
    public class ContaxBuchungCollection : IEnumerable<ContaxBuchung>
    {
        private List<ContaxBuchung> list;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ContaxBuchungCollection()
        {
            list = new List<ContaxBuchung>();
        }

        /// <summary>
        /// Add Methode
        /// </summary>
        /// <param name="buch"></param>
        public void Add(ContaxBuchung buch)
        {
            list.Add(buch);
        }

        ContaxBuchung contaxBuchung;
        /// <summary>
        /// CustomGetter, der - wenn vorher die Methode GenerateUebernahmebuchung()
        /// aufgerufen worden ist - die. neu generierte Übernahmebuchung liefert
        /// </summary>
        public ContaxBuchung Uebernahmebuchung
        {
            // Null until GenerateUebernahmebuchung has run; every call then replaces it with a new
            // object.
            get { return contaxBuchung; ; }
        }

        /// <summary>
        /// Methode zur Generierung einer Übernahmebuchung. 
        /// Ein Wirtschaftsgut kann in seiner Contaxbuchung mehrere Buchungssätze umfassen.
        /// Die Handelsbilanz und die Steuerbilanz geben jeweils bis auf die Inventarnummer verschiedene
        /// Daten heraus. Diese Methode vereint diese Buchungssätze in einer Buchung damit die Bilanz und
        /// das Anlagegitter gefüllt werden können.
        /// </summary>
        /// <returns></returns>
        public ContaxBuchung GenerateUebernahmebuchung()
        {
            // 0 means that no inventory number has been taken yet; the first posting sets it and
            // the rest must match it.
            int invNr = 0;
            // -1 = not yet decided, 1 = HB, 2 = SB; fixed by the first posting and never changed
            // afterwards.
            int betrachtung = -1;

            // Starts empty, so when no posting has type 0, 10 or 15 every field keeps its default,
            // for example Inventarnummer 0.
            contaxBuchung = new ContaxBuchung();

            foreach (ContaxBuchung buch in this)
            {
                invNr = invNr == 0 ? buch.Inventarnummer : invNr;
                // The first posting decides the view. If it is HB, all SB postings are skipped
                // below; if it is SB, HB postings are still processed.
                betrachtung = betrachtung == -1 ? (buch.IsHb == true ? 1 : 2) : betrachtung;
                // Postings with another inventory number are ignored. An inventory number of 0 on
                // the first posting lets the next one set it.
                if (invNr == buch.Inventarnummer)
                {
                    // wenn die Buchungsart eine Anschaffungsbuchung,
                    // eine Afabuchung, eine Abschreibungsbuchung (nur HB)
                    // dann müssen die Bilanzrelevanten Daten übernommen werden
                    // dies muss einmalig für die HB oder für die SB gemacht werden kann
                    if (!(betrachtung == 1 && buch.IsSb))
                    {
                        // A later posting of type 0, 10 or 15 overwrites all values of an earlier
                        // one, so the last such posting in list order wins.
                        if (buch.Buchungsart == 0 || buch.Buchungsart == 15 || buch.Buchungsart == 10)
                        {
                            contaxBuchung.AfaJahr = buch.AfaJahr;
                            // For types 0 and 15 the year's depreciation is added on top of the
                            // cumulated value, for example AfaKum 400 + AfaJahr 100 gives 500. For
                            // type 10 AfaKum is taken as it is.
                            contaxBuchung.AfaKum = buch.AfaKum + ((buch.Buchungsart == 15 || buch.Buchungsart == 0) ? buch.AfaJahr : 0);
                            contaxBuchung.Ahk = buch.Ahk;
                            contaxBuchung.AhkAbgangArt = buch.AhkAbgangArt;
                            contaxBuchung.AhkAbgangsbetrag = buch.AhkAbgangsbetrag;
                            contaxBuchung.Anschaffungsdatum = buch.Anschaffungsdatum;
                            contaxBuchung.Bemessungsgrundlage = buch.Bemessungsgrundlage;
                            contaxBuchung.Berater = buch.Berater;
                            contaxBuchung.Buchungsart = buch.Buchungsart;
                            contaxBuchung.Buchungsdatum = buch.Buchungsdatum;
                            contaxBuchung.Filiale = buch.Filiale;
                            contaxBuchung.Gruppe = buch.Gruppe;
                            contaxBuchung.Inventarnummer = buch.Inventarnummer;
                            contaxBuchung.Jahr = buch.Jahr;
                            contaxBuchung.Mandant = buch.Mandant;
                            contaxBuchung.Restbuchwert = buch.Restbuchwert;
                            contaxBuchung.Zuschreibung = buch.Zuschreibung;
                            contaxBuchung.AfaProzentsatz = buch.AfaProzentsatz;
                        }
                        else if (buch.Buchungsart == 20) // Umbuchung
                        {
                            // A transfer changes only the cost; all other values stay as set by
                            // the previous base posting.
                            contaxBuchung.Ahk = buch.Ahk;
                            contaxBuchung.Restbuchwert = contaxBuchung.Restbuchwert; // take RBW from before Umbuchung
                        }
                        else if (buch.IsVollabgang)
                        {
                            buch.Restbuchwert = buch.Restbuchwert; // take RBW from before Vollabgang
                        }
                    }
                }
            }
            // The same object is also stored in Uebernahmebuchung.
            return contaxBuchung;
        }

        /// <summary>
        /// Enumerator, um mittels for each über die Buchungen iterieren zu können
        /// </summary>
        /// <returns></returns>
        public IEnumerator<ContaxBuchung> GetEnumerator()
        {
            foreach (ContaxBuchung buch in list)
            {
                yield return buch;
            }
        }

        /// <summary>
        /// Enumerator, um mittels for each über die Buchungen iterieren zu können
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
