/*
 * Keeps a tax-calculation workbook in step with the list of input values fed into it. Berechnung
 * opens the workbook from the VTS file for a tax type and year. It mirrors each FeldWert it
 * receives into a workbook cell and can blank those cells again. BerechnungsManager reuses one
 * Berechnung for its whole life and refills it with the values loaded for a client number and
 * year. It saves them under the year of the last load, and disposing it disposes the Berechnung.
 */
using System;


namespace Vallalia.Steuern.EUeR
{
    #region Berechnung

    /// <summary>
    /// Die Klasse stellt eine Berechnung z.B. Einkommensteuer dar
    /// </summary>
    [CLSCompliant(false)]
    public class Berechnung : IDisposable
    {
        /// <summary>
        /// Opened in the constructor and set to null by Dispose, so the workbook members cannot be
        /// used afterwards.
        /// </summary>
        private Formular.F1Book f1book = null;
        /// <summary>
        /// The value list last handed to SetFeldWerte or the Werte setter. ClearInputValues uses it
        /// to know which cells to blank. Dispose calls Clear on this same object, which is the one
        /// the caller passed in.
        /// </summary>
        private Formular.FeldWerte werte = null;

        public Berechnung(Formular.SteuerArtEnum art, ushort jahr)
        {
            this.f1book = new Formular.F1Book(Formular.SteuerArt.GetVtsPfad(art, jahr));
        }

        public void SetFeldWerte(Formular.FeldWerte feldWerte)
        {
            // Blanks all cells of the previous value set first (0 means every column), so old
            // values the new set lacks do not stay in the workbook. The old FeldWert objects also
            // get their Wert emptied.
            this.ClearInputValues(0);
            this.werte = feldWerte;
            this.f1book.SetWerte(feldWerte);
        }

        public void SetWert(Formular.FeldWert feldWert)
        {
            // Needs a list set beforehand through SetFeldWerte or Werte; with none set this throws
            // NullReferenceException.
            this.werte.Add(feldWert);
            this.f1book.SetWert(feldWert);
        }

        public Formular.FeldWert GetWert(ushort blatt, ushort zeile, ushort spalte)
        {
            return this.f1book.GetWert(blatt, zeile, spalte);
        }

        public string GetWertAsString(ushort blatt, ushort zeile, ushort spalte)
        {
            Formular.FeldWert fw = this.f1book.GetWert(blatt, zeile, spalte);
            if (fw != null)
            {
                return fw.Wert;
            }
            return string.Empty;
        }

        /// <summary>
        /// Setzt in der Berechnung alle Eingabezellen (blaues Feld) zurück.
        /// </summary>
        public void ClearInputValues(int col)
        {
            if (this.werte != null)
            {
                // Automatic recalculation is off while cells are blanked one by one and the
                // earlier setting is restored afterwards, so the workbook is not recalculated
                // after each cell.
                bool autorecalc = this.f1book.AutoRecalc;
                this.f1book.AutoRecalc = false;
                foreach (Formular.FeldWert w in this.werte)
                {
                    if (col == 0)
                    {
                        w.Wert = "";
                        this.f1book.SetWert(w.Koordinate, "");
                    }
                    else
                    {
                        // A nonzero col limits clearing to that column, e.g. col 3 blanks only
                        // values whose Koordinate.Spalte is 3.
                        if (w.Koordinate.Spalte == col)
                        {
                            w.Wert = "";
                            this.f1book.SetWert(w.Koordinate, "");
                        }
                    }
                }
                this.f1book.AutoRecalc = autorecalc;
            }
        }

        #region Properties

        public Formular.F1Book F1Book
        {
            get { return this.f1book; }
        }

        public Formular.FeldWerte Werte
        {
            get { return this.werte; }
            // Replacing the list here writes nothing to the workbook; only SetFeldWerte and
            // SetWert do.
            set { this.werte = value; }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.f1book != null)
                {
                    this.f1book.Dispose();
                    this.f1book = null;
                }

                if (this.werte != null)
                {
                    this.werte.Clear();
                }
            }
        }

        #endregion
    }

    #endregion

    #region BerechnungsManager

    /// <summary>
    /// Verwaltet ausgewählte Berechnung (Sicht auf die Gui)
    /// dazu gehört Steuerart und Jahr
    /// </summary>
    [CLSCompliant(false)]
    public sealed class BerechnungsManager : IDisposable
    {
        private readonly string laufwerk = string.Empty;
        private Berechnung berechnung = null;
        private readonly ushort jahr;
        private ushort werteJahr;

        public BerechnungsManager(Formular.SteuerArtEnum art, ushort jahr, string laufwerk)
        {
            this.laufwerk = laufwerk;
            this.jahr = jahr;
            this.werteJahr = jahr;
            this.berechnung = new Berechnung(art, jahr);
        }

        public Berechnung GetBerechnung(uint mdnr, ushort jahr)
        {
            // Values come from the Einkommensteuer store for the client number and year, whatever
            // tax type the constructor received.
            Formular.FeldWerte fws = Formular.FeldWerteManager.GetFeldWerte(this.laufwerk, Formular.SteuerArtEnum.Einkommensteuer, mdnr, jahr);
            this.berechnung.SetFeldWerte(fws);
            // Remembered so that SaveWerte writes back under the year just loaded.
            this.werteJahr = jahr;
            return this.berechnung;
        }

        public Formular.FeldWerte GetFeldWerte(uint mdnr, ushort jahr)
        {
            // Loads the same values as GetBerechnung but leaves the workbook and the remembered
            // year untouched.
            return Formular.FeldWerteManager.GetFeldWerte(this.laufwerk, Formular.SteuerArtEnum.Einkommensteuer, mdnr, jahr);
        }

        public void SaveWerte(uint mdnr, Berechnung berechnung)
        {
            // Saves under the year the values were last loaded for by GetBerechnung, or the
            // constructor's year if none were loaded.
            Formular.FeldWerteManager.SaveFeldWerte(laufwerk, mdnr, this.werteJahr, berechnung.Werte);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.berechnung != null)
                {
                    // GetBerechnung hands out this same object, so it cannot be used once the
                    // manager is disposed.
                    this.berechnung.Dispose();
                    this.berechnung = null;
                }
            }
        }
    }

    #endregion
}
