namespace Vallalia.Rechnungswesen.UStVA
{
    using System;
    using System.Linq;
    using System.Collections.Generic;

    /// <summary>
    /// Prüft Minderungs-Buchungen nach Abgabe der UStVA.
    /// </summary>
    public abstract class UStVAMinderungChecker : IDisposable
    {
        #region Cache

        /// <summary>
        /// Zwischengespeicherte Wirtschaftsjahre je Mandant.
        /// </summary>
        private Dictionary<long, List<DrariRia.Wirtschaftsjahr>> cachedMandWirtschaftsjahre = new Dictionary<long, List<DrariRia.Wirtschaftsjahr>>();

        #endregion

        #region abstract Funktionen

        /// <summary>
        /// Validation einer Buchung.
        /// </summary>
        /// <param name="buchung">Zu prüfendes Buchungs-Objekt.</param>
        /// <returns>Eine Error-Liste. Wenn kein Fehler aufgetreten ist, wird eine leere Liste zurückgegeben.</returns>
        protected abstract List<string> ValidateBuchung(BuchungBilanz buchung);

        /// <summary>
        /// Berechenung des Buchungs-Objektes.
        /// </summary>
        /// <param name="buchung">Die zu validierende Buchung.</param>
        /// <param name="errors">Error-Liste.</param>
        /// <returns>Ergebnis der Berechnung.</returns>
        protected abstract bool CalcBuchung(ref BuchungBilanz buchung, out List<string> errors);

        /// <summary>
        /// Anfage ob gelöscht bzw. storniert werden soll.
        /// </summary>
        /// <param name="text">Anzufragender Text.</param>
        /// <param name="caption">Dazugehöriger Caption-Text.</param>
        /// <returns>true, wenn gelöscht bzw. storniert werden soll. false, wenn nicht.</returns>
        protected abstract bool AskShouldWeDo(string text, string caption);

        /// <summary>
        /// Überprüfung, ob das Löschen generell möglich ist.
        /// </summary>
        /// <param name="buchung">Zu löschende Buchung.</param>
        /// <param name="whyNot">Falls es nicht möglich ist, eine Begründung.</param>
        protected abstract bool IsRemoveable(BuchungBilanz buchung, out string whyNot);

        /// <summary>
        /// Ladet die Buchung zur Id.
        /// </summary>
        /// <param name="buchungId">Buchungs-Id.</param>
        /// <returns>Die geladene Buchung.</returns>
        protected abstract BuchungBilanz LoadBuchung(long buchungId);

        /// <summary>
        /// Speichert die Stornobuchung.
        /// </summary>
        /// <param name="buchung">Storno-Buchung.</param>
        protected abstract void SaveStornobuchung(BuchungBilanz buchung);

        /// <summary>
        /// Entfernt die Stornobuchung.
        /// </summary>
        /// <param name="buchung">Storno-Buchung.</param>
        protected abstract void RemoveStornobuchung(BuchungBilanz buchung);

        /// <summary>
        /// Liefert das Wirtschaftsjahr zum Datum.
        /// </summary>
        /// <param name="mandantId">Mandanten-Id.</param>
        /// <param name="date">Datum.</param>
        /// <param name="loadKontenplan">Kontenplan soll mitgeladen werden.</param>
        /// <returns>Wirtschaftsjahr oder null wenn kein Wirtschaftsjahr gefunden wird.</returns>
        protected abstract DrariRia.Wirtschaftsjahr LoadWirtschaftsjahrByDate(long mandantId, DateTime date, bool loadKontenplan);

        #endregion

        #region ctor / dtor

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public UStVAMinderungChecker()
            : base()
        {
        }

        /// <summary>
        /// Dekonstruktor.
        /// </summary>
        ~UStVAMinderungChecker()
        {
            this.Dispose(false);
        }

        #endregion

        #region public Functions

