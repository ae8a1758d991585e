/*
 * Turns a single Access booking into a Postgre import booking, either new or updating an existing
 * one. It then registers that booking with the shared ImportDatas as importable, deletable after
 * import, or already mapped, or records warnings that keep it out. CheckImportable resolves
 * accounts, tax keys and cost objects, copies the booking fields, runs Berechnung and picks the
 * registration. Gewinnverbuchungen are only collected there, so CheckImportableGewinnverbuchung
 * must run afterwards to reconcile them with the existing Postgre ones.
 * CheckImportableVerrechnungsbuchungen then links stored importable bookings to their
 * MultiBuchungVerrechnung, and CheckLoadImportSteuerschluessel fills the tax key cache held in the
 * import settings on first use.
 */
using System;
using System.Collections.Generic;

using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Stamm;
using DrariRia;
using Vallalia.Util;

namespace Vallalia.Rechnungswesen {
  public sealed partial class AccessBuchungManager : BuchungBilanzManager {

    /// <summary>
    /// Returns silently for bookings that are out of scope and adds warnings for bookings that
    /// cannot be imported. The lookups are keyed as follows: gueltigeVbErfPsqls by Access ErfNr,
    /// buchungenPostgre by PsqlId, buchungenPostgreDeletedImported by ErfNr, and buchungenAccess by
    /// ErfNr, which is used to find the main booking of a split.
    /// </summary>
    private void CheckImportable( VallaliaConnectionPool conPool,
                                  AccessBuchung vbBuchung,
                                  ImportDatas import,
                                  KeyValuePair<Wirtschaftsjahr, Zeitraum> wjZr,
                                  BuchungBilanzTypen typ,
                                  BuchungswertKennzeichen betragTyp,
                                  Dictionary<Int32, PsqlIdObject> gueltigeVbErfPsqls,
                                  Dictionary<Int64, BuchungBilanzImport> buchungenPostgre,
                                  Dictionary<Int32, BuchungBilanzImport> buchungenPostgreDeletedImported,
                                  SortedDictionary<Int32, AccessBuchung> buchungenAccess ) {
      var wj = wjZr.Key;
      var zeitraum = wjZr.Value;
      // A booking needs a Konto and a GKonto; only a Gewinnverbuchung may lack the GKonto.
      if ( vbBuchung.KontoNr <= 0 ||
           ( vbBuchung.GKontoNr <= 0 &&
             !vbBuchung.IsGewinnverbuchung ) ) return;

      // Gewinnverbuchungen are only processed when the import settings allow syncing them.
      if ( vbBuchung.IsGewinnverbuchung &&
           !import.Settings.CanSyncGewinnverbuchung ) return;

      // hier werden die konsolidierten Buchungungen, die wir nicht brauchen, rausgefiltert
      if ( vbBuchung.KonsoMandant > 0 ) return;

      // The booking date must lie inside the Wirtschaftsjahr, both ends included. For example,
      // with a year from 2023-01-01 to 2023-12-31, a booking dated 2024-01-02 is skipped.
      if ( !(wj.Beginndatum <= vbBuchung.Datum &&
              wj.Endedatum >= vbBuchung.Datum ) ) return;

      PsqlIdObject vbPg;
      // When the ErfNr has no known PsqlIdObject, a fresh one is built from the Zeitraum number
      // and Buchungsart.
      if ( !gueltigeVbErfPsqls.TryGetValue( vbBuchung.ErfNr, out vbPg ) ) {
        vbPg = new PsqlIdObject( zeitraum.Nummer, vbBuchung.Buchungsart ) {
          Erfassung = vbBuchung.ErfNr
        };
      }

      // An already imported PsqlIdObject ends the check unless status checking is disabled in the
      // settings.
      if ( !import.Settings.StatusCheckDisabled &&
           vbPg.PsqlId != 0 &&
           vbPg.Status == PsqlIdStatus.Imported ) return;

      // wenn Id == 0 muss es eine neue Buchung sein
      if ( vbPg.PsqlId == 0 ||
           !buchungenPostgre.TryGetValue( vbPg.PsqlId, out var buchung ) ) {
        // For a deleted Access booking, the earlier imported deleted Postgre booking with the same
        // ErfNr is reused if there is one; in every other case a new Access-sourced booking is
        // created.
        if ( vbBuchung.Geloescht == false ||
             buchungenPostgreDeletedImported.TryGetValue( vbBuchung.ErfNr, out buchung ) == false )
          buchung = new BuchungBilanzImport {
            Quelle = Buchungsquellen.Access
          };

        // nur wenn es in der Vorprogrammdatenbank gelöscht wird, existiert
        // nur ein PsqlIdObject in den Datenbanken.
        if ( buchung.Id > 0 &&
             buchung.Geloescht ) {
          // A reused deleted booking takes the Access ErfNr as its Nummer.
          buchung.Nummer = vbBuchung.ErfNr;
        }
      }

      // Both flags are set before any amounts are calculated, so they are in effect for Berechnung
      // further down.
      buchung.ZusatzInfo.IgnoreKz13b = true;
      buchung.ZusatzInfo.IgnoreUStVAKorrektur = true;
      var startChanging = false;
      // startChanging records whether this call opened the Zusatz calculation bracket. The finally
      // block then closes only a bracket opened here and leaves an outer one alone.
      if ( !buchung.ZusatzBetraege.IsCalculatingStart ) {
        buchung.ZusatzBetraege.StartCalculatingZusatz();
        startChanging = true;
      }
      try {
        Konto konto = null;
        Konto gKonto = null;
        Konto sonderKonto = null;
        Konto sonderGKonto = null;
        var error = ImportExportWarnings.NoWarning;
        // Account errors only set checkLater, so all four accounts are checked and reported before
        // the booking is dropped.
        var checkLater = false;

        // prüfen ob Konto in Postgre vergeben ist
        if ( ( error = TryGetImportKonto( Pool, import.Settings, vbBuchung.KontoNr, out var missingKontoNr, out konto, out var foundKontoNr ) ) != ImportExportWarnings.NoWarning ) {
          import.AddWarning( error, vbBuchung, foundKontoNr );
          // A missingKontoNr of 0 means no other number was reported, so the Access account number
          // itself is recorded as missing.
          if ( error == ImportExportWarnings.MissingKonten ) import.AddMissingKonto( missingKontoNr == 0 ? vbBuchung.KontoNr : missingKontoNr );
          checkLater = true;
        }

        // bei einer Gewinnverbuchung muss das GKonto nicht geprüft werden
        if ( !vbBuchung.IsGewinnverbuchung ) {
          // prüfen ob Konto in Postgre vergeben ist
          if ( ( error = TryGetImportKonto( Pool, import.Settings, vbBuchung.GKontoNr, out missingKontoNr, out gKonto, out foundKontoNr ) ) != ImportExportWarnings.NoWarning ) {
            import.AddWarning( error, vbBuchung, foundKontoNr );
            if ( error == ImportExportWarnings.MissingKonten ) import.AddMissingKonto( missingKontoNr == 0 ? vbBuchung.GKontoNr : missingKontoNr );
            checkLater = true;
          }
        }

        // prüfen ob Sammelkonto in Postgre vergeben ist
        if ( vbBuchung.KontoSammelkontoNr > 0 &&
             ( error = TryGetImportKonto( Pool, import.Settings, vbBuchung.KontoSammelkontoNr, out missingKontoNr, out sonderKonto, out foundKontoNr ) ) != ImportExportWarnings.NoWarning ) {
          // For a deleted booking, a Sammelkonto that cannot be resolved is dropped instead of
          // blocking the import.
          if ( vbBuchung.Geloescht ) {
            sonderKonto = null;
          } else {
            import.AddWarning( error, vbBuchung, foundKontoNr );
            if ( error == ImportExportWarnings.MissingKonten ) import.AddMissingKonto( missingKontoNr == 0 ? vbBuchung.KontoSammelkontoNr : missingKontoNr );
            checkLater = true;
          }
        }
        // wenn das Kontoobjekt kein Sachkonto ist, wird die Buchung nicht importiert
        else if ( sonderKonto != null &&
                  sonderKonto as Sachkonto == null ) {
          import.AddWarning( ImportExportWarnings.Unidentified, vbBuchung, $"Konto mit Indexnummer {sonderKonto.Nummer} ist kein gültiges Sammelkonto." );
          // This branch also runs when no Sammelkonto number is given or the lookup succeeded; a
          // resolved account that is not a Sachkonto rejects the booking.
          checkLater = true;
        }

        // prüfen ob Gegensammelkonto in Postgre vergeben ist
        if ( vbBuchung.GKontoSammelkontoNr > 0 &&
             ( error = TryGetImportKonto( Pool, import.Settings, vbBuchung.GKontoSammelkontoNr, out missingKontoNr, out sonderGKonto, out foundKontoNr ) ) != ImportExportWarnings.NoWarning ) {
          if ( vbBuchung.Geloescht ) {
            sonderGKonto = null;
          } else {
            import.AddWarning( error, vbBuchung, foundKontoNr );
            // Same handling for the Gegensammelkonto as for the Sammelkonto above.
            if ( error == ImportExportWarnings.MissingKonten ) import.AddMissingKonto( missingKontoNr == 0 ? vbBuchung.GKontoSammelkontoNr : missingKontoNr );
            checkLater = true;
          }
        }
        // wenn das Kontoobjekt kein Sachkonto ist, wird die Buchung nicht importiert
        else if ( sonderGKonto != null &&
                  sonderGKonto as Sachkonto == null ) {
          import.AddWarning( ImportExportWarnings.Unidentified, vbBuchung, $"Konto mit Indexnummer {sonderGKonto.Nummer} ist kein gültiges Sammelkonto." );
          checkLater = true;
        }

        // falls ein Fehler von einem Konto gefunden wurde, wird diese
        // Buchung nicht weiter importiert
        if ( checkLater ) return;

        // sollHaben is a local copy, because a zero amount without a flag is defaulted to Soll
        // without touching the Access booking.
        var sollHaben = vbBuchung.SollHaben;

        // denke gebuchten Betrag auf 0 prüfen
        if ( vbBuchung.Betrag == 0M &&
             sollHaben == SollHabenKennzeichen.None ) {
          // A nonzero amount without a Soll/Haben flag is rejected, and for a deleted booking this
          // happens without a warning.
          sollHaben = SollHabenKennzeichen.Soll;
        }
        else if ( sollHaben == SollHabenKennzeichen.None ) {
          // Bei gelöschte Buchungen wird keine Warnung ausgegeben wenn Fehler vorliegen. Wobei es schon vorher geprüft wird
          if ( !vbBuchung.Geloescht ) {
            import.AddWarning( ImportExportWarnings.Unidentified, vbBuchung, $"Kein Soll/Haben Kennzeichen in der Vorprogramm Buchung gesetzt." );
          }
          return;
        }

        // prüfen ob die benötigten Steuerschlüssel Tabellen geladen sind
        if ( vbBuchung.StSNr != 0 ||
             vbBuchung.SkontoStsNr != 0 ) {
          // The tax key cache is only loaded when the booking actually refers to a tax key.
          CheckLoadImportSteuerschluessel( import.Settings );
        }

        // prüfen ob die benötigten SOLMEREX/KTR Tabellen geladen sind
        if ( vbBuchung.SolmerexNr != 0 ||
             vbBuchung.KtrNr != 0 ) {
          // Cost centre and cost unit tables are loaded on demand for the numbers this booking
          // uses.
          CheckLoadImportKostenstellenTraeger( conPool, import.Settings, vbBuchung.SolmerexNr, vbBuchung.KtrNr );
        }

        buchung.Import = import;
        buchung.VbBuchung = vbBuchung;

        // prüfen ob Buchung bereits in Postgre bearbeitet wurde
        var changed = !buchung.Changed &&
                      buchung.MandantId == import.Settings.PgMandant.Id &&
                      buchung.WirtschaftsjahrId == wj.Id &&
                      buchung.KontoId == konto.Id &&
                      buchung.GKontoId == ( gKonto == null ? 0 : gKonto.Id ) &&
                      buchung.SammelKontoId == ( sonderKonto as Sachkonto == null ? 0 : sonderKonto.Id ) &&
                      buchung.SammelGKontoId == ( sonderGKonto as Sachkonto == null ? 0 : sonderGKonto.Id )
                      ? false
                      : true;

        // The changed value above is computed before these assignments overwrite the ids. It is
        // true when the booking was already marked Changed, or when Mandant, Wirtschaftsjahr or
        // any of the four account ids differs from the resolved objects.
        buchung.Mandant = import.Settings.PgMandant;
        buchung.Wirtschaftsjahr = wj;
        buchung.Konto = konto;
        // Each id is zeroed explicitly whenever its object is null, so an id left over from the
        // stored booking does not remain.
        if ( buchung.Konto == null ) buchung.KontoId = 0;
        buchung.GKonto = gKonto;
        if ( buchung.GKonto == null ) buchung.GKontoId = 0;
        buchung.SammelKonto = sonderKonto as Sachkonto;
        if ( buchung.SammelKonto == null ) buchung.SammelKontoId = 0;
        buchung.SammelGKonto = sonderGKonto as Sachkonto;
        if ( buchung.SammelGKonto == null ) buchung.SammelGKontoId = 0;
        buchung.Changed = changed;

        buchung.Typ = typ;

        buchung.Zusatztext = vbBuchung.Text;
        buchung.Belegdatum = vbBuchung.Datum;
        buchung.Belegnummer = vbBuchung.Belegnummer;
        buchung.Belegnummer2 = vbBuchung.Belegnummer2;

        var betrag = vbBuchung.Betrag;
        buchung.SollHaben = sollHaben;
        buchung.Betrag = betrag;
        buchung.Menge = vbBuchung.Menge;

        buchung.KeinAnlag = vbBuchung.KeinAnlag;
        buchung.IdNummerBinnenmarkt = vbBuchung.IDNummerBinenmarkt;
        buchung.KZErfassungsdruck = vbBuchung.KzErfassungsdruck;
        // A nonzero WirtschaftsjahrMUeB is mapped through TryGetVb13B to its Postgre number; an
        // unknown or zero value gives 0.
        if ( vbBuchung.WirtschaftsjahrMUeB != 0 &&
             UStVA13BSachverhalt.TryGetVb13B( ( Int16 )vbBuchung.WirtschaftsjahrMUeB, out var sachverhalt ) ) {
          buchung.UStVA13B = sachverhalt.NummerPg;
        }
        else {
          buchung.UStVA13B = 0;
        }

        // nur vorläufige Buchungen
        if ( vbBuchung.Buchungsart == Buchungsarten.Vorlaeufig ) {
          // A vorläufige booking whose text starts with '#', for example "#Beleg fehlt", is marked
          // Incomplete.
          buchung.Status = !String.IsNullOrEmpty( vbBuchung.Text ) && vbBuchung.Text.StartsWith( "#" )
                           ? Buchungsstatus.Incomplete
                           : Buchungsstatus.NotSet;

          if ( vbBuchung.MonatUmsatzsteuer > 0 ) {
            // The period is built as yyyymm from the booking year. For example, Datum 2023-05-10
            // with MonatUmsatzsteuer 3 gives 202303.
            buchung.UStVAZeitraum = vbBuchung.Datum.Year * 100 + vbBuchung.MonatUmsatzsteuer;
          }
          else {
            buchung.UStVAZeitraum = 0;
          }

          if ( vbBuchung.MonatBinnenmarkt > 0 ) {
            // Same yyyymm encoding for the ZM period, e.g. year 2023 with MonatBinnenmarkt 11
            // gives 202311.
            buchung.ZMZeitraum = vbBuchung.Datum.Year * 100 + vbBuchung.MonatBinnenmarkt;
          }
          else {
            buchung.ZMZeitraum = 0;
          }
        }

        // Comments are only taken over for non-deleted bookings that have no comments yet, and
        // they are dated to the end of the Wirtschaftsjahr.
        if ( !vbBuchung.Geloescht &&
             !buchung.HasKommentare ) {
          if ( !string.IsNullOrEmpty( vbBuchung.Kommentar ) ) {
            var kommentar = new GliederungKontoKommentar {
              MandantId = buchung.MandantId,
              WirtschaftsjahrId = buchung.WirtschaftsjahrId,
              Stichtag = buchung.Wirtschaftsjahr.Endedatum,
              Buchung = buchung,
              Kommentar = vbBuchung.Kommentar
            };
            buchung.ImportKommentare = new List<GliederungKontoKommentar> { kommentar };
          }
          // An incomplete Hauptbuch booking also gets an InfoBrief comment made from its text with
          // the leading '#' removed, so "#Beleg fehlt" becomes "Beleg fehlt".
          if ( !String.IsNullOrEmpty( buchung.Zusatztext ) &&
               buchung.Typ == BuchungBilanzTypen.HaupbuchFinanzbuchung && // diese Info gibt es nicht beim KorrigiertVorlaeufig
               buchung.Status == Buchungsstatus.Incomplete ) {
            var kommentar = new GliederungKontoKommentar {
              MandantId = buchung.MandantId,
              WirtschaftsjahrId = buchung.WirtschaftsjahrId,
              Stichtag = buchung.Wirtschaftsjahr.Endedatum,
              Buchung = buchung,
              Kommentar = buchung.Zusatztext.TrimStart( '#' ),
              InfoBrief = true
            };
            if ( buchung.ImportKommentare == null ) {
              buchung.ImportKommentare = new List<GliederungKontoKommentar> { kommentar };
            }
            else {
              buchung.ImportKommentare.Add( kommentar );
            }
          }
        }

        // der BuchungscodeZusatz wird dazu verwendet, damit man im Nachhinein erkenenn
        // kann welche Buchungen es bereits gab.
        if ( vbBuchung.Buchungsart == Buchungsarten.Vorlaeufig ) {
          // For example, VbMandantNr 12, Zeitraum 3 and ErfNr 4711 give "[M:12] [Zr:3]
          // [VbBuch:4711,n]", where n is the numeric Buchungsart.
          buchung.BuchungscodeZusatz = $"[M:{import.Settings.VbMandantNr}] [Zr:{vbBuchung.Zeitraum}] [VbBuch:{vbBuchung.ErfNr},{( int )vbBuchung.Buchungsart}]";
        }
        else if ( buchung.BuchungscodeZusatz == null ) {
          // Other booking kinds keep an existing BuchungscodeZusatz, and a null one becomes empty.
          buchung.BuchungscodeZusatz = string.Empty;
        }

        // A set workflow flag always decides the code. When the flag is null, an existing code is
        // kept and only an Undefined one is derived through GetBuchungscode.
        if ( vbBuchung.IsWorkflowUndGeprueft != null ) {
          if ( vbBuchung.IsWorkflowUndGeprueft.Value ) {
            buchung.Buchungscode = Buchungscodes.ErfassungGeprueft;
          }
          else if ( !vbBuchung.IsWorkflowUndGeprueft.Value ) {
            buchung.Buchungscode = Buchungscodes.ErfassungNichtGeprueft;
          }
        }
        else if ( buchung.Buchungscode == Buchungscodes.Undefined ) {
          buchung.Buchungscode = GetBuchungscode( vbBuchung );
        }

        // DateTime.FromOADate(0) is the OLE Automation zero date, 1899-12-30. Dates at or before
        // it are treated as empty and stored as MinValue.
        if ( vbBuchung.Datum2 > DateTime.FromOADate( 0 ) ) {
          buchung.Faelligdatum = vbBuchung.Datum2;
        }
        else {
          buchung.Faelligdatum = DateTime.MinValue;
        }

        // Same empty-date rule for KzDatumKD.
        if ( vbBuchung.KzDatumKD > DateTime.FromOADate( 0 ) ) {
          buchung.KzDatumKD = vbBuchung.KzDatumKD;
        }
        else {
          buchung.KzDatumKD = DateTime.MinValue;
        }

        // Periodendatum
        var periodenDatum = DateTime.MinValue; 
        // For vorläufige bookings, MandantMUeB holds a yyyyMM number; for example, 202305 parses
        // to May 2023. With a null provider, the parse uses the current culture.
        if ( vbBuchung.MandantMUeB > 0 &&
             vbBuchung.Buchungsart == Buchungsarten.Vorlaeufig ) {
          if ( DateTime.TryParseExact( vbBuchung.MandantMUeB.ToString(),
                                       "yyyyMM",
                                       null,
                                       System.Globalization.DateTimeStyles.None,
                                       out var periode ) ) {
            // wenn nicht Periodenbuchhaltung das gleich wie Belegdatum ist soll
            // das Periodendatum nicht importiert werden.
            if ( wj.Periodenbuchhaltung ||
                 periode.Month != buchung.Belegdatum.Month ||
                 periode.Year != buchung.Belegdatum.Year ) {
              // A period in the first month of the Wirtschaftsjahr uses the exact start date. For
              // example, a year starting 2023-07-15 with period 202307 gives 2023-07-15, while
              // period 202308 gives 2023-08-01.
              if ( periode.Year != wj.Beginndatum.Year ||
                   periode.Month != wj.Beginndatum.Month ) {
                periodenDatum = new DateTime( periode.Year, periode.Month, 1 ).Date;
              }
              else {
                periodenDatum = wj.Beginndatum.Date;
              }
            }
          }
          else if ( wj.Periodenbuchhaltung ) {
            import.AddWarning( ImportExportWarnings.Unidentified, vbBuchung, $"Ungültige Periodendatum Hinterlegung {vbBuchung.MandantMUeB}." );
            // An unparsable period only rejects the booking under Periodenbuchhaltung; otherwise
            // the Periodendatum stays MinValue.
            return;
          }
        }
        buchung.Periodendatum = periodenDatum;

        // An undefined Ueberleitungsart defaults to Plausibilitaetspruefung; a set one is kept.
        var ueberleitungsart = buchung.Ueberleitungsart == BuchungUeberleitungsarten.Undefiniert
                               ? BuchungUeberleitungsarten.Plausibilitaetspruefung
                               : buchung.Ueberleitungsart;
        if ( typ != BuchungBilanzTypen.Korrigiert_Vorlaeufig ) {
          // SbExport is false only when AbschlussBilanz has length exactly 2 and the Access
          // booking is excluded from the Steuerbilanz.
          buchung.SbExport = buchung.Wirtschaftsjahr.AbschlussBilanz.Length != 2 ||
                             !vbBuchung.SteuerbilanzAusschluss;
          if ( typ == BuchungBilanzTypen.Korrigiert &&
               buchung.SbExport &&
               buchung.Id == 0 ) {
            // A new Korrigiert booking that goes to the Steuerbilanz is marked as Ueberleitung.
            ueberleitungsart = BuchungUeberleitungsarten.Ueberleitung;
          }
        }
        buchung.Ueberleitungsart = ueberleitungsart;

        // Bei Neuimport/Korrektur wird der Betragstyp gesetzt
        if ( buchung.Id == 0 ||
             ( betragTyp == BuchungswertKennzeichen.Handelsbilanz &&
               ( vbBuchung.Buchungsart == Buchungsarten.Vorlaeufig ||
                 vbBuchung.Buchungsart == Buchungsarten.Zwischenabschluss ) ) ) {
          // Spezialfall: wenn Konto ein EB-Vortrag-Konto ist, wird auch für eine endgültige
          //              Buchung der Betragstyp Sbuch verwendet.
          var selTyp = betragTyp;
          // This block is reached for new bookings, and for Handelsbilanz imports of vorläufige or
          // Zwischenabschluss bookings; any other existing booking keeps its BetragTyp.
          var konto1 = konto as Sachkonto;
          var konto2 = gKonto as Sachkonto;
          // If either account is an EB-Vortrag Sachkonto, Sbuch is used instead of the given type.
          if ( konto1?.IsEbVortragKonto == true ||
               konto2?.IsEbVortragKonto == true ) selTyp = BuchungswertKennzeichen.Sbuch;

          buchung.BetragTyp = selTyp;
        }

        // Steuerschlüssel
        if ( vbBuchung.StSNr == 0 ) {
          // StSNr 0 clears the tax key, while a negative number leaves the stored one unchanged.
          buchung.SteuerschluesselId = 0;
        }
        else if ( vbBuchung.StSNr > 0 ) {
          // Changed is only ever ORed here, so a booking once marked changed stays changed.
          if ( import.Settings.PgSteuerschluessel.TryGetValue( vbBuchung.StSNr, out var steuerschluessel ) ) {
            changed = buchung.Changed ||
                      steuerschluessel.Id != buchung.SteuerschluesselId;
            buchung.Steuerschluessel = steuerschluessel;
            buchung.Changed = changed;
          }
          else if ( !vbBuchung.Geloescht ) {
            import.AddWarning( ImportExportWarnings.MissingSteuerschluessel, vbBuchung, $"Steuerschlüssel {vbBuchung.StSNr} konnte in den neuen Stammdaten nicht gefunden werden." );
            // A missing tax key rejects a live booking; a deleted booking continues without it.
            return;
          }
        }

        // Kostenstelle
        if ( vbBuchung.SolmerexNr == 0 ) {
          buchung.KostenstelleId = 0;
        }
        else if ( vbBuchung.SolmerexNr > 0 ) {
          if ( import.Settings.PgKostenstellen.TryGetValue( vbBuchung.SolmerexNr, out var kostenstelle ) ) {
            changed = buchung.Changed ||
                      kostenstelle.Id != buchung.KostenstelleId;
            buchung.Kostenstelle = kostenstelle;
            buchung.Changed = changed;
          }
          else if ( !vbBuchung.Geloescht ) {
            import.AddWarning( ImportExportWarnings.MissingKostenstellen, vbBuchung, $"Kostenstelle {vbBuchung.SolmerexNr} konnte in den neuen Stammdaten nicht gefunden werden." );
            // Cost centre lookup follows the same rules as the tax key.
            return;
          }
        }

        // Kostenträger
        if ( vbBuchung.KtrNr == 0 ) {
          buchung.KostentraegerId = 0;
        }
        else if ( vbBuchung.KtrNr > 0 ) {
          if ( import.Settings.PgKostentraeger.TryGetValue( vbBuchung.KtrNr, out var kostentraeger ) ) {
            changed = buchung.Changed ||
                      kostentraeger.Id != buchung.KostentraegerId;
            buchung.Kostentraeger = kostentraeger;
            buchung.Changed = changed;
          }
          else if ( !vbBuchung.Geloescht ) {
            import.AddWarning( ImportExportWarnings.MissingKostentraeger, vbBuchung, $"Kostenträger {vbBuchung.KtrNr} konnte in den neuen Stammdaten nicht gefunden werden." );
            // Cost unit lookup follows the same rules as the tax key.
            return;
          }
        }

        // KZ-Kostenstelle
        if ( vbBuchung.SolmerexNr == 0 &&
             vbBuchung.KtrNr == 0 ) {
          // Without a cost centre or cost unit there is no requirement. Otherwise Access 0 and 2
          // map to Vollstaendig and 1 to TeilweiseFehlend, and any other value keeps the stored
          // flag.
          buchung.KzKostenstelle = BuchungKzKostenstelle.KeineVorgabe;
        }
        else if ( vbBuchung.KzKostenstelle == 0 ) {
          buchung.KzKostenstelle = BuchungKzKostenstelle.Vollstaendig;
        }
        else if ( vbBuchung.KzKostenstelle == 1 ) {
          buchung.KzKostenstelle = BuchungKzKostenstelle.TeilweiseFehlend;
        }
        else if ( vbBuchung.KzKostenstelle == 2 ) {
          buchung.KzKostenstelle = BuchungKzKostenstelle.Vollstaendig; // 2 ist bei Access gelöschter Vollständig, der wird zu vollständig importiert
        }

        // Skonto
        if ( vbBuchung.Skontobetrag != 0 &&
             vbBuchung.SkontoKonto > 0 ) {
          // prüfen ob Konto in Postgre vergeben ist
          if ( ( error = TryGetImportKonto( Pool, import.Settings, vbBuchung.SkontoKonto, out missingKontoNr, out var skontoKonto, out foundKontoNr ) ) != ImportExportWarnings.NoWarning ) {
            // A Skonto account that cannot be resolved is tolerated for deleted bookings, and no
            // Skonto is then written.
            if ( vbBuchung.Geloescht ) {
              skontoKonto = null;
            }
            else {
              import.AddWarning( error, vbBuchung, foundKontoNr );
              if ( error == ImportExportWarnings.MissingKonten ) import.AddMissingKonto( missingKontoNr == 0 ? vbBuchung.SkontoKonto : missingKontoNr );
              return;
            }
          }

          // prüfen ob Skonto Steuerschlüssel Postgre bekannt ist
          Steuerschluessel skontoSts = null;
          // When the key is not found, skontoSts stays null; for a deleted booking, the Skonto is
          // then written without a tax key.
          if ( vbBuchung.SkontoStsNr != 0 &&
               !import.Settings.PgSteuerschluessel.TryGetValue( vbBuchung.SkontoStsNr, out skontoSts ) &&
               !vbBuchung.Geloescht ) {
            import.AddWarning( ImportExportWarnings.MissingSteuerschluessel, vbBuchung, $"Skonto Steuerschlüssel {vbBuchung.SkontoStsNr} konnte in den neuen Stammdaten nicht gefunden werden." );
            return;
          }

          // The Skonto entry is replaced only when an account was resolved, so a deleted booking
          // with an unresolved account keeps its existing Skonto entry.
          if ( skontoKonto != null ) {
            buchung.ZusatzBetraege.RemoveSkonto();
            var zusatz = buchung.ZusatzBetraege.CreateZusatz( BuchungBilZusatzBetraege.Skonto );
            zusatz.Konto = skontoKonto;
            zusatz.Betrag = vbBuchung.Skontobetrag;
            if ( skontoSts != null ) {
              zusatz.SteuerschluesselId = skontoSts.Id;
            }
          }
        }
        else {
          // Without a Skonto amount and account, any existing Skonto entry is removed.
          buchung.ZusatzBetraege.RemoveSkonto();
        }

        // Hauptbuchungsverweis Splittbuchungen
        if ( vbBuchung.ErfNrMUeB > 0 &&
             buchungenAccess.TryGetValue( vbBuchung.ErfNrMUeB, out var vbHauptbuchung ) &&
             import.GetAccessPostgreZuordnung().TryGetValue( vbHauptbuchung, out var pgHauptbuchung ) ) {
          // The main booking is looked up by its Access ErfNr and then through the
          // Access-to-Postgre mapping that AddAccessPostgreZuordnung fills. It is assigned when it
          // is not stored yet or differs from the current link.
          if ( pgHauptbuchung.Id == 0 ||
               pgHauptbuchung.Id != buchung.HauptbuchungSplittId ) {
            buchung.HauptbuchungSplitt = pgHauptbuchung;
          }
        }

        // das NewPsqlContent Objekt, muss immer neu hinzugefügt werden, auch wenn es nicht geändert wird, sonst wird
        // es später gelöscht
        if ( import.Settings.StatusCheckDisabled ||
             buchung.Id == 0 ||
             buchung.Changed ||
             vbPg.Id == 0 ) {
          // The booking is registered when status checking is off, or it is new or changed, or its
          // PsqlIdObject has no Id. Gewinnverbuchungen go to a separate list without calculation.
          // Otherwise, a stored, unimported, non-deleted booking is only recorded as processed and
          // mapped.
          if ( vbBuchung.IsGewinnverbuchung ) {
            import.AddGewinnverbuchung( false, buchung );
          }
          else {
            // nur für BI
            buchung.ZusatzInfo.DontCheckOnSteuerberechnung |= BuchungDontCheckOnSteuerberechnungTypes.ImportAccess;

            // Berechnung
            var noCompleteError = Berechnung( buchung, wj.Endedatum );
            // Berechnung runs against the end date of the Wirtschaftsjahr, and only Success lets
            // the booking through.
            if ( noCompleteError != BerechnungResults.Success ) {
              if ( vbBuchung.Geloescht ) {
                // Bei Berechnungsfehlern wird eine gelöschte Buchung normal importiert damit die Berechnung neu
                // ausgeführt wird. Nach dem Import wird die Buchung dann direkt wieder gelöscht, damit haben
                // auch berichtigte, gelöschte Buchungen die Statusinfo Importiert.
                buchung.ZusatzBetraege.RemoveAll();
                import.AddImportable( buchung, vbPg );
                // A deleted booking with a calculation error is still imported without Zusatz
                // amounts, and then queued for deletion unless it is already deleted.
                if ( !buchung.Geloescht ) import.AddDeletableAfterImport( buchung, vbPg );
              }
              else {
                var conv = new DescriptiveEnumConverter( typeof( BerechnungResults ) );
                import.AddWarning( ImportExportWarnings.Calculation, vbBuchung, $"Berechnungsfehler: '{conv.ConvertToString( noCompleteError )}'." );
              }
              // A booking that gets a calculation error, or already has warnings, is never added
              // as importable. A deleted Access booking is queued for deletion instead of being
              // mapped, because the same deletion can appear more than once in Access.
              return;
            }

            // Wenn es eine Warnung gibt, keine Buchung hinzufügen
            if ( buchung.Import.HasWarnings( vbBuchung ) ) return;
            import.AddImportable( buchung, vbPg );

            // bei einem importierten Löschflag wird keine Zuordnung zwischen Access
            // und Postgre gemacht. Der Grund ist, dass es in Access mehrfach vorkommen
            // kann wenn vorher Sammelbuchungs-Positionen gelöscht wurden und man das
            // Löschflag erneut an der Sammelbuchung setzen muss.
            if ( !vbBuchung.Geloescht ) {
              import.AddAccessPostgreZuordnung( buchung );
            }
            else if ( vbBuchung.Geloescht &&
                      !buchung.Geloescht ) {
              import.AddDeletableAfterImport( buchung, vbPg );
            }
          }
        }
        else if ( vbPg.Id != 0 &&
                  vbPg.Status == PsqlIdStatus.NotImported &&
                  !vbBuchung.Geloescht &&
                  !vbBuchung.IsGewinnverbuchung ) {
          // bereits bearbeitete Buchung
          import.AddProcessedZuordnung( vbPg );
          import.AddAccessPostgreZuordnung( buchung );
        }
      }
      finally {
        // Runs on every exit, including the early returns, so a bracket opened in this call is
        // always closed.
        if ( startChanging ) {
          buchung.ZusatzBetraege.EndCalculatingZusatz();
        }
      }
    }

