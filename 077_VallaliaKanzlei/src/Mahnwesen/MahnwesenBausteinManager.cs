/*
 * Fills a text control with a dunning letter or a balance-confirmation letter for one account, by
 * loading a stored RTF template and letting the text-module parser replace its placeholders. Both
 * letter methods follow the same path: clear the control, load the template, write it to a temp
 * file, look up the client, load the RTF, then parse with a Manager instance. That Manager answers
 * the parser's account and address requests through event handlers. The placeholder collection is
 * built once, from the dunning category on the given drive plus three extra date placeholders, and
 * cached in a static field. Kuerzel resolves those three placeholders from the Manager running the
 * parse, and EditKuerzel gives their format property a date format editor.
 */
using Vallalia.Beratung;
using Vallalia.Beratung.Design;
using Vallalia.Beratung.Editable;
using Vallalia.Beratung.Objects;
using Vallalia.ComponentModel;
using Vallalia.IO;
using Vallalia.Kanzlei.Text;
using Vallalia.Kanzlei.Text20;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Mahnwesen;
using Vallalia.Rechnungswesen.Opos;
using DrariRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using Path = Vallalia.IO.Path;

namespace Vallalia.Kanzlei.Mahnwesen
{
    public static class MahnwesenBausteinManager
    {
        /// <summary>
        /// Cached placeholder collection, null until GetBausteine first runs, then shared by every
        /// later call in the process.
        /// </summary>
        private static BausteinKuerzelCollection bausteine;

        /// <summary>
        /// Zahlungseingang berücksichtigt bis
        /// </summary>
        static readonly internal BausteinKuerzelTyp TypBeruecksichtigtBis = new BausteinKuerzelTyp(901, "MhngBerueBis", "Zahlungseingang berücksichtigt bis", BausteinProgrammKategorien.Mahnung);

        /// <summary>
        /// Zahlbar bis
        /// </summary>
        static readonly internal BausteinKuerzelTyp TypZahlbarBis = new BausteinKuerzelTyp(902, "MhngZhlgBis", "Zahlbar bis", BausteinProgrammKategorien.Mahnung);

        /// <summary>
        /// Stichtag Saldenbestätigung
        /// </summary>
        static readonly internal BausteinKuerzelTyp TypSaldenbeStichtag = new BausteinKuerzelTyp(903, "MhngZhlgSaldenbeStich", "Stichtag Saldenbestätigung", BausteinProgrammKategorien.Mahnung);

        /// <summary>
        /// Builds the collection on the first call only: it loads the dunning-category placeholders
        /// for laufwerk, then appends one Kuerzel per extra date type. Every later call returns
        /// that same instance, whatever laufwerk it passes.
        /// </summary>
        public static BausteinKuerzelCollection GetBausteine(string laufwerk)
        {
            if (MahnwesenBausteinManager.bausteine == null)
            {
                MahnwesenBausteinManager.bausteine = new BausteinKuerzelCollection(laufwerk, false).GetKuerzelByKategorie(BausteinProgrammKategorien.Mahnung);

                // Appended after the category load, so the three date placeholders sit alongside
                // the stored ones and the parser can resolve them through Kuerzel.GetKuerzelValue.
                MahnwesenBausteinManager.bausteine.Add(new MahnwesenBausteinManager.Kuerzel(MahnwesenBausteinManager.TypBeruecksichtigtBis));
                MahnwesenBausteinManager.bausteine.Add(new MahnwesenBausteinManager.Kuerzel(MahnwesenBausteinManager.TypZahlbarBis));
                MahnwesenBausteinManager.bausteine.Add(new MahnwesenBausteinManager.Kuerzel(MahnwesenBausteinManager.TypSaldenbeStichtag));
            }

            return MahnwesenBausteinManager.bausteine;
        }