        /// <summary>
        /// Prüft und bearbeitet eine Buchung die für die UStVA-Minderung relevant wäre.
        /// </summary>
        /// <param name="buchung">Zu prüfende Buchung.</param>
        /// <param name="isRemoving">Bearbeitung der Buchung steht bevor in Form Speichern oder Löschen.</param>
        /// <param name="isSavedOrRemoved">Ergebnis bei true bedeutet: Bearbeitung wurde schon erledigt (Speicherung oder Löschung).</param>
        /// <param name="error">Entsprechende Fehler bei false.</param>
        /// <returns>true falls Bearbeitung der Buchung durchgeführt werden kann.</returns>
        public bool CheckUStVAMinderung(BuchungBilanz buchung, bool isRemoving, out bool isSavedOrRemoved, out string error)
        {
            // Prüfung auf null und auf Id == 0.
            if ((buchung == null) || (buchung.Id == 0))
            {
                // Neue Buchungen (Id == 0) nichts machen und die Bearbeitung kann noch vorgenommen werden.
                isSavedOrRemoved = false;
                // A posting that was never stored (Id 0) cannot be part of a filed return, so the
                // caller goes ahead with its own save or delete.
                error = null;
                return true;
            }

            // Validiert die Minderungs-Buchung.
            switch (UStVAMinderungUtils.ValidateBuchungInfoUStVAMinderung(buchung, isRemoving, out string validationError))
            {
                // Ok means there is no conflict with a filed return. isSavedOrRemoved stays false,
                // so the caller does the edit itself.
                case UStVAMinderungUtils.ValidationResults.Ok:
                    // Bearbeitung der Buchung kann durchgeführt werden.
                    isSavedOrRemoved = false;
                    error = null;
                    return true;

                case UStVAMinderungUtils.ValidationResults.Error:
                    // Bearbeitung der Buchung kann nicht durchgeführt werden. Fehler zurückgeben

                    isSavedOrRemoved = false;

                    // If validation gave no text, a generic message is used, chosen by whether a
                    // delete or an edit was attempted.
                    error = string.IsNullOrEmpty(validationError) ? (isRemoving ? "Löschen nicht möglich." : "Bearbeiten nicht möglich.") : validationError;

                    return false;

                // Every branch of this case returns false, so the caller never saves or deletes
                // the posting itself. If isSavedOrRemoved is true, the deletion was already done
                // here. If the user declines, the result is false with error null, which the
                // caller can treat as a cancel.
                case UStVAMinderungUtils.ValidationResults.ErrorStornoDeletePossible:
                    isSavedOrRemoved = false;

                    error = null;

                    if (this.AskShouldWeDo(validationError + Environment.NewLine + "Soll diese Buchung gelöscht werden?", "Buchung löschen?"))
                    {
                        // Aus der Datenbank holen, dann sind alle Informationen vorhanden.
                        BuchungBilanz dbBuchung = this.LoadBuchung(buchung.Id);

                        // The database copy is needed because the caller's object may hold unsaved
                        // edits or incomplete data.
                        if (dbBuchung == null)
                        {
                            error = $"Buchung mit der Id {buchung.Id} konnte nicht geladen werden.";
                        }
                        else if (dbBuchung.Geloescht)
                        {
                            // An already deleted posting counts as done, so isSavedOrRemoved is
                            // true even though an error text is also set.
                            error = $"Buchung {buchung.Nummer} ist bereits gelöscht.";
                            isSavedOrRemoved = true;
                        }
                        else if (this.IsRemoveable(dbBuchung, out error))
                        {
                            // The fiscal year comes from the Belegdatum stored in the database,
                            // not from the edited object the caller passed in.
                            var wirtsch = this.CheckLoadWirtschaftsjahrByDate(dbBuchung.MandantId, dbBuchung.Belegdatum);

                            if (wirtsch == null)
                            {
                                error = $"Wirtschaftsjahr zum {dbBuchung.Belegdatum:d} konnte nicht ermittelt werden.";
                            }
                            else if (!this.IsWjGesperrt(wirtsch, dbBuchung, out error))
                            {
                                // Bei Wirtschaftsjahr im normalen Zustand Buchung verarbeiten, sonst mit Fehler raus.
                                this.RemoveStornobuchung(dbBuchung);
                                isSavedOrRemoved = true;
                            }
                        }
                    }

                    return false;

                // Here the original posting is left unchanged and a reversal posting is saved
                // instead. The result is always false, as in the delete case.
                case UStVAMinderungUtils.ValidationResults.ErrorStornoSavePossible:
                    isSavedOrRemoved = false;

                    error = null;

                    if (this.AskShouldWeDo(validationError + Environment.NewLine + "Soll diese Buchung storniert werden?", "Buchung stornieren?"))
                    {
                        // Aus der Datenbank holen, dann sind alle Informationen vorhanden.
                        BuchungBilanz dbBuchung = this.LoadBuchung(buchung.Id);

                        if (dbBuchung == null)
                        {
                            error = $"Buchung mit der Id {buchung.Id} konnte nicht geladen werden.";
                        }
                        else
                        {
                            // Stornobuchung erzeugen.
                            dbBuchung = this.CreateStornoBuchung(dbBuchung, out error);

                            if (dbBuchung != null)
                            {
                                var wirtsch = this.CheckLoadWirtschaftsjahrByDate(dbBuchung.MandantId, dbBuchung.Belegdatum);

                                if (wirtsch == null)
                                {
                                    error = $"Wirtschaftsjahr zum {dbBuchung.Belegdatum:d} konnte nicht ermittelt werden.";
                                }
                                else if (!this.IsWjGesperrt(wirtsch, dbBuchung, out error))
                                {
                                    // Bei Wirtschaftsjahr im normalen Zustand Buchung verarbeiten, sonst mit Fehler raus.
                                    this.SaveStornobuchung(dbBuchung);
                                    isSavedOrRemoved = true;
                                }
                            }
                        }
                    }

                    return false;

                // Any other validation result is handled like Error.
                default:
                    isSavedOrRemoved = false;

                    error = string.IsNullOrEmpty(validationError) ? (isRemoving ? "Löschen nicht möglich." : "Bearbeiten nicht möglich.") : validationError;

                    return false;
            }
        }

