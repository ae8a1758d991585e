using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen.Sondermeldungen
{
    /// <summary>
    /// Abstrakte Basisklasse für OSS (One-Stop-Shop) -Funktionen
    /// </summary>
    public abstract class OSSGenerator : IDisposable 
    {
        #region Construction

        /// <summary>
        /// Initialisiert eine neue Instanz der OSSGenerator Klasse.
        /// </summary>
        public OSSGenerator()
        {
        }

        /// <summary>
        /// Finalisiert eine Instanz der OSSGenerator Klasse.
        /// </summary>
        ~OSSGenerator() => Dispose(false);

        #endregion

        #region Public Methoden

        /// <summary>
        /// Prüft die angegebenen Buchungen auf OSS (One-Stop-Shop) -Buchungen bzw. OSS (One-Stop-Shop) -Buchungsteile.
        /// </summary>
        /// <param name="buchungen">Auflistung von Buchungen. Wobei das boolean anzeigt ob die Buchung bereits veranlagte Steuer kennt.</param>
        /// <param name="ossBuchungen">Gibt die gültigen OSS (One-Stop-Shop) -Buchungen bzw. OSS (One-Stop-Shop) -Buchungsteile zurück.</param>
        /// <param name="errors">Gibt die OSS (One-Stop-Shop) -Fehler zurück bzw. warum die Buchung bzw. der Buchungsteil ungültig ist/sind.</param>
        public void CheckIsOSSBuchung(IEnumerable<(BuchungBilanz buchung, bool useCalculatedBuchungTax)> buchungen, out List<BuchungBilanzBase> ossBuchungen, out Dictionary<BuchungBilanzBase, string> errors)
        {
            // A null entry in buchungen throws a NullReferenceException in the Id check below, not
            // an ArgumentNullException.
            if (buchungen == null)
                throw new ArgumentNullException(nameof(buchungen));

            // Id 0 may occur any number of times. Every other Id must be unique. Example: Ids 0,
            // 0, 5 pass, and 5, 5 throw.
            if (buchungen.Select(x => x.buchung.Id).Where(x => x != 0L).GroupBy(x => x).Any(x => x.Count() > 1))
                throw new ArgumentException("Buchungen mit gleichen Ids (Buchungen ungleich Id 0) in der Auflistung enthalten.", nameof(buchungen));

            ossBuchungen = new List<BuchungBilanzBase>();
            errors = new Dictionary<BuchungBilanzBase, string>();

            // A booking with Teilbuchungen is never checked itself; only its parts are. A booking
            // without parts is checked as a whole. Union removes tuples that compare equal, so the
            // same part listed twice is checked once.
            var buchungenRuecklaeufer = buchungen
                .Where(x => x.buchung.Teilbuchungen.Count == 0)
                .Select(x => ((BuchungBilanzBase)x.buchung, x.useCalculatedBuchungTax))
                .Union(
                    buchungen
                    .SelectMany(x => x.buchung.Teilbuchungen
                                    .Select(y => ((BuchungBilanzBase)y, x.useCalculatedBuchungTax)))
                )
                .ToList();

            // Parts that lack an account or a contra account are not checked at all.
            buchungenRuecklaeufer = buchungenRuecklaeufer
                .Where(x => x.Item1.KontoId != 0 && x.Item1.GKontoId != 0)
                .ToList();

            if (buchungenRuecklaeufer.Count == 0)
                return; // nichts zu tun.

            foreach (var buchungRuecklaeufer in buchungenRuecklaeufer)
            {
                var buchung = buchungRuecklaeufer.Item1;
                // The else belongs to the inner if. A part whose flag useCalculatedBuchungTax is
                // true is skipped completely: it goes neither into ossBuchungen nor into errors.
                if (!buchungRuecklaeufer.Item2)
                    if (!IsOSSBuchung(buchung, out string error))
                    {
                        // IsOSSBuchung returns false with a null error for parts that are simply
                        // not OSS (no tax key, or a tax area other than OSS). These are dropped
                        // silently. Only real failures reach the error dictionary.
                        if (!String.IsNullOrEmpty(error))
                            errors.Add(buchung, error);
                    }
                    else
                        ossBuchungen.Add(buchung);
            }
        }

        /// <summary>
        /// Prüft, ob die angegebene Buchung eine OSS (One-Stop-Shop) -Buchung ist.
        /// </summary>
        /// <param name="buchung">Buchung.</param>
        /// <param name="error">Ggf. der aufgetretene Fehler oder null.</param>
        /// <returns>Rückgabe, ob die angegebene Buchung eine OSS (One-Stop-Shop) -Buchung ist.</returns>
        public bool IsOSSBuchung(BuchungBilanzBase buchung, out string error)
        {
            // Wenn keine Steuer, dann nichts zu prüfen
            if (buchung.SteuerschluesselId == 0)
            {
                error = null;
                // No tax key means not OSS and no error.
                return false;
            }

            #region Steuerschlüssel ohne feste Anbindung

            // A negative Id, or a key that is already loaded, skips the lookup. The lookup
            // searches only the vallalia archive. The assignments run between BeginInit and EndInit,
            // and finally makes sure EndInit runs even if loading throws.
            if (buchung.SteuerschluesselId > 0
                && (buchung.Steuerschluessel == null || !buchung.Steuerschluessel.DatenLoaded))
            {
                ((System.ComponentModel.ISupportInitialize)buchung).BeginInit();
                try
                {
                    // hole, falls nötig, den Steuerschlüssel
                    var steuerschluessel = CheckLoadSteuerschluessel(ArchivKennzeichnen.Vallalia)
                        .FirstOrDefault(x => x.Id == buchung.SteuerschluesselId);
                    if (steuerschluessel != null)
                    {
                        buchung.Steuerschluessel = steuerschluessel;
                        buchung.SteuerschluesselLoaded = true;
                    }
                }
                finally
                {
                    ((System.ComponentModel.ISupportInitialize)buchung).EndInit();
                }
            }

            // This also catches keys that the lookup above did not find.
            if (buchung.Steuerschluessel == null)
            {
                error = $"Steuerschlüssel mit der Id {buchung.SteuerschluesselId} konnte nicht geladen werden.";
                return false;
            }

            #endregion

            #region Steuerschlüssel-Daten und Wirtschaftsjahr holen

            // STEUER!!! Datum nehmen
            var datum = BuchungBilanz.GetDatumBuchungSteuer(buchung);

            // zuerst das gezielte WJ suchen, ansonsten kommt das aktuelle in betracht, wenn 0
            Wirtschaftsjahr wirtschaftsJahr = null;
            // Candidates in order: the booking's fiscal year, then the Leistungsdatum year, then
            // the Rechnungseingang year, then one loaded by date. A candidate counts only if the
            // tax date lies within its bounds, both ends inclusive.
            if (buchung.Wirtschaftsjahr != null
                && buchung.Wirtschaftsjahr.Beginndatum <= datum
                && buchung.Wirtschaftsjahr.Endedatum >= datum)
            {
                wirtschaftsJahr = buchung.Wirtschaftsjahr;
            }
            else if (buchung.LeistungsdatumWirtschaftsjahr != null
                && buchung.LeistungsdatumWirtschaftsjahr.Beginndatum <= datum
                && buchung.LeistungsdatumWirtschaftsjahr.Endedatum >= datum)
            {
                wirtschaftsJahr = buchung.LeistungsdatumWirtschaftsjahr;
            }
            else if (buchung.RechnungseingangWirtschaftsjahr != null
                && buchung.RechnungseingangWirtschaftsjahr.Beginndatum <= datum
                && buchung.RechnungseingangWirtschaftsjahr.Endedatum >= datum)
            {
                wirtschaftsJahr = buchung.RechnungseingangWirtschaftsjahr;
            }
            else
            {
                // The result is cached per Mandant. A miss goes to the loader.
                wirtschaftsJahr = CheckLoadWirtschaftsjahrByDate(buchung.MandantId, datum);
            }

            if (wirtschaftsJahr == null)
            {
                error = $"Wirtschaftsjahr zum {datum:d} konnte nicht ermittelt werden.";
                return false;
            }

            // zuerst die allgemeinen Daten des Steuerschlüssels für den Buchungstag
            // holen um zu wissen, ob OSS Steuer angefordert ist, dafür brauchen wir die
            // korrekte Konten-Ebene (aus dem WirtschaftsJahr)
            ISteuerschluesseldaten datenSteuerschluessel = buchung.Steuerschluessel.FindDatenWithPlanId(datum, wirtschaftsJahr.KontenplanId);
            if (datenSteuerschluessel == null)
            {
                error = $"Für Steuerschlüssel {buchung.Steuerschluessel.Nummer} wurden zum {datum:d} keine Zeitraumsdaten gefunden.";
                return false;
            }

            #endregion

            // ein OSS Steuerschlüssel muss gesetzt sein
            if (datenSteuerschluessel.Steuerbereich != Steuerbereiche.OSS)
            {
                // Any tax area other than OSS means not OSS and no error.
                error = null;
                return false;
            }

            // The checks run in a fixed order and the first failure returns. Moving a check
            // changes which message the user sees. OSS participation is checked last, so all
            // booking errors show up before it.
            if (buchung.Buchungscode != Buchungscodes.Keine)
            {
                error = "Laut Steuerschlüssel soll eine OSS (One-Stop-Shop) Verbuchung erfolgen, Buchungen vom Typ " + new DescriptiveEnumConverter(typeof(Buchungscodes)).ConvertToString(buchung.Buchungscode) + " dürfen für OSS (One-Stop-Shop) nicht herangezogen werden.";
                return false;
            }

            if (buchung.Typ != BuchungBilanzTypen.Finanzbuchhaltung)
            {
                error = "Laut Steuerschlüssel soll eine OSS (One-Stop-Shop) Verbuchung erfolgen, dies ist nur in der Finanzbuchhaltung zulässig.";
                return false;
            }

            #region Mandant holen & USt-IdNr

            Mandant mandant = CheckLoadMandant(buchung.MandantId);
            if (mandant == null)
            {
                error = $"Mandant mit der Id {buchung.MandantId} konnte nicht geladen werden, OSS (One-Stop-Shop) nicht möglich.";
                return false;
            }

            if (String.IsNullOrWhiteSpace(mandant.UStId))
            {
                error = $"Bitte hinterlegen Sie für den Mandanten {mandant.Nummer} zuerst die USt-IdNr. in den vallalia.stammdaten, um dann mit OSS (One-Stop-Shop) fortfahren zu können.";
                return false;
            }

            #endregion

            #region Sonderkonto holen

            Sachkonto kontenSondermeldung = FindKontoSondermeldung(buchung);
            if (kontenSondermeldung == null)
            {
                error = "Laut Steuerschlüssel muss eines der angegebenen Konten ein OSS (One-Stop-Shop) relevantes Konto sein.";
                return false;
            }

            // Accounts with any function other than Sondermeldung (electronic services) may be used only from the
            // cut-off date in the code onward, measured by the tax date.
            if (kontenSondermeldung.Funktion != Kontenfunktionen.Sondermeldung
                    && BuchungBilanz.GetDatumBuchungSteuer(buchung) < new System.DateTime(2021, 7, 1))
            {
                DescriptiveEnumConverter converterFunktionen = new DescriptiveEnumConverter(typeof(Kontenfunktionen));

                error = $"Konten mit der Funktion '{converterFunktionen.ConvertToString(kontenSondermeldung.Funktion)}' dürfen erst ab Buchungsdatum {new System.DateTime(2021, 7, 1):d} für OSS (One-Stop-Shop) bebucht werden.";
                return false;
            }

            #endregion

            var kontenBuchung = GetKontenBuchung(buchung);
            // GetKontenBuchung may return null entries. The is-tests are false for null, so an
            // unloadable account simply does not count.
            if (!kontenBuchung.Any(x => x is Personenkonto || (x is Sachkonto sK && sK.IsGeldkonto)))
            {
                error = "Laut Steuerschlüssel muss eines der angegebenen Konten ein Personenkonto oder Geldkonto sein um für OSS (One-Stop-Shop) herangezogen zu werden.";
                return false;
            }

            Personenkonto kontenPersonenkonto = FindKontoPersonenkonto(buchung);

            #region UStIdNr im Konto

            // A person account that holds a VAT Id excludes OSS. Without a person account, this
            // check passes.
            if (kontenPersonenkonto != null && !String.IsNullOrWhiteSpace(kontenPersonenkonto.IDNummer))
            {
                error = "Im Personenkonto " + kontenPersonenkonto.Nummer + " ist eine USt-IdNr hinterlegt, für Unternehmer ist das OSS (One-Stop-Shop) Verfahren nicht zulässig.";
                return false;
            }

            #endregion

            #region OSS Teilnahme

            if (!wirtschaftsJahr.OSSTeilnahme)
            {
                error = "Bitte setzen Sie in den vallalia.stammdaten des Mandanten die OSS Teilnahme für das Wirtschaftsjahr, um dann mit OSS (One-Stop-Shop) fortfahren zu können.";
                return false;
            }

            #endregion

            error = null;
            return true;
        }

        /// <summary>
        /// Prüft, ob in den OSS (One-Stop-Shop) Daten alle Angaben ordnungsgemäß gesetzt sind.
        /// </summary>
        /// <param name="buchung">Buchungsobject mit OSS (One-Stop-Shop) -Daten, diese sind Pflicht!</param>
        /// <param name="checkForCalculation">Angabe, ob die Prüfung für Steuer berechnung ist, oder Formular OSS (One-Stop-Shop) entsteht.</param>
        /// <param name="simpleErrors">Angabe, ob in den Fehlermeldungen der Buchungscode und die Sondermeldungsart angegegeben werden soll oder nicht.</param>
        /// <param name="errors">Fehlerausgabe falls vorhanden. Properties mit ihren Texten.</param>
        /// <returns>Wahr, wenn alles i.o. ist.</returns>
        public bool ValidateOSSDaten(IBuchung buchung, bool checkForCalculation, bool simpleErrors, out List<(string prop, List<string> text)> errors)
        {
            // vorher können wir die buchung nicht prüfen
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));

            if (buchung.ZusatzInfo.SondermeldungOSS == null)
                throw new ArgumentException("Die angegebene Buchung enthält keine OSS Angaben.", nameof(buchung));

            // Every check below reads this instance. The caller must have set it, or the check
            // above throws.
            BuchungZusatzInfoSondermeldungOSS ossDaten = buchung.ZusatzInfo.SondermeldungOSS;

            CheckLoadMandant(buchung.MandantId);

            var date = BuchungBilanz.GetDatumBuchungSteuer(buchung);

            // This cast throws if the IBuchung is not a BuchungBilanzBase.
            Personenkonto personenkonto = FindKontoPersonenkonto((BuchungBilanzBase)buchung);
            // This is null when the booking has no person account or the account has no data for
            // the tax date. The country comparison below is then skipped.
            Personenkontodaten personenkontodaten = personenkonto?.FindDaten(date);

            var internalErrs = new List<(string prop, List<string> text)>();

            void _setError(string prop, string text)
            {
                // With no entry for prop, FirstOrDefault yields a default tuple whose text is
                // null. A new list is then added. Messages for the same property collect in one
                // list.
                var list = internalErrs.FirstOrDefault(x => x.prop == prop).text;
                if (list == null)
                    internalErrs.Add((prop, list = new List<string>()));
                list.Add(text);
            }

            if (ossDaten.Umsatzart == SondermeldungOSSUmsatzArten.Unknown)
            {
                if (!simpleErrors)
                    _setError("Umsatzart", "Unbekannt Umsatzsatzart bei den OSS (One-Stop-Shop) Daten.");
                else
                    _setError("Umsatzart", "Unbekannt Umsatzsatzart.");
            }

            if (ossDaten.FuerLand == SonderMeldungOSSFor.Unknown)
            {
                if (!simpleErrors)
                    _setError("FuerLand", "Keine Auswahl getroffen, ob die Steuer für das Bestimmungsland oder das Ursprungsland bei den OSS (One-Stop-Shop) Daten.");
                else
                    _setError("FuerLand", "Keine Auswahl getroffen, ob die Steuer für das Bestimmungsland oder das Ursprungsland.");
            }
            else if (ossDaten.FuerLand == SonderMeldungOSSFor.Ursprungsland && ossDaten.IsPossibleUrsprungsland == BuchungZusatzInfoSondermeldungOSS.UrsprungslandPossibles.ImpossibleOurLand)
            {
                if (!simpleErrors)
                    _setError("FuerLand", "Auswahl Steuer für das Ursprungsland für '" + new DescriptiveEnumConverter(typeof(SondermeldungOSSUmsatzArten)).ConvertToString(ossDaten.Umsatzart) + "' bei den OSS (One-Stop-Shop) Daten nicht gültig.");
                else
                    _setError("FuerLand", "Auswahl Steuer für das Ursprungsland nicht gültig.");
            }

            // Two passes, origin country first and destination country second. Only the origin
            // country can be marked as not needed (ImpossibleOurLand).
            foreach (var tupleItem in new[] {
                    ( prop: "Ursprungsland",
                    landId: ossDaten.UrsprungslandId,
                    fuerLand: SonderMeldungOSSFor.Ursprungsland,
                    landProp: "UrsprungslandId",
                    isNeeded: ossDaten.FuerLand == SonderMeldungOSSFor.Ursprungsland,
                    isNotNeeded: ossDaten.IsPossibleUrsprungsland == BuchungZusatzInfoSondermeldungOSS.UrsprungslandPossibles.ImpossibleOurLand,
                    steuersatzProp: "UrsprungslandSteuersatzEx",
                    steuersatz: ossDaten.UrsprungslandSteuersatzEx),
                    (prop: "Bestimmungsland",
                    landId: ossDaten.BestimmungslandId,
                    fuerLand: SonderMeldungOSSFor.Bestimmungsland,
                    landProp: "BestimmungslandId",
                    isNeeded: ossDaten.FuerLand == SonderMeldungOSSFor.Bestimmungsland,
                    isNotNeeded: false,
                    steuersatzProp: "BestimmungslandSteuersatzEx",
                    steuersatz: ossDaten.BestimmungslandSteuersatzEx)
                })
            {
                // wenn z.B. ein Ursprungsland angegeben wird, dann ist für das Bestimmungsland alles OK
                if (checkForCalculation && ossDaten.FuerLand != tupleItem.fuerLand)
                    continue;

                #region Land holen und prüfen

                // Land checks form one else-if chain, so each country yields at most one land
                // message. The rate check below is independent of it.
                if (tupleItem.landId == 0 && tupleItem.isNeeded)
                {
                    if (!simpleErrors)
                        _setError(tupleItem.landProp, "Es wurde kein " + tupleItem.prop + " bei den OSS (One-Stop-Shop) Daten für '" + new DescriptiveEnumConverter(typeof(SondermeldungOSSUmsatzArten)).ConvertToString(ossDaten.Umsatzart) + "' angegeben.");
                    else
                        _setError(tupleItem.landProp, "Es wurde kein " + tupleItem.prop + " angegeben.");
                }
                else if (tupleItem.landId != 0 && tupleItem.isNotNeeded)
                {
                    if (!simpleErrors)
                        _setError(tupleItem.landProp, "Es wurde ein " + tupleItem.prop + " bei den OSS (One-Stop-Shop) Daten angegeben, obwohl laut '" + new DescriptiveEnumConverter(typeof(SondermeldungOSSUmsatzArten)).ConvertToString(ossDaten.Umsatzart) + "' kein " + tupleItem.prop + " nötig ist.");
                    else
                        _setError(tupleItem.landProp, "Es wurde ein " + tupleItem.prop + " angegeben, obwohl kein " + tupleItem.prop + " nötig ist.");
                }
                else if (tupleItem.landId != 0)
                {
                    // CheckLoadLaenderRewe returns only non-null entries, so a missing or null
                    // land is reported as unknown.
                    if (!CheckLoadLaenderRewe(new long[] { tupleItem.landId }).TryGetValue(tupleItem.landId, out var land))
                    {
                        if (!simpleErrors)
                            _setError(tupleItem.landProp, $"{tupleItem.prop} mit der Id {tupleItem.landId} bei den OSS (One-Stop-Shop) Daten unbekannt.");
                        else
                            _setError(tupleItem.landProp, $"{tupleItem.prop} mit der Id {tupleItem.landId} unbekannt.");
                    }
                    else if (ossDaten.FuerLand == tupleItem.fuerLand && !land.IstEULand())
                    {
                        // The EU check applies only to the country selected in FuerLand.
                        if (!simpleErrors)
                            _setError(tupleItem.landProp, tupleItem.prop + " '" + land.Name + "' bei den OSS (One-Stop-Shop) Daten ist kein EU-Land");
                        else
                            _setError(tupleItem.landProp, tupleItem.prop + " '" + land.Name + "' ist kein EU-Land");
                    }
                    // es sind andere Länder möglich, dies aber nur das Bestimmungsland
                    else if (ossDaten.FuerLand == tupleItem.fuerLand
                            && personenkontodaten != null && !personenkonto.IsSammelkonto
                            && personenkontodaten.LandId > 0
                            && personenkontodaten.LandId != tupleItem.landId
                            && !checkForCalculation
                            && CheckLoadLaenderRewe(new long[] { personenkontodaten.LandId }).TryGetValue(personenkontodaten.LandId, out var landKonto))
                    {
                        // Greece is exempt from the mismatch error. When both the selected land
                        // and the account's land have the Greek Kennung, differing Ids are
                        // accepted. For every other land, a different Id is reported even if the
                        // Kennung is the same.
                        if (!(land.Kennung == KnownLand.Griechenland && landKonto.Kennung == land.Kennung))
                        {
                            if (!simpleErrors)
                                _setError(tupleItem.landProp, tupleItem.prop + " '" + land.Name + "' bei den OSS (One-Stop-Shop) Daten weicht ab zum hinterlegten Land '" + landKonto.Name + "' in den vallalia.stammdaten des Personenkontos " + personenkonto.Nummer + ".");
                            else
                                _setError(tupleItem.landProp, tupleItem.prop + " '" + land.Name + "' weicht ab zum hinterlegten Land '" + landKonto.Name + "' in den vallalia.stammdaten des Personenkontos " + personenkonto.Nummer + ".");
                        }
                    }
                }

                #endregion

                #region Steuersatz holen und prüfen

                // The selected side needs a rate. A rate on the other side is an error. In
                // calculation mode only the selected side reaches this point.
                if (ossDaten.FuerLand == tupleItem.fuerLand
                    && tupleItem.steuersatz == null)
                {
                    if (!simpleErrors)
                        _setError(tupleItem.steuersatzProp, "Es wurde kein Steuersatz für das " + tupleItem.prop + " bei den OSS (One-Stop-Shop) Daten angegeben.");
                    else
                        _setError(tupleItem.steuersatzProp, "Es wurde kein Steuersatz für das " + tupleItem.prop + " angegeben.");
                }
                else if (ossDaten.FuerLand != tupleItem.fuerLand
                    && tupleItem.steuersatz != null)
                {
                    if (!simpleErrors)
                        _setError(tupleItem.steuersatzProp, "Es wurde ein Steuersatz für das " + tupleItem.prop + " bei den OSS (One-Stop-Shop) Daten angegeben, obwohl dies laut Auswahl nicht nötig ist.");
                    else
                        _setError(tupleItem.steuersatzProp, "Es wurde ein Steuersatz für das " + tupleItem.prop + " angegeben, obwohl dies laut Auswahl nicht nötig ist.");
                }

                #endregion
            }

            // This is skipped in calculation mode. Ids of 0 on both sides do not count as
            // identical.
            if (ossDaten.UrsprungslandId != 0 && ossDaten.UrsprungslandId == ossDaten.BestimmungslandId && checkForCalculation == false)
            {
                if (!simpleErrors)
                    _setError("UrsprungslandId", "In den OSS (One-Stop-Shop) Daten darf das Ursprungsland nicht identisch zum Bestimmungsland sein.");
                else
                    _setError("UrsprungslandId", "Das Ursprungsland darf nicht identisch zum Bestimmungsland sein.");
            }

            #region Niederlassung/Warenlieferer

            // Branch and supplier data are checked only for the OSS form, never in calculation
            // mode.
            if (!checkForCalculation)
            {
                #region Niederlassung/Warenlieferer nicht benötigt

                // One else-if chain, so at most one of these messages appears: set but not
                // allowed, required but missing, longer than 50 characters, or whitespace only.
                // The whitespace check applies only when no object Id is set.
                if (!ossDaten.IsAllowedNiederlWarenl
                    && (!String.IsNullOrEmpty(ossDaten.NiederlWarenl_Old) || ossDaten.NiederWarenlObjId != 0))
                {
                    // The object Id wins when both the object Id and the text are set.
                    var prop = ossDaten.NiederWarenlObjId != 0 ? "NiederWarenlObjId" : "NiederlWarenl_Old";
                    if (!simpleErrors)
                        _setError(prop, "Es wurde eine Niederlassung/Warenlieferer bei den OSS (One-Stop-Shop) Daten angegeben, obwohl laut '" + new DescriptiveEnumConverter(typeof(SondermeldungOSSUmsatzArten)).ConvertToString(ossDaten.Umsatzart) + "' keine Niederlassung/Warenlieferer benötigt wird.");
                    else
                        _setError(prop, "Es wurde eine Niederlassung/Warenlieferer angegeben, obwohl keine Niederlassung/Warenlieferer benötigt wird.");
                }

                #endregion

                #region Niederlassung/Warenlieferer benötigt

                else if (ossDaten.IsAllowedNiederlWarenl && String.IsNullOrEmpty(ossDaten.NiederlWarenl_Old) && ossDaten.NiederWarenlObjId == 0)
                {
                    if (!simpleErrors)
                        _setError("NiederWarenlObjId", "Es wurde " + ossDaten.NiederlWarenlTitle + " bei den OSS (One-Stop-Shop) Daten für '" + new DescriptiveEnumConverter(typeof(SondermeldungOSSUmsatzArten)).ConvertToString(ossDaten.Umsatzart) + "' nicht angegeben.");
                    else
                        _setError("NiederWarenlObjId", "Es wurde " + ossDaten.NiederlWarenlTitle + " nicht angegeben.");
                }
                else if (!String.IsNullOrEmpty(ossDaten.NiederlWarenl_Old) && ossDaten.NiederlWarenl_Old.Length > 50)
                {
                    if (!simpleErrors)
                        _setError("NiederlWarenl_Old", ossDaten.NiederlWarenlTitle + " bei den OSS (One-Stop-Shop) Daten darf höchstens 50 Zeichen lang sein.");
                    else
                        _setError("NiederlWarenl_Old", ossDaten.NiederlWarenlTitle + " darf höchstens 50 Zeichen lang sein.");
                }
                else if (ossDaten.NiederWarenlObjId == 0 && !String.IsNullOrEmpty(ossDaten.NiederlWarenl_Old) && String.IsNullOrWhiteSpace(ossDaten.NiederlWarenl_Old))
                {
                    if (!simpleErrors)
                        _setError("NiederlWarenl_Old", ossDaten.NiederlWarenlTitle + " beinhaltet nur Leerzeichen bei den OSS (One-Stop-Shop) Daten, dies ist nicht zulässig.");
                    else
                        _setError("NiederlWarenl_Old", ossDaten.NiederlWarenlTitle + " beinhaltet nur Leerzeichen, dies ist nicht zulässig.");
                }

                #endregion

                #region Niederlassung/Warenlieferer prüfen

                // This runs independently of the chain above. A GueltigAb or GueltigBis equal to
                // DateTime.MinValue means no limit on that side.
                if (ossDaten.IsAllowedNiederlWarenl && ossDaten.NiederWarenlObjId != 0)
                {
                    if (!CheckLoadSondermeldungOSSMandantNiederlWarenl(new long[] { ossDaten.NiederWarenlObjId }).TryGetValue(ossDaten.NiederWarenlObjId, out var nieder))
                    {
                        if (!simpleErrors)
                            _setError("NiederWarenlObjId", $"Niederlassung/Warenlieferer mit der Id {ossDaten.NiederWarenlObjId} bei den OSS (One-Stop-Shop) Daten unbekannt.");
                        else
                            _setError("NiederWarenlObjId", $"Niederlassung/Warenlieferer mit der Id {ossDaten.NiederWarenlObjId} unbekannt.");
                    }
                    else if (nieder.GueltigAb > DateTime.MinValue && nieder.GueltigAb > date)
                    {
                        if (!simpleErrors)
                            _setError("NiederWarenlObjId", $"Die Niederlassung/Warenlieferer '{nieder.HandelsnameLand}', bei den OSS (One-Stop-Shop) Daten, darf erst ab Buchungsdatum {nieder.GueltigAb:d} verwendet werden.");
                        else
                            _setError("NiederWarenlObjId", $"Die Niederlassung/Warenlieferer '{nieder.HandelsnameLand}' darfst erst ab Buchungsdatum {nieder.GueltigAb:d} verwendet werden.");
                    }
                    else if (nieder.GueltigBis > DateTime.MinValue && nieder.GueltigBis < date)
                    {
                        if (!simpleErrors)
                            _setError("NiederWarenlObjId", $"Die Niederlassung/Warenlieferer '{nieder.HandelsnameLand}', bei den OSS (One-Stop-Shop) Daten, darf nur bis Buchungsdatum {nieder.GueltigBis:d} verwendet werden.");
                        else
                            _setError("NiederWarenlObjId", $"Die Niederlassung/Warenlieferer '{nieder.HandelsnameLand}' darf nur bis Buchungsdatum {nieder.GueltigBis:d} verwendet werden.");
                    }
                    else if (nieder.Art == SonderMeldungOSSArtNiederWarenl.FesteNiederlassung && ossDaten.Umsatzart != SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen && ossDaten.Umsatzart != SondermeldungOSSUmsatzArten.IglFernverkaeufeAusAnderenMitgliedsstaaten)
                    {
                        if (!simpleErrors)
                            _setError("NiederWarenlObjId", $"Die Niederlassung '{nieder.HandelsnameLand}', bei den OSS (One-Stop-Shop) Daten, ist bei der Umsatzart '" + new DescriptiveEnumConverter(typeof(SondermeldungOSSUmsatzArten)).ConvertToString(ossDaten.Umsatzart) + "' unzulässig.");
                        else
                            _setError("NiederWarenlObjId", $"Die Niederlassung '{nieder.HandelsnameLand}', ist bei der Umsatzart '" + new DescriptiveEnumConverter(typeof(SondermeldungOSSUmsatzArten)).ConvertToString(ossDaten.Umsatzart) + "' unzulässig.");
                    }
                    else if (nieder.Art == SonderMeldungOSSArtNiederWarenl.Warenlieferer &&
                            ossDaten.Umsatzart != SondermeldungOSSUmsatzArten.IglFernverkaeufeAusAnderenMitgliedsstaaten
                            )
                    {
                        if (!simpleErrors)
                            _setError("NiederWarenlObjId", $"Der Warenlieferer '{nieder.HandelsnameLand}', bei den OSS (One-Stop-Shop) Daten, ist bei der Umsatzart '" + new DescriptiveEnumConverter(typeof(SondermeldungOSSUmsatzArten)).ConvertToString(ossDaten.Umsatzart) + "' unzulässig.");
                        else
                            _setError("NiederWarenlObjId", $"Der Warenlieferer '{nieder.HandelsnameLand}', ist bei der Umsatzart '" + new DescriptiveEnumConverter(typeof(SondermeldungOSSUmsatzArten)).ConvertToString(ossDaten.Umsatzart) + "' unzulässig.");
                    }
                }

                #endregion
            }

            #endregion

            errors = internalErrs;
            // The caller receives the same list that was filled here. True means no property has a
            // message.
            return errors.Count == 0;
        }

        /// <summary>
        /// Erzeugt die Daten für die Vorerfassung (intern).
        /// </summary>
        /// <param name="buchungen">Die Auflistung der Buchungen (nur Finanzbuchhaltung), oder keine.</param>
        public void CreatePreAllocation(IEnumerable<BuchungBilanzBase> buchungen)
        {
            if (buchungen == null)
                throw new ArgumentNullException(nameof(buchungen));

            // The database is only asked for bookings with an Id above 0 that have no OSS info
            // yet. Bookings that are not IBuchung are filtered out here by the null-conditional,
            // but they throw in the loop below.
            var buchungIds = buchungen.Where(x => x.Id > 0 && (x as IBuchung)?.ZusatzInfo?.SondermeldungOSS == null).Select(x => x.Id).ToList();
            Dictionary<long, BuchungSondermeldungOSS> buchungenOssMaster = new Dictionary<long, BuchungSondermeldungOSS>();
            // This check is needed because CheckLoadLastSondermeldungOSS throws on an empty list.
            if (buchungIds.Count > 0)
                buchungenOssMaster = CheckLoadLastSondermeldungOSS(buchungIds);

            foreach (var buchung in buchungen)
            {
                IBuchung buchungTypped = buchung as IBuchung;
                // This throws in the middle of the loop. Bookings handled before it have already
                // been overwritten.
                if (buchungTypped == null)
                    throw new InvalidOperationException("Buchung ist keine IBuchung");

                // zuerst das Sondermeldung Konto holen
                Sachkonto kontoSondermeldung = FindKontoSondermeldung(buchung);
                if (kontoSondermeldung == null)
                    throw new InvalidOperationException("Buchung hat kein Sondermeldung Konto gesetzt.");

                // dann das zugehörige Konto (Personen- oder Geldkonto ist egal)
                Konto kontoOrt = GetKontenBuchung(buchung).FirstOrDefault(x => x != kontoSondermeldung);

                // eine neue Zusatzinfo vorbereiten
                BuchungZusatzInfoSondermeldungOSS newSondermeldungOss = new BuchungZusatzInfoSondermeldungOSS(kontoSondermeldung.Funktion.GetAssociatedSondermeldungOSSUmsatzArt());
                // 0 means no other account was found.
                newSondermeldungOss.TempKontoId = kontoOrt?.Id ?? 0;

                // ist schon was vorhanden (z.B. Änderung!!!) und die Umsatzart passt? und das Ort-Konto auch?
                if (buchungTypped.ZusatzInfo.SondermeldungOSS != null
                    && buchungTypped.ZusatzInfo.SondermeldungOSS.Umsatzart == newSondermeldungOss.Umsatzart
                    && (buchungTypped.ZusatzInfo.SondermeldungOSS.TempKontoId == 0
                        || buchungTypped.ZusatzInfo.SondermeldungOSS.TempKontoId == newSondermeldungOss.TempKontoId))
                {
                    // dann das kopieren
                    newSondermeldungOss.FuerLand = buchungTypped.ZusatzInfo.SondermeldungOSS.FuerLand;
                    newSondermeldungOss.BestimmungslandId = buchungTypped.ZusatzInfo.SondermeldungOSS.BestimmungslandId;
                    newSondermeldungOss.BestimmungslandSteuersatzEx = buchungTypped.ZusatzInfo.SondermeldungOSS.BestimmungslandSteuersatzEx;
                    newSondermeldungOss.UrsprungslandId = buchungTypped.ZusatzInfo.SondermeldungOSS.UrsprungslandId;
                    newSondermeldungOss.UrsprungslandSteuersatzEx = buchungTypped.ZusatzInfo.SondermeldungOSS.UrsprungslandSteuersatzEx;
                    if (newSondermeldungOss.IsAllowedNiederlWarenl)
                    {
                        newSondermeldungOss.NiederlWarenl_Old = buchungTypped.ZusatzInfo.SondermeldungOSS.NiederlWarenl_Old;
                        newSondermeldungOss.NiederWarenlObjId = buchungTypped.ZusatzInfo.SondermeldungOSS.NiederWarenlObjId;
                    }
                }
                // ist in der DB schon was vorhanden?
                else if (buchungTypped.ZusatzInfo.SondermeldungOSS == null
                            && buchungenOssMaster.TryGetValue(buchung.Id, out BuchungSondermeldungOSS dbOssInfo)
                            && dbOssInfo.Umsatzart == newSondermeldungOss.Umsatzart)
                {
                    newSondermeldungOss.FuerLand = dbOssInfo.FuerLand;
                    newSondermeldungOss.BestimmungslandId = dbOssInfo.BestimmungslandId;
                    // Only the rate of the selected side is taken from the database; the other
                    // side stays null. This matches ValidateOSSDaten, which reports a rate on the
                    // side that was not selected.
                    newSondermeldungOss.BestimmungslandSteuersatzEx = newSondermeldungOss.FuerLand == SonderMeldungOSSFor.Bestimmungsland ? (decimal?)dbOssInfo.BestimmungslandSteuersatz : null;
                    newSondermeldungOss.UrsprungslandId = dbOssInfo.UrsprungslandId;
                    newSondermeldungOss.UrsprungslandSteuersatzEx = newSondermeldungOss.FuerLand == SonderMeldungOSSFor.Ursprungsland ? (decimal?)dbOssInfo.UrsprungslandSteuersatz : null;
                    if (newSondermeldungOss.IsAllowedNiederlWarenl)
                    {
                        newSondermeldungOss.NiederlWarenl_Old = dbOssInfo.NiederlWarenl;
                        newSondermeldungOss.NiederWarenlObjId = dbOssInfo.NiederWarenlObjId;
                    }

                    // wichtig! Status der Änderung zurücksetzen
                    newSondermeldungOss.Changed = false;
                }
                else
                {
                    // kommt überhaupt für eine Ursprungsland in Betracht?
                    if (newSondermeldungOss.IsPossibleUrsprungsland == BuchungZusatzInfoSondermeldungOSS.UrsprungslandPossibles.ImpossibleOurLand)
                        newSondermeldungOss.FuerLand = SonderMeldungOSSFor.Bestimmungsland;
                    else if (newSondermeldungOss.IsPossibleUrsprungsland == BuchungZusatzInfoSondermeldungOSS.UrsprungslandPossibles.ImpossibleDestinationland)
                        newSondermeldungOss.FuerLand = SonderMeldungOSSFor.Bestimmungsland;

                    // STEUER!!! Datum nehmen
                    var date = BuchungBilanz.GetDatumBuchungSteuer(buchung);

                    // ab hier Vorerfassung aus Stammdaten vornehmen
                    if (newSondermeldungOss.FuerLand != SonderMeldungOSSFor.Unknown)
                    {
                        // The country and its VAT rate are pre-filled from the person account's
                        // data valid on the tax date. With no person account, or a LandId of 0 or
                        // less, nothing is filled.
                        var pKontoDaten = FindKontoPersonenkonto(buchung)?.FindDaten(date);
                        // Vorerfassung Land
                        if (pKontoDaten != null && pKontoDaten.LandId > 0)
                        {
                            // Steuersatz vorbereiten
                            decimal? prozentsatz = null;
                            // If the land is unknown, the country is still filled in, but without
                            // a rate.
                            if (CheckLoadLaenderRewe(new long[] { pKontoDaten.LandId }).TryGetValue(pKontoDaten.LandId, out var land))
                            {
                                prozentsatz = land.UmsatzsteuerCollection?.GetUmsatzsteuer(date)?.Prozentsatz;
                                // A rate of 0 is treated like no rate. Validation then reports the
                                // rate as missing instead of accepting 0.
                                if (prozentsatz == 0)
                                    prozentsatz = null;
                            }

                            // Only the side chosen in FuerLand receives the country and rate.
                            switch (newSondermeldungOss.FuerLand)
                            {
                                case SonderMeldungOSSFor.Ursprungsland:
                                    newSondermeldungOss.UrsprungslandId = pKontoDaten.LandId;
                                    newSondermeldungOss.UrsprungslandSteuersatzEx = prozentsatz;
                                    break;
                                case SonderMeldungOSSFor.Bestimmungsland:
                                    newSondermeldungOss.BestimmungslandId = pKontoDaten.LandId;
                                    newSondermeldungOss.BestimmungslandSteuersatzEx = prozentsatz;
                                    break;
                            }
                        }
                    }
                }

                // überschreiben auf jeden Fall
                buchungTypped.ZusatzInfo.SondermeldungOSS = newSondermeldungOss;
            }
        }

        #endregion

        #region Geladene Konten holen / Classeninteret cachen

        /// <summary>
        /// versucht die Konten der Buchung zu beschaffen.
        /// </summary>
        /// <param name="buchung">Buchung.</param>
        /// <returns>Gibt die Kontenauflistung wieder.</returns>
        private List<Konto> GetKontenBuchung(BuchungBilanzBase buchung)
        {
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));

            // The list always has two entries, Konto first and GKonto second. An entry is null
            // when the account is neither attached nor loadable.
            var dictKontenRuecklaeufer = new[] {
                (kontoId: buchung.KontoId, konto: buchung.Konto),
                (kontoId: buchung.GKontoId, konto: buchung.GKonto)
            };

            // fehlende Konten an einem Request holen
            var ids = dictKontenRuecklaeufer.Where(x => x.konto == null).Select(x => x.kontoId).Distinct();
            // This check is needed because CheckLoadKonten throws on an empty list. Missing
            // accounts are fetched in one request. The per-id calls below are then served from the
            // cache, except for Ids the loader did not return.
            if (ids.Any())
                CheckLoadKonten(ids);

            List<Konto> returns = new List<Konto>();
            foreach (var nj in dictKontenRuecklaeufer)
            {
                var kontoId = nj.kontoId;
                var konto = nj.konto;
                if (konto == null)
                    CheckLoadKonten(new long[] { kontoId }).TryGetValue(kontoId, out konto);

                returns.Add(konto);
            }

            return returns;
        }

        /// <summary>
        /// Versucht das Sondermeldungskonto zu bestimmen.
        /// </summary>
        /// <param name="buchung">Buchung.</param>
        /// <returns>Das Sondermeldungskonto oder null.</returns>
        public Sachkonto FindKontoSondermeldung(BuchungBilanzBase buchung)
        {
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));

            // This takes the first special-reporting Sachkonto, Konto before GKonto.
            return GetKontenBuchung(buchung).OfType<Sachkonto>().FirstOrDefault(x => x.IsSondermeldungKonto);
        }

        /// <summary>
        /// Versucht das Personenkonto zu bestimmen.
        /// </summary>
        /// <param name="buchung">Buchung.</param>
        /// <returns>Das Personenkonto oder null.</returns>
        public Personenkonto FindKontoPersonenkonto(BuchungBilanzBase buchung)
        {
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));

            // This takes the first Personenkonto, Konto before GKonto.
            return GetKontenBuchung(buchung).OfType<Personenkonto>().FirstOrDefault();
        }

        #region Konten

        /// <summary>
        /// Beschafft die angegebenen Konten aus dem Cache oder der Datenbank.
        /// </summary>
        /// <param name="kontenIds">Auflistung der benötigten Kontenids.</param>
        /// <returns>Dictionary mit key &amp; value. Key ist die Konten-Id und Value das Konto-Objektinstance.</returns>
        public Dictionary<long, Konto> CheckLoadKonten(IEnumerable<long> kontenIds)
        {
            if (kontenIds == null)
                throw new ArgumentNullException(nameof(kontenIds));

            if (!kontenIds.Any())
                throw new ArgumentException("Leere Auflistung übergeben.", nameof(kontenIds));

            // ein bisschen Locking
            lock (cachedKonten)
            {
                // Hash-Set erstellen
                var kontenIdsHash = kontenIds.ToHashSet();

                // Cached-Konten bereits vorhandenen extrahieren
                Dictionary<long, Konto> dictRet = cachedKonten.Where(x => kontenIdsHash.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value);

                // übrig bleiben jetzt noch die Konten, die abzurufen sind
                kontenIdsHash.RemoveWhere(x => dictRet.ContainsKey(x));

                if (kontenIdsHash.Count > 0)
                {
                    // nun das holen aller nötigen Konten
                    var fromDb = LoadKonten(kontenIdsHash);
                    // Entries with a null value are cached too, so they are not requested again.
                    // Ids the loader does not return stay uncached and are requested on every
                    // call. Null values are removed from the result.
                    foreach (var fromDbId in fromDb.Keys)
                    {
                        fromDb.TryGetValue(fromDbId, out var konto);
                        cachedKonten.Add(fromDbId, konto);
                        dictRet.Add(fromDbId, konto);
                    }
                }

                return dictRet.Where(x => x.Value != null).ToDictionary(x => x.Key, x => x.Value);
            }
        }

        #endregion

        #region Mandanten

        /// <summary>
        /// Beschafft die angegebenen Mandanten aus dem Cache oder der Datenbank.
        /// </summary>
        /// <param name="mandantId">Die id des benötigten Mandanten.</param>
        /// <returns>Der Mandant oder null.</returns>
        public Mandant CheckLoadMandant(long mandantId)
        {
            // ein bisschen Locking
            lock (cachedMandanten)
            {
                if (!cachedMandanten.TryGetValue(mandantId, out var mandant))
                {
                    // A null Mandant is cached as well. A missing Mandant is not looked up again
                    // until Dispose.
                    cachedMandanten.Add(mandantId, mandant = LoadMandant(mandantId));
                }

                return mandant;
            }
        }

        #endregion

        #region Steuerschlüssel (Nummer)

        /// <summary>
        /// Beschafft die Steuerschlüssel des angegebenen Archives aus dem Cache oder der Datenbank.
        /// </summary>
        /// <param name="archivKz">Archiv.</param>
        /// <returns>Die Steuerschlüssel, wenn nicht vorhanden dann eine leere Liste.</returns>
        public List<Steuerschluessel> CheckLoadSteuerschluessel(ArchivKennzeichnen archivKz)
        {
            if (archivKz == ArchivKennzeichnen.None)
                throw new ArgumentException("Kein Archiv angegeben.", nameof(archivKz));

            // ein bisschen Locking
            lock (cachedSteuerschluessel)
            {
                if (!cachedSteuerschluessel.TryGetValue(archivKz, out var cSteuerschluessel))
                {
                    // The cached list instance itself is returned, so all callers share it.
                    cachedSteuerschluessel.Add(archivKz, cSteuerschluessel = LoadSteuerschluessel(archivKz));
                }

                return cSteuerschluessel;
            }
        }

        #endregion

        #region Wirtschaftsjahr

        /// <summary>
        /// Lädt, falls nötig, das Wirtschaftsjahr anhand des angegebenen Datums.
        /// </summary>
        /// <param name="mandantId">Id des Mandanten.</param>
        /// <param name="date">Datum.</param>
        /// <returns>Das gefundene Wirtschaftsjahr oder null.</returns>
        protected Wirtschaftsjahr CheckLoadWirtschaftsjahrByDate(long mandantId, DateTime date)
        {
            lock (cachedMandWirtschaftsjahre)
            {
                // The list for a Mandant is created empty on first access. It grows by one fiscal
                // year per date that is not yet covered.
                if (!cachedMandWirtschaftsjahre.TryGetValue(mandantId, out var wirtschaftsJahre))
                {
                    cachedMandWirtschaftsjahre.Add(mandantId, wirtschaftsJahre = new List<Wirtschaftsjahr>());
                }

                // Both bounds are inclusive and compared by date.
                var wj = wirtschaftsJahre.FirstOrDefault(x => x.Beginndatum.Date <= date.Date && x.Endedatum >= date.Date);
                if (wj == null)
                {
                    // A null result is not cached, so every later miss for such a date calls the
                    // loader again. The fiscal year is loaded with its chart of accounts.
                    wj = LoadWirtschaftsjahrByDate(mandantId, date, true);
                    if (wj != null)
                        wirtschaftsJahre.Add(wj);
                }
                return wj;
            }
        }

        #endregion

        #region Sondermeldung Master OSS (One-Stop-Shop)

        /// <summary>
        /// Loads the Master-OSS or Sondermeldungsdaten.
        /// </summary>
        /// <param name="buchungIds">The Id of the Buchung(en).</param>
        /// <returns>Die angeforderten geladenen Daten.</returns>
        protected Dictionary<long, BuchungSondermeldungOSS> CheckLoadLastSondermeldungOSS(IEnumerable<long> buchungIds)
        {
            if (buchungIds == null)
                throw new ArgumentNullException(nameof(buchungIds));

            if (!buchungIds.Any())
                throw new ArgumentException("Leere Auflistung übergeben.", nameof(buchungIds));

            // ein bisschen Locking
            lock (cachedBuchungSondermeldungOSS)
            {
                // Hash-Set erstellen
                var buchungIdsHash = buchungIds.ToHashSet();

                // Cached Daten bereits vorhandenen extrahieren
                Dictionary<long, BuchungSondermeldungOSS> dictRet = cachedBuchungSondermeldungOSS.Where(x => buchungIdsHash.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value);

                // übrig bleiben jetzt noch die Daten, die abzurufen sind
                buchungIdsHash.RemoveWhere(x => dictRet.ContainsKey(x));

                if (buchungIdsHash.Count > 0)
                {
                    // nun das holen aller nötigen Daten
                    var fromDb = LoadLastSondermeldungOSS(buchungIdsHash);
                    // Same caching rules as for accounts: null values are cached, Ids that are not
                    // returned stay uncached, and null values are removed from the result.
                    foreach (var fromDbId in fromDb.Keys)
                    {
                        fromDb.TryGetValue(fromDbId, out var sondermeldragOssMasterBuchung);
                        cachedBuchungSondermeldungOSS.Add(fromDbId, sondermeldragOssMasterBuchung);
                        dictRet.Add(fromDbId, sondermeldragOssMasterBuchung);
                    }
                }

                return dictRet.Where(x => x.Value != null).ToDictionary(x => x.Key, x => x.Value);
            }
        }

        #endregion

        #region Länder

        /// <summary>
        /// Beschafft die angegebenen Länder aus dem Cache oder der Datenbank.
        /// </summary>
        /// <param name="laenderIds">Auflistung der benötigten Länder Ids.</param>
        /// <returns>Dictionary mit key &amp; value. Key ist die id und Value das Land-Objektinstance.</returns>
        protected Dictionary<long, Land> CheckLoadLaenderRewe(IEnumerable<long> laenderIds)
        {
            if (laenderIds == null)
                throw new ArgumentNullException(nameof(laenderIds));

            if (!laenderIds.Any())
                throw new ArgumentException("Leere Auflistung übergeben.", nameof(laenderIds));

            // ein bisschen Locking
            lock (cachedLaender)
            {
                // Hash-Set erstellen
                var laenderIdsHash = laenderIds.ToHashSet();

                // Cached-Länder bereits vorhandenen extrahieren
                Dictionary<long, Land> dictRet = cachedLaender.Where(x => laenderIdsHash.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value);

                // übrig bleiben jetzt noch die Länder, die abzurufen sind
                laenderIdsHash.RemoveWhere(x => dictRet.ContainsKey(x));

                if (laenderIdsHash.Count > 0)
                {
                    // nun das holen aller nötigen Länder
                    var fromDb = LoadLaenderRewe(laenderIdsHash);
                    foreach (var fromDbId in fromDb.Keys)
                    {
                        fromDb.TryGetValue(fromDbId, out var land);
                        cachedLaender.Add(fromDbId, land);
                        dictRet.Add(fromDbId, land);
                    }
                }

                return dictRet.Where(x => x.Value != null).ToDictionary(x => x.Key, x => x.Value);
            }
        }

        #endregion

        #region Niederlassung/Warenlieferer

        /// <summary>
        /// Lädt vom Server die angegebenen Sondermeldung OSS Mandant OSS Niederlassung.
        /// </summary>
        /// <param name="ossNiederlWarenIds">Die Ids der Niederlassung/Warenlieferer.</param>
        /// <returns>Gibt die entsprechenden Daten zur spätere Verwendung wieder.</returns>
        protected Dictionary<long, OssNiederlWarenl> CheckLoadSondermeldungOSSMandantNiederlWarenl(IEnumerable<long> ossNiederlWarenIds)
        {
            // Unlike the other list loaders, an empty list is accepted here. The loader is not
            // called then, and the result is empty.
            if (ossNiederlWarenIds == null)
                throw new ArgumentNullException(nameof(ossNiederlWarenIds));

            // ein bisschen Locking
            lock (cachedNiederlWarenl)
            {
                // Hash-Set erstellen
                var ossNiederlWarenIdsHash = ossNiederlWarenIds.ToHashSet();

                // Cached Daten bereits vorhandenen extrahieren
                Dictionary<long, OssNiederlWarenl> dictRet = cachedNiederlWarenl.Where(x => ossNiederlWarenIdsHash.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value);

                // übrig bleiben jetzt noch die Daten, die abzurufen sind
                ossNiederlWarenIdsHash.RemoveWhere(x => dictRet.ContainsKey(x));

                if (ossNiederlWarenIdsHash.Count > 0)
                {
                    // nun das holen aller nötigen Daten
                    var fromDb = LoadSondermeldungOSSMandantNiederlWarenl(ossNiederlWarenIdsHash);
                    foreach (var fromDbId in fromDb.Keys)
                    {
                        fromDb.TryGetValue(fromDbId, out var niederlassung);
                        cachedNiederlWarenl.Add(fromDbId, niederlassung);
                        dictRet.Add(fromDbId, niederlassung);
                    }
                }

                return dictRet.Where(x => x.Value != null).ToDictionary(x => x.Key, x => x.Value);
            }
        }

        #endregion

        #endregion

        #region Abstracte Methode (zu erbende Klasse implementiert diese)

        /// <summary>
        /// Läd die angeforderten Konten, von der zu erbenden Klasse.
        /// </summary>
        /// <param name="kontenIds">Auflistung der benötigten Kontenids.</param>
        /// <returns>Dictionary mit key &amp; value. Key ist die Konten-Id und Value das Konto-Objektinstance.</returns>
        protected abstract Dictionary<long, Konto> LoadKonten(IEnumerable<long> kontenIds);

        /// <summary>
        /// Läd den angeforderten Mandanten, von der zu erbenden Klasse.
        /// </summary>
        /// <param name="mandantId">Id des Mandanten.</param>
        /// <returns>Der Mandant oder null.</returns>
        protected abstract Mandant LoadMandant(long mandantId);

        /// <summary>
        /// Lädt die zum Server gehörenden Steuerschlüssel für das angegebene Archiv.
        /// </summary>
        /// <param name="archivKz">Archiv.</param>
        /// <returns>Diese, wenn nicht vorhzeitg abgebrochen wird.</returns>
        protected abstract List<Steuerschluessel> LoadSteuerschluessel(ArchivKennzeichnen archivKz);

        /// <summary>
        /// Läd das angeforderte Wirtschaftsjahr, von der zu erbenden Klasse.
        /// </summary>
        /// <param name="mandantId">Id des Mandanten.</param>
        /// <param name="date">Datum.</param>
        /// <param name="loadKontenplan">Angabe, ob der (Konten)Plan mit geladen werden soll.</param>
        /// <returns>Das gefundene Wirtschaftsjahr oder null.</returns>
        protected abstract Wirtschaftsjahr LoadWirtschaftsjahrByDate(long mandantId, DateTime date, bool loadKontenplan);

        /// <summary>
        /// Loads the Master-OSS or Sondermeldungsdaten, von der zu erbenden Klasse.
        /// </summary>
        /// <param name="buchungIds">The Id of the Buchung(en).</param>
        /// <returns>Die angeforderten geladenen Daten.</returns>
        protected abstract Dictionary<long, BuchungSondermeldungOSS> LoadLastSondermeldungOSS(IEnumerable<long> buchungIds);

        /// <summary>
        /// Läd die angeforderten Länder vom Server.
        /// </summary>
        /// <param name="laenderIds">Auflistung der benötigten Länderids.</param>
        /// <returns>Dictionary mit key &amp; value. Key ist die id und Value das Land-Objektinstance.</returns>
        protected abstract Dictionary<long, DrariRia.Land> LoadLaenderRewe(IEnumerable<long> laenderIds);

        /// <summary>
        /// Lädt vom Server die angegebenen Sondermeldung OSS Mandant OSS Niederlassung.
        /// </summary>
        /// <param name="ossNiederlWarenIds">Die Ids der Niederlassung/Warenlieferer.</param>
        /// <returns>Gibt die entsprechenden Daten zur spätere Verwendung wieder.</returns>
        protected abstract Dictionary<long, OssNiederlWarenl> LoadSondermeldungOSSMandantNiederlWarenl(IEnumerable<long> ossNiederlWarenIds);

        /// <summary>
        /// Berechnet die Buchung.
        /// </summary>
        /// <param name="buchung">Buchung inklusive Sondermeldung OSS.</param>
        /// <param name="errors">Ggf. die Fehlermeldungen.</param>
        /// <returns>Wurde die Berechnung fehlerfrei durchgeführt.</returns>
        public abstract bool CalcBuchung(ref BuchungBilanzBase buchung, out List<string> errors);

        #endregion

        #region Properties

        /// <summary>
        /// Cache: konten, die schon abgerufen wurden.
        /// </summary>
        private readonly Dictionary<long, Konto> cachedKonten = new Dictionary<long, Konto>();

        /// <summary>
        /// Cache: Länder, die schon abgerufen wurden.
        /// </summary>
        private readonly Dictionary<long, DrariRia.Land> cachedLaender = new Dictionary<long, DrariRia.Land>();

        /// <summary>
        /// Cache: Mandanten, die schon abgerufen wurden.
        /// </summary>
        private readonly Dictionary<long, DrariRia.Mandant> cachedMandanten = new Dictionary<long, DrariRia.Mandant>();

        /// <summary>
        /// Cache: Niederlassung/Warenlieferer by Id, already loaded.
        /// </summary>
        private readonly Dictionary<long, OssNiederlWarenl> cachedNiederlWarenl = new Dictionary<long, OssNiederlWarenl>();

        /// <summary>
        /// Cache: Sondermeldung-OSS-Daten für die angegebene BuchungId.
        /// </summary>
        private readonly Dictionary<long, BuchungSondermeldungOSS> cachedBuchungSondermeldungOSS = new Dictionary<long, BuchungSondermeldungOSS>();

        /// <summary>
        /// Cache: Steuerschlüssel, die schon abgerufen wurden.
        /// </summary>
        private readonly Dictionary<ArchivKennzeichnen, List<Steuerschluessel>> cachedSteuerschluessel = new Dictionary<ArchivKennzeichnen, List<Steuerschluessel>>();

        /// <summary>
        /// Cache: Wirtschaftsjahre, die schon abgerufen wurden.
        /// </summary>
        private readonly Dictionary<long, List<Wirtschaftsjahr>> cachedMandWirtschaftsjahre = new Dictionary<long, List<Wirtschaftsjahr>>();

        /// <summary>
        /// Freigabe, gerufen vom Finalizer oder einer externen Methode (interface IDisposable).
        /// </summary>
        /// <param name="disposing">Aufruf per Finalizer (false), sonst true.</param>
        protected virtual void Dispose(bool disposing)
        {
            // This clears every cache. Further calls on the instance load everything again. The
            // finalizer takes the same path.
            cachedKonten.Clear();
            cachedLaender.Clear();
            cachedMandanten.Clear();
            cachedNiederlWarenl.Clear();
            cachedBuchungSondermeldungOSS.Clear();
            cachedSteuerschluessel.Clear();
            cachedMandWirtschaftsjahre.Clear();
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Gibt die zwischengespeicherten Daten frei.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The caches are already cleared, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
