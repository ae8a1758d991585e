/*
 * Presents dunning data from two sources through one set of wrappers: the Fibu types, held in the
 * Vb fields, and the Rechnungswesen.Mahnwesen types, held in the Pg fields. Each wrapper is built
 * from exactly one source and forwards every read to it, checking the Fibu side first.
 * BausteinMahnungKonten wraps a whole set of dunned accounts and indexes them by account number.
 * Each BausteinMahnungKonto in turn wraps its documents as BausteinMahnungBeleg objects that point
 * back to it. BausteinMahnParameter supplies the per-level settings such as selection, fees and
 * interest.
 */
using System;
using System.Collections.Generic;
using Vallalia.DALC.Exceptions;
using Vallalia.Fibu;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Mahnwesen;

namespace Vallalia.Beratung.Objects
{
    /// <summary>
    /// Dunning settings from either source, read per dunning level through the Get methods.
    /// </summary>
    internal sealed class BausteinMahnParameter
    {
        private readonly Vallalia.Fibu.MahnParameter vbMahnParameter;
        private readonly Vallalia.Rechnungswesen.MahnParameter pgMahnParameter;

        internal BausteinMahnParameter(Vallalia.Fibu.MahnParameter vbMahnParameter)
        {
            if (vbMahnParameter == null)
                throw new ArgumentNullException(nameof(vbMahnParameter));

            this.vbMahnParameter = vbMahnParameter;
        }

        internal BausteinMahnParameter(Vallalia.Rechnungswesen.MahnParameter pgMahnParameter)
        {
            if (pgMahnParameter == null)
                throw new ArgumentNullException(nameof(pgMahnParameter));

            this.pgMahnParameter = pgMahnParameter;
        }

        public Vallalia.Fibu.MahnParameter VbMahnParameter
        {
            get { return vbMahnParameter; }
        }

        public Vallalia.Rechnungswesen.MahnParameter PgMahnParameter
        {
            get { return pgMahnParameter; }
        }

        public bool MahnbriefHoechsterStufe
        {
            get
            {
                if (vbMahnParameter != null) return vbMahnParameter.MahnbriefHoechsterStufe;
                else if (pgMahnParameter != null) return pgMahnParameter.MahnbriefHoechsterStufe;
                else return false;
            }
        }

        /// <summary>
        /// The Fibu parameter is indexed by the Mahnstufen enum, so the int level is cast and a
        /// null level becomes 0. The Rechnungswesen parameter receives the nullable level
        /// unchanged. Example: level 2 reads entry (Mahnstufen)2 on the Fibu side and
        /// GetAusgewaehlt(2) on the other.
        /// </summary>
        public bool GetAusgewaehlt(int? mahnstufe)
        {
            if (vbMahnParameter != null) return vbMahnParameter[(Vallalia.Fibu.Mahnstufen)(mahnstufe ?? 0)].Ausgewaehlt;
            else if (pgMahnParameter != null) return pgMahnParameter.GetAusgewaehlt(mahnstufe);
            else return false;
        }

        public bool GetMitGebuehr(int? mahnstufe)
        {
            if (vbMahnParameter != null) return vbMahnParameter[(Vallalia.Fibu.Mahnstufen)(mahnstufe ?? 0)].MitGebuehr;
            else if (pgMahnParameter != null) return pgMahnParameter.GetMitGebuehr(mahnstufe);
            else return false;
        }

        public decimal GetGebuehr(int? mahnstufe)
        {
            if (vbMahnParameter != null) return vbMahnParameter[(Vallalia.Fibu.Mahnstufen)(mahnstufe ?? 0)].Gebuehr;
            else if (pgMahnParameter != null) return pgMahnParameter.GetGebuehr(mahnstufe);
            else return decimal.Zero;
        }

        /// <summary>
        /// The level defaults to null here, which on the Fibu side reads level 0.
        /// </summary>
        public bool GetMitZinsen(int? mahnstufe = null)
        {
            if (vbMahnParameter != null) return vbMahnParameter[(Vallalia.Fibu.Mahnstufen)(mahnstufe ?? 0)].MitZinsen;
            else if (pgMahnParameter != null) return pgMahnParameter.GetMitZinsen(mahnstufe);
            else return false;
        }