    /// <summary>
    /// Requires CheckImportable to have collected the new Gewinnverbuchungen first. Existing
    /// Postgre Steuerbilanz profit bookings are matched by Typ, BetragTyp, Wirtschaftsjahr and
    /// Konto. An unchanged match is dropped from the list, a changed match updates the stored
    /// booking, and an existing booking without a match is marked deleted and added to the deletion
    /// list.
    /// </summary>
    private static void CheckImportableGewinnverbuchung(
        ImportDatas import,
        BuchungswertKennzeichen betragTyp,
        Dictionary<Int64, BuchungBilanzImport> buchungenPostgre ) {
      // wenn Bestätigung nicht gesetzt wurde, wird auch nicht die Gewinnverbuchung geändert.
      if ( !import.Settings.CanSyncGewinnverbuchung ) return;

      // Only Steuerbilanz imports reconcile Gewinnverbuchungen.
      if ( betragTyp != BuchungswertKennzeichen.Steuerbilanz ) return;

      foreach ( var pg in buchungenPostgre.Values ) {
        if ( pg.Buchungscode != Buchungscodes.GewinnverbuchungAusEinerlusverbuchung ||
             pg.BetragTyp != BuchungswertKennzeichen.Steuerbilanz ) continue;

        BuchungBilanz gewinnverbuchung = null;
        // Gewinnverbuchung wird aktualisiert
        foreach ( var g in import.GetGewinnverbuchungen( false ) ) {
          if ( g.Typ == pg.Typ &&
               g.BetragTyp == pg.BetragTyp &&
               g.WirtschaftsjahrId == pg.WirtschaftsjahrId &&
               g.KontoId == pg.KontoId ) {
            // Id, Nummer and Zusatztext are taken from the stored booking before the comparison,
            // so the comparison sees the stored values for them.
            g.Id = pg.Id;
            g.Nummer = pg.Nummer;
            g.Zusatztext = pg.Zusatztext;
            g.Changed = !BuchungBilanzBase.BaseObjectEquals( g, pg );
            gewinnverbuchung = g;
            // Only the first matching new booking is linked to a stored one.
            break;
          }
        }

        if ( gewinnverbuchung != null &&
             !gewinnverbuchung.Changed ) {
          import.RemoveGewinnverbuchung( false, gewinnverbuchung );
        }
        else if ( gewinnverbuchung == null ) {
          // Gewinnverbuchung wird gelöscht
          pg.Geloescht = true;
          import.AddGewinnverbuchung( true, pg );
        }
      }
    }

