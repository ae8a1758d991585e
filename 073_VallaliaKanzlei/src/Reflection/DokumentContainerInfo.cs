/*
 * Builds, once per process in the static constructor, a registry of DokBase-typed properties on
 * many domain types that hold documents, each wrapped in a DokumentContainerInfo with its
 * container area, an optional license key and an ASPUsage value. Every registered entry is indexed
 * in knownRefs by the property's declaring type and name, which Find looks up, while a chosen
 * subset is sorted by Bezeichnung and published as ImplementedReferences. An entry whose property
 * is not found on its type is skipped, and its static field stays null. Per instance, CanActivate
 * resolves and caches an activator type from a DokumentActivatorAttribute on the declaring type,
 * and Activate and CreateActivator build an IDokumentActivator from it to show the document.
 * Licensed reads a license state that is assigned from outside and counts as granted whenever no
 * license key applies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Security;
using Vallalia.Security.License;
using Vallalia.Types;


namespace Vallalia.Kanzlei.Reflection
{
  /// <summary>
  /// Stellt Informationen über DokumentContainer (Eigenschaften der Typen DokBase/Dokument) zur Verfügung.
  /// </summary>
  [Serializable]
  [DebuggerDisplay("{Bezeichnung}")]
  public partial class DokumentContainerInfo
  {
    static DokumentContainerInfo()
    {
      // Collects every entry that was found, for the knownRefs index built at the end; the
      // capacity is only a starting size and the list grows if more entries are added.
      List<DokumentContainerInfo> allRefs = new List<DokumentContainerInfo>(71);
      // Collects only the entries meant for ImplementedReferences. Every entry with the area
      // DokumentContainer.Kein goes into allRefs alone, and some entries with a real area, such as
      // FakturaStorno or FakturaBuchungsprotokoll, are left out as well; a new entry appears in
      // ImplementedReferences only if it is added here explicitly.
      List<DokumentContainerInfo> refs = new List<DokumentContainerInfo>(33);

      // Reused by every block below; each block overwrites it, so a block must test it right after
      // its own SearchForProperty call.
      PropertyInfo prop;

      // Each block follows one pattern: look up the property, and only if the type has a matching
      // public DokBase property create the entry, store it in its static field and add it to the
      // lists. If the lookup fails the field stays null, so code reading these fields must allow
      // null.
      prop = SearchForProperty(typeof(Vallalia.Warenwirtschaft.WaKriAuftrDaten), "Bild");
      if (prop != null)
      {
        // The Bezeichnung comes from the searched type (here WaKriAuftrDaten), not from the
        // property name; see the first constructor.
        WaKriAuftrDaten = new DokumentContainerInfo(DokumentContainer.Kein, prop, VallaliaLizenzKey.Reinigung, ASPUsage.Any);
        allRefs.Add(WaKriAuftrDaten);
      }

      prop = SearchForProperty(typeof(Vallalia.Warenwirtschaft.WaKriAuftrDok), "Dokument");
      if (prop != null)
      {
        WaKriAuftrDok = new DokumentContainerInfo(DokumentContainer.Kein, prop, VallaliaLizenzKey.Reinigung, ASPUsage.Any);
        allRefs.Add(WaKriAuftrDok);
      }

      // AfaLog contributes two entries, AfaDok and QuellDatei. Unless AfaLog carries a
      // DisplayNameAttribute, both get the Bezeichnung "AfaLog", so the display text alone does
      // not tell them apart.
      prop = SearchForProperty(typeof (Vallalia.Rechnungswesen.AfaLog), "AfaDok");
      if (prop != null)
      {
        AfaLogAfaDok = new DokumentContainerInfo(DokumentContainer.Anlag, prop, VallaliaLizenzKey.Anlagenbuchhaltung, ASPUsage.Any);
        allRefs.Add(AfaLogAfaDok);
        refs.Add(AfaLogAfaDok);
      }

      prop = SearchForProperty(typeof (Vallalia.Rechnungswesen.AfaLog), "QuellDatei");
      if (prop != null)
      {
        AfaLogQuellDatei = new DokumentContainerInfo(DokumentContainer.Anlag, prop, VallaliaLizenzKey.Anlagenbuchhaltung, ASPUsage.Any);
        allRefs.Add(AfaLogQuellDatei);
        refs.Add(AfaLogQuellDatei);
      }

      prop = SearchForProperty(typeof (Vallalia.Rechnungswesen.WgDokument), "Dokument");
      if (prop != null)
      {
        WgDokument = new DokumentContainerInfo(DokumentContainer.Anlag, prop, VallaliaLizenzKey.Anlagenbuchhaltung, ASPUsage.Any);
        allRefs.Add(WgDokument);
        refs.Add(WgDokument);
      }

      prop = SearchForProperty(typeof(Vallalia.Steuern.TextAnlageBase), "Dokument");
      if (prop != null)
      {
        // A null license key makes LicenseState report 1, so this entry always counts as licensed
        // whatever is assigned to Licensed.
        TextAnlage = new DokumentContainerInfo(DokumentContainer.Textanlagen, prop, null, ASPUsage.Any);
        allRefs.Add(TextAnlage);
        refs.Add(TextAnlage);
      }

      prop = SearchForProperty(typeof(ProzDok), "Dokument");
      if (prop != null)
      {
        // The ASPUsage value is only stored on the entry; this class does not evaluate it.
        CockpitDok = new DokumentContainerInfo(DokumentContainer.Cockpit, prop, null, ASPUsage.Disabled);
        allRefs.Add(CockpitDok);
        refs.Add(CockpitDok);
      }

      prop = SearchForProperty(typeof(NotizDokument), "Dokument");
      if (prop != null)
      {
        VorgangDokument = new DokumentContainerInfo(DokumentContainer.Vorgang, prop, VallaliaLizenzKey.Vorgangsverwaltung, ASPUsage.Any);
        allRefs.Add(VorgangDokument);
        refs.Add(VorgangDokument);
      }

      prop = SearchForProperty(typeof(LaufzettelBase), "Dokument");
      if (prop != null)
      {
        Laufzettel = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Any);
        allRefs.Add(Laufzettel);
      }

      // ElsterLog contributes three properties: Xmldatei and Pdf, both listed, and KontenNachweis
      // further down, which is registered for Find only.
      prop = SearchForProperty(typeof(Vallalia.Steuern.ElsterLog), "Xmldatei");
      if (prop != null)
      {
        ElsterLogXmldatei = new DokumentContainerInfo(DokumentContainer.Elster, prop, null, ASPUsage.Any);
        allRefs.Add(ElsterLogXmldatei);
        refs.Add(ElsterLogXmldatei);
      }

      prop = SearchForProperty(typeof(Vallalia.Steuern.ElsterLog), "Pdf");
      if (prop != null)
      {
        ElsterLogPdf = new DokumentContainerInfo(DokumentContainer.Elster, prop, null, ASPUsage.Any);
        allRefs.Add(ElsterLogPdf);
        refs.Add(ElsterLogPdf);
      }

      prop = SearchForProperty(typeof(ArtikelAnlage), "Anlage");
      if (prop != null)
      {
        ArtikelAnlage = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Any);
        allRefs.Add(ArtikelAnlage);
      }

      // (Spezielle Personendokumente für Vollmacht/Patientenverfügungu.s.w.)

      prop = SearchForProperty(typeof (DrariRia.Vertretungsberechtigung), "DokumentPatientenVerfuegung");
      if (prop != null)
      {
        PatientenVerfuegung = new DokumentContainerInfo(DokumentContainer.Personenstammdaten, prop, null,
          ASPUsage.Any);
        allRefs.Add(PatientenVerfuegung);
        refs.Add(PatientenVerfuegung);
      }

      prop = SearchForProperty(typeof (DrariRia.Vertretungsberechtigung), "DokumentVorsorgeVerfuegung");
      if (prop != null)
      {
        VorsorgeVerfuegung = new DokumentContainerInfo(DokumentContainer.Personenstammdaten, prop, null,
          ASPUsage.Any);
        allRefs.Add(VorsorgeVerfuegung);
        refs.Add(VorsorgeVerfuegung);
      }

      prop = SearchForProperty(typeof (DrariRia.Person), "Vollmachtsdatenbank");
      if (prop != null)
      {
        Vollmachtsdatenbank = new DokumentContainerInfo(DokumentContainer.Personenstammdaten, prop, null,
          ASPUsage.Any);
        allRefs.Add(Vollmachtsdatenbank);
        refs.Add(Vollmachtsdatenbank);
      }

      prop = SearchForProperty(typeof (Vallalia.Rechnungswesen.BuchungBilanzDokument), "Dok");
      if (prop != null)
      {
        BilanzBuchung = new DokumentContainerInfo(DokumentContainer.BilanzBuchung, prop, null, ASPUsage.Any);
        allRefs.Add(BilanzBuchung);
        refs.Add(BilanzBuchung);
      }

      prop = SearchForProperty(typeof (Vallalia.Rechnungswesen.GliederungDokument), "Dokument");
      if (prop != null)
      {
        Abschluss = new DokumentContainerInfo(DokumentContainer.Abschluss, prop, null, ASPUsage.Any);
        allRefs.Add(Abschluss);
        refs.Add(Abschluss);
      }

      // SteuerBerechnung is searched twice: Dokument here is listed, while DokumentPartner further
      // down is registered for Find only.
      prop = SearchForProperty(typeof (Vallalia.Steuern.SteuerBerechnung), "Dokument");
      if (prop != null)
      {
        Steuerberechnung = new DokumentContainerInfo(DokumentContainer.Steuerberechnung, prop, null,
          ASPUsage.Disabled);
        allRefs.Add(Steuerberechnung);
        refs.Add(Steuerberechnung);
      }

      prop = SearchForProperty(typeof (Vallalia.Steuern.ElsterBescheid), "Dokument");
      if (prop != null)
      {
        Elsterbescheid = new DokumentContainerInfo(DokumentContainer.Elster, prop, null, ASPUsage.Any);
        allRefs.Add(Elsterbescheid);
        refs.Add(Elsterbescheid);
      }

      prop = SearchForProperty(typeof (Vallalia.Steuern.SteuerControlData), "Berechnung");
      if (prop != null)
      {
        // Filed under the same area as the SteuerBerechnung entry above, but with a license key,
        // so its Licensed state depends on what is assigned from outside.
        SteuerControlBerechnung = new DokumentContainerInfo(DokumentContainer.Steuerberechnung, prop,
          VallaliaLizenzKey.SteuerControl, ASPUsage.Any);
        allRefs.Add(SteuerControlBerechnung);
        refs.Add(SteuerControlBerechnung);
      }

      prop = SearchForProperty(typeof (ProzDokPostbuch), "Dokument");
      if (prop != null)
      {
        ProzDokPostbuch = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(ProzDokPostbuch);
      }

      prop = SearchForProperty(typeof (Vallalia.Rechnungswesen.Personenkontodaten), "MahnbriefVorlage");
      if (prop != null)
      {
        MahnBriefVorlage = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(MahnBriefVorlage);
      }

      prop = SearchForProperty(typeof (Vallalia.Steuern.TaxplannerFile), "File");
      if (prop != null)
      {
        TaxplannerFile = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(TaxplannerFile);
      }

      prop = SearchForProperty(typeof(Vallalia.Security.LicTransaction), "ChangesDoc");
      if (prop != null)
      {
        // Added to refs before allRefs, unlike the other blocks; the order does not matter because
        // refs is sorted by Bezeichnung afterwards and knownRefs is keyed by type and name.
        WebLizenzTransaktion = new DokumentContainerInfo(DokumentContainer.WebLizenzTransaktion, prop, null, ASPUsage.Disabled);
        refs.Add(WebLizenzTransaktion);
        allRefs.Add(WebLizenzTransaktion);
      }

      prop = SearchForProperty(typeof (DrariRia.BeraterdatenBase), "SchluesselDatei");
      if (prop != null)
      {
        BeraterDatenSchluesselDatei = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(BeraterDatenSchluesselDatei);
      }

      prop = SearchForProperty(typeof (DokStickyBase), "Dokument");
      if (prop != null)
      {
        StickyDokument = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(StickyDokument);
      }

      prop = SearchForProperty(typeof (DokStickyBase), "Sticky");
      if (prop != null)
      {
        StickyNote = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(StickyNote);
      }

      prop = SearchForProperty(typeof(Vallalia.Steuern.ElsterPoolLog), "Dokument");
      if (prop != null)
      {
        ElsterPoolLogDokument = new DokumentContainerInfo(DokumentContainer.Elster, prop, null, ASPUsage.Any);
        allRefs.Add(ElsterPoolLogDokument);
        refs.Add(ElsterPoolLogDokument);
      }

      prop = SearchForProperty(typeof(KalEreignisDokument), "Dokument");
      if (prop != null)
      {
        KalEreignisDokument = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(KalEreignisDokument);
      }

      prop = SearchForProperty(typeof(Vallalia.Steuern.FreizeichnungUpload), "Dokument");
      if (prop != null)
      {
        FreizeichnungDokument = new DokumentContainerInfo(DokumentContainer.Freizeichnungsportal, prop, VallaliaLizenzKey.Freizeichnung, ASPUsage.Any);
        allRefs.Add(FreizeichnungDokument);
        refs.Add(FreizeichnungDokument);
      }

      prop = SearchForProperty(typeof(Vallalia.Steuern.FreizeichnungUploadEBilanz), "Dokument");
      if (prop != null)
      {
        FreizeichnungEBilanzDokument = new DokumentContainerInfo(DokumentContainer.Freizeichnungsportal, prop, VallaliaLizenzKey.Freizeichnung, ASPUsage.Any);
        allRefs.Add(FreizeichnungEBilanzDokument);
        refs.Add(FreizeichnungEBilanzDokument);
      }

      prop = SearchForProperty(typeof(Vallalia.Steuern.FreizeichnungUploadEBilanz), "Xml");
      if (prop != null)
      {
        FreizeichnungEBilanzXml = new DokumentContainerInfo(DokumentContainer.Kein, prop, VallaliaLizenzKey.Freizeichnung, ASPUsage.Any);
        allRefs.Add(FreizeichnungEBilanzXml);
      }

      prop = SearchForProperty(typeof(Vallalia.Rechnungswesen.GliederungAbgleichDokument), "Protokoll");
      if (prop != null)
      {
        GliederungAbgleichProtokoll = new DokumentContainerInfo(DokumentContainer.Abschluss, prop, null, ASPUsage.Disabled);
        allRefs.Add(GliederungAbgleichProtokoll);
        refs.Add(GliederungAbgleichProtokoll);
      }

      prop = SearchForProperty(typeof(Vallalia.Rechnungswesen.GliederungAbgleichDokument), "Sicherung");
      if (prop != null)
      {
        GliederungAbgleichSicherung = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(GliederungAbgleichSicherung);
      }

      prop = SearchForProperty(typeof(Vallalia.Rechnungswesen.Mahnungsdruck), "PdfAusdruck");
      if (prop != null)
      {
        MahnungPdf = new DokumentContainerInfo(DokumentContainer.Mahnungen, prop, VallaliaLizenzKey.Mahnung, ASPUsage.Any);
        allRefs.Add(MahnungPdf);
        refs.Add(MahnungPdf);
      }

      prop = SearchForProperty(typeof(Vallalia.Data.DeletedDataLog), "Dokument");
      if (prop != null)
      {
        DeletedDataDokument = new DokumentContainerInfo(DokumentContainer.Personenstammdaten, prop, null, ASPUsage.Disabled);
        allRefs.Add(DeletedDataDokument);
        refs.Add(DeletedDataDokument);
      }

      prop = SearchForProperty(typeof(Vallalia.Rechnungswesen.ReweVorlagen), "Vorlage");
      if (prop != null)
      {
        // Kept only in a local variable: the entry is neither a field nor in refs, so afterwards
        // it can be reached only through Find.
        DokumentContainerInfo reweVorlage = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(reweVorlage);
      }

      prop = SearchForProperty(typeof(Vallalia.Rechnungswesen.Bundesanzeiger), "XmlDatei");
      if (prop != null)
      {
        BundesanzeigerXml = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(BundesanzeigerXml);
      }

      prop = SearchForProperty(typeof(Vallalia.Rechnungswesen.Bundesanzeiger), "PdfDatei");
      if (prop != null)
      {
        BundesanzeigerPdf = new DokumentContainerInfo(DokumentContainer.Abschluss, prop, null, ASPUsage.Disabled);
        allRefs.Add(BundesanzeigerPdf);
        refs.Add(BundesanzeigerPdf);
      }

      prop = SearchForProperty(typeof(Vallalia.Warenwirtschaft.FakturaRechnungsBase), "Dokument");
      if (prop != null)
      {
        FakturaRechnungDokument = new DokumentContainerInfo(DokumentContainer.Faktura, prop, null, ASPUsage.Disabled);
        allRefs.Add(FakturaRechnungDokument);
        refs.Add(FakturaRechnungDokument);
      }

      prop = SearchForProperty(typeof(Vallalia.Warenwirtschaft.FakturaRechnungsBase), "DokumentStorniert");
      if (prop != null)
      {
        FakturaStorno = new DokumentContainerInfo(DokumentContainer.Faktura, prop, null, ASPUsage.Disabled);
        allRefs.Add(FakturaStorno);
      }

      prop = SearchForProperty(typeof(Vallalia.Warenwirtschaft.FakturaRechnungserfassungBase), "Protokoll");
      if (prop != null)
      {
        FakturaBuchungsprotokoll = new DokumentContainerInfo(DokumentContainer.Faktura, prop, null, ASPUsage.Disabled);
        allRefs.Add(FakturaBuchungsprotokoll);
      }

      prop = SearchForProperty(typeof(Vallalia.Warenwirtschaft.FakturaRechnungsexportBase), "Protokoll");
      if (prop != null)
      {
        FakturaExportprotokoll = new DokumentContainerInfo(DokumentContainer.Faktura, prop, null, ASPUsage.Disabled);
        allRefs.Add(FakturaExportprotokoll);
      }

      prop = SearchForProperty(typeof(Vallalia.Warenwirtschaft.FakturaRechnungsexportBase), "Datei");
      if (prop != null)
      {
        FakturaExportdatei = new DokumentContainerInfo(DokumentContainer.Faktura, prop, null, ASPUsage.Disabled);
        allRefs.Add(FakturaExportdatei);
      }

      prop = SearchForProperty(typeof(EdlohnAuswertung), "Auswertung");
      if (prop != null)
      {
        EDLohnAuswertung = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(EDLohnAuswertung);
      }

      prop = SearchForProperty(typeof(Vallalia.Rechnungswesen.KassenBericht), "Dokument");
      if (prop != null)
      {
        KassenBericht = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(KassenBericht);
      }

      prop = SearchForProperty(typeof(Vallalia.Rechnungswesen.KassenBuchung), "AufDokument");
      if (prop != null)
      {
        KassenBuchung = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(KassenBuchung);
      }

      prop = SearchForProperty(typeof(Vallalia.Rechnungswesen.KassenBuchungDokument), "Dokument");
      if (prop != null)
      {
        KassenBuchungDokument = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(KassenBuchungDokument);
      }

      prop = SearchForProperty(typeof(Vallalia.Rechnungswesen.WorkflowObjekt), "Dokument");
      if (prop != null)
      {
        WorkflowDokument = new DokumentContainerInfo(DokumentContainer.Workflow, prop, VallaliaLizenzKey.Workflow2, ASPUsage.Any);
        allRefs.Add(WorkflowDokument);
        refs.Add(WorkflowDokument);
      }

      prop = SearchForProperty(typeof(Vallalia.Steuern.SteuerkontenAbfrage), "Dokument");
      if (prop != null)
      {
        SteuerkontenAbfrage = new DokumentContainerInfo(DokumentContainer.Elster, prop, VallaliaLizenzKey.SteuerkontenAbfrage, ASPUsage.Kanzlei);
        allRefs.Add(SteuerkontenAbfrage);
        refs.Add(SteuerkontenAbfrage);
      }

      prop = SearchForProperty(typeof(Vallalia.Rechnungswesen.Sondermeldung), "Dokument");
      if (prop != null)
      {
        Sondermeldung = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(Sondermeldung);
      }

      prop = SearchForProperty(typeof(Vallalia.Data.Systemprotokoll), "Dokument");
      if (prop != null)
      {
        Systemprotokoll = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(Systemprotokoll);
      }

      prop = SearchForProperty(typeof(Vallalia.Rechnungswesen.DiFinTeilnahme), "DokumentTeilnahme");
      if (prop != null)
      {
        DiFinTeilnahme = new DokumentContainerInfo(DokumentContainer.Abschluss, prop, VallaliaLizenzKey.AbschlussDigitalFinanzbericht, ASPUsage.Kanzlei);
        allRefs.Add(DiFinTeilnahme);
        refs.Add(DiFinTeilnahme);
      }

      prop = SearchForProperty(typeof(Vallalia.Rechnungswesen.DiFinDokument), "Dokument");
      if (prop != null)
      {
        DiFinDokument = new DokumentContainerInfo(DokumentContainer.Abschluss, prop, VallaliaLizenzKey.AbschlussDigitalFinanzbericht, ASPUsage.Kanzlei);
        allRefs.Add(DiFinDokument);
        refs.Add(DiFinDokument);
      }

      prop = SearchForProperty(typeof(Vallalia.Rechnungswesen.BundesanzeigerVersand), "VersandReceipt");
      if (prop != null)
      {
        BAnzVersandDok = new DokumentContainerInfo(DokumentContainer.Abschluss, prop, VallaliaLizenzKey.EBundesanzeiger, ASPUsage.Disabled);
        allRefs.Add(BAnzVersandDok);
        refs.Add(BAnzVersandDok);
      }

      prop = SearchForProperty(typeof(Vallalia.Rechnungswesen.KontoDokument), "Dokument");
      if (prop != null)
      {
        KontoDok = new DokumentContainerInfo(DokumentContainer.Konto, prop, VallaliaLizenzKey.ABSCHLUSSpro, ASPUsage.Disabled);
        allRefs.Add(KontoDok);
        refs.Add(KontoDok);
      }

      prop = SearchForProperty(typeof(DrariRia.MandantDokument), "Dokument");
      if (prop != null)
      {
        MandantDok = new DokumentContainerInfo(DokumentContainer.Mandant, prop, null, ASPUsage.Disabled);
        allRefs.Add(MandantDok);
        refs.Add(MandantDok);
      }

      prop = SearchForProperty(typeof(CrmBrief), "Brief");
      if (prop != null)
      {
        CrmBriefDok = new DokumentContainerInfo(DokumentContainer.Cockpit, prop, null, ASPUsage.Disabled);
        allRefs.Add(CrmBriefDok);
        refs.Add(CrmBriefDok);
      }

      prop = SearchForProperty(typeof(DokCheckout), "Dokument");
      if (prop != null)
      {
        CheckedOutDok = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(CheckedOutDok);
      }

      prop = SearchForProperty(typeof(Vallalia.Steuern.GstSolmerexBerechnung), "MigrationReport");
      if (prop != null)
      {
        GstSolmerexMigDok = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(GstSolmerexMigDok);
      }

      prop = SearchForProperty(typeof(Vallalia.Steuern.SteuerBereichElement), "Dokument");
      if (prop != null)
      {
        SteuerBereichDok = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(SteuerBereichDok);
      }

      prop = SearchForProperty(typeof(Vallalia.Steuern.SteuerBerechnung), "DokumentPartner");
      if (prop != null)
      {
        SteuerBerechnungPartnerDok = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(SteuerBerechnungPartnerDok);
      }

      prop = SearchForProperty(typeof(Vallalia.Steuern.ElsterLog), "KontenNachweis");
      if (prop != null)
      {
        ElsterLogKontenNachweis = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(ElsterLogKontenNachweis);
      }

      // TransferDokument contributes Dokument and DokumentGerade; if both are declared on the same
      // type they share one inner dictionary, which works because their names differ.
      prop = SearchForProperty(typeof(TransferDokument), "Dokument");
      if (prop != null)
      {
        DTSTransferDok = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(DTSTransferDok);
      }

      prop = SearchForProperty(typeof(TransferDokument), "DokumentGerade");
      if (prop != null)
      {
        TransferGeradeDok = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(TransferGeradeDok);
      }

      prop = SearchForProperty(typeof(MdAuftragDok), "Dokument");
      if (prop != null)
      {
        MandAuftragDok = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(MandAuftragDok);
      }

      prop = SearchForProperty(typeof(UAuftragDok), "Dokument");
      if (prop != null)
      {
        UnterAuftragDok = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(UnterAuftragDok);
      }

      prop = SearchForProperty(typeof(OrgaRechnungBase), "Pdf");
      if (prop != null)
      {
        RechnungPdf = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(RechnungPdf);
      }

      prop = SearchForProperty(typeof(Vallalia.Rechnungswesen.OssMeldung), "Meldeprotokoll");
      if (prop != null)
      {
        OssMeldungProtokoll = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(OssMeldungProtokoll);
      }

      prop = SearchForProperty(typeof(Vallalia.Steuern.NachdigalDok), "Dokument");
      if (prop != null)
      {
        NachdigalDokument = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(NachdigalDokument);
      }

      prop = SearchForProperty(typeof(Vallalia.Steuern.ElsterEinspruchAnhang), "Dokument");
      if (prop != null)
      {
        ElsterEinspruchAnhang = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(ElsterEinspruchAnhang);
      }

      prop = SearchForProperty(typeof(Vallalia.Steuern.ElsterEinspruch), "Pdf");
      if (prop != null)
      {
        ElsterEinspruchPdf = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(ElsterEinspruchPdf);
      }

      prop = SearchForProperty(typeof(AccessDokBase), "Dokument");
      if (prop != null)
      {
        AccessDokument = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(AccessDokument);
      }

      prop = SearchForProperty(typeof(Vallalia.Rechnungswesen.UStVASecondMeldung), "Meldeprotokoll");
      if (prop != null)
      {
        UStVAMeldeprotokoll = new DokumentContainerInfo(DokumentContainer.Kein, prop, null, ASPUsage.Disabled);
        allRefs.Add(UStVAMeldeprotokoll);
      }

      // Two-level index: declaring type, then property name, then entry. The outer capacity uses
      // the total entry count, an upper bound on the number of distinct types.
      knownRefs = new Dictionary<Type, Dictionary<string, DokumentContainerInfo>>(allRefs.Count);
      foreach (DokumentContainerInfo elem in allRefs)
      {
        Dictionary<string, DokumentContainerInfo> propDict;
        // The key is DeclaringType, not the type passed to SearchForProperty. A property inherited
        // from a base class is therefore filed under that base class, and Find must be called with
        // the base type to find it.
        if (!knownRefs.TryGetValue(elem.PropertyInfo.DeclaringType, out propDict))

        {
          // Inner names are compared ordinally, so Find is case-sensitive: "Pdf" matches, "pdf"
          // does not.
          knownRefs.Add(elem.PropertyInfo.DeclaringType, 
            propDict = new Dictionary<string, DokumentContainerInfo>(StringComparer.Ordinal));

        }
        propDict.ContainsKey(elem.PropertyName);  // damit der Debugger ncht krümelt!!
        // Add throws if two entries share a declaring type and property name, for instance two
        // searched types that inherit the same DokBase property from one base. Inside the static
        // constructor that exception makes the whole type fail to initialize, so every
        // registration must resolve to a distinct pair.
        propDict.Add(elem.PropertyName, elem);
      }
      // Sorts by display text, case-insensitively and by the current culture, so the order of
      // ImplementedReferences can differ between cultures; entries with equal Bezeichnung have no
      // guaranteed relative order, since List.Sort is not stable.
      refs.Sort(delegate(DokumentContainerInfo a, DokumentContainerInfo b)
      {
        return StringComparer.CurrentCultureIgnoreCase.Compare(a.Bezeichnung, b.Bezeichnung);
      });

      // ImplementedReferences receives a copy of the sorted list; the list itself is not kept.
      ImplementedReferences = refs.ToArray();

      // Runs Find for every property the reflector reports on DokBase. This must come after
      // knownRefs is assigned, because Find reads it. The results are discarded, but Find throws
      // on a null entry, a null owner type or an empty property name, which would abort type
      // initialization.
      List<ReflectedProperty> list = BaseObjectReflector.GetReflectionInfo(typeof (DokBase));
      for (int i = 0; i < list.Count; i++)
      {
        Find(list[i]);
      }
    }

    /// <summary>
    /// Looks for a public instance property with the given name, return type DokBase and no index
    /// parameters, and returns null when there is none, which the static constructor uses to skip
    /// the entry. Inherited public properties are found too, so PropertyInfo.DeclaringType can be a
    /// base of the given type.
    /// </summary>
    private static PropertyInfo SearchForProperty(Type type, string name)
    {
      return type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance, null, typeof(DokBase), Type.EmptyTypes, null);
    }

    /// <summary>
    /// Derives Bezeichnung from the type the property was looked up on: its DisplayNameAttribute
    /// text if present, otherwise the plain type name. For example, ElsterLog without the attribute
    /// gives "ElsterLog" for both ElsterLogXmldatei and ElsterLogPdf. The chained call dereferences
    /// propertyInfo before this body runs, so a null property throws NullReferenceException.
    /// </summary>
    internal DokumentContainerInfo(DokumentContainer bereich, PropertyInfo propertyInfo, VallaliaLizenzKey lizenzKey, ASPUsage aspUsage)
      : this(propertyInfo.ReflectedType.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? propertyInfo.ReflectedType.Name, bereich, lizenzKey, aspUsage)
    {
      this.PropertyInfo = propertyInfo;
    }

    /// <summary>
    /// Creates an entry without a property: PropertyInfo stays null, so PropertyName is empty and
    /// CanActivate returns false. The static constructor only uses the other constructor.
    /// </summary>
    internal DokumentContainerInfo(string bezeichnung, DokumentContainer bereich, VallaliaLizenzKey lizenzKey, ASPUsage aspUsage)
    {
      this.Bezeichnung = bezeichnung;
      this.LizenzKey = lizenzKey;
      this.ASPUsage = aspUsage;
      this.Bereich = bereich;
    }

    /// <summary>
    /// Textualle Beschreibung als "Name" einer bekannten Referenz.
    /// </summary>
    public string Bezeichnung { get; // im Konstruktor gesetzt
      private set; }

    /// <summary>
    /// Container an welchem ein referenziertes Okjekt hängt
    /// </summary>
    public DokumentContainer Bereich { get; private set; }

    #region public Licensed

    /// <summary>
    /// Gibt an, ob die bekannte Referenz lizenziert ist.
    /// </summary>
    public bool Licensed
    {
      // Only the value 1 means licensed; the initial 0 and the -1 written by a false assignment
      // both read as false. For entries without a license key, LicenseState always yields 1.
      get { return (this.LicenseState == 1); }
      // Maps true to 1 and false to -1, so after any assignment the state is no longer the initial
      // 0.
      internal set
      {
        if (value)
        {
          this.LicenseState = 1;
        }
        else
        {
          this.LicenseState = -1;
        }
      }
    }

    #endregion

    /// <summary>
    /// Name der Eigenschaft des Objektes an dem eine bekannte Referens hängt.
    /// </summary>
    protected internal virtual string PropertyName
    {
      // Empty for entries built without a PropertyInfo. The name is passed to the activator in
      // Activate and serves as the inner key in knownRefs.
      get { return PropertyInfo != null ? PropertyInfo.Name : string.Empty; }
    }

    /// <summary>
    /// Gibt an, ob für die Referenz ein Aktivator zur Anzeige verfügbar ist.
    /// </summary>
    public virtual bool CanActivate
    {
      // Resolves the activator once per instance and caches the result, including a negative one:
      // after the first call activatorChecked is true and later calls only test activatorType, so
      // an attribute or assembly that becomes available later is not noticed.
      get
      {
        if (!activatorChecked)
        {
          if (PropertyInfo != null)
          {
            // Attributes are read through TypeDescriptor, so attributes supplied by a type
            // description provider count as well as compiled ones. Only the first
            // DokumentActivatorAttribute with a non-empty type name is evaluated; the break at the
            // end of that branch leaves the loop whatever its outcome.
            foreach (object attr in TypeDescriptor.GetAttributes(PropertyInfo.DeclaringType))
            {
              DokumentActivatorAttribute activatorAttr = attr as DokumentActivatorAttribute;
              if (activatorAttr != null && !string.IsNullOrEmpty(activatorAttr.ActivatorTypeName))
              {
                // Type.GetType returns null for an unknown name; a type outside the calling
                // assembly and the core library must be named assembly-qualified to be found.
                this.activatorType = Type.GetType(activatorAttr.ActivatorTypeName);
                if (activatorType != null)
                {
                  // Each failed check logs through Trace, clears activatorType so that CanActivate
                  // returns false, and ends the search.
                  if (!typeof(IDokumentActivator).IsAssignableFrom(activatorType))
                  {
                    Trace.TraceError("{0} implementiert nicht das Interface {1}.",
                      activatorType.AssemblyQualifiedName, typeof(IDokumentActivator).FullName);
                    activatorType = null;
                    break;
                  }
                  if (activatorType.IsAbstract)
                  {
                    Trace.TraceError("{0} ist abstract.", activatorType.AssemblyQualifiedName);
                    activatorType = null;
                    break;
                  }
                  if (activatorType.IsInterface)
                  {
                    Trace.TraceError("{0} ist ein Interface.", activatorType.AssemblyQualifiedName);
                    activatorType = null;
                    break;
                  }
                  // Prefers a constructor taking the drive string and an owner window;
                  // CreateActivator relies on winConstructor being checked first.
                  winConstructor = activatorType.GetConstructor(new Type[]
                    {
                      typeof(string), typeof(IWin32Window)
                    });
                  if (winConstructor != null)
                  {
                    break;
                  }
                  else
                  {
                    // Fallback to a constructor with only the drive string; with it, the owner
                    // window is not passed to the activator.
                    this.constructor = activatorType.GetConstructor(new Type[]
                    {
                      typeof(string)
                    });
                    if (constructor != null)
                    {
                      break;
                    }
                  }
                  // Reached only when neither constructor exists; activatorType is cleared, so
                  // CanActivate is false even though the type was found.
                  Trace.TraceError("{0} hat nicht den erforderlichen Konstruktor.", activatorType.AssemblyQualifiedName);
                  activatorType = null;
                }
                else
                {
                  // An unresolved name leaves activatorType null, so CanActivate returns false.
                  Trace.TraceError("Der Typ '{0}' wurde nicht gefunden.", activatorAttr.ActivatorTypeName);
                }
                break;
              }
            }
          }
          // Set after the scan whatever its outcome, including when PropertyInfo is null or no
          // matching attribute was found.
          activatorChecked = true;
        }

        return activatorType != null;
      }
    }

    /// <summary>
    /// Zeigt das bezogene Dokument an.
    /// </summary>
    /// <param name="laufwerk"></param>
    /// <param name="parent"></param>
    /// <param name="containerId"></param>
    public virtual void Activate(string laufwerk, IWin32Window parent, long containerId)
    {
      // CreateActivator throws NotSupportedException when CanActivate is false, so callers should
      // test CanActivate first. Every call builds a new activator instance.
      Vallalia.ComponentModel.IDokumentActivator activator = this.CreateActivator(laufwerk, parent);
      // Non-modal display wins when both modes are supported; if the activator supports neither,
      // nothing is shown and no error is raised. The container id and property name tell the
      // activator which document to open.
      if(activator.NonModalSupported)
        activator.Show(containerId, this.PropertyName);
      else if(activator.ModalSupported)
      {
        activator.ShowDialog(containerId, this.PropertyName);
      }
    }

    /// <summary>
    /// Uses the constructors cached by CanActivate; calling CanActivate first guarantees they are
    /// resolved. With winConstructor the arguments are laufwerk and owner, otherwise only laufwerk.
    /// An exception thrown inside the activator's constructor comes back wrapped in
    /// TargetInvocationException, as ConstructorInfo.Invoke does.
    /// </summary>
    internal Vallalia.ComponentModel.IDokumentActivator CreateActivator(string laufwerk, IWin32Window owner)
    {
      if (!this.CanActivate)
      {
        throw new NotSupportedException("Diese Dokumentenverknüpfung kann nicht direkt angezeigt werden.");
      }
      else
      {
        if(winConstructor != null)
        {
          return (IDokumentActivator) winConstructor.Invoke(new object[] {laufwerk, owner});
        }
        else
        {
          return (IDokumentActivator) constructor.Invoke(new object[] {laufwerk});
        }
      }
    }

    /// <summary>
    /// Entries without a license key always report 1, which means licensed; otherwise the stored
    /// value is returned, which stays 0 until Licensed or LicenseState is assigned.
    /// </summary>
    internal int LicenseState { get { return this.LizenzKey != null ? this.licenseState : 1; } set { this.licenseState = value; } }

    /// <summary>
    /// Null only for entries made with the constructor that takes a Bezeichnung; its DeclaringType
    /// is the key under which the entry is indexed.
    /// </summary>
    internal PropertyInfo PropertyInfo { get; private set; }

    /// <summary>
    /// Null means no license is needed; see LicenseState.
    /// </summary>
    internal Vallalia.Common.VallaliaLizenzKey LizenzKey { get; private set; }

    /// <summary>
    /// Stored as passed to the constructor; not evaluated within this class.
    /// </summary>
    internal ASPUsage ASPUsage { get; private set; }


    #region static methods

    /// <summary>
    /// Sucht 'incoming'-Relationen zum angegebenen Knoten. Natürlich nur bezogen auf DokumentContainerInfo.
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public static DokumentContainerInfo Find(Vallalia.ComponentModel.ReflectedProperty info)
    {
      // Forwards the reflected property's owner type and name; the other overload checks those for
      // null and empty.
      if(info == null)
        throw new ArgumentNullException("info");
      return Find(info.OwnerType, info.PropertyName);
    }

    /// <summary>
    /// Sucht 'incoming'-Relationen zum angegebenen Knoten. Natürlich nur bezogen auf DokumentContainerInfo.
    /// </summary>
    /// <param name="referrerType"></param>
    /// <param name="propertyName"></param>
    /// <returns></returns>
    public static DokumentContainerInfo Find(Type referrerType, string propertyName)
    {
      // Both lookups are exact: the type must equal the declaring type of the registered property,
      // and the name is matched ordinally. For example, Find(typeof(ElsterLog), "Pdf") returns
      // ElsterLogPdf if ElsterLog declares Pdf itself, while a subclass of ElsterLog or the name
      // "pdf" gives null.
      if(referrerType == null)
        throw new ArgumentNullException("referrerType");
      if(string.IsNullOrEmpty(propertyName))
        throw new ArgumentException("Kein Eigenschaftenname angegeben.", "propertyName");

      Dictionary<string,DokumentContainerInfo> propDict;
      DokumentContainerInfo refInfo;

      // An unknown type or property yields null rather than an exception; only null or empty
      // arguments throw.
      if (!knownRefs.TryGetValue(referrerType, out propDict) || !propDict.TryGetValue(propertyName, out refInfo))
      {
        return null;
      }

      return refInfo;
    }


    /// <summary>
    /// Filled once in the static constructor and only read afterwards; the outer key is the
    /// declaring type, the inner key the property name compared ordinally.
    /// </summary>
    private static readonly Dictionary<Type, Dictionary<string, DokumentContainerInfo>> knownRefs;

    #endregion

    #region member variablen
    /// <summary>
    /// 0 is the initial state; Licensed writes 1 or -1.
    /// </summary>
    private int licenseState = 0;

    /// <summary>
    /// Set by CanActivate; non-null only when a valid activator type with a usable constructor was
    /// found.
    /// </summary>
    private Type activatorType;
    /// <summary>
    /// At most one of winConstructor and constructor is set by CanActivate, with winConstructor
    /// taking precedence.
    /// </summary>
    private ConstructorInfo winConstructor;
    private ConstructorInfo constructor;

    /// <summary>
    /// Guards the one-time scan in CanActivate.
    /// </summary>
    private bool activatorChecked;

    /// <summary>
    /// Sorted by Bezeichnung and holding only the entries added to refs in the static constructor;
    /// entries whose property was not found are absent.
    /// </summary>
    public static readonly DokumentContainerInfo[] ImplementedReferences;
    /// <summary>
    /// Dokument aus dem AfaLog
    /// </summary>
    public static readonly DokumentContainerInfo AfaLogAfaDok;
    /// <summary>
    /// Quelldatei aus dem AfaLog
    /// </summary>
    public static readonly DokumentContainerInfo AfaLogQuellDatei;
    /// <summary>
    /// Dokument von einer WgAnlage
    /// </summary>
    public static readonly DokumentContainerInfo WgDokument;
    /// <summary>
    ///    Dokument von einer TextAnlage
    /// </summary>
    public static readonly DokumentContainerInfo TextAnlage;

    /// <summary>
    ///   Dokument von einem CockpitProzedurDokument
    /// </summary>
    public static readonly DokumentContainerInfo CockpitDok;

    /// <summary>
    ///    Dokument von einem VorgangsNotiz
    /// </summary>
    public static readonly DokumentContainerInfo VorgangDokument;

    /// <summary>
    ///    Dokument eines Laufzettels
    /// </summary>
    public static readonly DokumentContainerInfo Laufzettel;

    /// <summary>
    ///    Xmldatei eines ElsterLog Protokolllaufes
    /// </summary>
    public static readonly DokumentContainerInfo ElsterLogXmldatei;

    /// <summary>
    ///    Pdf eines ElsterLog Protokolllaufes
    /// </summary>
    public static readonly DokumentContainerInfo ElsterLogPdf;

    /// <summary>
    ///   Dokument in der Vertretungsberechtigung => PatientenVerfuegung
    /// </summary>
    public static readonly DokumentContainerInfo PatientenVerfuegung;

    /// <summary>
    /// Dokument in der Vertretungsberechtigung => VorsorgeVerfuegung
    /// </summary>
    public static readonly DokumentContainerInfo VorsorgeVerfuegung;

    /// <summary>
    /// Dokument in der Person => Vollmachtsdatenbank
    /// </summary>
    public static readonly DokumentContainerInfo Vollmachtsdatenbank;

    /// <summary>
    /// Dokument in BuchungBilanzDokument => BilanzBuchungDok
    /// </summary>
    public static readonly DokumentContainerInfo BilanzBuchung;

    /// <summary>
    /// Dokument in GliederungsDokument
    /// </summary>
    public static readonly DokumentContainerInfo Abschluss;

    /// <summary>
    /// Dokument aus SteuerBerechnung => Steuerberechnung
    /// </summary>
    public static readonly DokumentContainerInfo Steuerberechnung;

    /// <summary>
    /// Dokument im ElsterBescheid
    /// </summary>
    public static readonly DokumentContainerInfo Elsterbescheid;

    /// <summary>
    /// Dokument im SteuerControlData
    /// </summary>
    public static readonly DokumentContainerInfo SteuerControlBerechnung;

    /// <summary>
    /// Like every entry field, stays null when LicTransaction has no matching ChangesDoc property;
    /// when present it is listed in ImplementedReferences.
    /// </summary>
    public static readonly DokumentContainerInfo WebLizenzTransaktion;

    /// <summary>
    /// Shares the area DokumentContainer.Abschluss with Abschluss and BundesanzeigerPdf; because
    /// ImplementedReferences is sorted by Bezeichnung, entries of one area are not grouped there.
    /// </summary>
    public static readonly DokumentContainerInfo GliederungAbgleichProtokoll;

    /// <summary>
    /// Carries the Mahnung license key, so Licensed reads false until it is assigned from outside.
    /// </summary>
    public static readonly DokumentContainerInfo MahnungPdf;

    /// <summary>
    /// The Bundesanzeiger PdfDatei entry is listed, while its XmlDatei sibling BundesanzeigerXml is
    /// registered for Find only.
    /// </summary>
    public static readonly DokumentContainerInfo BundesanzeigerPdf;

    /// <summary>
    /// Only the Dokument property of FakturaRechnungsBase is listed; its DokumentStorniert sibling
    /// FakturaStorno is registered for Find only.
    /// </summary>
    public static readonly DokumentContainerInfo FakturaRechnungDokument;

    /// <summary>
    /// Carries the Workflow2 license key and ASPUsage.Any.
    /// </summary>
    public static readonly DokumentContainerInfo WorkflowDokument;

    /// <summary>
    /// Shares area and license key with FreizeichnungEBilanzDokument; both are listed.
    /// </summary>
    public static readonly DokumentContainerInfo FreizeichnungDokument;

    /// <summary>
    /// The Xml property of the same type is registered privately as FreizeichnungEBilanzXml and is
    /// not listed.
    /// </summary>
    public static readonly DokumentContainerInfo FreizeichnungEBilanzDokument;

    /// <summary>
    /// Filed under DokumentContainer.Personenstammdaten like the PatientenVerfuegung,
    /// VorsorgeVerfuegung and Vollmachtsdatenbank entries.
    /// </summary>
    public static readonly DokumentContainerInfo DeletedDataDokument;

    /// <summary>
    /// Dokument im ElsterPoolLog
    /// </summary>
    public static readonly DokumentContainerInfo ElsterPoolLogDokument;

    /// <summary>
    /// Dokument in der SteuerkontenAbfrage
    /// </summary>
    public static readonly DokumentContainerInfo SteuerkontenAbfrage;

    /// <summary>
    /// Diginatorteilnahme
    /// </summary>
    public static readonly DokumentContainerInfo DiFinTeilnahme;

    /// <summary>
    /// Diginator
    /// </summary>
    public static readonly DokumentContainerInfo DiFinDokument;

    #region Nicht bereichsreferenzierte Dokumente
    /// <summary>
    /// Dokument aus WaKriAuftrdaten => Nicht im allgemeinen Link benutzen!
    /// </summary>
    [Browsable(false)]
    public static readonly DokumentContainerInfo WaKriAuftrDaten;
    /// <summary>
    /// Dokument aus WaKriAuftrDok => Nicht im allgemeinen Link benutzen!
    /// </summary>
    [Browsable(false)]
    public static readonly DokumentContainerInfo WaKriAuftrDok;


    /// <summary>
    /// Dokument -> Bilddokument in einer ArtikelAnlage
    /// </summary>
    [Browsable(false)]
    public static readonly DokumentContainerInfo ArtikelAnlage;

    /// <summary>
    /// Dokument im ProzesDokPostbuch => Nicht im allgemeinen Link benutzen!
    /// </summary>
    [Browsable(false)]
    private static readonly DokumentContainerInfo ProzDokPostbuch;

    /// <summary>
    /// Dokument im Personenkontodaten => MahnBriefVorlage => Nicht im allgemeinen Link benutzen!
    /// </summary>
    [Browsable(false)]
    private static readonly DokumentContainerInfo MahnBriefVorlage;

    /// <summary>
    /// Datei im TaxolannerFile => Nicht im allgemeinen Link benutzen!
    /// </summary>
    [Browsable(false)]
    private static readonly DokumentContainerInfo TaxplannerFile;

    /// <summary>
    /// Dokument im BeraterdatenBase => SchlüsselDatei
    /// </summary>
    [Browsable(false)]
    private static readonly DokumentContainerInfo BeraterDatenSchluesselDatei;

    /// <summary>
    /// Dokument in DokStickyBase
    /// </summary>
    [Browsable(false)]
    private static readonly DokumentContainerInfo StickyDokument;
    /// <summary>
    /// Entry for the Sticky property of DokStickyBase, registered for Find only.
    /// </summary>
    [Browsable(false)]
    private static readonly DokumentContainerInfo StickyNote;

    /// <summary>
    /// Entry for the Dokument property of KalEreignisDokument, registered for Find only.
    /// </summary>
    [Browsable(false)]
    private static readonly DokumentContainerInfo KalEreignisDokument;
    /// <summary>
    /// Entry for the Xml property of FreizeichnungUploadEBilanz; it needs the Freizeichnung license
    /// like its listed sibling but is not in ImplementedReferences.
    /// </summary>
    [Browsable(false)]
    private static readonly DokumentContainerInfo FreizeichnungEBilanzXml;

    /// <summary>
    /// Sicherung im GliederungAbgleichDokument
    /// </summary>
    [Browsable(false)]
    private static readonly DokumentContainerInfo GliederungAbgleichSicherung;

    /// <summary>
    /// Dokument im Bundesanzeiger
    /// </summary>
    [Browsable(false)]
    private static readonly DokumentContainerInfo BundesanzeigerXml;

    /// <summary>
    /// Dokument in der EDLohn Auswertung
    /// </summary>
    [Browsable(false)]
    private static readonly DokumentContainerInfo EDLohnAuswertung;

    /// <summary>
    /// Dokument im KassenBericht
    /// </summary>
    [Browsable(false)]
    private static readonly DokumentContainerInfo KassenBericht;

    /// <summary>
    /// Dokument in der KassenBuchung
    /// </summary>
    [Browsable(false)]
    private static readonly DokumentContainerInfo KassenBuchung;

    /// <summary>
    /// Dokument in der KassenBuchungDokument
    /// </summary>
    [Browsable(false)]
    private static readonly DokumentContainerInfo KassenBuchungDokument;

    /// <summary>
    /// Dokument in der Sondermeldung
    /// </summary>
    [Browsable(false)]
    private static readonly DokumentContainerInfo Sondermeldung;

    /// <summary>
    /// Dokument im FakturaRechnungsBase
    /// </summary>
    private static readonly DokumentContainerInfo FakturaStorno;

    /// <summary>
    /// Dokument im FakturaRechnungsErfassungBase
    /// </summary>
    private static readonly DokumentContainerInfo FakturaBuchungsprotokoll;

    /// <summary>
    /// Dokument im FakturaRechnungsExportBase
    /// </summary>
    private static readonly DokumentContainerInfo FakturaExportprotokoll;

    /// <summary>
    /// Dokument im FakturaRechnungsExportBase
    /// </summary>
    private static readonly DokumentContainerInfo FakturaExportdatei;

    /// <summary>
    /// Dokument im Systemprotokoll
    /// </summary>
    private static readonly DokumentContainerInfo Systemprotokoll;

    /// <summary>
    /// Dokument im DokCheckout
    /// </summary>
    private static readonly DokumentContainerInfo CheckedOutDok;

    /// <summary>
    /// Dokument im GSt/SolmeRex-Berechnung
    /// </summary>
    private static readonly DokumentContainerInfo GstSolmerexMigDok;

    /// <summary>
    /// Dokument im Steuerbereichselement
    /// </summary>
    private static readonly DokumentContainerInfo SteuerBereichDok;

    /// <summary>
    /// Partnerdokument in der SteuerBerechnung
    /// </summary>
    private static readonly DokumentContainerInfo SteuerBerechnungPartnerDok;

    /// <summary>
    /// Dokument im ElsterLog (KontenNachweis)
    /// </summary>
    private static readonly DokumentContainerInfo ElsterLogKontenNachweis;

    /// <summary>
    /// Dokument im DTS/NetDTS TransferDokument
    /// </summary>
    private static readonly DokumentContainerInfo DTSTransferDok;

    /// <summary>
    /// Dokument im BAnz Versandreceipt
    /// </summary>
    private static readonly DokumentContainerInfo BAnzVersandDok;

    /// <summary>
    /// Dokument im Konto
    /// </summary>
    private static readonly DokumentContainerInfo KontoDok;

    /// <summary>
    /// Dokument im MandantDokument
    /// </summary>
    private static readonly DokumentContainerInfo MandantDok;

    /// <summary>
    /// Dokument im CrmBrief
    /// </summary>
    private static readonly DokumentContainerInfo CrmBriefDok;

    /// <summary>
    /// Dokument im TransferDokument (Ger)
    /// </summary>
    private static readonly DokumentContainerInfo TransferGeradeDok;

    /// <summary>
    /// Dokument im MdAuftragDok
    /// </summary>
    private static readonly DokumentContainerInfo MandAuftragDok;

    /// <summary>
    /// Dokument im UAuftragDok
    /// </summary>
    private static readonly DokumentContainerInfo UnterAuftragDok;

    /// <summary>
    /// Pdf im OrgaRechnungBase
    /// </summary>
    private static readonly DokumentContainerInfo RechnungPdf;

    /// <summary>
    /// Dokument im OssMeldung
    /// </summary>
    private static readonly DokumentContainerInfo OssMeldungProtokoll;

    /// <summary>
    /// Dokument im Nachdigaldokument
    /// </summary>
    private static readonly DokumentContainerInfo NachdigalDokument;

    /// <summary>
    /// Dokument im Einspruchanhang
    /// </summary>
    private static readonly DokumentContainerInfo ElsterEinspruchAnhang;

    /// <summary>
    /// /Dokument im Einspruch
    /// </summary>
    private static readonly DokumentContainerInfo ElsterEinspruchPdf;

    /// <summary>
    /// /Dokument in AccessDokument
    /// </summary>
    private static readonly DokumentContainerInfo AccessDokument;

    /// <summary>
    /// /Dokument in UStVAMeldeprotokoll
    /// </summary>
    private static readonly DokumentContainerInfo UStVAMeldeprotokoll;

    #endregion
    #endregion
  }
}
