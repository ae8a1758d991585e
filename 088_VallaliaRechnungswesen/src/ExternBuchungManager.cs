/*
 * Turns external posting requests (ExternBuchungArgs) for one client either into saved ledger
 * postings or into transfer documents for a document pool. Both public paths run the same staged
 * preparation. They load the client, resolve accounts, tax keys and cost centres from ids onto the
 * arguments, and collect every problem per argument in a shared buchenErrors dictionary. After
 * each stage any recorded error ends the run with an empty result, before anything is written. The
 * posting path then builds ExternBuchung objects, validates and calculates them per fiscal year,
 * and raises events so callers can decide UStVA questions or add errors. It then saves postings,
 * documents and links in one pool transaction, optionally computing account values in a second
 * one. Privilege, cost-centre and UStVA-second lookups are cached for the instance's lifetime, and
 * the ManagerPool is disposed only when the instance created it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.ComponentModel;
using Vallalia;
using Vallalia.Data;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.Common;
using DrariRia;
using Vallalia.Security;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Steuerabgrenzungen;
using Vallalia.Rechnungswesen.UStVA;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// The lazily created BuchungManager, AbgrGenerator and OSSGenerator are built on the same
    /// pool; Dispose releases both generators and, when the instance owns it, the pool. Subscribers
    /// to the four events can change decisions or add errors in the middle of a run, and
    /// StatusChanged reports the progress of each stage.
    /// </summary>
    public class ExternBuchungManager : IDisposable, INotifyStatusChanged
    {
        #region UStVAKorrektur EventHandler

        /// <summary>
        /// Raised by PrepareBuchungCheckUStVAKorrekturen for Fibu postings whose UStVA value date
        /// is not after the last UStVA submission of that year. If no handler sets Handled, the
        /// fiscal year's default correction status from GetUStVAKorrekturStandard(false) is applied
        /// through the event args. The field-targeted NonSerialized attribute keeps the delegate
        /// list out of serialization.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<ExternBuchungUStVAKorrekturenEventArgs> UStVAKorrekturen;

        #endregion
        #region UStVA13BSachverhalte EventHandler

        /// <summary>
        /// Raised by PrepareBuchungCheckUStVA13BSachverhalte when postings without a Kz13b value
        /// need a §13b decision. If no handler sets Handled, the fiscal year's Kz13BStandard is
        /// applied, or the affected arguments are rejected when that standard is zero, unknown or
        /// not yet valid.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<ExternBuchungUStVA13BSachverhaltEventArgs> UStVA13BSachverhalte;

        #endregion
        #region BeforeFinished EventHandler

        /// <summary>
        /// Raised after all checks have passed, just before saving in the posting path or before
        /// transfer in the workflow path. Handlers receive the buchenErrors dictionary, and any
        /// entry they add makes the caller return an empty result instead of writing.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<ExternBuchungBeforeFinishedEventArgs> BeforeFinished;

        #endregion
        #region BeforeValidate EventHandler
        /// <summary>
        /// Raised right before PrepareAndCheckBuchungen. BuchenInternal reads the args'
        /// CheckUStIdSts back after the handlers return and passes it to validation, so a handler
        /// can switch that check on or off for the whole batch.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<ExternBuchungBeforeValidateEventArgs> BeforeValidate;

        #endregion

        /// <summary>
        /// Privilege results per client id and privilege, filled by CheckPrivileges. Entries stay
        /// for the instance's lifetime, so a permission change made while the instance lives is not
        /// seen by later calls.
        /// </summary>
        private readonly Dictionary<long, Dictionary<MandantPrivilege, bool>> checkedPrivileges;
        /// <summary>
        /// Cost centres and cost units loaded by id, filled by ExistsKostenstelleTraeger. A null
        /// result is stored too, so an id that was not found is not queried again.
        /// </summary>
        private readonly Dictionary<long, Kostenstelle> checkedKostenstellenTraeger;
        /// <summary>
        /// IsActiveUStVASecond results keyed by client id and year, so the UStVA-second helper that
        /// gets this method as a delegate queries the manager once per pair.
        /// </summary>
        private readonly Dictionary<(long, short), bool> isActiveUStVASecond;

        #region Dokumentenpool TransferWorkflow

        /// <summary>
        /// Returns one ExternTransferDokument per argument only when the whole batch passes; on any
        /// error it returns an empty dictionary and the reasons are in buchenErrors. Unlike
        /// posting, this path requires the Fibu to be active for the client on today's date. Each
        /// document carries the values of its argument as typed fields, and
        /// DoTransferToDokummentenPool saves it together with its single attached document.
        /// </summary>
        public Dictionary<ExternBuchungArgs, ExternTransferDokument> TransferWorkflowToDokumentenPool(long mandantId, Kontenplan kontenplan, IEnumerable<ExternBuchungArgs> buchenArgs, out Dictionary<ExternBuchungArgs, List<string>> buchenErrors)
        {
            // Programming errors throw, while data problems in individual arguments are recorded
            // in buchenErrors so the caller can report them per argument.
            if (mandantId <= 0)
                throw new ArgumentException("Keine oder ungültige Mandanten-id angegeben.", nameof(mandantId));
            if (kontenplan == null)
                throw new ArgumentNullException(nameof(kontenplan));
            if (buchenArgs == null)
                throw new ArgumentNullException(nameof(buchenArgs));

            // Created fresh on every call. Each early exit below fills it and returns an empty
            // dictionary, so callers tell success from failure by buchenErrors.Count and not by
            // the result.
            buchenErrors = new Dictionary<ExternBuchungArgs, List<string>>();

            // The fixed count of six is only the denominator of the status texts; each stage
            // increments statusCounter before reporting, so adding or removing a stage requires
            // changing this number to keep texts like "(3/6)" right.
            int allStates = 6; //1.Mandant, 2.Konten, 3.Steuerschluessel, 4.SolmerexKtr, 5.Dokumente, 6.Transfer
            int statusCounter = 0;

            // In this class every progress message carries -2 as second argument and every failure
            // message -4.
            OnStatusChanged(new StatusChangedEventArgs($"Mandant wird geladen ({++statusCounter}/{allStates})...", -2));
            // The dictionary is loaded for a single id; if that id is absent, every argument gets
            // the same error and nothing else is checked.
            if (!Pool.GetManager<MandantManager>().LoadMandantDict<Mandant>(new long[] { mandantId }).TryGetValue(mandantId, out Mandant mandant))
            {
                foreach (ExternBuchungArgs eba in buchenArgs)
                {
                    AddError(buchenErrors, eba, "Mandant konnte nicht geladen werden");
                }
                OnStatusChanged(new StatusChangedEventArgs($"Mandant konnte nicht geladen werden.", -4));
                return new Dictionary<ExternBuchungArgs, ExternTransferDokument>();
            }

            // The check uses DateTime.Today and not the arguments' Belegdatum, so a batch of
            // past-dated documents is refused while the Fibu is not yet active today.
            if (!VallaliaFibuAktivChecker.IsActive(Pool, mandantId, DateTime.Today))
            {
                foreach (ExternBuchungArgs eba in buchenArgs)
                {
                    AddError(buchenErrors, eba, "vallalia.fibu ist noch nicht aktiv bei dem Mandanten.");
                }
                OnStatusChanged(new StatusChangedEventArgs($"vallalia.fibu ist noch nicht aktiv bei dem Mandanten.", -4));
                return new Dictionary<ExternBuchungArgs, ExternTransferDokument>();
            }

            OnStatusChanged(new StatusChangedEventArgs($"Konten werden geladen ({++statusCounter}/{allStates})...", -2));
            // Passes true so Sachkonto number assignments are loaded as well;
            // CreateTransferdokument later formats Sachkonto numbers through GetKontonummer with
            // the given chart's number. Unresolved ids are not reported here; only accounts of
            // other clients are.
            CheckLoadKonten(mandantId, buchenArgs, true, buchenErrors, out Dictionary<long, Konto> usedKonten);
            // The check looks at the whole dictionary, so a single faulty argument stops the
            // entire batch at this stage.
            if (buchenErrors.Count > 0)
            {
                OnStatusChanged(new StatusChangedEventArgs($"Es sind Fehler bei den Argumenten aufgetreten.", -4));
                return new Dictionary<ExternBuchungArgs, ExternTransferDokument>();
            }

            OnStatusChanged(new StatusChangedEventArgs($"Steuerschlüssel werden geladen ({++statusCounter}/{allStates})...", -2));
            CheckLoadSteuerschluessel(buchenArgs, buchenErrors);
            if (buchenErrors.Count > 0)
            {
                OnStatusChanged(new StatusChangedEventArgs($"Es sind Fehler bei den Argumenten aufgetreten.", -4));
                return new Dictionary<ExternBuchungArgs, ExternTransferDokument>();
            }

            OnStatusChanged(new StatusChangedEventArgs($"Kostenstellen/-träger werden geladen ({++statusCounter}/{allStates})...", -2));
            CheckLoadKostenstellenTraeger(mandantId, buchenArgs, buchenErrors);
            if (buchenErrors.Count > 0)
            {
                OnStatusChanged(new StatusChangedEventArgs($"Es sind Fehler bei den Argumenten aufgetreten.", -4));
                return new Dictionary<ExternBuchungArgs, ExternTransferDokument>();
            }

            OnStatusChanged(new StatusChangedEventArgs($"Dokumente werden aufbereitet ({++statusCounter}/{allStates})...", -2));
            var argsDokumente = new Dictionary<ExternBuchungArgs, ExternTransferDokument>();
            // Chooses the document type from the resolved Konto: a Personenkonto of type Debitor
            // gives Workflow_Debitorrechnung, Kreditor gives Workflow_Kreditorrechnung, and any
            // other account, including a Sachkonto or no account, gives Workflow_Unsortiert.
            // CreateTransferdokument records attachment errors but still returns a document, so
            // faulty arguments get an entry until the count check after the loop discards the
            // whole result.
            foreach (ExternBuchungArgs ebArgs in buchenArgs)
            {
                if ((ebArgs.Konto is Personenkonto personenkonto) 
                    && (personenkonto.Typ == KontenTypen.Debitor || personenkonto.Typ == KontenTypen.Kreditor ))
                {
                    if (personenkonto.Typ == KontenTypen.Debitor)
                        argsDokumente.Add(ebArgs, CreateTransferdokument(mandant, kontenplan, "Workflow Debitorrechnung", TransferDokumentTyp.Workflow_Debitorrechnung, ebArgs, buchenErrors));
                    else if (personenkonto.Typ == KontenTypen.Kreditor)
                        argsDokumente.Add(ebArgs, CreateTransferdokument(mandant, kontenplan, "Workflow Kreditorrechnung", TransferDokumentTyp.Workflow_Kreditorrechnung, ebArgs, buchenErrors));
                }
                else
                {
                    argsDokumente.Add(ebArgs, CreateTransferdokument(mandant, kontenplan, "Workflow Unsortiert", TransferDokumentTyp.Workflow_Unsortiert, ebArgs, buchenErrors));
                }
            }
            // Catches the attachment errors recorded by CreateTransferdokument for any argument.
            if (buchenErrors.Count > 0)
            {
                OnStatusChanged(new StatusChangedEventArgs($"Es sind Fehler bei den Argumenten aufgetreten.", -4));
                return new Dictionary<ExternBuchungArgs, ExternTransferDokument>();
            }

            // onlyCheck is passed as false because this path has no check-only mode; handlers get
            // the document dictionary and can veto the transfer by adding errors.
            OnBeforeFinished(new ExternBuchungBeforeFinishedEventArgs(false, argsDokumente, buchenErrors));
            if (buchenErrors.Count > 0)
            {
                OnStatusChanged(new StatusChangedEventArgs($"Es sind Fehler bei den Argumenten aufgetreten.", -4));
                return new Dictionary<ExternBuchungArgs, ExternTransferDokument>();
            }

            // Only reached when no stage and no handler recorded an error; the same dictionary is
            // returned after its documents received their DokumentId and were saved.
            OnStatusChanged(new StatusChangedEventArgs($"Dokumente werden übergeben ({++statusCounter}/{allStates})...", -2));
            DoTransferToDokummentenPool(argsDokumente);
            return argsDokumente;
        }

        /// <summary>
        /// Builds the field list page by page: the main argument is page 0 and each Teilbuchung
        /// gets the next page number in list order. Example: a main argument with two Teilbuchungen
        /// yields SeiteNr 0, 1 and 2. Only values that are set produce a field, so an empty
        /// argument yields a document without fields.
        /// </summary>
        private static ExternTransferDokument CreateTransferdokument(Mandant mandant, Kontenplan kontenplan, string description,
            TransferDokumentTyp typ, ExternBuchungArgs ebArgs, Dictionary<ExternBuchungArgs, List<string>> buchenErrors)
        {
            // Exactly one attachment is required because DoTransferToDokummentenPool reads
            // Anhaenge[0]. The Teilbuchung check only runs when that count is right, so at most
            // one of the two errors is recorded per argument.
            if (ebArgs.Anhaenge.Count != 1)
            {
                AddError(buchenErrors, ebArgs, "Kein oder mehr als ein Dokument angegeben.");
            }
            else if (ebArgs.Teilbuchungen.Any(x => x.Anhaenge.Count > 0))
            {
                AddError(buchenErrors, ebArgs, "Teilbuchungen dürfen keine Dokumentangaben enthalten.");
            }

            ExternTransferDokument wf = new ExternTransferDokument { ExternArgs = ebArgs, MandantId = mandant.Id, Description = description, Typ = typ };
            // Starts at -1 so that the first increment in the loop gives page 0 to the main
            // argument.
            int seitenNr = -1;
            // Union has set semantics, so a Teilbuchung object that appears twice, or equals the
            // main argument, is processed once and no page number is skipped for it.
            foreach (ExternBuchungArgs eba in new ExternBuchungArgs[] { ebArgs }.Union(ebArgs.Teilbuchungen))
            {
                seitenNr++;
                // Kontenplan, Belegdatum, Konto and Kommentar are written only on the main page;
                // Teilbuchungen carry just the per-page values below.
                if (!eba.IsTeilbuchung)
                {
                    // The chart number is needed to read any account number on the document, so it
                    // is written when the main argument or any Teilbuchung names an account or
                    // counter-account.
                    if (eba.Konto != null || eba.GKonto != null || ebArgs.Teilbuchungen.Any(x => x.GKonto != null))
                    {
                        wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Numerisch, FeldKnown = TransferDokumentFeldKnown.Kontenplan, WertErmittelt = kontenplan.Nummer.ToString() });
                    }
                    // Dates on or before the OLE Automation base date count as unset here, while
                    // Leistungsdatum and Rechnungseingang below compare against DateTime.MinValue
                    // instead.
                    if (eba.Belegdatum > DateTime.FromOADate(0))
                    {
                        // DateTime.ToString() without a format uses the current thread culture, so
                        // the stored text depends on the culture of the running process.
                        wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Datum, FeldKnown = TransferDokumentFeldKnown.Belegdatum, WertErmittelt = eba.Belegdatum.ToString() });
                    }
                    if (eba.Konto != null)
                    {
                        // A Personenkonto stores its number as it is, while a Sachkonto number is
                        // formatted through GetKontonummer for the chart in use; any other Konto
                        // subtype produces no field.
                        if (eba.Konto is Personenkonto pkonto)
                        {
                            wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Text, FeldKnown = TransferDokumentFeldKnown.Konto, WertErmittelt = pkonto.Nummer });
                        }
                        else if (eba.Konto is Sachkonto skonto)
                        {
                            wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Text, FeldKnown = TransferDokumentFeldKnown.Konto, WertErmittelt = skonto.GetKontonummer(kontenplan.Nummer) });
                        }
                    }
                    if (!String.IsNullOrWhiteSpace(eba.Enhanced.Kommentar))
                    {
                        wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Text, FeldKnown = TransferDokumentFeldKnown.Kommentar, WertErmittelt = eba.Enhanced.Kommentar });
                    }
                }
                // From here on the fields are written for every page, so each Teilbuchung can
                // carry its own due date, numbers, counter-account, text, amount and tax data.
                if (eba.Faelligkeitsdatum > DateTime.FromOADate(0))
                {
                    wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Datum, FeldKnown = TransferDokumentFeldKnown.Faelligkeitsdatum, WertErmittelt = eba.Faelligkeitsdatum.ToString() });
                }
                if (!String.IsNullOrWhiteSpace(eba.BelegNr))
                {
                    wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Text, FeldKnown = TransferDokumentFeldKnown.BelegNr, WertErmittelt = eba.BelegNr });
                }
                if (!String.IsNullOrWhiteSpace(eba.Enhanced.BelegNr2))
                {
                    wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Text, FeldKnown = TransferDokumentFeldKnown.BelegNr2, WertErmittelt = eba.Enhanced.BelegNr2 });
                }
                if (eba.GKonto != null)
                {
                    if (eba.GKonto is Personenkonto pkonto)
                    {
                        wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Text, FeldKnown = TransferDokumentFeldKnown.Gegenkonto, WertErmittelt = pkonto.Nummer });
                    }
                    else if (eba.GKonto is Sachkonto skonto)
                    {
                        wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Text, FeldKnown = TransferDokumentFeldKnown.Gegenkonto, WertErmittelt = skonto.GetKontonummer(kontenplan.Nummer) });
                    }
                }
                if (!String.IsNullOrWhiteSpace(eba.Text))
                {
                    wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Text, FeldKnown = TransferDokumentFeldKnown.Text, WertErmittelt = eba.Text });
                }
                // A zero amount produces no SummeBrutto field; the decimal is written with the
                // current culture's separator.
                if (eba.Betrag != 0)
                {
                    wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Numerisch, FeldKnown = TransferDokumentFeldKnown.SummeBrutto, WertErmittelt= eba.Betrag.ToString() });
                }
                // Haben becomes "H" and any other known value becomes "S"; Unbekannt writes no
                // field.
                if (eba.SollHaben != SollHabenKennzeichen.Unbekannt)
                {
                    wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Text, FeldKnown = TransferDokumentFeldKnown.SollHabenKennzeichen, WertErmittelt = (eba.SollHaben == SollHabenKennzeichen.Haben ? "H" : "S") });
                }
                if (eba.Enhanced.Kostenstelle != null)
                {
                    wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Numerisch, FeldKnown = TransferDokumentFeldKnown.Kostenstelle, WertErmittelt = eba.Enhanced.Kostenstelle.Nummer.ToString() });
                }
                if (eba.Enhanced.Kostentraeger != null)
                {
                    wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Numerisch, FeldKnown = TransferDokumentFeldKnown.Kostentraeger, WertErmittelt = eba.Enhanced.Kostentraeger.Nummer.ToString() });
                }
                if (eba.Enhanced.Steuerschluessel != null)
                {
                    wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Numerisch, FeldKnown = TransferDokumentFeldKnown.Steuerschluessel, WertErmittelt = eba.Enhanced.Steuerschluessel.Nummer.ToString() });
                }
                // The cash discount amount goes out only when non-zero; its tax key is not written
                // as a field.
                if (eba.Skonto.Skonto != 0)
                {
                    wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Numerisch, FeldKnown = TransferDokumentFeldKnown.SkontoBetrag, WertErmittelt = eba.Skonto.Skonto.ToString() });
                }
                // Compared against DateTime.MinValue, so a default DateTime writes no field here.
                if (eba.Enhanced.Leistungsdatum > DateTime.MinValue)
                {
                    wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Datum, FeldKnown = TransferDokumentFeldKnown.Leistungsdatum, WertErmittelt = eba.Enhanced.Leistungsdatum.ToString() });
                }
                if (eba.Enhanced.Rechnungseingang > DateTime.MinValue)
                {
                    wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Datum, FeldKnown = TransferDokumentFeldKnown.Rechnungseingang, WertErmittelt = eba.Enhanced.Rechnungseingang.ToString() });
                }
                // Only a payment block set to true produces a field, with the text "Ja"; false and
                // null write nothing.
                if (eba.EnhancedOpos.Zahlungsperre.HasValue)
                {
                    if (eba.EnhancedOpos.Zahlungsperre.Value)
                    {
                        wf.ExternFelder.Add(new TransferDokumentFeld { TransDokument = wf, SeiteNr = seitenNr, WertArt = TransferDokumentFeldWertArt.Text, FeldKnown = TransferDokumentFeldKnown.OPOSZahlungsperre, WertErmittelt = (eba.EnhancedOpos.Zahlungsperre.Value ? "Ja" : "Nein") });
                    }
                }
            }
            return wf;
        }

        /// <summary>
        /// Runs in one pool transaction for all arguments. For each argument, the single attachment
        /// is either linked by an existing DokumentId or stored as a new Dokument from a file or
        /// from bytes; then the transfer document and its fields are saved. An attachment with
        /// neither an id nor a file name leaves the DokumentId unset. Any exception leaves the
        /// using block without Commit.
        /// </summary>
        private void DoTransferToDokummentenPool(Dictionary<ExternBuchungArgs, ExternTransferDokument> argsDokumente)
        {
            using (VallaliaDbTransaction dbTrans = Pool.StartTransaction())
            {
                foreach (ExternBuchungArgs eba in argsDokumente.Keys)
                {
                    // Index 0 is safe only because TransferWorkflowToDokumentenPool stops on any
                    // attachment count other than one.
                    ExternBuchungArgs.AnhangArgs buch_anhang = eba.Anhaenge[0];
                    if (buch_anhang.DokumentId > 0)
                    {
                        argsDokumente[eba].DokumentId = buch_anhang.DokumentId;
                    }
                    else if (!String.IsNullOrEmpty(buch_anhang.FileName))
                    {
                        var dokumentManager = Pool.GetManager<DokumentManager>();
                        Dokument doc;
                        // Without Inhalt the file is read from disk by FileName; with Inhalt the
                        // bytes are used and FileName only supplies the name and default
                        // description.
                        using (Stream s = buch_anhang.Inhalt == null ? new FileStream(buch_anhang.FileName, FileMode.Open, FileAccess.Read) : new MemoryStream(buch_anhang.Inhalt))
                        {
                            // Byte content has no file date, so the current time stands in for the
                            // creation date; a file on disk uses its last write time.
                            DateTime dtErstellt = buch_anhang.Inhalt != null ? DateTime.Now : File.GetLastWriteTime(buch_anhang.FileName);
                            // The description falls back to the file name without extension, so
                            // "Rechnung.pdf" without a Bezeichnung gets the description
                            // "Rechnung".
                            doc = dokumentManager.CreateDokument(s, Path.GetFileName(buch_anhang.FileName), Guid.Empty, dtErstellt, 0, 0,
                                argsDokumente[eba].MandantId, 0, 0, !String.IsNullOrEmpty(buch_anhang.Bezeichnung) ? buch_anhang.Bezeichnung : Path.GetFileNameWithoutExtension(buch_anhang.FileName),
                                false, null, null);
                            s.Close();
                        }
                        argsDokumente[eba].DokumentId = doc.Id;
                    }

                    // The transfer document is saved before its fields, which point back to it
                    // through TransDokument.
                    Pool.GetManager<TransferDokumentManager>().SaveDokument(argsDokumente[eba]);
                    Pool.GetManager<TransferDokumentFeldManager>().SaveFelder(argsDokumente[eba].ExternFelder);
                }
                // The null-conditional call handles a pool that returns no transaction; then the
                // saves above are not wrapped in one.
                dbTrans?.Commit();
            }
        }

        #endregion

        /// <summary>
        /// The Obsolete attribute steers other code to the Pool property; the field is read there
        /// and written only by the constructors and Dispose.
        /// </summary>
        [Obsolete("Eigenschaft Pool verwenden")]
        private ManagerPool managerPool;
        /// <summary>
        /// True only for the constructor that builds its own pool from a drive path; Dispose
        /// disposes the pool only in that case.
        /// </summary>
        private bool ownManagerPool;

        /// <summary>
        /// Filled lazily by the BuchungManager property; Dispose only clears the reference and does
        /// not dispose the manager.
        /// </summary>
        [Obsolete("Eigenschaft BuchungManager verwenden")]
        private ExternBuchungBilanzManager buchungManager;

        /// <summary>
        /// Created on first use by the AbgrGenerator property and disposed in Dispose.
        /// </summary>
        [Obsolete("Eigenschaft AbgrGenerator verwenden")]
        private AbgrGeneratorInternal abgrGenerator;

        /// <summary>
        /// Created on first use by the OSSGenerator property and disposed in Dispose; it is
        /// attached to BuchungManager only for the duration of each Validate call.
        /// </summary>
        [Obsolete("Eigenschaft OSSGenerator verwenden")]
        private Sondermeldungen.OSSGeneratorInternal ossGenerator;

        /// <summary>
        /// When true, the §13b step still marks the postings with IgnoreKz13b but returns before
        /// raising UStVA13BSachverhalte or checking the fiscal year's Kz13BStandard, so no argument
        /// is rejected for a missing §13b decision.
        /// </summary>
        public bool IgnoriereZwingendKz13B { get; set; }

        /// <summary>
        /// Both public constructors chain here so the three caches exist before any method runs.
        /// </summary>
        private ExternBuchungManager()
        {
            checkedPrivileges = new Dictionary<long, Dictionary<MandantPrivilege, bool>>();
            checkedKostenstellenTraeger = new Dictionary<long, Kostenstelle>();
            isActiveUStVASecond = new Dictionary<(long, short), bool>();
        }

        #region Constructors

        /// <summary>
        /// Erzeugt ein neues ExternBuchungManager-Objekt auf Basis des angegebenen Zentrallaufwerkauf.
        /// </summary>
        /// <param name="laufwerk">Das Zentrallaufwerk auf dem die Datenbank für vallalia.rechnungswesen steht.</param>
        public ExternBuchungManager(string laufwerk) : this()
        {
            // A null or empty path throws before a pool is built; the pool created here is owned
            // and disposed with this instance.
            if (String.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            managerPool = new ManagerPool(laufwerk);
            ownManagerPool = true;
        }

        /// <summary>
        /// Erzeugt ein neues ExternBuchungManager-Objekt mit dem Manager-Pool
        /// für den Zugriff auf die gewünschten Daten und auf das Zentrallaufwerk auf dem die Datenablage liegt.
        /// </summary>
        /// <param name="managerPool">Der zu nutzende Manager-Pool</param>
        public ExternBuchungManager(ManagerPool managerPool) : this()
        {
            // A pool passed in stays owned by the caller; Dispose only drops the reference to it.
            this.managerPool = managerPool ?? throw new ArgumentNullException(nameof(managerPool));
            ownManagerPool = false;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gibt den Manager-Pool zurück.
        /// </summary>
        public ManagerPool Pool
        {
            // Returns null after Dispose, so calling any booking method on a disposed instance
            // fails at its first pool access.
            get
            {
                return managerPool;
            }
        }

        /// <summary>
        /// Created from the pool on first access; the nested ExternBuchungBilanzManager type skips
        /// Kostenstelle validation for ExternBuchung postings.
        /// </summary>
        protected virtual ExternBuchungBilanzManager BuchungManager
        {
            get
            {
                if (buchungManager == null) buchungManager = Pool.GetManager<ExternBuchungBilanzManager>();
                return buchungManager;
            }
        }

        /// <summary>
        /// Built on BuchungManager the first time Steuerabgrenzungen are generated.
        /// </summary>
        private AbgrGeneratorInternal AbgrGenerator
        {
            get
            {
                if (abgrGenerator == null) abgrGenerator = new AbgrGeneratorInternal(BuchungManager);
                return abgrGenerator;
            }
        }

        /// <summary>
        /// Built on BuchungManager the first time a posting is validated.
        /// </summary>
        private Sondermeldungen.OSSGeneratorInternal OSSGenerator
        {
            get
            {
                if (ossGenerator == null) ossGenerator = new Sondermeldungen.OSSGeneratorInternal(BuchungManager);
                return ossGenerator;
            }
        }
        #endregion

        #region Buchen

        /// <summary>
        /// Wraps the batch overload for a single argument and unwraps the results. When the batch
        /// returns no entry for the argument, as on errors or with onlyCheck, an empty list is
        /// returned, and an empty error list when nothing was recorded, so neither out value is
        /// null.
        /// </summary>
        public List<ExternBuchung> Buchen(long mandantId, Buchungsquellen quelle, ExternBuchungArgs buchenArg, bool onlyCheck, out List<string> buchenErrors)
        {
            if (mandantId <= 0)
                throw new ArgumentException("Keine oder ungültige Mandanten-id angegeben.", nameof(mandantId));
            if (quelle==Buchungsquellen.Unbekannt)
                throw new ArgumentException("Keine Quelle angegeben.", nameof(quelle));
            if (buchenArg == null)
                throw new ArgumentNullException(nameof(buchenArg));

            Dictionary<ExternBuchungArgs, List<string>> buchenErrors1;
            // The batch result is keyed by the argument object itself, so the same instance passed
            // in is used for the lookup.
            if (!Buchen(mandantId, quelle, new[] { buchenArg }, onlyCheck, out buchenErrors1).TryGetValue(buchenArg, out List<ExternBuchung> erg))
                erg = new List<ExternBuchung>();
            if (!buchenErrors1.TryGetValue(buchenArg, out buchenErrors))
                buchenErrors = new List<string>();
            return erg;
        }

        /// <summary>
        /// Führt die übergebenen Buchungen durch, wenn keine Fehler dabei auftraten.
        /// Für den Fall, dass nur geprüft werden soll, kann onlyCheck auf true gesetzt werden.
        /// Im Fehlerfall steht in buchenErrors jeweils die Fehler die angetroffen wurden.
        /// </summary>
        /// <param name="mandantId">ID des Mandanten für die die Buchungen erfasst werden.</param>
        /// <param name="quelle">Quelle der zu erfassenden Buchungen.</param>
        /// <param name="buchenArgs">EventArgs die zu erfassen sind.</param>
        public Dictionary<ExternBuchungArgs, List<ExternBuchung>> Buchen(long mandantId, Buchungsquellen quelle, IEnumerable<ExternBuchungArgs> buchenArgs, bool onlyCheck, out Dictionary<ExternBuchungArgs, List<string>> buchenErrors)
        {
            // Uses a single transaction for postings and account values; the exception out value
            // is discarded because it is only set in the two-transaction mode.
            return BuchenInternal(mandantId, quelle, buchenArgs, onlyCheck, out buchenErrors, false, out _);
        }

        /// <summary>
        /// Saves postings without calculation, commits, and then computes account values in a
        /// second transaction. A failure in that second step is returned through
        /// exceptionTransactionKontenwerte instead of being thrown, and the postings stay
        /// committed.
        /// </summary>
        public Dictionary<ExternBuchungArgs, List<ExternBuchung>> BuchenWithSpecialTransaction(long mandantId, Buchungsquellen quelle, IEnumerable<ExternBuchungArgs> buchenArgs, bool onlyCheck, out Dictionary<ExternBuchungArgs, List<string>> buchenErrors, out Exception exceptionTransactionKontenwerte)
        {
            return BuchenInternal(mandantId, quelle, buchenArgs, onlyCheck, out buchenErrors, true, out exceptionTransactionKontenwerte);
        }

        /// <summary>
        /// Runs the checking stages in order and stops at the first stage that leaves any error.
        /// Only when everything passed and onlyCheck is false does DoBuchenInternal write. Every
        /// return path assigns exceptionTransactionKontenwerte because it is an out parameter.
        /// </summary>
        private Dictionary<ExternBuchungArgs, List<ExternBuchung>> BuchenInternal(long mandantId, Buchungsquellen quelle, IEnumerable<ExternBuchungArgs> buchenArgs, bool onlyCheck, out Dictionary<ExternBuchungArgs, List<string>> buchenErrors, bool extraTransactionKontenwerte, out Exception exceptionTransactionKontenwerte)
        {
            if (mandantId <= 0)
                throw new ArgumentException("Keine oder ungültige Mandanten-id angegeben.", nameof(mandantId));
            if (quelle == Buchungsquellen.Unbekannt)
                throw new ArgumentException("Keine Quelle angegeben.", nameof(quelle));
            if (buchenArgs == null)
                throw new ArgumentNullException(nameof(buchenArgs));

            buchenErrors = new Dictionary<ExternBuchungArgs, List<string>>();

            // Stages 1 to 7 are counted here (client, accounts, tax keys, cost centres,
            // corrections, building, checking) and stages 8 to 13 in DoBuchenInternal, which gets
            // both counters by ref. The final account-value message carries no counter.
            int allStates = 13; //1.Mandant, 2.Konten, 3.Steuerschluessel, 4.SolmerexKtr, 5.KorrektTransfer, 6.DatenErsteller, 7.Speichern, 8.Kontozuordnung, 9.UStVAMinderungen Speichern, 10.DauerbuchungZuordnen, 11.RAbgZuordnen, 12.Buchungsdokumente, 13.Kontenwerte
            int statusCounter = 0;

            OnStatusChanged(new StatusChangedEventArgs($"Mandant wird geladen ({++statusCounter}/{allStates})...", -2));
            // While a UStVA-second activation runs for the client, every argument gets the
            // helper's error text and the method returns before any status message is sent.
            bool isUStVASAActivationRunning = Pool.GetManager<UStVASecondManager>().IsUStVASecondActivationRunning(mandantId, out string usvasaErrText);
            if (isUStVASAActivationRunning)
            {
                foreach (ExternBuchungArgs eba in buchenArgs)
                {
                    AddError(buchenErrors, eba, usvasaErrText);
                }
                exceptionTransactionKontenwerte = null;
                return new Dictionary<ExternBuchungArgs, List<ExternBuchung>>();
            }

            if (!Pool.GetManager<MandantManager>().LoadMandantDict<Mandant>(new long[] { mandantId }).TryGetValue(mandantId, out Mandant mandant))
            {
                foreach (ExternBuchungArgs eba in buchenArgs)
                {
                    AddError(buchenErrors, eba, "Mandant konnte nicht geladen werden");
                }
                OnStatusChanged(new StatusChangedEventArgs($"Mandant konnte nicht geladen werden.", -4));
                exceptionTransactionKontenwerte = null;
                return new Dictionary<ExternBuchungArgs, List<ExternBuchung>>();
            }
            // Fiscal years are needed because FillBuchung assigns each posting to the year found
            // for its Belegdatum.
            if (!mandant.WirtschaftsjahreLoaded)
            {
                Pool.GetManager<MandantManager>().LoadWirtschaftsjahre(mandant);
            }

            OnStatusChanged(new StatusChangedEventArgs($"Konten werden geladen ({++statusCounter}/{allStates})...", -2));
            // Passes false so Sachkonto number assignments are not loaded; posting works with
            // account ids and does not format account numbers.
            CheckLoadKonten(mandantId, buchenArgs, false, buchenErrors, out Dictionary<long, Konto> usedKonten);
            if (buchenErrors.Count > 0)
            {
                OnStatusChanged(new StatusChangedEventArgs($"Es sind Fehler bei den Buchungen aufgetreten.", -4));
                exceptionTransactionKontenwerte = null;
                return new Dictionary<ExternBuchungArgs, List<ExternBuchung>>();
            }

            OnStatusChanged(new StatusChangedEventArgs($"Steuerschlüssel werden geladen ({++statusCounter}/{allStates})...", -2));
            CheckLoadSteuerschluessel(buchenArgs, buchenErrors);
            if (buchenErrors.Count > 0)
            {
                OnStatusChanged(new StatusChangedEventArgs($"Es sind Fehler bei den Buchungen aufgetreten.", -4));
                exceptionTransactionKontenwerte = null;
                return new Dictionary<ExternBuchungArgs, List<ExternBuchung>>();
            }

            OnStatusChanged(new StatusChangedEventArgs($"Kostenstellen/-träger werden geladen ({++statusCounter}/{allStates})...", -2));
            CheckLoadKostenstellenTraeger(mandantId, buchenArgs, buchenErrors);
            if (buchenErrors.Count > 0)
            {
                OnStatusChanged(new StatusChangedEventArgs($"Es sind Fehler bei den Buchungen aufgetreten.", -4));
                exceptionTransactionKontenwerte = null;
                return new Dictionary<ExternBuchungArgs, List<ExternBuchung>>();
            }

            OnStatusChanged(new StatusChangedEventArgs($"Korrektur Buchungen werden geladen ({++statusCounter}/{allStates})...", -2));
            Dictionary<long, ExternBuchung> korrekturBuchungen = LoadKorrekturBuchungen(buchenArgs, buchenErrors);
            if (buchenErrors.Count > 0)
            {
                OnStatusChanged(new StatusChangedEventArgs($"Es sind Fehler bei den Buchungen aufgetreten.", -4));
                exceptionTransactionKontenwerte = null;
                return new Dictionary<ExternBuchungArgs, List<ExternBuchung>>();
            }

            OnStatusChanged(new StatusChangedEventArgs($"Buchungen werden aufbereitet ({++statusCounter}/{allStates})...", -2));
            // Builds one posting per argument, or two for the interim-account split; arguments
            // with errors are left out of the dictionary and their errors recorded.
            var argsBuchungen = CreateBuchungen(mandant, quelle, buchenArgs, korrekturBuchungen, buchenErrors);
            if (buchenErrors.Count > 0)
            {
                OnStatusChanged(new StatusChangedEventArgs($"Es sind Fehler bei den Buchungen aufgetreten.", -4));
                exceptionTransactionKontenwerte = null;
                return new Dictionary<ExternBuchungArgs, List<ExternBuchung>>();
            }

            OnStatusChanged(new StatusChangedEventArgs($"Buchungen werden geprüft ({++statusCounter}/{allStates})...", -2));
            // The event args share the posting dictionary, the loaded accounts and buchenErrors,
            // so handlers can inspect them and add errors before validation.
            var checkEventArgs = new ExternBuchungBeforeValidateEventArgs(argsBuchungen, usedKonten, buchenErrors);
            OnBeforeValidate(checkEventArgs);
            // Removes every failing argument from argsBuchungen in addition to recording its
            // errors, and adds generated Steuerabgrenzungen, §13b and UStVA-correction decisions
            // and UStVA-Minderung data to the remaining postings.
            PrepareAndCheckBuchungen(mandant, argsBuchungen, usedKonten, buchenErrors, checkEventArgs.CheckUStIdSts);
            if (buchenErrors.Count > 0)
            {
                OnStatusChanged(new StatusChangedEventArgs($"Es sind Fehler bei den Buchungen aufgetreten.", -4));
                exceptionTransactionKontenwerte = null;
                return new Dictionary<ExternBuchungArgs, List<ExternBuchung>>();
            }

            // Handlers learn from onlyCheck whether the run will write and can still stop it by
            // adding errors.
            var finishedEventArgs = new ExternBuchungBeforeFinishedEventArgs(onlyCheck, argsBuchungen, buchenErrors);
            OnBeforeFinished(finishedEventArgs);

            if (buchenErrors.Count > 0)
            {
                OnStatusChanged(new StatusChangedEventArgs($"Es sind Fehler bei den Buchungen aufgetreten.", -4));
                exceptionTransactionKontenwerte = null;
                return new Dictionary<ExternBuchungArgs, List<ExternBuchung>>();
            }
            // A check-only run returns an empty dictionary even on success, so an empty result
            // with no errors means the check passed. PrepareBuchung has already run at this point
            // and may have persisted OPOS display flags on accounts and fiscal years.
            if (onlyCheck)
            {
                OnStatusChanged(new StatusChangedEventArgs($"Prüfung beendet.", -2));
                exceptionTransactionKontenwerte = null;
                return new Dictionary<ExternBuchungArgs, List<ExternBuchung>>();
            }

            // allStates is passed into the parameter named statusCounter and statusCounter into
            // statusState, so inside DoBuchenInternal statusState is the running count and
            // statusCounter the total.
            DoBuchenInternal(buchenArgs, argsBuchungen, ref allStates, ref statusCounter, extraTransactionKontenwerte, out exceptionTransactionKontenwerte);

            // The same dictionary that was checked is returned; after a successful save its
            // postings carry their database Ids.
            return argsBuchungen;
        }

        /// <summary>
        /// Collects all postings of the batch, then in one transaction creates or links documents,
        /// saves the postings, stores UStVA-Minderungen, links standing and accrual entries and
        /// saves document links. With extraTransactionKontenwerte the account values are computed
        /// afterwards in a separate transaction whose failure is reported through the out
        /// parameter.
        /// </summary>
        private void DoBuchenInternal(IEnumerable<ExternBuchungArgs> buchenArgs, Dictionary<ExternBuchungArgs, List<ExternBuchung>> argsBuchungen,
            ref int statusCounter, ref int statusState, bool extraTransactionKontenwerte, out Exception exceptionTransactionKontenwerte)
        {
            // Iterating buchenArgs instead of the dictionary keeps the caller's order; each
            // argument contributes its postings followed by the Steuerabgrenzungen generated for
            // them.
            var bilanzBuchungenSet = new List<BuchungBilanz>();
            foreach (ExternBuchungArgs eba in buchenArgs)
            {
                if (argsBuchungen.ContainsKey(eba))
                {
                    bilanzBuchungenSet.AddRange(argsBuchungen[eba]);
                    bilanzBuchungenSet.AddRange(argsBuchungen[eba].SelectMany(x => x.ExternSteuerabgrenzungen.Values.SelectMany(y => y)));
                }
            }
            // When nothing remains to save, the method returns before starting a transaction.
            if (bilanzBuchungenSet.Count == 0)
            {
                exceptionTransactionKontenwerte = null;
                return;
            }

            using (VallaliaDbTransaction dbTrans = Pool.StartTransaction())
            {
                // The separate account-value pass is only possible when a real transaction exists;
                // with a null transaction the flag drops to false and values are calculated with
                // the normal save.
                extraTransactionKontenwerte = extraTransactionKontenwerte && dbTrans != null;
                OnStatusChanged(new StatusChangedEventArgs($"Buchungsdokumente werden aufbereitet ({++statusState}/{statusCounter})...", -2));
                var bilanzDokumentZuordnungen = new Dictionary<BuchungBilanz, List<long>>();
                foreach (ExternBuchungArgs eba in argsBuchungen.Keys)
                {
                    // The first posting of the argument supplies client and fiscal year for new
                    // documents; in the interim split both postings share the same year and
                    // client.
                    ExternBuchung bilBuchSpl = argsBuchungen[eba].First();
                    foreach (ExternBuchungArgs.AnhangArgs dokAnh in eba.Anhaenge)
                    {
                        // An existing document is linked to every posting of the argument, and
                        // continue skips the file handling for this attachment.
                        if (dokAnh.DokumentId > 0)
                        {
                            foreach (ExternBuchung externBuchung in argsBuchungen[eba])
                            {
                                if (!bilanzDokumentZuordnungen.TryGetValue(externBuchung, out var dokIdsBB))
                                { bilanzDokumentZuordnungen.Add(externBuchung, dokIdsBB = new List<long>()); }
                                dokIdsBB.Add(dokAnh.DokumentId);
                            }
                            continue;
                        }
                        // Attachments with neither a DokumentId nor a FileName are ignored here
                        // without an error.
                        if (!String.IsNullOrEmpty(dokAnh.FileName))
                        {
                            var dokumentManager = Pool.GetManager<DokumentManager>();
                            Dokument benutzerDokument;
                            using (Stream s = dokAnh.Inhalt == null ? new FileStream(dokAnh.FileName, FileMode.Open, FileAccess.Read) : new MemoryStream(dokAnh.Inhalt))
                            {
                                DateTime dtErstellt = dokAnh.Inhalt != null ? DateTime.Now : File.GetLastWriteTime(dokAnh.FileName);
                                // Unlike the transfer path, the new document is tied to the
                                // posting's fiscal year through WirtschaftsjahrId.
                                benutzerDokument = dokumentManager.CreateDokument(s, Path.GetFileName(dokAnh.FileName), Guid.Empty, dtErstellt, 0, 0,
                                    bilBuchSpl.MandantId, bilBuchSpl.WirtschaftsjahrId, 0, !String.IsNullOrEmpty(dokAnh.Bezeichnung) ? dokAnh.Bezeichnung : Path.GetFileNameWithoutExtension(dokAnh.FileName),
                                    false, null, null);
                                s.Close();
                            }
                            // One stored document is linked to every posting of the argument, so
                            // the two postings of an interim split both point to it.
                            foreach (ExternBuchung externBuchung in argsBuchungen[eba])
                            {
                                if (!bilanzDokumentZuordnungen.TryGetValue(externBuchung, out var dokIdsBB))
                                { bilanzDokumentZuordnungen.Add(externBuchung, dokIdsBB = new List<long>()); }
                                dokIdsBB.Add(benutzerDokument.Id);
                            }
                        }
                    }
                }

                OnStatusChanged(new StatusChangedEventArgs($"Buchungen werden gespeichert ({++statusState}/{statusCounter})...", -2));
                // Without the extra transaction SaveBuchungBilanz runs with its default
                // calculation; otherwise CalculationActions.None defers account values to the
                // second transaction below.
                if (!extraTransactionKontenwerte)
                {
                    BuchungManager.SaveBuchungBilanz(bilanzBuchungenSet.Select(x => x));
                }
                else
                {
                    BuchungManager.SaveBuchungBilanz(bilanzBuchungenSet.Select(x => x), BuchungBilanzManager.CalculationActions.None);
                }

                OnStatusChanged(new StatusChangedEventArgs($"UStVA-Minderungen werden gespeichert ({++statusState}/{statusCounter})...", -2));
                // Runs after SaveBuchungBilanz, so each posting passed in has been saved; the
                // tuple was set by PrepareBuchungCheckUStVAMinderung with the Kennziffer first and
                // the accounts second.
                foreach (var bb in argsBuchungen.Values.SelectMany(x => x).Where(x => x.ExternUStVAMinderung != null))
                {
                    Pool.GetManager<UStVAMinderungenManager>().SpeichernUStVAMinderung(bb, bb.ExternUStVAMinderung.Item1, 
                        bb.ExternUStVAMinderung.Item2, 0);
                }

                OnStatusChanged(new StatusChangedEventArgs($"Dauerbuchungen werden zugeordnet ({++statusState}/{statusCounter})...", -2));
                // The standing-entry link points at the first posting of the argument as the main
                // posting; arguments with DauerbuchungId 0 or below get no link.
                var bmbManager = Pool.GetManager<BuchungMultiBaseManager>();
                foreach (ExternBuchungArgs eba in argsBuchungen.Keys)
                {
                    if (eba.DauerbuchungId > 0)
                    {
                        var buchMultiBase = new BuchungMultiBase
                        {
                            Art = BuchungMultiArt.Dauerbuchung,
                            BuchungHauptId = argsBuchungen[eba].First().Id,
                            DauerbuchungId = eba.DauerbuchungId
                        };
                        bmbManager.InsertNew(buchMultiBase);
                    }
                }
                
                OnStatusChanged(new StatusChangedEventArgs($"Rechnungsabgrenzungen werden zugeordnet ({++statusState}/{statusCounter})...", -2));
                // Same linking rule as above for accrual entries: first posting of the argument,
                // only for a positive RechnungsabgrenzungId.
                foreach (ExternBuchungArgs eba in argsBuchungen.Keys)
                {
                    if (eba.RechnungsabgrenzungId > 0)
                    {
                        var buchMultiBase = new BuchungMultiBase
                        {
                            Art = BuchungMultiArt.Rechnungsabgrenzung,
                            BuchungHauptId = argsBuchungen[eba].First().Id,
                            RechnungsabgrenzungId = eba.RechnungsabgrenzungId
                        };
                        bmbManager.InsertNew(buchMultiBase);
                    }
                }

                OnStatusChanged(new StatusChangedEventArgs($"Buchungsdokumente werden gespeichert ({++statusState}/{statusCounter})...", -2));
                // Document links are written last, after the postings they refer to have been
                // saved in this transaction.
                foreach (var bilDok in bilanzDokumentZuordnungen.Keys)
                {
                    foreach (var benDokId in bilanzDokumentZuordnungen[bilDok])
                    {
                        BuchungManager.SaveBuchungBilanzDokument(bilDok, benDokId);
                    }
                }

                // All writes of the batch commit together; an exception before this point leaves
                // the using block and nothing of the batch is committed through this transaction.
                dbTrans?.Commit();
            }

            // Also reached when the flag was switched off above because no transaction existed.
            if (!extraTransactionKontenwerte)
            {
                exceptionTransactionKontenwerte = null;
                return;
            }

            // The postings are committed by now, so a failure here is caught, traced and handed to
            // the caller instead of undoing the posting.
            try
            {
                OnStatusChanged(new StatusChangedEventArgs($"Kontenwerte werden ermittelt...", -2));
                using (VallaliaDbTransaction dbTrans = Pool.StartTransaction())
                {
                    var kontoIds = new HashSet<long>();
                    // Account ids and year-months are collected over all postings so
                    // CheckDoCalculation runs once for the union, not once per posting.
                    var yearMonths = new HashSet<KontenwertManager.WjYearMonth>();
                    foreach (BuchungBilanz buchungBilanz in bilanzBuchungenSet)
                    {
                        foreach (long kontoId in buchungBilanz.GetAllKontenIds())
                            kontoIds.Add(kontoId);
                        foreach (var yearMonth in KontenwertManager.WjYearMonth.GetKontenwertYearMonth(buchungBilanz, true))
                            yearMonths.Add(yearMonth);
                    }
                    BuchungManager.CheckDoCalculation(bilanzBuchungenSet.Select(x => x), BuchungBilanzManager.CalculationActions.None, kontoIds, yearMonths);
                    dbTrans?.Commit();
                }
                exceptionTransactionKontenwerte = null;
            }
            catch (Exception ex)
            {
                exceptionTransactionKontenwerte = ex;
                Trace.TraceError($"ExternBuchen Kontenwert extra Transaction: {ex.GetType().Name}: {ex.Message}");
            }
        }

        /// <summary>
        /// Groups the postings by fiscal year and, for each year, points every used account's
        /// Auswertungsdatum at the year's end, runs the per-posting checks, then the §13b,
        /// Steuerabgrenzung, UStVA-Minderung and UStVA-correction steps, and finally restores the
        /// saved dates. The follow-up steps run only while buchenErrors is empty across the whole
        /// batch.
        /// </summary>
        private void PrepareAndCheckBuchungen(Mandant mandant, Dictionary<ExternBuchungArgs, List<ExternBuchung>> argsBuchungen, Dictionary<long, Konto> usedKonten, Dictionary<ExternBuchungArgs, List<string>> buchenErrors, bool checkUStIdSts)
        {
            // Grouping uses each posting's Wirtschaftsjahr object set in FillBuchung; the two
            // postings of an interim split land in the same year because they share a Belegdatum.
            var wjArgs = new Dictionary<Wirtschaftsjahr, List<ExternBuchung>>();
            foreach (ExternBuchungArgs eba in argsBuchungen.Keys)
            {
                foreach (ExternBuchung eb in argsBuchungen[eba])
                {
                    if (!wjArgs.TryGetValue(eb.Wirtschaftsjahr, out List<ExternBuchung> lstBuchungen))
                    {
                        lstBuchungen = new List<ExternBuchung>();
                        wjArgs.Add(eb.Wirtschaftsjahr, lstBuchungen);
                    }
                    lstBuchungen.Add(eb);
                }
            }
            foreach (Wirtschaftsjahr wj in wjArgs.Keys)
            {
                #region Konten auf Auswertungsdatum Bilanz 
                // Stores each account's current evaluation date by id so the loop at the end of
                // this year's pass can put it back.
                var usedKontenAuswertungsdatum = new Dictionary<long, DateTime>();
                foreach (Konto konto in usedKonten.Values)
                {
                    if (konto is Sachkonto skonto)
                    {
                        usedKontenAuswertungsdatum.Add(skonto.Id, skonto.Auswertungsdatum);
                        skonto.Auswertungsdatum = wj.Endedatum;
                    }
                    else if (konto is Personenkonto pkonto)
                    {
                        usedKontenAuswertungsdatum.Add(pkonto.Id, pkonto.Auswertungsdatum);
                        pkonto.Auswertungsdatum = wj.Endedatum;
                    }
                }
                #endregion

                // Evaluated once per fiscal year instead of once per posting.
                var isActivationRunning = VallaliaFibuAktivChecker.IsActivationRunning(Pool, wj.MandantId, out ObjectLock activObjLock);
                var isActive = VallaliaFibuAktivChecker.IsActive(Pool, wj);

                // The posting types the year's Abschlussbilanz allows; Fibu postings are exempt
                // from this list and checked by the activation and Fibu status checks instead.
                var buchungTypen = new List<BuchungBilanzTypen>(wj.AbschlussBilanz);
                foreach (ExternBuchung eb in wjArgs[wj])
                {
                    // An argument may already have been removed by an earlier posting, for example
                    // the first half of an interim split, so its remaining postings are skipped.
                    if (argsBuchungen.ContainsKey(eb.ExternArgs))
                    {
                        // Runs before the rejection checks below, so its effects, including any
                        // OPOS flags it persists, also apply to postings that are then rejected.
                        PrepareBuchung(eb, eb.ExternArgs.EnhancedOpos.CheckSetOposFlags);
                        foreach (BuchungBilanzTeil bbt in eb.Teilbuchungen)
                            PrepareBuchung(bbt, eb.ExternArgs.EnhancedOpos.CheckSetOposFlags);
                        if (isActivationRunning)
                        {
                            argsBuchungen.Remove(eb.ExternArgs);
                            AddError(buchenErrors, eb.ExternArgs, "vallalia.fibu Aktivierung läuft gerade, buchen derzeit nicht möglich.");
                            continue;
                        }
                        // The checks below run in order and the first one that fails records its
                        // error, removes the argument and skips to the next posting.
                        if (eb.Typ == BuchungBilanzTypen.Finanzbuchhaltung && !isActive) //FIBU-Buchung
                        {
                            argsBuchungen.Remove(eb.ExternArgs);
                            AddError(buchenErrors, eb.ExternArgs, "Fibu-Erfassungen nicht möglich, die Fibu ist noch nicht freigeschaltet für den Mandanten");
                            continue;
                        }
                        if (eb.Typ == BuchungBilanzTypen.Finanzbuchhaltung && wj.StatusFiBu == WirtschaftsjahrStatus.Gesperrt)
                        {
                            argsBuchungen.Remove(eb.ExternArgs);
                            AddError(buchenErrors, eb.ExternArgs, "Das Wirtschaftsjahr der Buchung ist für die Bilanz gesperrt");
                            continue;
                        }
                        if (eb.Typ != BuchungBilanzTypen.Finanzbuchhaltung && wj.Status == WirtschaftsjahrStatus.Gesperrt)
                        {
                            argsBuchungen.Remove(eb.ExternArgs);
                            AddError(buchenErrors, eb.ExternArgs, "Das Wirtschaftsjahr der Buchung ist für die Bilanz gesperrt");
                            continue;
                        }
                        if (eb.Typ != BuchungBilanzTypen.Finanzbuchhaltung && !buchungTypen.Contains(eb.Typ))
                        {
                            argsBuchungen.Remove(eb.ExternArgs);
                            AddError(buchenErrors, eb.ExternArgs, $"{eb.Typ} ist laut Gewinnermittlungsart des Mandanten unzulässig");
                            continue;
                        }
                        // A posting with Id 0 is new and needs the capture privilege; a posting
                        // with an Id is a correction and needs the correction privilege. Non-Fibu
                        // types use the Abschluss privileges in the next check.
                        if (eb.Typ == BuchungBilanzTypen.Finanzbuchhaltung && ((eb.Id == 0 && !CheckPrivileges(eb.MandantId, MandantPrivilege.FibuErfassen)) || (eb.Id != 0 && !CheckPrivileges(eb.MandantId, MandantPrivilege.BuchungKorrigieren))))
                        {
                            argsBuchungen.Remove(eb.ExternArgs);
                            AddError(buchenErrors, eb.ExternArgs, "Sie haben keine Berechtigung die Fibu Buchung zu erfassen oder zu korrigieren");
                            continue;
                        }
                        if (eb.Typ!= BuchungBilanzTypen.Finanzbuchhaltung && ((eb.Id == 0 && !CheckPrivileges(eb.MandantId, MandantPrivilege.AbschlussUmbuchen)) || (eb.Id != 0 && !CheckPrivileges(eb.MandantId, MandantPrivilege.AbschlussKorrigieren))))
                        {
                            argsBuchungen.Remove(eb.ExternArgs);
                            AddError(buchenErrors, eb.ExternArgs, "Sie haben keine Berechtigung die Fibu Buchung zu erfassen oder zu korrigieren");
                            continue;
                        }

                        if (eb.Teilbuchungen.Count > 0 && !isActive)
                        {
                            argsBuchungen.Remove(eb.ExternArgs);
                            AddError(buchenErrors, eb.ExternArgs, "Teilbuchungen werden erst mit aktivierter vallalia.fibu unterstützt.");
                            continue;
                        }

                        // Clients without Leistungsdatum support may not post a Leistungsdatum or
                        // Rechnungseingang on the main posting or any Teilbuchung.
                        if (!mandant.LeistungsdatumAktiv)
                        {
                            if (new BuchungBilanzBase[] {eb }.Union(eb.Teilbuchungen).Any(x => x.Leistungsdatum!=DateTime.MinValue || x.Rechnungseingang != DateTime.MinValue))
                            {
                                argsBuchungen.Remove(eb.ExternArgs);
                                AddError(buchenErrors, eb.ExternArgs, "Für den Mandanten wurde die Verbuchung mit Leistungsdatum/Rechnungseingang nicht freigegeben.");
                                continue;
                            }
                        }

                        // The OSS generator is attached only for the Validate call and detached
                        // again, so other uses of BuchungManager run without it.
                        BuchungManager.ValidationOSSGenerator = OSSGenerator;
                        var valError = BuchungManager.Validate(eb, null, eb.Belegdatum, true, checkUStIdSts);
                        BuchungManager.ValidationOSSGenerator = null;
                        if (valError.Count > 0)
                        {
                            argsBuchungen.Remove(eb.ExternArgs);
                            AddErrors(buchenErrors, eb.ExternArgs, valError);
                        }
                        else
                        {
                            // Calculation runs only after a clean validation; a non-zero result is
                            // turned into error texts by GetBerechnungErrorTexte.
                            BuchungBilanzManager.BerechnungResults res = BuchungManager.Berechnung(eb, eb.Belegdatum);
                            if (res != 0)
                            {
                                argsBuchungen.Remove(eb.ExternArgs);
                                AddErrors(buchenErrors, eb.ExternArgs, BuchungBilanzManager.GetBerechnungErrorTexte(res));
                            }
                        }
                    }
                }
                #region APA-Rückgabe der VK von §13b-Korrekturen
                // Checks the whole dictionary, so an error in an earlier year or earlier posting
                // skips the §13b step for this year.
                if (buchenErrors.Count == 0)
                {
                    PrepareBuchungCheckUStVA13BSachverhalte(argsBuchungen, wj, wjArgs[wj], buchenErrors);
                }
                #endregion
                if (buchenErrors.Count==0)
                {
                    PrepareBuchungCheckCreateSteuerabgrenzungsbuchungen(argsBuchungen, wjArgs[wj], buchenErrors);
                }
                #region UStVA-Minderung
                if (buchenErrors.Count == 0)
                {
                    PrepareBuchungCheckUStVAMinderung(wjArgs[wj], buchenErrors);
                }
                #endregion
                #region APA-Korrektur und Neutralstellen
                if (buchenErrors.Count == 0)
                {
                    PrepareBuchungCheckUStVAKorrekturen(argsBuchungen, wj, wjArgs[wj]);
                }
                #endregion
                // Restores the evaluation dates saved at the top of this year's pass; accounts
                // without a saved date, which cannot occur for Sachkonto and Personenkonto, are
                // left alone.
                foreach (Konto konto in usedKonten.Values)
                {
                    if (usedKontenAuswertungsdatum.TryGetValue(konto.Id, out DateTime ausDat))
                    {
                        if (konto is Sachkonto skonto)
                        {
                            skonto.Auswertungsdatum = ausDat;
                        }
                        else if (konto is Personenkonto pkonto)
                        {
                            pkonto.Auswertungsdatum = ausDat;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills in data the caller may omit: OPOS display flags, the IdNummerBinnenmarkt, default
        /// cost centre and cost unit from account data, and the sign of the OSI amount. It is
        /// called for each main posting and each of its Teilbuchungen.
        /// </summary>
        private void PrepareBuchung(BuchungBilanzBase buchung, bool checkSetOposFlags)
        {
            // Only IBuchung postings carry ZusatzBetraege, which the OSI step at the end reads.
            IBuchung ebBase = (buchung as IBuchung) ?? throw new ArgumentException("Keine IBuchung angegeben.");
            if (checkSetOposFlags)
            {
                // The in-memory account gets AnzeigeOpos set while its Changed flag is restored,
                // so this copy is not saved as a change; the flag is persisted instead on a
                // freshly loaded instance, and only when it is still false there.
                foreach (Personenkonto pKonto in new[] { buchung.Konto as Personenkonto, buchung.GKonto as Personenkonto })
                {
                    if (pKonto != null && !pKonto.AnzeigeOpos)
                    {
                        var changed = pKonto.Changed;
                        pKonto.AnzeigeOpos = true;
                        pKonto.Changed = changed;
                        if (Pool.GetManager<PersonenkontenManager>().LoadList(new[] { pKonto.Id }).TryGetValue(pKonto.Id, out Personenkonto pKontoInstance))
                        {
                            if (!pKontoInstance.AnzeigeOpos)
                            {
                                pKontoInstance.AnzeigeOpos = true;
                                Pool.GetManager<PersonenkontenManager>().UpdateExisting(pKontoInstance);
                            }
                        }
                    }
                }
                // Same pattern for the fiscal year: both OPOS flags are set in memory without
                // marking it changed, and a freshly loaded year is updated only if either flag is
                // still false.
                if (!buchung.Wirtschaftsjahr.OposDebitoren || !buchung.Wirtschaftsjahr.OposKreditoren)
                {
                    var changed = buchung.Wirtschaftsjahr.Changed;
                    buchung.Wirtschaftsjahr.OposDebitoren = true;
                    buchung.Wirtschaftsjahr.OposKreditoren = true;
                    buchung.Wirtschaftsjahr.Changed = changed;
                    if (Pool.GetManager<Stammdaten.WirtschaftsjahrManager>().LoadList(new[] { buchung.Wirtschaftsjahr.Id }).TryGetValue(buchung.Wirtschaftsjahr.Id, out Wirtschaftsjahr wjInstance))
                    {
                        if (!wjInstance.OposDebitoren || !wjInstance.OposKreditoren)
                        {
                            wjInstance.OposDebitoren = true;
                            wjInstance.OposKreditoren = true;
                            Pool.GetManager<Stammdaten.WirtschaftsjahrManager>().UpdateExisting(wjInstance);
                        }
                    }
                }
            }
            // An empty IdNummerBinnenmarkt is taken from the debtor on the other side of a tax
            // account. Example: Konto is a Vorsteuerkonto and GKonto a debtor, so the debtor's
            // IDNummer is used; with GKonto as the tax account, the debtor must be the Konto.
            if (String.IsNullOrEmpty(buchung.IdNummerBinnenmarkt))
            {
                Sachkonto sk = buchung.Konto as Sachkonto;
                Sachkonto gsk = buchung.GKonto as Sachkonto;
                Personenkonto pk = buchung.Konto as Personenkonto;
                Personenkonto gpk = buchung.GKonto as Personenkonto;
                if (sk != null && (sk.Funktion == Kontenfunktionen.Umsatzsteuerkonto || sk.Funktion == Kontenfunktionen.Vorsteuerkonto || sk.Funktion == Kontenfunktionen.EUSteuererwerbeinner) && gpk != null && gpk.Typ == KontenTypen.Debitor)
                {
                    buchung.IdNummerBinnenmarkt = gpk.IDNummer;
                }
                else if (gsk != null && (gsk.Funktion == Kontenfunktionen.Umsatzsteuerkonto || gsk.Funktion == Kontenfunktionen.Vorsteuerkonto || gsk.Funktion == Kontenfunktionen.EUSteuererwerbeinner))
                {
                    if (pk != null && pk.Typ == KontenTypen.Debitor)
                        buchung.IdNummerBinnenmarkt = pk.IDNummer;
                }
            }
            // Cost centre and cost unit defaults apply only to postings that are neither a
            // Teilbuchung nor a main posting with Teilbuchungen.
            if (!(buchung is ITeilBuchung) && (!(buchung is IHauptBuchung hb) || hb.Teilbuchungen.Count == 0))
            {// keine Solmerex/Ktr bei Teilbuchungen (in Teilbs auch nicht verfügbar)
                if (buchung.KostenstelleId == 0)
                {
                    // GKonto is checked before Konto and a later hit overwrites an earlier one, so
                    // when both accounts have a default, the Konto's default wins.
                    foreach (Konto konto in new Konto[] { buchung.GKonto, buchung.Konto })
                    {
                        // Account data valid at the Belegdatum is used; a null account or one
                        // without data for that date gives null and is skipped.
                        Kontodaten kontodaten = (Kontodaten)(konto as Sachkonto)?.FindDaten(buchung.Belegdatum) ?? (konto as Personenkonto)?.FindDaten(buchung.Belegdatum);
                        if (kontodaten != null && kontodaten.SolmerexId > 0 && ExistsKostenstelleTraeger(kontodaten.SolmerexId, out Kostenstelle solmerex))
                        {
                            buchung.Kostenstelle = solmerex;
                        }
                    }
                }
                if (buchung.KostentraegerId == 0)
                {
                    foreach (Konto konto in new Konto[] { buchung.GKonto, buchung.Konto })
                    {
                        Kontodaten kontodaten = (Kontodaten)(konto as Sachkonto)?.FindDaten(buchung.Belegdatum) ?? (konto as Personenkonto)?.FindDaten(buchung.Belegdatum);
                        if (kontodaten != null && kontodaten.KtrId > 0 && ExistsKostenstelleTraeger(kontodaten.KtrId, out Kostenstelle ktr))
                        {
                            buchung.Kostentraeger = ktr;
                        }
                    }
                }
            }

            // A positive OSI amount is negated when a Haben posting has a debtor as GKonto or a
            // Soll posting a creditor. Example: 100 in Haben against a debtor becomes -100;
            // because only positive amounts are flipped, a second call leaves -100 unchanged.
            BuchungBilanzZusatzBetr bbzbOisWert = ebBase.ZusatzBetraege[BuchungBilZusatzBetraege.BetragOsi_BseIntrahandel];
            if ((bbzbOisWert != null) && (bbzbOisWert.Betrag > 0m) && ((buchung.SollHaben == SollHabenKennzeichen.Haben) && (buchung.GKonto.Typ == KontenTypen.Debitor) || (buchung.SollHaben == SollHabenKennzeichen.Soll) && (buchung.GKonto.Typ == KontenTypen.Kreditor)))
            {
                bbzbOisWert.Betrag = -bbzbOisWert.Betrag;
            }
        }

        /// <summary>
        /// Marks every still-accepted posting with IgnoreKz13b and collects those with UStVA13B 0
        /// that the UStVA helper flags for a §13b decision, keyed by their own argument.
        /// Teilbuchungen are collected under the Teilbuchung argument, while rejections remove the
        /// main argument.
        /// </summary>
        private void PrepareBuchungCheckUStVA13BSachverhalte(Dictionary<ExternBuchungArgs, List<ExternBuchung>> argsBuchungen, Wirtschaftsjahr wj,
            List<ExternBuchung> buchungenToCheck, Dictionary<ExternBuchungArgs, List<string>> buchenErrors) 
        {
            var ut13Saetze = new Dictionary<ExternBuchungArgs, List<BuchungBilanzBase>>();
            foreach (ExternBuchung externBuchung in buchungenToCheck) //only these with Hauptbuchung; not those with only Teilbuchungen
            {
                if (!argsBuchungen.ContainsKey(externBuchung.ExternArgs))
                    continue;

                // The flag is set even for postings that need no decision, so every accepted
                // posting of the year carries it.
                if (externBuchung is IBuchung ib)
                    ib.ZusatzInfo.IgnoreKz13b = true;

                // Without Teilbuchungen the main posting is checked; with Teilbuchungen only the
                // Teilbuchungen are checked and the main posting itself is not.
                if (externBuchung.ExternTeilbuchungen.Count == 0)
                {
                    if (externBuchung.UStVA13B == 0 && UStVAFirstSecondHelper.CheckUStVADialoge13b(Pool, externBuchung, IsActiveUStVASecond))
                    {
                        if (!ut13Saetze.TryGetValue(externBuchung.ExternArgs, out var lstBuchArgs))
                        {
                            ut13Saetze.Add(externBuchung.ExternArgs, lstBuchArgs = new List<BuchungBilanzBase>());
                        }
                        lstBuchArgs.Add(externBuchung);
                    }
                }
                else
                {
                    foreach (ExternBuchungArgs ebaTeilBuch in externBuchung.ExternTeilbuchungen.Keys)
                    {
                        foreach (BuchungBilanzBase bb in externBuchung.ExternTeilbuchungen[ebaTeilBuch])
                        {
                            if (bb is IBuchung ibt)
                                ibt.ZusatzInfo.IgnoreKz13b = true;

                            if (bb.UStVA13B == 0 && UStVAFirstSecondHelper.CheckUStVADialoge13b(Pool, bb, IsActiveUStVASecond))
                            {
                                if (!ut13Saetze.TryGetValue(ebaTeilBuch, out var lstBuchArgs))
                                {
                                    ut13Saetze.Add(ebaTeilBuch, lstBuchArgs = new List<BuchungBilanzBase>());
                                }
                                lstBuchArgs.Add(bb);
                            }

                        }
                    }
                }
            }

            #region Behandlung und PErmittlung Handling Kz13b-Werte

            // With nothing collected, or when the caller chose to ignore mandatory §13b decisions,
            // no event is raised and no posting is rejected.
            if (ut13Saetze.Count == 0 || IgnoriereZwingendKz13B)
            {
                return;
            }

            // A handler that sets Handled has taken over the decision, and none of the fiscal-year
            // fallbacks below run.
            var apaRuecklage13BEvent = new ExternBuchungUStVA13BSachverhaltEventArgs(wj, ut13Saetze);
            OnUStVA13BSachverhalte(apaRuecklage13BEvent);
            if (!apaRuecklage13BEvent.Handled)
            {
                // Without a standard §13b setting for the year, every affected main argument is
                // removed; a Teilbuchung leads to removal of its main argument, and ContainsKey
                // keeps a main argument with several flagged Teilbuchungen from being reported
                // twice.
                if (wj.Kz13BStandard == 0)
                {
                    foreach (ExternBuchungArgs ea in ut13Saetze.Keys)
                    {
                        if (ea.IsTeilbuchung)
                        {
                            if (argsBuchungen.ContainsKey(ea.Hauptbuchung))
                            {
                                argsBuchungen.Remove(ea.Hauptbuchung);
                                AddError(buchenErrors, ea.Hauptbuchung, "Es wurde kein Massenlauf §13b UStG Sachverhalt in den Einstellungen des Wirtschaftsjahres hinterlegt.");
                            }
                        }
                        else
                        {
                            if (argsBuchungen.ContainsKey(ea))
                            {
                                argsBuchungen.Remove(ea);
                                AddError(buchenErrors, ea, "Es wurde kein Massenlauf §13b UStG Sachverhalt in den Einstellungen des Wirtschaftsjahres hinterlegt.");
                            }
                        }
                    }
                    return;
                }

                // A Kz13BStandard value that TryGetPg13B does not recognize rejects the affected
                // main arguments with that value in the message.
                if (!UStVA13BSachverhalt.TryGetPg13B(wj.Kz13BStandard, out UStVA13BSachverhalt sachverhalt))
                {
                    foreach (ExternBuchungArgs ea in ut13Saetze.Keys)
                    {
                        if (ea.IsTeilbuchung)
                        {
                            if (argsBuchungen.ContainsKey(ea.Hauptbuchung))
                            {
                                argsBuchungen.Remove(ea.Hauptbuchung);
                                AddError(buchenErrors, ea.Hauptbuchung, $"Massenlauf §13b UStG Sachverhalt '{wj.Kz13BStandard}' des Wirtschaftsjahres unbekannt.");
                            }
                        }
                        else
                        { 
                            if (argsBuchungen.ContainsKey(ea))
                            {
                                argsBuchungen.Remove(ea);
                                AddError(buchenErrors, ea, $"Massenlauf §13b UStG Sachverhalt '{wj.Kz13BStandard}' des Wirtschaftsjahres unbekannt.");
                            }
                        }
                    }
                    return;
                }

                // A standard Sachverhalt with a start date may only be applied to postings whose
                // tax date is on or after that date. One earlier posting removes its main
                // argument, and hasErr stops the method before SetSachverhalt so the other
                // arguments keep no decision.
                if (sachverhalt.Type != UStVA13BSachverhaltType.None && sachverhalt.GueltigAb > DateTime.MinValue)
                {
                    bool hasErr = false;
                    foreach (ExternBuchungArgs ea in ut13Saetze.Keys)
                    {
                        var eaHauptb = ea.IsTeilbuchung ? ea.Hauptbuchung : ea;
                        if (argsBuchungen.ContainsKey(eaHauptb))
                        {
                            // GetDatumBuchungSteuer supplies the date compared with GueltigAb for
                            // each collected posting.
                            if (ut13Saetze[ea].Any(x => sachverhalt.GueltigAb > BuchungBilanz.GetDatumBuchungSteuer(x)))
                            {
                                argsBuchungen.Remove(eaHauptb);
                                AddError(buchenErrors, eaHauptb, $"Massenlauf §13b UStG Sachverhalt '{sachverhalt.ShortedText}' erst für Buchungen ab dem {sachverhalt.GueltigAb:d} zulässig.");
                                hasErr = true;
                            }
                        }
                    }
                    if (hasErr) return;
                }

                // Reached only when the event was unhandled and the standard Sachverhalt passed
                // all checks; the event args apply it.
                apaRuecklage13BEvent.SetSachverhalt(sachverhalt);
            }
            #endregion
        }

        /// <summary>
        /// Collects the Fibu postings, Teilbuchungen and generated Steuerabgrenzungen that fall
        /// into an already submitted UStVA period, narrows them to those the UStVA helper says need
        /// a correction decision, and hands the rest to UStVAKorrekturen or the fiscal year's
        /// default.
        /// </summary>
        private void PrepareBuchungCheckUStVAKorrekturen(Dictionary<ExternBuchungArgs, List<ExternBuchung>> argsBuchungen, Wirtschaftsjahr wj, List<ExternBuchung> buchungenToCheck)
        {
            var abgabeDates = new Dictionary<int, DateTime?>();
            // Returns true when the posting is not set to ignore UStVA corrections, is not yet
            // processed, and its UStVA value date is not after the last submission of that year.
            // Example: a date before the last submission returns true; a year without a submission
            // has a null entry and also returns true.
            bool _isUStvaKorrektur(BuchungBilanzBase bb)
            {
                if ((bb is IBuchung ib) && ib.ZusatzInfo.IgnoreUStVAKorrektur)
                    return false; // nicht behandeln

                // Updates the posting's preferred UStVA date state before its value date is read
                // on the next line.
                BuchungManager.BuchungCheckStateUStVAPreferredDate(bb);

                DateTime buchungsDnUStVAWert = BuchungBilanz.GetDatumBuchungUStVAWert(bb, out var isProcessed);
                if (isProcessed)
                    return false;

                // abgabeDates caches the last submission per calendar year; a DateTime.MinValue
                // result is stored as null so years without a submission are looked up once.
                if (!abgabeDates.TryGetValue(buchungsDnUStVAWert.Year, out DateTime? letzteUStVAAbgabe))
                {
                    DateTime lUStVAAbg = UStVAFirstSecondHelper.GetLetzteUStVAAbgabeDateTime(Pool, wj.MandantId, buchungsDnUStVAWert.Year);
                    if (lUStVAAbg > DateTime.MinValue)
                    {
                        letzteUStVAAbgabe = lUStVAAbg;
                    }
                    abgabeDates.Add(buchungsDnUStVAWert.Year, letzteUStVAAbgabe);
                }
                if (letzteUStVAAbgabe.HasValue && buchungsDnUStVAWert > letzteUStVAAbgabe)
                {
                    return false;
                }

                return true;
            }

            var ekska = new Dictionary<ExternBuchungArgs, List<BuchungBilanzBase>>();
            var bbarbKorrektur = new Dictionary<BuchungBilanzBase, BuchungBilanzBase>();
            foreach (ExternBuchung b in buchungenToCheck)  //only these with Hauptbuchung; not those with only Teilbuchungen
            {
                if (!argsBuchungen.ContainsKey(b.ExternArgs) || b.Typ != BuchungBilanzTypen.Finanzbuchhaltung)
                    continue;

                if (b.ExternTeilbuchungen.Count == 0)
                {
                    if (_isUStvaKorrektur(b))
                    {
                        if (!ekska.TryGetValue(b.ExternArgs, out List<BuchungBilanzBase> buchBilDiffs))
                        {
                            ekska.Add(b.ExternArgs, buchBilDiffs = new List<BuchungBilanzBase>());
                        }
                        buchBilDiffs.Add(b);
                        bbarbKorrektur.Add(b, null);
                    }
                }
                else
                {
                    foreach (ExternBuchungArgs ityEbaKey in b.ExternTeilbuchungen.Keys)
                    {
                        foreach (BuchungBilanzTeil bbt in b.ExternTeilbuchungen[ityEbaKey])
                        {
                            if (_isUStvaKorrektur(bbt))
                            {
                                if (!ekska.TryGetValue(ityEbaKey, out List<BuchungBilanzBase> buchBilDiffs))
                                {
                                    ekska.Add(ityEbaKey, buchBilDiffs = new List<BuchungBilanzBase>());
                                }
                                buchBilDiffs.Add(bbt);
                                bbarbKorrektur.Add(bbt, null);
                            }
                        }
                    }
                }
                // The Steuerabgrenzungen were attached by the earlier step, which is why that step
                // runs before this one in PrepareAndCheckBuchungen.
                foreach (ExternBuchungArgs ityEbaKeyAbgr in b.ExternSteuerabgrenzungen.Keys)
                {
                    foreach (BuchungBilanz bbAbgr in b.ExternSteuerabgrenzungen[ityEbaKeyAbgr])
                    {
                        if (_isUStvaKorrektur(bbAbgr))
                        {
                            if (!ekska.TryGetValue(ityEbaKeyAbgr, out List<BuchungBilanzBase> buchBilDiffs))
                            {
                                ekska.Add(ityEbaKeyAbgr, buchBilDiffs = new List<BuchungBilanzBase>());
                            }
                            buchBilDiffs.Add(bbAbgr);
                            bbarbKorrektur.Add(bbAbgr, null);
                        }
                    }
                }
            }
            // Without candidates the helper is not called and no event is raised.
            if (bbarbKorrektur.Count == 0)
            {
                return;
            }

            var dispatchedExisting = new Dictionary<BuchungBilanzBase, object>();
            // The helper's result is the subset that needs a decision; it is copied into a
            // dictionary for quick membership checks.
            foreach (BuchungBilanzBase bbb in UStVAFirstSecondHelper.CheckUStVADialogeKorrektur(Pool, bbarbKorrektur, false))
            {
                dispatchedExisting.Add(bbb, null);
            }
            // Key and value lists are copied so entries can be removed from ekska and its lists
            // while looping.
            foreach (ExternBuchungArgs eba in (new List<ExternBuchungArgs>(ekska.Keys)))
            {
                foreach (BuchungBilanzBase bb in (new List<BuchungBilanzBase>(ekska[eba])))
                {
                    if (!dispatchedExisting.ContainsKey(bb))
                    {
                        ekska[eba].Remove(bb);
                    }
                }
                if (ekska[eba].Count == 0)
                {
                    ekska.Remove(eba);
                }
            }
            // ToDictionary materializes the filtered entries first, because removing keys from
            // ekska while enumerating it directly would throw.
            foreach (var bcs in ekska.Where(x => !String.IsNullOrWhiteSpace(x.Key.Enhanced.IDNummerZM)).ToDictionary(x => x.Key, x => x.Value))
            {
                foreach (BuchungBilanzBase bbft in bcs.Value)
                {
                    bbft.UStVAKorrekturStatus = UStVAKorrektur.Keine;  //vom System nicht behandelte Korrekturen Buchungen die nur wegen der USt-Id-Nr des Kunden auftreten (USt-Id-Daten, die nicht zum Empfänger passen), werden mit "Pro" behandelt
                }
                ekska.Remove(bcs.Key);
            }
            // An event is raised only when postings without an IDNummerZM still need a decision.
            if (ekska.Count > 0)
            {
                #region APA-Rückgabe
                var apaRuecklageEvent = new ExternBuchungUStVAKorrekturenEventArgs(wj, ekska);
                OnUStVAKorrekturen(apaRuecklageEvent);
                // When no handler took over, every remaining posting gets the year's default
                // correction status.
                if (!apaRuecklageEvent.Handled)
                {
                    UStVAKorrektur uStVAKorrektur = wj.GetUStVAKorrekturStandard(false);
                    apaRuecklageEvent.SetKorrekturstatus(uStVAKorrektur);
                }
                #endregion
            }
        }

        /// <summary>
        /// Only arguments of buchungenToCheck (one fiscal year's bookings) set to Suchen get
        /// generated Steuerabgrenzungen. A generator error or a trigger that cannot be matched
        /// removes the argument.
        /// </summary>
        private void PrepareBuchungCheckCreateSteuerabgrenzungsbuchungen(Dictionary<ExternBuchungArgs, List<ExternBuchung>> argsBuchungen, List<ExternBuchung> buchungenToCheck, Dictionary<ExternBuchungArgs, List<string>> buchenErrors)
        {
            // Distinct is needed because an interim split gives one argument two postings; only
            // arguments still accepted and set to Create are processed.
            var createAbgrErrors = buchungenToCheck.Select(x => x.ExternArgs).Distinct().Where(x => argsBuchungen.ContainsKey(x) && x.Enhanced.CreateSteuerabgrenzungen == ExternBuchungArgs.SteuerabgrenzungHandling.Create).ToList();
            //Generierung der Abgrenzungsbuchungen und Fehlern
            foreach (ExternBuchungArgs ebakey in createAbgrErrors)
            {
                // All postings of one argument go to the generator together, each paired with
                // false. abgrErgNeu maps each triggering posting, main or Teilbuchung, to its
                // generated Steuerabgrenzungen.
                AbgrGenerator.DoAbgrenzungsbuchungen(argsBuchungen[ebakey].Select(x=> ((BuchungBilanz)x, false)), 
                    out var auAbgrNeu, out var abgrErgNeu, out var abgrErrorDictFooIndexed);
                // Distinct error texts are joined into a single message under the
                // "Abgrenzungsbuchung:" heading and the argument is dropped.
                if (abgrErrorDictFooIndexed.Count > 0)
                {
                    argsBuchungen.Remove(ebakey);
                    AddErrors(buchenErrors, ebakey, new string[] { "Abgrenzungsbuchung:" + Environment.NewLine + String.Join(Environment.NewLine, abgrErrorDictFooIndexed.Values.Distinct()) });
                    continue;  //next ebakey
                }
                else
                {
                    foreach (var bbAusloeser in abgrErgNeu.Keys)
                    {
                        // The trigger is either the main posting itself or one of its
                        // Teilbuchungen, so the main posting is searched for both.
                        ExternBuchung l1Buchung = argsBuchungen[ebakey].FirstOrDefault(x => x == bbAusloeser || x.ExternTeilbuchungen.SelectMany(y => y.Value).Any(y => y == bbAusloeser));                        
                        if (l1Buchung == null)
                        {
                            argsBuchungen.Remove(ebakey);
                            AddErrors(buchenErrors, ebakey, new string[] { "Abgrenzungsbuchung:" + Environment.NewLine + "Bei der Zuordnung der Abgrenzungsbuchung konnte die Ausgangsbuchung nicht ermittelt werden." });
                            // break leaves the loop over triggers of this argument, which has just
                            // been removed.
                            break;  //next ebakey
                        }
                        // The generated postings are filed under the argument of whichever posting
                        // triggered them, so Teilbuchung triggers are keyed by the Teilbuchung
                        // argument.
                        ExternBuchungArgs ebaL1Buchung = l1Buchung == bbAusloeser ? l1Buchung.ExternArgs : l1Buchung.ExternTeilbuchungen.Where(
                            x => x.Value.Any(y => y == bbAusloeser)).Select(x => x.Key).FirstOrDefault();
                        l1Buchung.ExternSteuerabgrenzungen.Add(ebaL1Buchung, abgrErgNeu[bbAusloeser]);
                    }
                }
            }
        }

        /// <summary>
        /// Despite the parameter name this receives the year's postings, not the argument
        /// dictionary. Failing postings are only recorded as errors and not removed;
        /// BuchenInternal's error count check then stops the whole batch.
        /// </summary>
        private void PrepareBuchungCheckUStVAMinderung(List<ExternBuchung> argsBuchungen, Dictionary<ExternBuchungArgs, List<string>> buchenErrors)
        {
            // Passed by ref through every call, so the accounts found for one posting are handed
            // to the next and the last found value is stored on each accepted posting.
            UStVAMinderungKonten minderungKonten=default;
            foreach (ExternBuchung b in argsBuchungen)
            {
                if (b.ExternArgs.Enhanced.UStVAMinderung)
                {
                    // CanCheckUStVAMinderung supplies its own error text when the posting cannot
                    // be checked.
                    var canCheck = UStVAMinderungUtils.CanCheckUStVAMinderung(b, out var checkErrText);
                    if (!canCheck)
                    {
                        AddError(buchenErrors, b.ExternArgs, checkErrText);
                        continue;
                    }

                    // A result of 0 means no Kennziffer could be determined.
                    int minderungKz = UStVAFirstSecondHelper.IstUStVAMinderungMoeglich(Pool, b, ref minderungKonten);
                    if (minderungKz == 0)
                    {
                        AddError(buchenErrors, b.ExternArgs, "Es konnte für die UStVA-Minderung keine Kennziffer ermittelt werden.");
                        continue;
                    }

                    // Only Kennziffer 37 or 50 is accepted; any other value is recorded as an
                    // error with that number in the text.
                    switch(minderungKz)
                    {
                        case 37:
                        case 50:
                            break;
                        default:
                            AddError(buchenErrors, b.ExternArgs, $"Es wurde für die UStVA-Minderung die Kennziffer {minderungKz} ermittelt, zulässig sollte nur 37 oder 50 sein.");
                            continue;
                    }

                    // Read later by DoBuchenInternal to save the UStVA-Minderung once the posting
                    // exists.
                    b.ExternUStVAMinderung = new Tuple<int, UStVAMinderungKonten>(minderungKz, minderungKonten);
                }
            }
        }

        /// <summary>
        /// Handed as a delegate to the UStVA helper; each (client, year) pair is asked of
        /// UStVASecondManager once per instance.
        /// </summary>
        private bool IsActiveUStVASecond(long mandantId, short year)
        {
            if (!isActiveUStVASecond.TryGetValue((mandantId, year), out var isActive))
            {
                isActiveUStVASecond.Add((mandantId, year), isActive = Pool.GetManager<UStVASecondManager>().IsActiveUStVASecond(mandantId, year));
            }
            return isActive;
        }

        /// <summary>
        /// The inner dictionary per client is created on first use, and each privilege result is
        /// then cached for the instance's lifetime.
        /// </summary>
        private bool CheckPrivileges(long mandantId, MandantPrivilege privileg)
        {
            if (!checkedPrivileges.TryGetValue(mandantId, out var privileges))
            {
                privileges = new Dictionary<MandantPrivilege, bool>();
                checkedPrivileges.Add(mandantId, privileges);
            }
            if (!privileges.TryGetValue(privileg, out var isChecked))
            {
                // In WebUser mode no drive is passed to CheckPermission; otherwise the pool's
                // drive is used.
                if (AuthContext.Mode == AuthenticationMode.WebUser)
                    isChecked = AuthContext.CheckPermission(null, privileg, mandantId);
                else
                    isChecked = AuthContext.CheckPermission(Pool.Laufwerk, privileg, mandantId);
                privileges.Add(privileg, isChecked);
            }
            return isChecked;
        }

        /// <summary>
        /// Loads and caches the cost centre or unit by id, including a null result. A deleted entry
        /// counts as absent, so kstktr is set to null and false returned.
        /// </summary>
        private bool ExistsKostenstelleTraeger(long kstktrId, out Kostenstelle kstktr)
        {
            if (!checkedKostenstellenTraeger.TryGetValue(kstktrId, out kstktr))
            {
                Pool.GetManager<KostenstelleManager>().LoadList(new[] { kstktrId }).TryGetValue(kstktrId, out kstktr);
                checkedKostenstellenTraeger.Add(kstktrId, kstktr);
            }
            // A cached null means the id was not found; false is returned without a new query.
            if (kstktr == null)
            { return false; }
            if (kstktr.Geloescht)
            {
                kstktr = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Main arguments contribute Konto, GKonto and Interimskonto, Teilbuchungen only their
        /// GKonto. Supplied objects are used as they are, bare ids are loaded first for the client
        /// and then from the archives, and resolved accounts are written back onto the arguments.
        /// Accounts of another client are recorded as errors, while unresolved ids are left for
        /// CreateBuchungen to report.
        /// </summary>
        private void CheckLoadKonten(long mandantId, IEnumerable<ExternBuchungArgs> buchenArgs, bool loadKontonummernzuordnung, Dictionary<ExternBuchungArgs, List<string>> buchenErrors, out Dictionary<long, Konto> usedKonten)
        {
            usedKonten = new Dictionary<long, Konto>();
            var kontenIds = new Dictionary<long, object>();
            // Flattens one level: main arguments first, then the Teilbuchungen of each.
            List<ExternBuchungArgs> allBuchenArgs = new List<ExternBuchungArgs>(buchenArgs);
            foreach (ExternBuchungArgs eba in buchenArgs)
            {
                allBuchenArgs.AddRange(eba.Teilbuchungen);
            }
            foreach (ExternBuchungArgs eba in allBuchenArgs)
            {
                // Key is the id, Value the object the caller supplied; the object takes precedence
                // when both are given.
                var konten = Array.Empty<KeyValuePair<long, Konto>>();
                if (!eba.IsTeilbuchung)
                {
                    konten = new[] {
                        new KeyValuePair<long, Konto>(eba.KontoId, eba.Konto),
                        new KeyValuePair<long, Konto>(eba.GKontoId, eba.GKonto),
                        new KeyValuePair<long, Konto>(eba.Enhanced.InterimskontoId, eba.Enhanced.Interimskonto)
                    };
                }
                else
                {
                    konten = new[] {
                        new KeyValuePair<long, Konto>(eba.GKontoId, eba.GKonto)
                    };
                }
                foreach (var konto in konten)
                {
                    if (konto.Value != null)
                    {
                        if (!usedKonten.ContainsKey(konto.Value.Id))
                        {
                            usedKonten.Add(konto.Value.Id, konto.Value);
                        }
                    }
                    else if (konto.Key > 0 && !kontenIds.ContainsKey(konto.Key))
                    {
                        kontenIds.Add(konto.Key, null);
                    }
                }
            }
            // An id already covered by a supplied object is not loaded again, even if another
            // argument passed it as a bare id.
            foreach (long kontoId in usedKonten.Keys)
            {
                kontenIds.Remove(kontoId);
            }
            // Only ids not already supplied as objects reach this database query.
            if (kontenIds.Count > 0)
            {
                // The client's accounts are loaded first; whatever remains is looked up again with
                // client id 0, in the office's archive and then in the vallalia archive.
                foreach (Konto konto in Pool.GetManager<KontoManager>().LoadKonten(mandantId, ArchivKennzeichnen.None, kontenIds.Keys, false).Values)
                {
                    if (!usedKonten.ContainsKey(konto.Id))
                    {
                        usedKonten.Add(konto.Id, konto);
                    }
                    kontenIds.Remove(konto.Id);
                }
            }
            if (kontenIds.Count > 0)
            {
                // ToList forces both archive queries to finish before the loop removes ids from
                // kontenIds, whose Keys collection each query receives.
                foreach (Konto konto in new[] { ArchivKennzeichnen.Kanzlei, ArchivKennzeichnen.Vallalia }.SelectMany(archivKz => Pool.GetManager<KontoManager>().LoadKonten(0, archivKz, kontenIds.Keys, false).Values).ToList())
                {
                    if (!usedKonten.ContainsKey(konto.Id))
                    {
                        usedKonten.Add(konto.Id, konto);
                    }
                    kontenIds.Remove(konto.Id);
                }
            }
            // An id still missing after all lookups leaves the property null; CreateBuchungen then
            // reports the account as unknown.
            foreach (ExternBuchungArgs eba in allBuchenArgs)
            {
                if (eba.Konto == null && eba.KontoId > 0)
                {
                    if (usedKonten.TryGetValue(eba.KontoId, out Konto konto))
                    {
                        eba.Konto = konto;
                    }
                }
                // Accounts with MandantId 0, such as archive accounts loaded above, pass; only a
                // different positive client id is an error.
                if (eba.Konto != null && eba.Konto.MandantId > 0 && eba.Konto.MandantId != mandantId)
                {
                    AddError(buchenErrors, eba, "Konto stammt von einem anderen Mandanten");
                }
                if (eba.GKonto == null && eba.GKontoId > 0)
                {
                    if (usedKonten.TryGetValue(eba.GKontoId, out Konto gkonto))
                    {
                        eba.GKonto = gkonto;
                    }
                }
                if (eba.GKonto != null && eba.GKonto.MandantId > 0 && eba.GKonto.MandantId != mandantId)
                {
                    AddError(buchenErrors, eba, "Gegenkonto stammt von einem anderen Mandanten");
                }

                // Only a Sachkonto is taken as interim account; an id resolving to another account
                // type stays null and is reported as unknown by CreateBuchungen.
                if (eba.Enhanced.Interimskonto == null && eba.Enhanced.InterimskontoId > 0)
                {
                    if (usedKonten.TryGetValue(eba.Enhanced.InterimskontoId, out Konto ikonto))
                    {
                        if (ikonto is Sachkonto skonto)
                        {
                            eba.Enhanced.Interimskonto = skonto;
                        }
                    }
                }
                if (eba.Enhanced.Interimskonto != null && eba.Enhanced.Interimskonto.MandantId > 0 && eba.Enhanced.Interimskonto.MandantId != mandantId)
                {
                    AddError(buchenErrors, eba, "Interimskonto stammt von einem anderen Mandanten");
                }
            }

            #region Kontendaten laden
            // Account data is loaded in one batch per type and only for accounts that do not have
            // it yet; PrepareBuchung reads it through FindDaten.
            var skontenList = new List<Sachkonto>();
            var pkontenList = new List<Personenkonto>();
            foreach (Konto konto in usedKonten.Values)
            {
                if (konto is Sachkonto skonto)
                {
                    if (!skonto.DatenLoaded)
                        skontenList.Add(skonto);
                }
                else if (konto is Personenkonto pkonto)
                {
                    if (!pkonto.DatenLoaded)
                        pkontenList.Add(pkonto);
                }
            }
            if (skontenList.Count > 0)
            {
                Pool.GetManager<SachkontenManager>().LoadSachkontodaten(skontenList);
            }
            if (pkontenList.Count > 0)
            {
                Pool.GetManager<PersonenkontenManager>().LoadPersonenkontodaten(pkontenList);
            }
            #endregion

            #region Kontonummernzuordnungen laden
            // Number assignments are loaded only for Sachkonten that lack them, and only when the
            // caller asks.
            if (loadKontonummernzuordnung)
            {
                var skontenKontozuordnungenList = usedKonten.Values.Select(x => x as Sachkonto).Where(x => x != null && !x.KontenzuordnungLoaded).ToList();
                if (skontenKontozuordnungenList.Count > 0)
                {
                    Pool.GetManager<SachkontenManager>().LoadKontenzuordnungen(skontenKontozuordnungenList);
                }
            }

            #endregion
        }

        /// <summary>
        /// Resolves the posting and the cash-discount tax keys of main arguments and Teilbuchungen
        /// from objects or ids, requires every resolved key to carry the Kanzlei archive mark, and
        /// loads missing key data in one batch. An id that cannot be resolved stays unresolved
        /// without an error here.
        /// </summary>
        private void CheckLoadSteuerschluessel(IEnumerable<ExternBuchungArgs> buchenArgs, Dictionary<ExternBuchungArgs, List<string>> buchenErrors)
        {
            var usedSteuerschluessel = new Dictionary<long, Steuerschluessel>();
            var steuerschluesselIds = new Dictionary<long, object>();
            List<ExternBuchungArgs> allBuchenArgs = new List<ExternBuchungArgs>(buchenArgs);
            foreach (ExternBuchungArgs eba in buchenArgs)
            {
                allBuchenArgs.AddRange(eba.Teilbuchungen);
            }
            foreach (ExternBuchungArgs eba in allBuchenArgs)
            {
                foreach (var ss in new[] {
                    new KeyValuePair<long, Steuerschluessel> (eba.Enhanced.SteuerschluesselId, eba.Enhanced.Steuerschluessel), 
                    new KeyValuePair<long, Steuerschluessel> (eba.Skonto.SteuerschluesselId, eba.Skonto.Steuerschluessel) })
                {
                    if (ss.Value != null)
                    {
                        if (!usedSteuerschluessel.ContainsKey(ss.Value.Id))
                        {
                            usedSteuerschluessel.Add(ss.Value.Id, ss.Value);
                        }
                    }
                    else if (ss.Key > 0 && !steuerschluesselIds.ContainsKey(ss.Key))
                    {
                        steuerschluesselIds.Add(ss.Key, null);
                    }
                }
            }
            foreach (long steuerschluesselId in usedSteuerschluessel.Keys)
            {
                steuerschluesselIds.Remove(steuerschluesselId);
            }
            if (steuerschluesselIds.Count > 0)
            {
                foreach (Steuerschluessel dbSchluessel in Pool.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(steuerschluesselIds.Keys).Values)
                {
                    if (!usedSteuerschluessel.ContainsKey(dbSchluessel.Id))
                    {
                        usedSteuerschluessel.Add(dbSchluessel.Id, dbSchluessel);
                    }
                }
            }
            foreach (ExternBuchungArgs eba in allBuchenArgs)
            {
                if (eba.Enhanced.Steuerschluessel == null && eba.Enhanced.SteuerschluesselId > 0)
                {
                    if (usedSteuerschluessel.TryGetValue(eba.Enhanced.SteuerschluesselId, out Steuerschluessel steuerschluessel))
                    {
                        eba.Enhanced.Steuerschluessel = steuerschluessel;
                    }
                }
                // Only the Kanzlei archive is accepted; keys from other archives are recorded as
                // errors against the argument.
                if (eba.Enhanced.Steuerschluessel != null && eba.Enhanced.Steuerschluessel.ArchivKz!= ArchivKennzeichnen.Kanzlei)
                {
                    AddError(buchenErrors, eba, "Steuerschlüssel stammt nicht aus der Kanzlei");
                }
                if (eba.Skonto.Steuerschluessel == null && eba.Skonto.SteuerschluesselId > 0)
                {
                    if (usedSteuerschluessel.TryGetValue(eba.Skonto.SteuerschluesselId, out Steuerschluessel steuerschluessel))
                    {
                        eba.Skonto.Steuerschluessel = steuerschluessel;
                    }
                }
                if (eba.Skonto.Steuerschluessel != null && eba.Skonto.Steuerschluessel.ArchivKz != ArchivKennzeichnen.Kanzlei)
                {
                    AddError(buchenErrors, eba, "Skonto Steuerschlüssel stammt nicht aus der Kanzlei");
                }
            }

            #region Steuerschlüsseldaten laden
            // Key data is fetched only for keys that have not loaded it yet.
            var steuerschluesselList = new List<Steuerschluessel>();
            foreach (Steuerschluessel ss in usedSteuerschluessel.Values)
            {
                if (!ss.DatenLoaded)
                    steuerschluesselList.Add(ss);
            }
            if (steuerschluesselList.Count > 0)
            {
                Pool.GetManager<SteuerschluesselManager>().LoadSteuerschluesseldaten(steuerschluesselList);
            }
            #endregion
        }

        /// <summary>
        /// Same resolve pattern as for accounts, but cost centres and units must belong to exactly
        /// this client, since there is no MandantId 0 exception. A cost centre must not be flagged
        /// IstKtr and a cost unit must be.
        /// </summary>
        private void CheckLoadKostenstellenTraeger(long mandantId, IEnumerable<ExternBuchungArgs> buchenArgs, Dictionary<ExternBuchungArgs, List<string>> buchenErrors)
        {
            var usedKostenstelleTrager = new Dictionary<long, Kostenstelle>();
            var kostenstelleTraegerIds = new Dictionary<long, object>();
            List<ExternBuchungArgs> allBuchenArgs = new List<ExternBuchungArgs>(buchenArgs);
            foreach (ExternBuchungArgs eba in buchenArgs)
            {
                allBuchenArgs.AddRange(eba.Teilbuchungen);
            }
            foreach (ExternBuchungArgs eba in allBuchenArgs)
            {
                foreach (var kstktr in new[] {
                    new KeyValuePair<long, Kostenstelle> (eba.Enhanced.KostenstelleId, eba.Enhanced.Kostenstelle), 
                    new KeyValuePair<long, Kostenstelle> (eba.Enhanced.KostentraegerId, eba.Enhanced.Kostentraeger) })
                {
                    if (kstktr.Value != null)
                    {
                        if (!usedKostenstelleTrager.ContainsKey(kstktr.Value.Id))
                        {
                            usedKostenstelleTrager.Add(kstktr.Value.Id, kstktr.Value);
                        }
                    }
                    else if (kstktr.Key > 0 && !kostenstelleTraegerIds.ContainsKey(kstktr.Key))
                    {
                        kostenstelleTraegerIds.Add(kstktr.Key, null);
                    }
                }
            }
            foreach (long kostenstelleTraegerId in usedKostenstelleTrager.Keys)
            {
                kostenstelleTraegerIds.Remove(kostenstelleTraegerId);
            }
            if (kostenstelleTraegerIds.Count > 0)
            {
                foreach (Kostenstelle dbSolmerexKtr in Pool.GetManager<KostenstelleManager>().LoadList(kostenstelleTraegerIds.Keys).Values)
                {
                    if (!usedKostenstelleTrager.ContainsKey(dbSolmerexKtr.Id))
                    {
                        usedKostenstelleTrager.Add(dbSolmerexKtr.Id, dbSolmerexKtr);
                    }
                }
            }
            foreach (ExternBuchungArgs eba in allBuchenArgs)
            {
                if (eba.Enhanced.Kostenstelle == null && eba.Enhanced.KostenstelleId > 0)
                {
                    if (usedKostenstelleTrager.TryGetValue(eba.Enhanced.KostenstelleId, out Kostenstelle solmerex))
                    {
                        eba.Enhanced.Kostenstelle = solmerex;
                    }
                }
                // The type check runs only when the client matches, so a foreign entry gets one
                // error and not two.
                if (eba.Enhanced.Kostenstelle != null && eba.Enhanced.Kostenstelle.MandantId != mandantId)
                {
                    AddError(buchenErrors, eba, "Kostenstelle stammt nicht vom Mandanten");
                }
                else if (eba.Enhanced.Kostenstelle != null && eba.Enhanced.Kostenstelle.IstKtr)
                {
                    AddError(buchenErrors, eba, "Kostenstelle ist ein Kostenträger");
                }
                if (eba.Enhanced.Kostentraeger == null && eba.Enhanced.KostentraegerId > 0)
                {
                    if (usedKostenstelleTrager.TryGetValue(eba.Enhanced.KostentraegerId, out Kostenstelle ktr))
                    {
                        eba.Enhanced.Kostentraeger = ktr;
                    }
                }
                if (eba.Enhanced.Kostentraeger != null && eba.Enhanced.Kostentraeger.MandantId != mandantId)
                {
                    AddError(buchenErrors, eba, "Kostenträger stammt nicht vom Mandanten");
                }
                else if (eba.Enhanced.Kostentraeger != null && !eba.Enhanced.Kostentraeger.IstKtr)
                {
                    AddError(buchenErrors, eba, "Kostenträger ist eine Kostenstelle");
                }
            }
        }

        private Dictionary<long, ExternBuchung> LoadKorrekturBuchungen(IEnumerable<ExternBuchungArgs> buchenArgs, Dictionary<ExternBuchungArgs, List<string>> buchenErrors)
        {
            var korrekturIds = new Dictionary<long, object>();
            if (korrekturIds.Count == 0)
            {
                return new Dictionary<long, ExternBuchung>();
            }
            return BuchungManager.LoadBuchungenBilanz<ExternBuchung>(korrekturIds.Keys);
        }

        /// <summary>
        /// Checks that the resolved accounts fit the argument's shape and builds the postings. When
        /// a money-account posting names an interim account whose Funktion matches its
        /// counter-account, it is split into two postings. Arguments with errors get no entry.
        /// HauptbuchungSplitt can only point to arguments that appear earlier in buchenArgs,
        /// because lookups go through the dictionary built so far.
        /// </summary>
        private static Dictionary<ExternBuchungArgs, List<ExternBuchung>> CreateBuchungen(Mandant mandant, Buchungsquellen quelle, IEnumerable<ExternBuchungArgs> buchenArgs, Dictionary<long, ExternBuchung> korrekturBuchungen, Dictionary<ExternBuchungArgs, List<string>> buchenErrors)
        {
            var argsBuchungen = new Dictionary<ExternBuchungArgs, List<ExternBuchung>>();
            foreach (ExternBuchungArgs eba in buchenArgs)
            {
                bool chkEBAError = false;
                if (eba.KontoId > 0 && eba.Konto == null)
                {
                    AddError(buchenErrors, eba, $"Unbekanntes Konto mit der Konten-Id {eba.KontoId}");
                    chkEBAError = true;
                }
                else if (eba.Konto == null)
                {
                    AddError(buchenErrors, eba, "Kein Konto angegeben");
                    chkEBAError = true;
                }
                // Without Teilbuchungen a counter-account is required; with Teilbuchungen a
                // GKontoId on the main argument is refused because each Teilbuchung carries its
                // own counter-account.
                if (eba.Teilbuchungen.Count == 0 && eba.GKontoId > 0 && eba.GKonto == null)
                {
                    AddError(buchenErrors, eba, $"Unbekanntes Gegenkonto mit der Konten-Id {eba.GKontoId}");
                    chkEBAError = true;
                }
                else if (eba.Teilbuchungen.Count == 0 && eba.GKonto == null)
                {
                    AddError(buchenErrors, eba, "Kein Gegenkonto angegeben");
                    chkEBAError = true;
                }
                else if (eba.Teilbuchungen.Count > 0 && eba.GKontoId > 0)
                {
                    AddError(buchenErrors, eba, "Gegenkonto darf in Verbindung mit Teilbuchungen nicht angegeben werden.");
                    chkEBAError = true;
                }
                if (eba.Enhanced.InterimskontoId > 0 && eba.Enhanced.Interimskonto == null)
                {
                    AddError(buchenErrors, eba, $"Unbekanntes Interimskonto mit der Konten-Id {eba.Enhanced.InterimskontoId}");
                    chkEBAError = true;
                }
                else if (eba.Teilbuchungen.Count > 0 && eba.Enhanced.Interimskonto != null)
                {
                    AddError(buchenErrors, eba, $"In Verbindung mit Teilbuchungen darf nicht mit Interimskonto Angabe gebucht werden.");
                    chkEBAError = true;
                }
                // Unknown Teilbuchung counter-accounts are recorded against the main argument,
                // since that argument is the key of the error dictionary.
                foreach (ExternBuchungArgs hbSpl in eba.Teilbuchungen)
                {
                    if (hbSpl.GKontoId > 0 && hbSpl.GKonto == null)
                    {
                        AddError(buchenErrors, eba, $"Unbekanntes Gegenkonto mit der Konten-Id {hbSpl.GKontoId} in der Teilbuchung.");
                        chkEBAError = true;
                    }
                }

                // Any error found above skips posting creation for this argument while the loop
                // continues to check the rest of the batch.
                if (!chkEBAError)
                {
                    bool createdForInterim = false;
                    if (eba.Enhanced.Interimskonto != null)
                    {
                        // The split applies only when both accounts are Sachkonten, the Konto is a
                        // money account and both share the same Funktion. Example: Konto and
                        // GKonto as two bank accounts with interim account T give Konto to T and T
                        // to GKonto. Otherwise the interim account is ignored and a single posting
                        // is built below.
                        if (eba.Konto is Sachkonto skontoLeft && eba.GKonto is Sachkonto skontoRight && skontoLeft.IsGeldkonto && skontoLeft.Funktion == skontoRight.Funktion)
                        {
                            ExternBuchung oisBuchLeftPart = null;
                            var buchErgLeftPart = CreateBuchung(mandant, quelle, eba, eba.Konto, eba.Enhanced.Interimskonto, oisBuchLeftPart, argsBuchungen, false, out var errorsLeftPart);
                            // Both halves are built before either result is checked, and no
                            // Teilbuchungen are created for them. When the left half fails, only
                            // its errors are recorded.
                            var buchErgRightPart = CreateBuchung(mandant, quelle, eba, eba.Enhanced.Interimskonto, eba.GKonto, null, argsBuchungen, false, out var errorsRightPart);
                            if (buchErgLeftPart == null)
                            {
                                AddErrors(buchenErrors, eba, errorsLeftPart);
                            }
                            else if (buchErgRightPart == null)
                            {
                                AddErrors(buchenErrors, eba, errorsRightPart);
                            }
                            else
                            {
                                argsBuchungen.Add(eba, new List<ExternBuchung>());
                                argsBuchungen[eba].Add(buchErgLeftPart);
                                argsBuchungen[eba].Add(buchErgRightPart);
                            }
                            createdForInterim = true;
                        }
                    }
                    // The normal path: one posting with Konto and GKonto as given, plus a
                    // Teilbuchung for each Teilbuchung argument.
                    if (!createdForInterim)
                    {
                        ExternBuchung oisBuchung = null;
                        var buchErg = CreateBuchung(mandant, quelle, eba, eba.Konto, eba.GKonto, oisBuchung, argsBuchungen, true, out var errors);
                        if (buchErg == null)
                        {
                            AddErrors(buchenErrors, eba, errors);
                        }
                        else
                        {
                            argsBuchungen.Add(eba, new List<ExternBuchung>());
                            argsBuchungen[eba].Add(buchErg);
                        }
                    }
                }
            }
            return argsBuchungen;
        }

        /// <summary>
        /// Fills a new ExternBuchung, or the given correction posting, from the argument. It then
        /// links HauptbuchungSplitt to an earlier argument's posting when that argument produced
        /// exactly one posting, and optionally adds Teilbuchungen. Any error returns null; on
        /// success the posting is returned with ExternTeilbuchungen keyed by Teilbuchung argument.
        /// </summary>
        private static ExternBuchung CreateBuchung(Mandant mandant, Buchungsquellen quelle, ExternBuchungArgs buchenArgHaupt, Konto kontoHb, Konto gkontoHb, ExternBuchung korrekturBuchung
            , Dictionary<ExternBuchungArgs, List<ExternBuchung>> untilNowCreatedBuchungen, bool createTeilbuchungen, out List<string> errors)
        {
            errors = new List<string>();
            if (korrekturBuchung != null && korrekturBuchung.MandantId != mandant.Id)
            {
                errors.Add("Die zu korrigierende Buchung gehört nicht zum aktuellen Mandanten");
                return null;
            }
            bool buchChanged;
            // Quelle is set only for a new posting, so a correction keeps its original source.
            ExternBuchung ebHb = korrekturBuchung ?? new ExternBuchung();
            ebHb.ExternArgs = buchenArgHaupt;
            if (ebHb.Id == 0)
            {
                ebHb.Quelle = quelle;
            }
            // Each assignment below may change Changed through its setter, so Changed is reset
            // first and then set to true only when the stored id actually differs. A new posting
            // ends as changed because its ids start at 0.
            ebHb.Changed = false;
            buchChanged = ebHb.Changed || (ebHb.MandantId != mandant.Id);
            ebHb.Mandant = mandant;
            ebHb.Changed = buchChanged;
            buchChanged = ebHb.Changed || (ebHb.KontoId != kontoHb.Id);
            ebHb.Konto = kontoHb;
            ebHb.Changed = buchChanged;
            buchChanged = ebHb.Changed || (ebHb.GKontoId != gkontoHb.Id);
            ebHb.GKonto = gkontoHb;
            ebHb.Changed = buchChanged;
            FillBuchung(ebHb, mandant, buchenArgHaupt, ref errors);
            // A referenced argument with two postings, as in an interim split, is not linked. A
            // reference to an argument that was not built earlier records no error and leaves
            // HauptbuchungSplitt unset.
            if (ebHb.Id == 0 && buchenArgHaupt.Enhanced.HauptbuchungSplitt == null)
            {
                ebHb.HauptbuchungSplittId = 0;
            }
            else if (buchenArgHaupt.Enhanced.HauptbuchungSplitt != null && untilNowCreatedBuchungen.TryGetValue(buchenArgHaupt.Enhanced.HauptbuchungSplitt, out var bbHbList) && bbHbList.Count == 1)
            {
                // The split partner must belong to this client, lie in the same fiscal year, and
                // have the same Typ and BetragTyp; only the first failing rule is reported.
                if (bbHbList[0].MandantId != mandant.Id)
                {
                    errors.Add("Die angegebene Splittbuchung stammt nicht von dem Mandanten");
                }
                else if (bbHbList[0].WirtschaftsjahrId != ebHb.WirtschaftsjahrId)
                {
                    errors.Add("Die angegebene Splittbuchung stammt nicht aus dem Wirtschaftsjahr des Belegdatums der Buchung");
                }
                else if (bbHbList[0].Typ != ebHb.Typ || bbHbList[0].BetragTyp != ebHb.BetragTyp)
                {
                    errors.Add("Die angegebene Splittbuchung stammt aus einem anderen Bereich.");
                }
                else
                {
                    ebHb.HauptbuchungSplitt = bbHbList[0];
                }
            }
            if (errors.Count > 0)
            {
                return null;
            }

            // Teilbuchung splits resolve against ebHb.ExternTeilbuchungen, so they can only refer
            // to Teilbuchungen listed earlier under the same main argument.
            if (createTeilbuchungen)
            {
                foreach (ExternBuchungArgs buchenArgsTeile in buchenArgHaupt.Teilbuchungen)
                {
                    BuchungBilanzTeil eaTeil = null;

                    if (eaTeil == null) eaTeil = ebHb.CreateTeilbuchung();
                    // Uses the same Changed-preserving pattern as for the main posting, since the
                    // counter-account is the only account a Teilbuchung sets itself.
                    buchChanged = eaTeil.Changed || (eaTeil.GKontoId != buchenArgsTeile.GKonto.Id);
                    eaTeil.GKonto = buchenArgsTeile.GKonto;
                    eaTeil.Changed = buchChanged;
                    FillBuchung(eaTeil, mandant, buchenArgsTeile, ref errors);
                    if (eaTeil.Id == 0 && buchenArgsTeile.Enhanced.HauptbuchungSplitt == null)
                    {
                        eaTeil.HauptbuchungSplittId = 0;
                    }
                    else if (buchenArgsTeile.Enhanced.HauptbuchungSplitt != null && ebHb.ExternTeilbuchungen.TryGetValue(buchenArgsTeile.Enhanced.HauptbuchungSplitt, out var bbTeilList) && bbTeilList.Count == 1)
                    {
                        if (bbTeilList[0].MandantId != mandant.Id)
                        {
                            errors.Add("Die angegebene Splittbuchung stammt nicht von dem Mandanten");
                        }
                        else if (bbTeilList[0].WirtschaftsjahrId != eaTeil.WirtschaftsjahrId)
                        {
                            errors.Add("Die angegebene Splittbuchung stammt nicht aus dem Wirtschaftsjahr des Belegdatums der Buchung");
                        }
                        else if (bbTeilList[0].Typ != eaTeil.Typ || bbTeilList[0].BetragTyp != eaTeil.BetragTyp)
                        {
                            errors.Add("Die angegebene Splittbuchung stammt aus einem anderen Bereich.");
                        }
                        else
                        {
                            eaTeil.HauptbuchungSplitt = bbTeilList[0];
                        }
                    }

                    // Each Teilbuchung argument maps to a one-element list, which the UStVA and
                    // Steuerabgrenzung steps iterate as lists.
                    ebHb.ExternTeilbuchungen.Add(buchenArgsTeile, new List<BuchungBilanzTeil> { eaTeil });
                }
            }
            if (errors.Count > 0)
            {
                return null;
            }

            return ebHb;
        }

        /// <summary>
        /// Copies the argument's values onto the posting and collects all problems in errors
        /// instead of stopping at the first, except that a faulty OPOS entry ends the method.
        /// ZusatzBetraege calculation is bracketed so that skonto changes are computed once.
        /// </summary>
        private static void FillBuchung(BuchungBilanzBase bb, Mandant mandant, ExternBuchungArgs buchenArg, ref List<string> errors)
        {
            IBuchung ebBase = (bb as IBuchung) ?? throw new ArgumentException("Keine IBuchung angegeben.");
            bool buchChanged;
            bool isCalcZB = false;
            // A bracket already opened by a caller is reused; only a bracket opened here is closed
            // in the finally block, so nested calls do not end the outer calculation early.
            if (!ebBase.ZusatzBetraege.IsCalculatingStart)
            {
                ebBase.ZusatzBetraege.StartCalculatingZusatz();
                isCalcZB = true;
            }
            try
            {
                if (buchenArg.Belegdatum == DateTime.MinValue)
                {
                    errors.Add("Kein Belegdatum angegeben");
                }
                else
                {
                    // The fiscal year comes from the client's years for the Belegdatum; a
                    // correction posting may not move to a different year.
                    Wirtschaftsjahr wirtschaftsjahr = mandant.FindWirtschaftsjahr(buchenArg.Belegdatum);
                    if (wirtschaftsjahr == null)
                    {
                        errors.Add("Zum angegebenem Belegdatum " + buchenArg.Belegdatum.ToString("dd.MM.yyyy") + " wurde kein Wirtschaftsjahr gefunden");
                    }
                    else if (bb.Id > 0 && bb.WirtschaftsjahrId != wirtschaftsjahr.Id)
                    {
                        errors.Add("Wechsel des Wirtschaftsjahres einer zu korrigierenden Buchung ist nicht zulässig");
                    }
                    else
                    {
                        buchChanged = bb.Changed || (bb.WirtschaftsjahrId != wirtschaftsjahr.Id);
                        bb.Wirtschaftsjahr = wirtschaftsjahr;
                        bb.Changed = buchChanged;
                        bb.Belegdatum = buchenArg.Belegdatum;
                    }
                }
                // Undefiniert is refused, and a correction posting may not change its Typ.
                if (buchenArg.Typ == BuchungBilanzTypen.Undefiniert)
                {
                    errors.Add("Kein Angabe ob die Buchung für die Fibu, Handelsbilanz oder Steuerbilanz ist");
                }
                else if (bb.Id > 0 && bb.Typ != buchenArg.Typ)
                {
                    errors.Add($"Der Wechsel von {bb.Typ} nach {buchenArg.Typ} für eine zu korrigierenden Buchung ist nicht zulässig");
                }
                else
                {
                    bb.Typ = buchenArg.Typ;
                }
                if (buchenArg.TypBetrag == BuchungswertKennzeichen.Unbekannt)
                {
                    errors.Add("Kein Angabe ob es sich um eine Erfassung, JVZ oder Umbuchung handelt.");
                }
                else
                {
                    // On a correction, the only allowed change of amount type is between
                    // JVZ (entry) and UMB (automatic transfer), in either direction.
                    if (bb.Id > 0 && bb.BetragTyp != buchenArg.TypBetrag
                        && !(bb.BetragTyp == BuchungswertKennzeichen.JVZ && buchenArg.TypBetrag == BuchungswertKennzeichen.UMB) //darf
                        && !(bb.BetragTyp == BuchungswertKennzeichen.UMB && buchenArg.TypBetrag == BuchungswertKennzeichen.JVZ) //darf
                        )
                    {
                        // The first error message shows the old and the requested amount type.
                        errors.Add($"Der Wechsel von {bb.BetragTyp} nach {buchenArg.TypBetrag} für eine zu korrigierenden Buchung ist nicht zulässig");
                    }
                    else
                    {
                        bb.BetragTyp = buchenArg.TypBetrag;
                    }
                }
                if (buchenArg.SollHaben == SollHabenKennzeichen.Unbekannt)
                {
                    errors.Add("Kein Angabe ob es sich um eine Soll oder haben Buchung handelt.");
                }
                else
                {
                    bb.SollHaben = buchenArg.SollHaben;
                }
                // Amount, due date and the fields below are copied without validation; Betrag is
                // taken as given, sign included.
                bb.Betrag = buchenArg.Betrag;
                bb.Faelligdatum = buchenArg.Faelligkeitsdatum;
                // Appending String.Empty turns a null value into an empty string.
                bb.Belegnummer = buchenArg.BelegNr + String.Empty;
                bb.Zusatztext = buchenArg.Text + String.Empty;
                bb.Buchungscode = buchenArg.Enhanced.Buchungscode;
                bb.BuchungscodeZusatz = buchenArg.Enhanced.BuchungscodeZusatz;
                bb.TextbausteinId = buchenArg.TextbausteinId;
                // When no object was resolved, the raw id is copied so the posting still carries
                // it; Kostenstelle and Kostentraeger below follow the same rule.
                if (buchenArg.Enhanced.Steuerschluessel != null)
                {
                    buchChanged = bb.Changed || (bb.SteuerschluesselId != buchenArg.Enhanced.Steuerschluessel.Id);
                    bb.Steuerschluessel = buchenArg.Enhanced.Steuerschluessel;
                    bb.Changed = buchChanged;
                }
                else
                {
                    bb.SteuerschluesselId = buchenArg.Enhanced.SteuerschluesselId;
                }
                if (buchenArg.Enhanced.Kostenstelle != null)
                {
                    buchChanged = bb.Changed || (bb.KostenstelleId != buchenArg.Enhanced.Kostenstelle.Id);
                    bb.Kostenstelle = buchenArg.Enhanced.Kostenstelle;
                    bb.Changed = buchChanged;
                }
                else
                {
                    bb.KostenstelleId = buchenArg.Enhanced.KostenstelleId;
                }
                if (buchenArg.Enhanced.Kostentraeger != null)
                {
                    buchChanged = bb.Changed || (bb.KostentraegerId != buchenArg.Enhanced.Kostentraeger.Id);
                    bb.Kostentraeger = buchenArg.Enhanced.Kostentraeger;
                    bb.Changed = buchChanged;
                }
                else
                {
                    bb.KostentraegerId = buchenArg.Enhanced.KostentraegerId;
                }
                bb.Menge = buchenArg.Enhanced.Menge;
                bb.Belegnummer2 = buchenArg.Enhanced.BelegNr2 + String.Empty;
                bb.IdNummerBinnenmarkt = buchenArg.Enhanced.IDNummerZM + String.Empty;
                bb.UStVA13B = buchenArg.Enhanced.Kz13b;
                // A Steuerbilanz posting, or one flagged KeinSteuerbilanzWert, is not exported to
                // the Steuerbilanz; every other posting is.
                bb.SbExport = buchenArg.Typ != BuchungBilanzTypen.Steuerbilanz && !buchenArg.Enhanced.KeinSteuerbilanzWert;
                bb.KeinAnlag = buchenArg.Enhanced.KeinAnlag;
                // Leistungsdatum or Rechnungseingang demands a decision on Steuerabgrenzungen;
                // with Unknown the dates are refused and not copied.
                if (buchenArg.Enhanced.CreateSteuerabgrenzungen == ExternBuchungArgs.SteuerabgrenzungHandling.Unknown
                    && (buchenArg.Enhanced.Leistungsdatum!=DateTime.MinValue || buchenArg.Enhanced.Rechnungseingang != DateTime.MinValue))
                {
                    errors.Add("Es wurde Leistungsdatum/Rechnungseingang angegeben, aber keine Angabe darüber wie mit Steuerabgrenzungen verfahren werden soll.");
                }
                else
                {
                    bb.Leistungsdatum = buchenArg.Enhanced.Leistungsdatum;
                    bb.Rechnungseingang = buchenArg.Enhanced.Rechnungseingang;
                }
                // OSS data belongs on the postings that carry the amount, so a main argument with
                // Teilbuchungen may not set it.
                if (buchenArg.Enhanced.SondermeldungOSS!=null)
                {
                    if (!buchenArg.IsTeilbuchung && buchenArg.Teilbuchungen.Count>0)
                    {
                        errors.Add("OSS (One-Stop-Shop) darf bei Hauptbuchungen nicht gesetzt sein wenn diese Teilbuchungen beinhalten, OSS bei den Teilbuchungen angeben.");
                    }
                    else
                    {
                        ebBase.ZusatzInfo.SondermeldungOSS = new BuchungZusatzInfoSondermeldungOSS(buchenArg.Enhanced.SondermeldungOSS.Umsatzart)
                        {
                            FuerLand = buchenArg.Enhanced.SondermeldungOSS.FuerLand,
                            BestimmungslandId = buchenArg.Enhanced.SondermeldungOSS.BestimmungslandId,
                            BestimmungslandSteuersatzEx = buchenArg.Enhanced.SondermeldungOSS.BestimmungslandSteuersatzEx,
                            UrsprungslandId = buchenArg.Enhanced.SondermeldungOSS.UrsprungslandId,
                            UrsprungslandSteuersatzEx = buchenArg.Enhanced.SondermeldungOSS.UrsprungslandSteuersatzEx,
                            NiederWarenlObjId = buchenArg.Enhanced.SondermeldungOSS.NiederWarenlObjId
                        };
                    }
                }
                #region Skonto/ZB

                // Any existing skonto is removed first, so a correction replaces the old value and
                // a zero Skonto leaves the posting without one.
                ebBase.ZusatzBetraege.RemoveSkonto();
                if (buchenArg.Skonto.Skonto != 0)
                {
                    BuchungBilanzZusatzBetr zbSkonto = ebBase.ZusatzBetraege.CreateZusatz(BuchungBilZusatzBetraege.SkontoRichtig);
                    zbSkonto.Betrag = buchenArg.Skonto.Skonto;
                    if (buchenArg.Skonto.Steuerschluessel != null)
                    {
                        zbSkonto.Steuerschluessel = buchenArg.Skonto.Steuerschluessel;
                    }
                    else
                    {
                        zbSkonto.SteuerschluesselId = buchenArg.Skonto.SteuerschluesselId;
                    }
                }

                #endregion

                // For new postings only: a Bilanz posting of type JVZ becomes an Abschlusszeile,
                // every other posting gets Undefiniert; corrections keep their value.
                if (bb.Id == 0)
                {
                    bb.Ueberleitungsart = bb.Typ == BuchungBilanzTypen.Bilanz && bb.BetragTyp == BuchungswertKennzeichen.JVZ ?
                        BuchungUeberleitungsarten.Abschlusszeile : BuchungUeberleitungsarten.Undefiniert;
                }
            }
            finally
            {
                if (isCalcZB)
                {
                    ebBase.ZusatzBetraege.EndCalculatingZusatz();
                }
            }
            // Runs after the calculation bracket is closed, since comments and OPOS data are not
            // ZusatzBetraege.
            if (!String.IsNullOrEmpty(buchenArg.Enhanced.Kommentar))
            {
                ebBase.ZusatzInfo.Kommentare.Add(new GliederungKontoKommentar { Kommentar = buchenArg.Enhanced.Kommentar, InfoBrief = buchenArg.Enhanced.KommentarInfobrief });
            }
            ebBase.ZusatzInfo.AbwBankverbindungId = buchenArg.EnhancedOpos.AbwBankverbindungId;
            ebBase.ZusatzInfo.AbwSepaMandatid = buchenArg.EnhancedOpos.AbwSepaMandatid;
            ebBase.ZusatzInfo.Lastschriftart = buchenArg.EnhancedOpos.Lastschriftart;
            ebBase.ZusatzInfo.SelektionOpos = buchenArg.EnhancedOpos.Selektion;
            ebBase.ZusatzInfo.Mahnsperre = buchenArg.EnhancedOpos.Mahnsperre;
            ebBase.ZusatzInfo.Zahlungsperre = buchenArg.EnhancedOpos.Zahlungsperre;
            ebBase.ZusatzInfo.MaxSkontobetrag = buchenArg.EnhancedOpos.SkontoMaxBetrag;
            ebBase.ZusatzInfo.MaxSkontodatum = buchenArg.EnhancedOpos.Skontoziel;
            ebBase.ZusatzInfo.MaxSkontoInProzent = buchenArg.EnhancedOpos.Skontosatz;
            ebBase.ZusatzInfo.IgnoreUStVAKorrektur = buchenArg.Enhanced.IgnoreUStVA;
            ebBase.ZusatzInfo.IgnoreOpos = buchenArg.EnhancedOpos.IgnoreOpos;
            // Extern OPOS entries are added only when the argument does not set IgnoreOpos.
            if (!buchenArg.EnhancedOpos.IgnoreOpos)
            {
                foreach (var oposArg in buchenArg.Opose)
                {
                    // An entry needs a Belegnummer or a ZahlungsplanId. Otherwise the error is
                    // recorded and the method returns, so later entries are skipped while earlier
                    // ones stay added.
                    if (String.IsNullOrEmpty(oposArg.Belegnummer) && oposArg.ZahlungsplanId == 0)
                    {
                        errors.Add("Es wurde für das Anlegen des externen Opos keine Belegnummer angegeben.");
                        return;
                    }
                    var opos = new BuchungZusatzinfoOpos()
                    {
                        Belegnummer = oposArg.Belegnummer,
                        Skontobetrag = oposArg.Skontobetrag,
                        Zahlungsbetrag = oposArg.Zahlungsbetrag,
                        SteuerschluesselId = oposArg.SteuerschluesselId,
                        UseCustomPayment = oposArg.UseCustomPayment
                    };
                    // A supplied Zahlungsplan or Skontokonto object takes precedence over its id.
                    if (oposArg.Zahlungsplan != null)
                    {
                        opos.Zahlungsplan = oposArg.Zahlungsplan;
                    }
                    else
                    {
                        opos.ZahlungsplanId = oposArg.ZahlungsplanId;
                    }
                    if (oposArg.Skontokonto != null)
                    {
                        opos.Skontokonto = oposArg.Skontokonto;
                    }
                    else
                    {
                        opos.SkontokontoId = oposArg.SkontokontoId;
                    }
                    foreach (var oposAufteilungArg in oposArg.OposAufteilung)
                    {
                        opos.OposAufteilung.Add(new BuchungZusatzinfoOposAufteilung()
                        {
                            KostenstelleId = oposAufteilungArg.KostenstelleId,
                            KostentraegerId = oposAufteilungArg.KostentraegerId,
                            OposZahlungsplan = oposAufteilungArg.OposZahlungsplan,
                            Skontobetrag = oposAufteilungArg.Skontobetrag,
                            SkontoKontoId = oposAufteilungArg.SkontoKontoId,
                            SteuerschluesselId = oposAufteilungArg.SteuerschluesselId,
                            UstVa13B = oposAufteilungArg.UstVa13B,
                            Zahlungsbetrag = oposAufteilungArg.Zahlungsbetrag
                        });
                    }
                    ebBase.ZusatzInfo.OposListAdd(opos);
                }
            }
        }

        /// <summary>
        /// Creates the argument's list on its first error, so buchenErrors holds only arguments
        /// that have at least one entry.
        /// </summary>
        private static void AddError(Dictionary<ExternBuchungArgs, List<string>> buchenErrors, ExternBuchungArgs buchenArg, string errorText)
        {
            if (!buchenErrors.ContainsKey(buchenArg))
            {
                buchenErrors.Add(buchenArg, new List<string>());
            }
            buchenErrors[buchenArg].Add(errorText);
        }

        /// <summary>
        /// Same as AddError for several texts; an empty sequence still creates an empty list, which
        /// makes buchenErrors.Count non-zero.
        /// </summary>
        private static void AddErrors(Dictionary<ExternBuchungArgs, List<string>> buchenErrors, ExternBuchungArgs buchenArg, IEnumerable<string> errorTexte)
        {
            if (!buchenErrors.ContainsKey(buchenArg))
            {
                buchenErrors.Add(buchenArg, new List<string>());
            }
            buchenErrors[buchenArg].AddRange(errorTexte);
        }
        #endregion

        /// <summary>
        /// Virtual so a subclass can intercept the event; with no subscriber the args stay
        /// unhandled and the fiscal-year default applies.
        /// </summary>
        protected virtual void OnUStVAKorrekturen(ExternBuchungUStVAKorrekturenEventArgs e)
        {
            UStVAKorrekturen?.Invoke(this, e);
        }

        /// <summary>
        /// With no subscriber the args stay unhandled and the fiscal-year standard §13b setting is
        /// used.
        /// </summary>
        protected virtual void OnUStVA13BSachverhalte(ExternBuchungUStVA13BSachverhaltEventArgs e)
        {
            UStVA13BSachverhalte?.Invoke(this, e);
        }

        /// <summary>
        /// Invoked synchronously, so errors added by handlers are visible to the count check right
        /// after the call.
        /// </summary>
        protected virtual void OnBeforeFinished(ExternBuchungBeforeFinishedEventArgs e)
        {
            BeforeFinished?.Invoke(this, e);
        }

        /// <summary>
        /// Invoked synchronously before validation, so a changed CheckUStIdSts takes effect for
        /// this batch.
        /// </summary>
        protected virtual void OnBeforeValidate(ExternBuchungBeforeValidateEventArgs e)
        {
            BeforeValidate?.Invoke(this, e);
        }

        /// <summary>
        /// The BuchungBilanzManager used for extern postings, obtained from the pool by the
        /// BuchungManager property.
        /// </summary>
        public class ExternBuchungBilanzManager : BuchungBilanzManager
        {
            public ExternBuchungBilanzManager(ManagerPool managerPool) : base(managerPool)
            {
            }

            /// <summary>
            /// ExternBuchung postings skip the base cost-centre validation, because
            /// CheckLoadKostenstellenTraeger has already checked client and type of cost centres
            /// and cost units; other postings keep the base behaviour.
            /// </summary>
            protected override bool ValidateKostenstelle(BuchungBilanz hauptbuchung, BuchungMaskeSettings settings, out string berechnungsFehler)
            {
                if (hauptbuchung is ExternBuchung)
                {
                    berechnungsFehler = null;
                    return true; // => shortcut: do skip following validation
                }
                return base.ValidateKostenstelle(hauptbuchung, settings, out berechnungsFehler);
            }
        }

        #region INotifyStatusChanged Members

        /// <summary>
        /// Receives one message per stage of both public paths, carrying the second values
        /// described at the first status call.
        /// </summary>
        public event StatusChangedEventHandler StatusChanged;

        /// <summary>
        /// Virtual so a subclass can intercept status messages; with no subscriber the message is
        /// dropped.
        /// </summary>
        protected virtual void OnStatusChanged(StatusChangedEventArgs e)
        {
            StatusChanged?.Invoke(this, e);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// SuppressFinalize is called even though the class declares no finalizer, the usual
        /// pattern for a virtual Dispose(bool).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing false nothing is released. With true, the pool is disposed only if owned,
        /// the generators are disposed, and all references are cleared, so Pool returns null
        /// afterwards. A second call finds everything null and does nothing more.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // ownManagerPool is cleared so a repeated call cannot dispose the pool twice.
                if (ownManagerPool && managerPool != null)
                {
                    managerPool.Dispose();
                    ownManagerPool = false;
                }
                managerPool = null;
                if (abgrGenerator != null)
                {
                    abgrGenerator.Dispose();
                    abgrGenerator = null;
                }
                if (ossGenerator!=null)
                {
                    ossGenerator.Dispose();
                    ossGenerator = null;
                }
                buchungManager = null;
            }
        }
        #endregion

    }
}
