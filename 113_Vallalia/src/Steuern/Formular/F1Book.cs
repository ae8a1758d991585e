/*
 * Wraps one FormularVTS form, opened from a file path in the constructor, and forwards reads,
 * writes, formula queries, display and saving to it. Values travel as FeldWert pairs of a
 * KoordinatenVTS and a string. Deriving from MarshalByRefObject lets callers in another
 * application domain use it through a proxy. Dispose must come last, because it releases the form
 * and leaves the field null.
 */
using System;

namespace Vallalia.Steuern.Formular
{
    using Vallalia.Utils.VTS;

    public class F1Book : MarshalByRefObject, IDisposable
    {

        #region Felds
        /// <summary>
        /// The wrapped form that every member except Datei goes through; it is null after
        /// Dispose(true), so no such member may be used afterwards.
        /// </summary>
        private FormularVTS vts;
        private string datei;
        #endregion Felds

        #region Properties
        public string Datei
        {
            get { return this.datei; }
            // Only changes the stored path; the form already opened in the constructor is not
            // reopened.
            set { this.datei = value; }
        }

        public bool AutoRecalc
        {
            get { return this.vts.AutoRecalc; }
            set { this.vts.AutoRecalc = value; }
        }
        #endregion Properties

        public F1Book(string pfad)
        {
            this.datei = pfad;
            // The form is created here once, and no other member replaces it.
            this.vts = new FormularVTS(pfad);
        }

        public FeldWert GetWert(KoordinatenVTS koordinate)
        {
            string wert = this.vts.GetWert(koordinate);
            return new FeldWert(koordinate, wert);
        }

        [CLSCompliant(false)]
        public FeldWert GetWert(UInt16 blatt, UInt16 zeile, UInt16 spalte)
        {
            // Builds the coordinate from sheet, row and column, e.g. (1, 92, 1), and hands it to
            // the KoordinatenVTS overload.
            return GetWert(new KoordinatenVTS(blatt, zeile, spalte));
        }

        public FeldWert GetWert(FormularFeld fld)
        {
            // A null field yields null instead of an exception, unlike SetWert(FeldWert).
            if (fld != null)
                return GetWert(fld.Koordinaten);
            return null;
        }

        public void SetWerte(FeldWerte werte)
        {
            // A null collection is ignored silently; each item goes to AddWert in enumeration
            // order, so a duplicate coordinate is passed again after the earlier one.
            if (werte != null)
            {

                foreach (FeldWert item in werte)
                {
                    this.vts.AddWert(item.Koordinate, item.Wert);
                }

            }
        }

        public void SetWert(FeldWert wert)
        {
            if (wert != null)
                SetWert(wert.Koordinate, wert.Wert);
            else
                throw new ArgumentException("angebener Fedlwert darf nicht NULL sein!", "wert");
        }

        public void SetWert(KoordinatenVTS koordinate, string wert)
        {
            this.vts.AddWert(koordinate, wert);
        }

        public bool ContainsFormula(KoordinatenVTS koordinate)
        {
            return vts.ContainsFormula(koordinate);
        }

        public string GetFormula(KoordinatenVTS koordinate)
        {
            return vts.GetFormula(koordinate);
        }

        public void Show(bool asDialog)
        {
            // asDialog selects the form's ShowDialog, otherwise its Show.
            if (asDialog)
                this.vts.ShowDialog();
            else
                this.vts.Show();
        }

        public void SaveCalcToFile(string pfad)
        {
            this.vts.SaveCalcToFile(pfad);
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        ~F1Book()
        {
            // Passes false, which touches nothing, since the managed form may already have been
            // finalized.
            this.Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // An explicitly disposed instance skips the finalizer; a second Dispose call is
                // harmless because vts is checked for null.
                GC.SuppressFinalize(this);

                if (this.vts != null)
                    this.vts.Dispose();
                
                this.vts = null;
            }
        }
    }
}