        #endregion

        #region private Functions

        /// <summary>
        /// Erzeugt die Stornobuchung.
        /// </summary>
        /// <param name="quelle">Vorlage Buchung.</param>
        /// <param name="error">Auftretender Fehler.</param>
        /// <returns>Nochzubuchende Stornobuchung.</returns>
        private BuchungBilanz CreateStornoBuchung(BuchungBilanz quelle, out string error)
        {
            // Prüfung auf null.
            if (!quelle.UStVAMinderungLoaded)
            {
                // Without the reduction data the Kennziffer is unknown, so no reversal text can be
                // built.
                error = "UStVA-Minderung Angaben der Buchung sind nicht geladen.";
                return null;
            }
            else if (quelle.UStVAMinderung == null)
            {
                error = $"Buchung mit der Id {quelle.Id} hat keine UStVA-Minderung Angaben.";
                return null;
            }

            // Copy der Kopier-Vorlage.
            var umb = (BuchungBilanz)quelle.Clone(true);

            // Stummbuchungs-Nummer löschen, ergibt automatisch neue Nummer.
            umb.Nummer = 0L;

            // Invertieren des Buchungsbetrags. 
            umb.Betrag *= -1;

            // Zusatztext mit Buchungs-Nr setzen.
            switch (quelle.UStVAMinderung.Kennziffer)
            {
                // The text names the original number, for example Nummer 1234 gives "Storno zu
                // Buchung 1234 ...".
                case 37:
                    umb.Zusatztext = $"Storno zu Buchung {quelle.Nummer} Minderung abzb. VSt KZ 37 nach Abgabe der UStVA";
                    break;

                case 50:
                    umb.Zusatztext = $"Storno zu Buchung {quelle.Nummer} Minderung Bemessung KZ 50 nach Abgabe der UStVA";
                    break;

                default:
                    // Kennziffern other than 37 and 50 throw instead of setting error.
                    // CheckUStVAMinderung does not catch this, so the exception reaches its
                    // caller.
                    throw new InvalidOperationException($"Kennziffer {quelle.UStVAMinderung.Kennziffer} noch unbehandelt.");
            }

            // Gleicher UStVA-Zeitraum
            umb.UStVAZeitraum = 0;

            // Korrekturkennzeichen wird von Stornobuchung wichtig gesetzt.
            umb.UStVAKorrekturStatus = UStVAKorrektur.Korrekturbuchung;

            // Setze die Kenziffer und Anmerkung in das Hilfsfeld, diese Buchung ist 
            // von der Stornierung nach Abgabe der UStVA.
            umb.ZusatzInfo.IsUStVAMinderungStorno = new Tuple<int, UStVAMinderungKonten, long, int>(quelle.UStVAMinderung.Kennziffer, quelle.UStVAMinderung.MinderungFuer, quelle.Id, Math.Abs(quelle.UStVAZeitraum));

            // Es werden alle Kommentare gelöscht, Stornobuchungen sollen den Ursprung nicht tragen.
            umb.ZusatzInfo.Kommentare.Clear();

            // Zu erzeugende Stornobuchung nachfolgend
            // Storno für Korrekturgrund Korrekturbuchung fertigstellen.
            umb.UStVAMinderung = null;
            // Clearing UStVAMinderung means the reversal is not itself treated as a reduction
            // posting, and its correction count starts again at 0.
            umb.KorrekturZaehler = 0;

            // Alle in den Zusaetzen bisher gefuehrten Korrekturzaehler zuruecksetzen, weil eine Stornobuchung
            // die nicht multipel geaendert werden kann.
            foreach (var x in umb.ZusatzBetraege.GetAllZusaetze())
            {
                // The per-addition counters are reset to match the posting-level counter reset
                // above.
                x.KorrekturZaehlerBuchung = 0;
            }

            // Validation runs before the calculation. All messages are joined with line breaks,
            // and null is returned with error set.
            var errCol = this.ValidateBuchung(umb);
            if (errCol.Count > 0)
            {
                error = string.Join(Environment.NewLine, errCol.ToArray());
                return null;
            }

            // CalcBuchung may replace umb through ref, and it refills errCol through out.
            if (!this.CalcBuchung(ref umb, out errCol))
            {
                error = string.Join(Environment.NewLine, errCol.ToArray());
                return null;
            }

            error = null;
            return umb;
        }