        /// <summary>
        /// On the Fibu side the rate is the per-level Zinsen value.
        /// </summary>
        public decimal GetZinssatz(int? mahnstufe = null)
        {
            if (vbMahnParameter != null) return vbMahnParameter[(Vallalia.Fibu.Mahnstufen)(mahnstufe ?? 0)].Zinsen;
            else if (pgMahnParameter != null) return pgMahnParameter.GetZinssatz(mahnstufe);
            else return Decimal.Zero;
        }
    }

    /// <summary>
    /// Index of dunned accounts by account number, built once in the constructor from either
    /// source.
    /// </summary>
    internal sealed class BausteinMahnungKonten
    {
        private readonly Dictionary<long, Vallalia.Rechnungswesen.Mahnwesen.MahnungKonto> pgMahnungen;
        private readonly Vallalia.Fibu.MahnungCollection vbMahnungen;
        /// <summary>
        /// Keys are account numbers as strings, compared case-insensitively, so lookups use one key
        /// format for both sources.
        /// </summary>
        private readonly Dictionary<string, BausteinMahnungKonto> konten;

        /// <summary>
        /// Both public constructors chain here first so that the index exists before they fill it.
        /// </summary>
        private BausteinMahnungKonten()
        {
            konten = new Dictionary<string, BausteinMahnungKonto>(StringComparer.OrdinalIgnoreCase);
        }

        internal BausteinMahnungKonten(Vallalia.Fibu.MahnungCollection vbMahnungen) : this()
        {
            if (vbMahnungen == null)
                throw new ArgumentNullException(nameof(vbMahnungen));

            this.vbMahnungen = vbMahnungen;

            // Fibu account numbers are turned into strings for the key; Dictionary.Add throws
            // ArgumentException if two accounts give the same key.
            foreach (Vallalia.Fibu.MahnungKonto m in vbMahnungen)
                konten.Add(m.Kontonummer.ToString(), new BausteinMahnungKonto(m));
        }

        internal BausteinMahnungKonten(Dictionary<long, Vallalia.Rechnungswesen.Mahnwesen.MahnungKonto> pgMahnungen) : this()
        {
            if (pgMahnungen == null)
                throw new ArgumentNullException(nameof(pgMahnungen));

            this.pgMahnungen = pgMahnungen;

            // Only the values are used: each account is keyed by its own Kontonummer string, not
            // by the long key of the input dictionary. A duplicate Kontonummer makes Add throw.
            foreach (var m in pgMahnungen.Values)
                konten.Add(m.Kontonummer, new BausteinMahnungKonto(m));
        }

        public int CountKonten
        {
            get { return konten.Keys.Count; }
        }

        public Dictionary<long, Vallalia.Rechnungswesen.Mahnwesen.MahnungKonto> PgMahnungen
        {
            get { return pgMahnungen; }
        }

        public Vallalia.Fibu.MahnungCollection VbMahnungen
        {
            get { return vbMahnungen; }
        }

        /// <summary>
        /// Looks up the string form used when the index was built; a miss returns false with mk set
        /// to null, and a null kontonummer makes the dictionary throw ArgumentNullException.
        /// </summary>
        public bool TryGetMahnKonto(string kontonummer, out BausteinMahnungKonto mk)
        {
            return konten.TryGetValue(kontonummer, out mk);
        }
    }

    /// <summary>
    /// One dunned account and its documents, from either source.
    /// </summary>
    internal sealed class BausteinMahnungKonto
    {
        private readonly Vallalia.Rechnungswesen.Mahnwesen.MahnungKonto pgKonto;
        private readonly Vallalia.Fibu.MahnungKonto vbKonto;
        private readonly List<BausteinMahnungBeleg> belege;
        /// <summary>
        /// Read-only view over the same list, created once in the private constructor, so callers
        /// can read the documents but cannot add or remove them.
        /// </summary>
        private readonly System.Collections.ObjectModel.ReadOnlyCollection<BausteinMahnungBeleg> belegeAsReadonly;