    /// <summary>
    /// Only already stored bookings (Id not 0) with a MultiBuchungVerrechnungId are loaded, from
    /// both the importable and deletable lists. Only the importable ones are then linked back to
    /// their Verrechnung.
    /// </summary>
    private void CheckImportableVerrechnungsbuchungen( ImportDatas import ) {
      var buchungen = new List<BuchungBilanz>();
      foreach ( var ib in import.GetImportable() ) {
        if ( ib.Key.Id != 0 &&
             ib.Key.MultiBuchungVerrechnungId != 0 ) buchungen.Add( ib.Key );
      }
      foreach ( var db in import.GetDeletable() ) {
        if ( db.Key.Id != 0 &&
             db.Key.MultiBuchungVerrechnungId != 0 ) buchungen.Add( db.Key );
      }

      // Nothing to load, so no database call is made.
      if ( buchungen.Count == 0 ) return;

      LoadMultiBuchungVerrechnung( buchungen, false, false );
      foreach ( var kvp in import.GetImportable() ) {
        if ( kvp.Key.MultiBuchungVerrechnung != null ) {
          kvp.Key.MultiBuchungVerrechnung.AssignLinkedBuchung( kvp.Key );
        }
      }
    }

    /// <summary>
    /// Fills the cache once, keyed by Nummer; a non-null cache is never reloaded.
    /// SortedDictionary.Add throws if two tax keys share a Nummer.
    /// </summary>
    private void CheckLoadImportSteuerschluessel( ImportSettings settings ) {
      if ( settings.PgSteuerschluessel == null ) {
        settings.PgSteuerschluessel = new SortedDictionary<Int64, Steuerschluessel>();
        var steuerschluessel = GetManager<SachkontenManager>().CheckLoadSteuerschluessel( ArchivKennzeichnen.None );
        foreach ( var steuerschluessel2 in steuerschluessel.Values ) {
          settings.PgSteuerschluessel.Add( steuerschluessel2.Nummer, steuerschluessel2 );
        }
      }
    }
  }
}