        /// <summary>
        /// Prüfung ob das zur Buchung dazugehörige Wirtschaftsjahr gesperrt ist.
        /// </summary>
        /// <param name="wj">Wirtschafsjahr.</param>
        /// <param name="umb">Buchung.</param>
        /// <param name="error">Fehlertext falls Wirtschaftsjahr gesperrt ist.</param>
        /// <returns>true falls Wirtschaftsjahr nicht im normalen Zustand ist,ansonsten false wenn Wirtschaftsjahr in Ordnung ist.</returns>
        private bool IsWjGesperrt(DrariRia.Wirtschaftsjahr wj, Vallalia.Rechnungswesen.BuchungBilanz umb, out string error)
        {
            // Zweikreis postings are checked against StatusFiBu, all others against Status. The
            // result true means locked, and the callers only act on false.
            if (((umb.Typ == Vallalia.BuchungBilanzTypen.Zweikreis) && (wj.StatusFiBu == Vallalia.WirtschaftsjahrStatus.Gesperrt)) ||
                ((umb.Typ != Vallalia.BuchungBilanzTypen.Zweikreis) && (wj.Status == Vallalia.WirtschaftsjahrStatus.Gesperrt)))
            {
                error = $"Wirtschaftsjahr zum {umb.Belegdatum:d} ist gesperrt.";
                return true;
            }

            error = null;
            return false;
        }

        /// <summary>
        /// Liefert das Wirtschaftsjahr gültig am Datum.
        /// </summary>
        /// <param name="mandantId">Mandanten-Id.</param>
        /// <param name="date">Datum.</param>
        /// <returns>Wirtschaftsjahr oder null, wenn kein Wirtschaftsjahr am Datum erfasst.</returns>
        protected DrariRia.Wirtschaftsjahr CheckLoadWirtschaftsjahrByDate(long mandantId, DateTime date)
        {
            // Laden der zwischengespeicherten Wirtschaftsjahre.
            if (!this.cachedMandWirtschaftsjahre.TryGetValue(mandantId, out List<DrariRia.Wirtschaftsjahr> wjlist))
                this.cachedMandWirtschaftsjahre.Add(mandantId, wjlist = new List<DrariRia.Wirtschaftsjahr>());

            // Beginndatum is compared by date only, Endedatum as stored against date.Date. For
            // example, a date of 31.12. 15:00 still matches a year ending 31.12. 00:00.
            DrariRia.Wirtschaftsjahr wj = wjlist.FirstOrDefault(x => (x.Beginndatum.Date <= date.Date) && (x.Endedatum >= date.Date));

            if (wj == null)
            {
                // Only years that were found get cached. A date with no fiscal year calls the
                // loader again on every lookup. The cache is kept per Mandant for the life of this
                // instance and is emptied only by Dispose.
                wj = this.LoadWirtschaftsjahrByDate(mandantId, date, loadKontenplan: true);

                if (wj != null)
                {
                    wjlist.Add(wj);
                }
            }

            return wj;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Implementierung Interface IDisposable.
        /// </summary>
        public void Dispose()
        {
            // Dispose ausführen.
            this.Dispose(true);

            // Unterdrücken der Finalisierung.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing">true wenn Managed Ressourcen nicht mehr benötigt werden.</param>
        protected virtual void Dispose(bool disposing)
        {
            // This runs for both Dispose(true) and the finalizer call, because the disposing flag
            // is not checked.
            this.cachedMandWirtschaftsjahre.Clear();
        }

        #endregion
    }
}