        /// <summary>
        /// Renders the dunning letter for one account into textControl. mahnstufe limits the listed
        /// documents to one dunning level, and null lists every document of the account. Any early
        /// return leaves the control empty, because it is cleared first.
        /// </summary>
        public static void CalculateMahnbrief(ManagerPool managerPool, MahnParameter mahnParameter, MahnungKonto konto, ITxServerTextControl textControl, DateTime stichtag, DateTime beruecksichtigtBis, DateTime zahlbarBis, long vorlageId, int? mahnstufe)
        {
            if (managerPool == null)
                throw new ArgumentNullException("managerPool");

            if (mahnParameter == null)
                throw new ArgumentNullException("mahnParameter");

            if (konto == null)
                throw new ArgumentNullException("konto");

            if (textControl == null)
                throw new ArgumentNullException("textControl");

            // Cleared before any other check, so a missing template, temp file or client yields an
            // empty letter rather than leftover text.
            textControl.Text = string.Empty;

            // A non-positive id means no template is chosen, and the method ends with the control
            // empty.
            if (vorlageId <= 0)
                return;

            using (MahnungManager mm = new MahnungManager(managerPool))
            {
                ReweVorlagen vorlageDto = mm.LoadVorlage(vorlageId, true);

                // A returned VorlageId of 0 is treated as template not found.
                if (vorlageDto.VorlageId == 0)
                    return;

                Dokument doc = vorlageDto.Vorlage as Dokument;
                // If the template content is loaded as a Dokument, it is written from that object;
                // otherwise the temp file is produced from the template id.
                string rtfTempFile = doc != null ? mm.Pool.GetManager<DokumentManager>().SaveToTempFile(doc, null, null) : mm.Pool.GetManager<DokumentManager>().SaveToTempFile(vorlageDto.VorlageId);

                // This return comes before the try, so nothing needs deleting; a missing path or
                // file simply ends the method.
                if (string.IsNullOrEmpty(rtfTempFile) || !File.Exists(rtfTempFile))
                    return;

                try
                {
                Mandant mandant = null;

                // A client that the dictionary doesn't contain ends the method. The return is
                // inside the try, so the finally still removes the temp file.
                if (!managerPool.GetManager<MandantManager>().LoadMandantDict<Mandant>(new long[] { mahnParameter.MandantId }).TryGetValue(mahnParameter.MandantId, out mandant))
                    return;

                // The RTF has to be in the control before ParseTxTextControl runs, since the
                // parser works on the control's content.
                textControl.LoadFromFileRtf(rtfTempFile);

                // The cached placeholder collection is passed in so the three date placeholders
                // are known to the parser; stichtag is given for both date parameters.
                using (Manager bm = Baustein.GetBausteinPg<Manager>(null, mm.Pool, mandant, stichtag, stichtag, true, MahnwesenBausteinManager.GetBausteine(mm.Pool.Laufwerk)))
                {
                    // Init stores the two dates on the Manager. Without it, the properties fall
                    // back to MahnungKonto's static values.
                    bm.Init(beruecksichtigtBis, zahlbarBis);

                    // Supplies the account number and the document numbers the parser asks for.
                    // Example: with mahnstufe 2, only the numbers of documents under key 2 of
                    // GetBelegeByStufe are listed. If no key 2 exists, the list stays empty rather
                    // than falling back to all documents.
                    bm.PersKontoNeeded += (sender, args) =>
                                          {
                                              args.NummernAsString = new[] { konto.Kontonummer };

                                              if (mahnstufe.HasValue)
                                              {
                                                  var dict = konto.GetBelegeByStufe();

                                                  // Created as a List so the loop below can add to it
                                                  // through a cast of the interface-typed property.
                                                  args.Belegnummern = new List<string>();

                                                  if (dict.ContainsKey(mahnstufe.Value))
                                                  {
                                                      foreach (MahnungBeleg mahnungBeleg in dict[mahnstufe.Value])
                                                      {
                                                          ((List<string>)args.Belegnummern).Add(mahnungBeleg.Belegnummer);
                                                      }
                                                  }
                                              }
                                              else
                                              {
                                                  // Without a dunning level, every document key of the
                                                  // account is passed.
                                                  args.Belegnummern = konto.Belege.Keys;
                                              }
                                          };

                    // Loads the recipient person and its addresses, then picks which address the
                    // letter uses. PersonId and IsPersonenkontoAdr are set even when no person was
                    // loaded, e.g. with PersonId 0.
                    bm.AdresscodeNeeded += (SendKeys, args) =>
                                           {
                                               // wenn Empfänger vorhanden
                                               if (konto.PersonId > 0)
                                               {
                                                   args.Person = bm.GetManagerPoolEx().GetManager<PersonManager>().LoadPerson(konto.PersonId);
                                               }

                                               if (args.Person != null)
                                               {
                                                   // Addresses must be loaded before
                                                   // CalculateBriefeCheckAnschrift, which reads them to
                                                   // choose one.
                                                   bm.GetManagerPoolEx().GetManager<PersonManager>().LoadAnschriften(args.Person, true, false);

                                                   CalculateBriefeCheckAnschrift(args, mahnParameter.RechnungsempfaengerVerwenden);
                                               }

                                               args.PersonId = konto.PersonId;
                                               args.IsPersonenkontoAdr = true;
                                           };

                    // The handlers are attached above, before this call, so they are registered
                    // for any request the parser raises while it replaces placeholders in the
                    // control.
                    bm.InternalParser.ParseTxTextControl(bm, textControl, true);
                }

                }
                finally
                {
                // The template has already been loaded into the control, so the temp file is no
                // longer needed once parsing is done or has been abandoned.
                Path.TryDeleteFile(rtfTempFile);
                }
            }
        }