        private BausteinMahnungKonto()
        {
            belege = new List<BausteinMahnungBeleg>();
            belegeAsReadonly = new System.Collections.ObjectModel.ReadOnlyCollection<BausteinMahnungBeleg>(belege);
        }

        internal BausteinMahnungKonto(Vallalia.Fibu.MahnungKonto vbKonto) : this()
        {
            if (vbKonto == null)
                throw new ArgumentNullException(nameof(vbKonto));

            this.vbKonto = vbKonto;

            // Each document gets a back reference to this wrapper, which is handed out before the
            // constructor has finished.
            foreach (Vallalia.Fibu.MahnungBeleg b in vbKonto.Belege)
                belege.Add(new BausteinMahnungBeleg(this, b));
        }

        internal BausteinMahnungKonto(Vallalia.Rechnungswesen.Mahnwesen.MahnungKonto pgKonto) : this()
        {
            if (pgKonto == null)
                throw new ArgumentNullException(nameof(pgKonto));

            this.pgKonto = pgKonto;

            // The Rechnungswesen account keeps its documents in a keyed collection; only its
            // values are wrapped, in its enumeration order.
            foreach (var b in pgKonto.Belege.Values)
                belege.Add(new BausteinMahnungBeleg(this, b));
        }

        public string Kontonummer
        {
            get
            {
                if (vbKonto != null) return vbKonto.Kontonummer.ToString();
                else if (pgKonto != null) return pgKonto.Kontonummer;
                else return string.Empty;
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<BausteinMahnungBeleg> Belege
        {
            get { return belegeAsReadonly; }
        }

        public Vallalia.Rechnungswesen.Mahnwesen.MahnungKonto PgKonto
        {
            get { return pgKonto; }
        }

        public Vallalia.Fibu.MahnungKonto VbKonto
        {
            get { return vbKonto; }
        }

        /// <summary>
        /// The optional filter of document numbers is passed to the source unchanged; null is the
        /// default here.
        /// </summary>
        public decimal GetSummeRest(IEnumerable<string> belegeGet = null)
        {
            if (vbKonto != null) return vbKonto.GetSummeRest(belegeGet);
            else if (pgKonto != null) return pgKonto.GetSummeRest(belegeGet);
            else return decimal.Zero;
        }

        public decimal GetSummeZinsen(IEnumerable<string> belegeGet = null)
        {
            if (vbKonto != null) return vbKonto.GetSummeZinsen(belegeGet);
            else if (pgKonto != null) return pgKonto.GetSummeZinsen(belegeGet);
            else return decimal.Zero;
        }

        public decimal GetSummeZahlung(IEnumerable<string> belegeGet)
        {
            if (vbKonto != null) return vbKonto.GetSummeZahlung(belegeGet);
            else if (pgKonto != null) return pgKonto.GetSummeZahlung(belegeGet);
            else return decimal.Zero;
        }

        /// <summary>
        /// On the Fibu side the invoice total comes from GetSummeBetrag.
        /// </summary>
        public decimal GetSummeRechnung(IEnumerable<string> belegeGet)
        {
            if (vbKonto != null) return vbKonto.GetSummeBetrag(belegeGet);
            else if (pgKonto != null) return pgKonto.GetSummeRechnung(belegeGet);
            else return decimal.Zero;
        }

        /// <summary>
        /// The Fibu side casts the level to Mahnstufen, with null read as 0; the other side gets
        /// the nullable level.
        /// </summary>
        public decimal GetZhlgMahngebuehr(int? mahnstufe = null)
        {
            if (vbKonto != null) return vbKonto.GetZhlgMahngebuehr((Vallalia.Fibu.Mahnstufen)(mahnstufe ?? 0));
            else if (pgKonto != null) return pgKonto.GetZhlgMahngebuehr(mahnstufe);
            else return decimal.Zero;
        }
    }

    /// <summary>
    /// One document in a dunned account; both constructors require the owning account as well as
    /// the source document, and throw on either being null.
    /// </summary>
    internal sealed class BausteinMahnungBeleg
    {
        private readonly BausteinMahnungKonto konto;
        private readonly Vallalia.Rechnungswesen.Mahnwesen.MahnungBeleg pgBeleg;
        private readonly Vallalia.Fibu.MahnungBeleg vbBeleg;

        internal BausteinMahnungBeleg(BausteinMahnungKonto konto, Vallalia.Fibu.MahnungBeleg vbBeleg)
        {
            if (konto == null)
                throw new ArgumentNullException(nameof(konto));

            if (vbBeleg == null)
                throw new ArgumentNullException(nameof(vbBeleg));

            this.konto = konto;
            this.vbBeleg = vbBeleg;
        }

        internal BausteinMahnungBeleg(BausteinMahnungKonto konto, Vallalia.Rechnungswesen.Mahnwesen.MahnungBeleg pgBeleg)
        {
            if (konto == null)
                throw new ArgumentNullException(nameof(konto));

            if (pgBeleg == null)
                throw new ArgumentNullException(nameof(pgBeleg));

            this.konto = konto;
            this.pgBeleg = pgBeleg;
        }

        public string Belegnummer
        {
            get
            {
                if (vbBeleg != null) return vbBeleg.Belegnummer;
                else if (pgBeleg != null) return pgBeleg.Belegnummer;
                else return string.Empty;
            }
        }

        public DateTime Faelligkeitsdatum
        {
            get
            {
                if (vbBeleg != null) return vbBeleg.Faelligkeitsdatum;
                else if (pgBeleg != null) return pgBeleg.Faelligkeitsdatum;
                else return DateTime.MinValue;
            }
        }

        /// <summary>
        /// The Fibu document reads its Belegdatum from its OPOS entry.
        /// </summary>
        public DateTime Belegdatum
        {
            get
            {
                if (vbBeleg != null) return vbBeleg.OPOS.Belegdatum;
                else if (pgBeleg != null) return pgBeleg.Belegdatum;
                else return DateTime.MinValue;
            }
        }

        public DateTime FaelligBelegDatum
        {
            get
            {
                if (vbBeleg != null) return vbBeleg.FaelligBelegDatum;
                else if (pgBeleg != null) return pgBeleg.FaelligBelegDatum;
                else return DateTime.MinValue;
            }
        }

        /// <summary>
        /// On the Fibu side the invoice amount is called Betrag.
        /// </summary>
        public decimal Rechnung
        {
            get
            {
                if (vbBeleg != null) return vbBeleg.Betrag;
                else if (pgBeleg != null) return pgBeleg.Rechnung;
                else return decimal.Zero;
            }
        }

        public decimal Zahlung
        {
            get
            {
                if (vbBeleg != null) return vbBeleg.Zahlung;
                else if (pgBeleg != null) return pgBeleg.Zahlung;
                else return decimal.Zero;
            }
        }

        public decimal Rest
        {
            get
            {
                if (vbBeleg != null) return vbBeleg.Rest;
                else if (pgBeleg != null) return pgBeleg.Rest;
                else return decimal.Zero;
            }
        }

        public decimal Zinsen
        {
            get
            {
                if (vbBeleg != null) return vbBeleg.Zinsen;
                else if (pgBeleg != null) return pgBeleg.Zinsen;
                else return decimal.Zero;
            }
        }

        public int Mahnstufe
        {
            get
            {
                if (vbBeleg != null) return vbBeleg.Mahnstufe;
                else if (pgBeleg != null) return pgBeleg.Mahnstufe;
                else return 0;
            }
        }

        public int FaelligeTage
        {
            get
            {
                if (vbBeleg != null) return vbBeleg.FaelligeTage;
                else if (pgBeleg != null) return pgBeleg.FaelligeTage;
                else return 0;
            }
        }

        public BausteinMahnungKonto Konto
        {
            get { return konto; }
        }

        public Vallalia.Rechnungswesen.Mahnwesen.MahnungBeleg PgBeleg
        {
            get { return pgBeleg; }
        }

        public Vallalia.Fibu.MahnungBeleg VbBeleg
        {
            get { return vbBeleg; }
        }
    }
}
