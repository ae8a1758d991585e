using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Fibu.OPOS
{
    /// <summary>
    /// Collection of OPOS
    /// </summary>
    public class OPOSCollection : IEnumerable<OPOS>
    {
        #region private Instanzfelder

        /// <summary>
        /// Scratch state for the FindKontoBelege predicate. GetAOS sets it just before each
        /// FindAll, so concurrent calls on one instance interfere with each other.
        /// </summary>
        ulong fKontonummer;
        string fBelegnummer;

        readonly private List<OPOS> list;
        readonly private Dictionary<ulong, List<OPOS>> oposByKonto;
        #endregion

        #region Konstruktor
        /// <summary>
        /// OPOSCollection Konstruktor
        /// </summary>
        public OPOSCollection()
        {
            list = new List<OPOS>();
            oposByKonto = new Dictionary<ulong, List<OPOS>>();
        }
        #endregion

        #region öffentliche Properties

        /// <summary>
        /// Anzahl der OPOS-Rows
        /// </summary>
        public int Count
        {
            get { return list.Count; }
        }

        /// <summary>
        /// das gewünschte Element der Collection
        /// </summary>
        public OPOS this[int index]
        {
            get { return list[index]; }
        }
        #endregion

        #region öffentliche Methoden

        #region Konstruktoren & Methoden
        /// <summary>
        /// Methode, die die Elemente der angebotenen Collection in einer eigenen Collection kopiert 
        /// </summary>
        /// <param name="collection">Collection von OP-Elementen</param>
        public void AddRange(IEnumerable<OPOS> collection)
        {
            foreach (OPOS opos in collection)
                Add(opos);
        }

        /// <summary>
        /// Methode, die ein OPOS-Element in der Collection speichert 
        /// </summary>
        /// <param name="item">OPOS-Element</param>
        public void Add(OPOS item)
        {
            // Duplicates are allowed here: several items may share an account and voucher number,
            // and each is kept in both the flat list and the per-account list.
            list.Add(item);

            if (!oposByKonto.TryGetValue(item.Kontonummer, out List<OPOS> lList))
            {
                lList = new List<OPOS>();
                oposByKonto.Add(item.Kontonummer, lList);
            }
            lList.Add(item);
        }
        #endregion

        #region fälliger Posten einer Collection
        /// <summary>
        /// Methode, die alle fälligen Poste einer OPOS-Collection liefert
        /// </summary>
        /// <param name="von">Zeitraum - Von</param>
        /// <param name="bis">Zeitraum - Bis</param>
        /// <returns>Liste von fälligen OPs</returns>
        public List<OPOS> GetFaelligeVonBis(DateTime von, DateTime bis)
        {
            var result = new List<OPOS>();

            foreach (OPOS o in this)
                if (IsFaellig(o, von, bis))
                    result.Add(o);

            return result;
        }
        #endregion fälliger Posten einer Collection

        #region Offene und ausgeglichene Posten einer Collection
        /// <summary>
        /// Methode liefert alle offenen Posten der Collection
        /// </summary>
        /// <returns>Liste der offenen OPs</returns>
        public Dictionary<ulong, List<OPOS>> GetOffene()
        {
            return GetAOS(true);
        }

        /// <summary>
        /// Methode, die alle ausgeglichenen Posten der Collection liefert
        /// </summary>
        /// <returns>Liste aller ausgeglichenen Posten der Collection</returns>
        public Dictionary<ulong, List<OPOS>> GetAusgeglichene()
        {
            return GetAOS(false);
        }

        /// <summary>
        /// Accounts with no matching vouchers are left out, so the result holds only non-empty
        /// lists.
        /// </summary>
        private Dictionary<ulong, List<OPOS>> GetAOS(bool offene)
        {
            Dictionary<ulong, List<OPOS>> dList = new Dictionary<ulong, List<OPOS>>();

            foreach (ulong dKonto in oposByKonto.Keys )
            {
                var list = GetAOS(dKonto, offene);
                if (list.Count > 0) dList.Add(dKonto, list);
            }
            return dList;
        }
        #endregion Offene und ausgeglichene Posten einer Collection

        #region Offene und ausgeglichene Posten eines Kontos in einer Collection

        /// <summary>
        /// Methode, die alle offenen Posten der Collection liefert
        /// </summary>
        /// <param name="konto">Kontonummer</param>
        /// <returns>Liste der offenen OPs</returns>
        public List<OPOS> GetOffene(ulong konto)
        {
            return GetAOS(konto, true);
        }

        /// <summary>
        /// Methode, die alle ausgeglichenen Posten der Collection liefert
        /// </summary>
        /// <param name="konto">Kontonummer</param>
        /// <returns>Liste aller ausgeglichenen Posten der Collection</returns>
        public List<OPOS> GetAusgeglichene(ulong konto)
        {
            return GetAOS(konto, false);
        }

        private List<OPOS> GetAOS(ulong konto, bool offene)
        {
            var lList = new List<OPOS>();

            List<OPOS> dList = GetOPOSByKonto(konto);

            // List.Contains makes grouping quadratic in the number of items on the account. Items
            // are walked grouped by voucher number, in order of first appearance, so each voucher
            // forms one group.
            var belegnrs = new List<string>();

            decimal saldoSoll = 0;
            decimal saldoHaben = 0;
            string vorigeBelegnummer = "";

            foreach (OPOS o in dList.GroupBy(x => x.Belegnummer).SelectMany(g => g))
            {
                if (!belegnrs.Contains(o.Belegnummer))
                {
                    // wenn zuvor noch Belege enthalten waren, dann die Saldi prüfen und ggf. den alten Beleg hinzufügen
                    if (belegnrs.Count > 0)
                    {
                        // For open items, a voucher counts when debit minus credit is not zero;
                        // for settled items, when it is zero. Example: debit 100, credit 60 gives
                        // 40, so the voucher is open.
                        if (offene ? saldoSoll - saldoHaben != 0 : saldoSoll - saldoHaben == 0)
                        {
                            fKontonummer = konto;
                            fBelegnummer = vorigeBelegnummer;
                            // All items of the voucher are added, not only the ones in the current
                            // run, because FindAll searches the whole account list by number.
                            lList.AddRange(dList.FindAll(FindKontoBelege));
                        }
                    }
                    saldoSoll = 0;
                    saldoHaben = 0;
                    vorigeBelegnummer = o.Belegnummer;
                    belegnrs.Add(o.Belegnummer);
                }
                saldoSoll += o.BetragEuroSoll;
                saldoHaben += o.BetragEuroHaben;
            }

            // hier der letzte aktuelle Beleg wird geprüft und ggf. hinzufügt
            if (belegnrs.Count > 0)
            {
                if (offene ? saldoSoll - saldoHaben != 0 : saldoSoll - saldoHaben == 0)
                {
                    fKontonummer = konto;
                    fBelegnummer = vorigeBelegnummer;
                    lList.AddRange(dList.FindAll(FindKontoBelege));
                }
            }

            return lList;
        }

        /// <summary>
        /// Methode, die alle Posten eines Belegs auf einem Konto ermittelt.
        /// </summary>
        /// <param name="beleg">Belegnummer</param>
        /// <param name="konto">Kontonummer</param>
        /// <returns>OPOS-Collection</returns>
        public OPOSCollection GetOPOSByBelege(ulong konto, string beleg)
		{
            // Searches the whole flat list rather than the account index. string.Compare with two
            // nulls returns 0, so a null voucher number matches items without one.
            return ConvertFromList(list.FindAll(opos => opos.Kontonummer == konto && string.Compare(opos.Belegnummer, beleg) == 0));
        }
        #endregion Offene und ausgeglichene Posten eines Kontos in einer Collection

        #region Posten nach Konto
        /// <summary>
        /// Methode, die alle Posten der Collection nach Konto gruppiert liefert
        /// </summary>
        /// <returns>Posten der Collection je Konto</returns>
        public Dictionary<ulong, List<OPOS>> GetOPOSByKonto()
        {
            // Returns the internal dictionary itself; changes the caller makes to it alter this
            // collection's index.
            return oposByKonto;
        }

        /// <summary>
        /// Methode, die alle Posten eines Kontos ermittelt.
        /// </summary>
        /// <param name="konto">Kontonummer</param>
        /// <returns>Liste der Posten des Kontos</returns>
        public List<OPOS> GetOPOSByKonto(ulong konto)
        {
            if (oposByKonto.TryGetValue(konto, out List<OPOS> dList))
            {
                return dList;
            }
            // An unknown account gives a new empty list, not null. Items added to it are not
            // stored in the collection.
            return new List<OPOS>();
        }

        #endregion Posten nach Konto

        #region Konvertierung nach Rechnungswesen.OPOS.OPOSCollection
        /// <summary>
        /// Methode, die die Collection der Klasse OPOS dem OPOSCollection-Typ hinzufügt 
        /// </summary>
        /// <param name="opos">Liste von anderen Posten</param>
        /// <returns>OPCollection</returns>
        public static OPOSCollection ConvertFromList(List<OPOS> opos)
        {
            var col = new OPOSCollection();

            col.AddRange(opos);

            return col;
        }
        #endregion

        #endregion öffentliche Methoden

        #region private Funktionen

        private bool FindKontoBelege(OPOS o)
        {
            return o.Kontonummer == fKontonummer && string.Compare(o.Belegnummer, fBelegnummer) == 0;
        }

        private static bool IsFaellig(OPOS opos, DateTime vonDatum, DateTime bisDatum)
        {
            // An item counts as due when its due date falls in [von, bis], both ends included. If
            // the due date is at or before the OLE automation base date (30.12.1899), which treats
            // an unset due date as missing, the voucher date is used in the same range instead.
            return (opos.Faelligkeitsdatum >= vonDatum && opos.Faelligkeitsdatum <= bisDatum) || (opos.Faelligkeitsdatum <= DateTime.FromOADate(0) && opos.Belegdatum >= vonDatum && opos.Belegdatum <= bisDatum);
        }
        #endregion private Funktionen

        #region allgemeine Schnittstellen

        /// <summary>
        /// Gibt einen Enumerator zurück, der die Collection durchläuft.
        /// </summary>
        /// <returns>Enumerator der Collection</returns>
        public IEnumerator<OPOS> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        /// <summary>
        /// gibt einen anderen Enumerator zurück
        /// </summary>
        /// <returns>Enumerator der Collection</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }
        #endregion allgemeine Schnittstellen
    }
}