        /// <summary>
        /// Renders the balance-confirmation letter for one open-item account with the same steps as
        /// CalculateMahnbrief. Here all documents of the account are listed, and Init is not
        /// called, so the two due-date placeholders use MahnungKonto's static defaults.
        /// </summary>
        public static void CalculateSaldenbrief(ManagerPool managerPool, MahnParameter mahnParameter, OposKontoSum konto, ITxServerTextControl textControl, DateTime stichtag, long vorlageId)
        {
            if (managerPool == null)
                throw new ArgumentNullException("managerPool");

            if (mahnParameter == null)
                throw new ArgumentNullException("mahnParameter");

            if (konto == null)
                throw new ArgumentNullException("konto");

            if (textControl == null)
                throw new ArgumentNullException("textControl");

            textControl.Text = string.Empty;

            if (vorlageId <= 0)
                return;

            using (MahnungManager mm = new MahnungManager(managerPool))
            {
                ReweVorlagen vorlageDto = mm.LoadVorlage(vorlageId, true);

                if (vorlageDto.VorlageId == 0)
                    return;

                Dokument doc = vorlageDto.Vorlage as Dokument;
                string rtfTempFile = doc != null ? mm.Pool.GetManager<DokumentManager>().SaveToTempFile(doc, null, null) : mm.Pool.GetManager<DokumentManager>().SaveToTempFile(vorlageDto.VorlageId);

                if (string.IsNullOrEmpty(rtfTempFile) || !File.Exists(rtfTempFile))
                    return;

                try
                {
                Mandant mandant = null;
                // As in the dunning letter, a missing client returns inside the try, so the temp
                // file is still deleted.
                if (!managerPool.GetManager<MandantManager>().LoadMandantDict<Mandant>(new long[] { mahnParameter.MandantId }).TryGetValue(mahnParameter.MandantId, out mandant))
                    return;

                textControl.LoadFromFileRtf(rtfTempFile);

                using (Manager bm = Baustein.GetBausteinPg<Manager>(null, mm.Pool, mandant, stichtag, stichtag, true, MahnwesenBausteinManager.GetBausteine(mm.Pool.Laufwerk)))
                {
                    bm.PersKontoNeeded += (sender, args) =>
                                          {
                                              args.NummernAsString = new[] { konto.Kontonummer };
                                              args.Belegnummern = konto.Belege.Keys;
                                          };

                    bm.AdresscodeNeeded += (SendKeys, args) =>
                                           {
                                               if (konto.PersonId > 0)
                                               {
                                                   args.Person = bm.GetManagerPoolEx().GetManager<PersonManager>().LoadPerson(konto.PersonId);
                                               }

                                               if (args.Person != null)
                                               {
                                                   bm.GetManagerPoolEx().GetManager<PersonManager>().LoadAnschriften(args.Person, true, false);

                                                   // Here the invoice-address preference comes from the
                                                   // balance-confirmation setting rather than the
                                                   // dunning one.
                                                   CalculateBriefeCheckAnschrift(args, mahnParameter.SaldenbestaetigungRechnungsanschrift);
                                               }

                                               args.PersonId = konto.PersonId;
                                               args.IsPersonenkontoAdr = true;
                                           };

                    bm.InternalParser.ParseTxTextControl(bm, textControl, true);
                }
                }
                finally
                {
                // Runs on every exit after the temp file was found, including the early return for
                // a missing client and any exception from parsing.
                Path.TryDeleteFile(rtfTempFile);
                }
            }
        }

        /// <summary>
        /// Sets args.PgUseAnschrift in order of preference. The invoice address wins when requested
        /// and present; otherwise a natural person gets business, home, then PO box address, and a
        /// legal person gets business, then PO box. An address counts only when it and its
        /// Eigenschaft are non-null. Example: a natural person with no business address but a home
        /// address gets Wohnanschrift. If nothing matches, the value stays NochNichtGeprueft.
        /// </summary>
        private static void CalculateBriefeCheckAnschrift(AdresscodeNeededEventArgs args, bool rechnungsanschriftVerwenden)
        {
            if (rechnungsanschriftVerwenden && args.Person.AnschriftRechnung != null && args.Person.AnschriftRechnung.Eigenschaft != null)
            {
                args.PgUseAnschrift = BausteinAnschriftTypen.Rechnungsanschrift;
            }

            // Stops for any value other than NochNichtGeprueft, which covers both the invoice
            // address just chosen and a value set before this call.
            if (args.PgUseAnschrift != BausteinAnschriftTypen.NochNichtGeprueft)
                return;

            if (args.Person is NatuerlichePerson)
            {
                NatuerlichePerson np = args.Person as NatuerlichePerson;

                if (np.AnschriftUntern != null && np.AnschriftUntern.Eigenschaft != null)
                {
                    args.PgUseAnschrift = BausteinAnschriftTypen.Unternehmensanschrift;
                }
                else if (np.AnschriftWohnort != null && np.AnschriftWohnort.Eigenschaft != null)
                {
                    args.PgUseAnschrift = BausteinAnschriftTypen.Wohnanschrift;
                }
                else if (np.AnschriftPostfach != null && np.AnschriftPostfach.Eigenschaft != null)
                {
                    args.PgUseAnschrift = BausteinAnschriftTypen.Postfachanschrift;
                }
            }
            else if (args.Person is JuristischePerson)
            {
                JuristischePerson jp = args.Person as JuristischePerson;

                if (jp.AnschriftUntern != null && jp.AnschriftUntern.Eigenschaft != null)
                {
                    args.PgUseAnschrift = BausteinAnschriftTypen.Unternehmensanschrift;
                }
                else if (jp.AnschriftPostfach != null && jp.AnschriftPostfach.Eigenschaft != null)
                {
                    args.PgUseAnschrift = BausteinAnschriftTypen.Postfachanschrift;
                }
            }
        }

        /// <summary>
        /// Parser used for both letters. It carries the two due dates that Kuerzel reads when
        /// resolving placeholders.
        /// </summary>
        private class Manager : ParseBaustein20
        {
            /// <summary>
            /// Nullable so an unset date can be told apart and replaced by a default in the
            /// getters.
            /// </summary>
            private DateTime? beruecksichtigtBis;
            private DateTime? zahlbarBis;

            [Obsolete("Nur interne Verwendung")]
            public Manager()
                : base()
            {
            }

            public void Init(DateTime beruecksichtigtBis, DateTime zahlbarBis)
            {
                BeruecksichtigtBis = beruecksichtigtBis;
                ZahlbarBis = zahlbarBis;
            }

            public DateTime BeruecksichtigtBis
            {
                // Example: if Init was never called, as in CalculateSaldenbrief, this returns
                // MahnungKonto.BeruecksichtigtBis.
                get { return beruecksichtigtBis.GetValueOrDefault(MahnungKonto.BeruecksichtigtBis); }
                set { beruecksichtigtBis = value; }
            }

            public DateTime ZahlbarBis
            {
                get { return zahlbarBis.GetValueOrDefault(MahnungKonto.ZahlbarBis); }
                set { zahlbarBis = value; }
            }

            public DateTime SaldenbeStichtag
            {
                get
                {
                    // The balance-confirmation date is the base parser's StichTagFibu, not a
                    // separately stored value.
                    return StichTagFibu;
                }
            }

            protected internal override void OnBausteinFilter(BausteinFilterEventArgs e)
            {
                base.OnBausteinFilter(e);
            }

            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Placeholder for the three extra date types; the type passed to the constructor decides
        /// which date it yields.
        /// </summary>
        internal class Kuerzel : BausteinKuerzelBase
        {
            internal Kuerzel(BausteinKuerzelTyp typ)
                : base(typ)
            {
            }

            #region Overrides

            public override BausteinGruppen Gruppe
            {
                get
                {
                    // Places these placeholders in the OPOS group.
                    return BausteinGruppen.OPOS;
                }
            }

            /// <summary>
            /// Allows exactly one argument set, containing only Format.
            /// </summary>
            public override System.Collections.Generic.List<System.Collections.Generic.List<ArgumentenNamen>> GetAllowedArguments()
            {
                System.Collections.Generic.List<System.Collections.Generic.List<ArgumentenNamen>> listeOuter = new System.Collections.Generic.List<System.Collections.Generic.List<ArgumentenNamen>>();
                listeOuter.Add(new System.Collections.Generic.List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Format }));
                return listeOuter;
            }

            /// <summary>
            /// Matches Typ by reference against the three static type instances and formats the
            /// matching date with the given arguments. The cast means the baustein must be a
            /// Manager. For any other type, the list comes back empty.
            /// </summary>
            public override System.Collections.Generic.List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
            {
                System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();

                if (Typ == MahnwesenBausteinManager.TypBeruecksichtigtBis)
                {
                    list.Add(Baustein.FormattedValue(arguments, ((Manager)baustein).BeruecksichtigtBis));
                }
                else if (Typ == MahnwesenBausteinManager.TypZahlbarBis)
                {
                    list.Add(Baustein.FormattedValue(arguments, ((Manager)baustein).ZahlbarBis));
                }
                else if (Typ == MahnwesenBausteinManager.TypSaldenbeStichtag)
                {
                    list.Add(Baustein.FormattedValue(arguments, ((Manager)baustein).SaldenbeStichtag));
                }

                return list;
            }

            #endregion
        }

        /// <summary>
        /// Editable form of these placeholders, built from a stored text module and a drive.
        /// </summary>
        public class EditKuerzel : BausteinEditableBase
        {
            public EditKuerzel(Vallalia.Beratung.Bausteintext kuerzel, string vallaliaLw)
                : base(kuerzel, vallaliaLw)
            {
            }

            /// <summary>
            /// The override only attaches the date format editor and the display order to the
            /// format property; the getter and setter pass straight through to the base.
            /// </summary>
            [PropertyOrder(10)]
            [Editor(typeof(FormatEditor), typeof(UITypeEditor))]
            [FormatEditor.FormatAttribute(FormatEditor.FormatTyp.DateTime)]
            public override string ParaFormat
            {
                get
                {
                    return base.ParaFormat;
                }
                set
                {
                    base.ParaFormat = value;
                }
            }
        }
    }
}
