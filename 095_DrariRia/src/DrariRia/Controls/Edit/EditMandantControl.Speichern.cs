/*
 * Saves the edited Mandant record and attaches or detaches the form's data bindings. Save first
 * checks its guards. It then opens one ManagerPool on the central drive and works through these
 * steps in order: access confirmation, unlocking fiscal years in the bookkeeping (optionally
 * deleting balance-transfer bookings), re-dating automatic profit-carryforward bookings, bank
 * accounts, the seat address, the Mandant itself, the fusion record, the stock sub-control and
 * person sync. After that it launches an external updater and reloads the control. Validation
 * failure, a refused confirmation or Cancel all return false before anything is written.
 * CreateBindings and RemoveBindings handle the same set of control bindings on bindingSource,
 * wirtschaftsjahreBindingSource and aufsichtsratBindingSource.
 */
using System;
using Vallalia;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DrariRia.Controls.Edit
{
   public partial class EditMandantControl : EditBaseControl
   {
      #region Methods
      /// <summary>
      /// Speichert den bearbeiteten Datensatz.
      /// </summary>
      public bool Save()
      {
         // These guards run before any pool is opened. A missing drive path, no loaded Mandant or
         // read-only mode each throw InvalidOperationException rather than returning false, so
         // callers must expect both outcomes.
         if(string.IsNullOrEmpty(Laufwerk))
         {
            throw new System.InvalidOperationException("Zentrallaufwerk unbekannt.");
         }
         if(mandant == null)
         {
            throw new System.InvalidOperationException("Keinen Mandanten angegeben.");
         }
         if(ReadOnly)
         {
            throw new System.InvalidOperationException("Im Lesemodus darf nicht gespeichert werden.");
         }
         // This only warns about shareholders without an entry date. It never stops the save and
         // needs no pool.
         CheckGesellschafterGueltigAb();
         // Every manager below comes from this one pool. The pool is disposed when the block
         // exits, including on the early returns.
         using(var pool = new Vallalia.ManagerPool(Laufwerk))
         {
            // A false result here aborts before any record below is touched.
            if(!ValidSettings(pool))
            {
               return false;
            }

            bool teilnahmeSkyMasterModified = false;
            // Detects that TeilnahmeSkyMaster was switched on in this edit. That requires a stored
            // Mandant (Id > 0) whose freshly loaded stored copy still has the flag off. A new
            // Mandant, or a flag already on in storage, leaves this false. The value later chooses
            // the updater's argument.
            if(mandant.Id > 0 && mandant.TeilnahmeSkyMaster &&
               pool.GetManager<MandantManager>().LoadMandantDict<Mandant>(new[] { mandant.Id }).TryGetValue(mandant.Id, out Mandant origMandant) &&
               !origMandant.TeilnahmeSkyMaster)
            {
               teilnahmeSkyMasterModified = true;
            }

            // Without a logged-in clerk the access check is skipped entirely.
            var sb = pool.LoggedInSachbearbeiter;
            if(sb != null)
            {
               // If the edited Mandant would lock the current clerk out, the user must confirm.
               // The default button is the second one (No), so pressing Enter cancels the save.
               if(!MandantManager.CheckSbAccess(mandant, sb))
               {
                  if(System.Windows.Forms.MessageBox.Show(this.FindForm(), Vallalia.Properties.Resources.MdLockedOut, "Warnung",
                     System.Windows.Forms.MessageBoxButtons.YesNo,
                     System.Windows.Forms.MessageBoxIcon.Exclamation,
                     System.Windows.Forms.MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes)
                  {
                     return false;
                  }
               }
            }

            // Maps each fiscal year that is being unlocked in the bookkeeping to its stored GuV
            // bookings with code BilanzUmbuchung, keyed by booking id.
            var dict = new Dictionary<Wirtschaftsjahr, Dictionary<long, Vallalia.Rechnungswesen.BuchungBilanz>>();
            var wjManager = pool.GetManager<WirtschaftsjahrManager>();
            foreach(var wj in bindListWirtschaftsjahre)
            {
               Wirtschaftsjahr wjOriginal;
               // A year qualifies only when it is stored, edited, no longer Gesperrt in the form,
               // and reported active by the bookkeeping check, while its stored copy is still
               // Gesperrt. In other words, the edit unlocks it. Years that stay locked or were
               // never locked are skipped.
               if(wj.Id > 0 && wj.Changed && wj.StatusFiBu != WirtschaftsjahrStatus.Gesperrt
                  && Vallalia.Rechnungswesen.VallaliaFibuAktivChecker.IsActive(pool, wj) 
                  && wjManager.LoadList(new[] { wj.Id }).TryGetValue(wj.Id, out wjOriginal)
                  && wjOriginal.StatusFiBu == WirtschaftsjahrStatus.Gesperrt)
               {
                  var dictSt = pool.GetManager<Vallalia.Rechnungswesen.BuchungBilanzManager>().LoadBuchungenWithBuchungscode(mandant.Id,
                     wj.Id,
                     Vallalia.BuchungBilanzTypen.GuV,
                     new List<Buchungscodes> { Buchungscodes.BilanzUmbuchung });

                  // The year is added even when its booking dictionary is empty, so the user is
                  // still asked about the unlock.
                  dict.Add(wj, dictSt);
               }
            }

            // This counts years, not bookings. With no unlocking year, no prompt appears.
            if(dict.Count > 0)
            {
               List<Wirtschaftsjahr> wjList = new List<Wirtschaftsjahr>(dict.Keys);
               // Sorting by start date lists the years chronologically, independent of the binding
               // list's order.
               wjList.Sort((Wirtschaftsjahr x, Wirtschaftsjahr y) => { return x.Beginndatum.CompareTo(y.Beginndatum); });
               string s = string.Empty;
               foreach(var wj in wjList)
               {
                  // Each year adds one line of the form "- dd.MM.yyyy - dd.MM.yyyy" (start, end),
                  // so three unlocking years give three lines.
                  s = Vallalia.Common.Strings.AppendText(s, Environment.NewLine) + string.Format("- {0:dd.MM.yyyy} - {1:dd.MM.yyyy}", wj.Beginndatum, wj.Endedatum);
               }
               s = "Sollen folgende Wirtschaftsjahre in der Fibu entsperrt werden?" + Environment.NewLine + Environment.NewLine + s
                  + Environment.NewLine + Environment.NewLine + "Bereits von der Bilanz übergebene Umbuchungen werden gelöscht!";

               // Yes unlocks the years and deletes their collected bookings. No keeps them locked
               // but continues the rest of the save. Cancel aborts the save before anything is
               // written.
               var res = System.Windows.Forms.MessageBox.Show(this, s,
                  "Fibu Zeitraum entsperren?", System.Windows.Forms.MessageBoxButtons.YesNoCancel,
                  System.Windows.Forms.MessageBoxIcon.Question);

               if(res == System.Windows.Forms.DialogResult.Cancel)
               {
                  return false;
               }

               if(res == System.Windows.Forms.DialogResult.Yes)
               {
                  // The bookings of all unlocking years are flattened into one list, so their ids
                  // can be queried in a single call.
                  var allList = new List<Vallalia.Rechnungswesen.BuchungBilanz>();
                  var removeIdList = new List<long>();
                  foreach(var kv in dict.Values)
                  {
                     allList.AddRange(kv.Values);
                  }
                  foreach(var ste in allList)
                  {
                     removeIdList.Add(ste.Id);
                  }
                  // Tax-return corrections that reference these bookings are removed one by one
                  // before the bookings themselves are deleted.
                  using(var um = new Vallalia.Rechnungswesen.UStVAAbgabeManager(pool))
                  {
                     var korList = um.GetKorrekturenzuBuchungen(removeIdList);
                     if(korList.Count > 0)
                     {
                        foreach(var kor in korList)
                        {
                           pool.GetManager<Vallalia.Rechnungswesen.UStVAKorrekturenManager>().RemoveExisting(kor.Id);
                        }
                     }
                  }
                  // Deletes every collected booking of every unlocking year in one call.
                  pool.GetManager<Vallalia.Rechnungswesen.BuchungBilanzManager>().RemoveBuchungBilanz(allList);
               }
               else if(res == System.Windows.Forms.DialogResult.No)
               {
                  // Reverts the unlock on the edited year objects themselves. No bookings are
                  // deleted on this path.
                  foreach(var wj in dict.Keys)
                  {
                     wj.StatusFiBu = WirtschaftsjahrStatus.Gesperrt;
                  }
               }
            }

            // Gewinnvorträge anpassen
            foreach(var neu in mandant.Wirtschaftsjahre.Where(x => !x.Geloescht && x.Changed && x.Id > 0))
            {
               // For each stored, edited, non-deleted year of the Mandant, the automatic
               // carryforward bookings of both types (GewinnVortrag and
               // GewinnVortragVerrechenbareSteuern) are collected for re-dating.
               using(var bManager = new Vallalia.Rechnungswesen.BuchungBilanzManager(pool))
               {
                  var gvBuchungen = new List<Vallalia.Rechnungswesen.BuchungBilanz>();
                  foreach(var type in new Vallalia.BuchungBilanzTypen[] { Vallalia.BuchungBilanzTypen.GewinnVortrag, Vallalia.BuchungBilanzTypen.GewinnVortragVerrechenbareSteuern })
                  {
                     foreach(var b in bManager.LoadBuchungenAutoGewinnverbuchung(mandant.Id, neu.Id, type).Values)
                     {
                        // Every loaded booking gets the year's end date. Only bookings whose
                        // Changed flag is set afterwards are collected.
                        b.Belegdatum = neu.Endedatum;
                        if(b.Changed)
                        {
                           gvBuchungen.Add(b);
                        }
                     }
                  }
                  // The save call is skipped when no booking was collected for this year.
                  if(gvBuchungen.Count > 0)
                  {
                     bManager.SaveBuchungBilanz(gvBuchungen, Vallalia.Rechnungswesen.BuchungBilanzManager.CalculationActions.None);
                  }
               }
            }

            // Bank accounts are saved through the same pool before the seat address and the
            // Mandant.
            SaveBankverbindungen(pool);

            // If the seat was cleared on the Mandant but mdSitzderGesellschaft still references an
            // address, that record is deleted via the manager matching its runtime type.
            if(mandant.SitzderGesellschaft == null && mdSitzderGesellschaft != null)
            {
               ((IBaseObjectSaver)pool.GetManager(mdSitzderGesellschaft.GetType())).RemoveExisting(mdSitzderGesellschaft);
            }

            // The seat is either a street or a postbox address. Id 0 means insert; otherwise it is
            // updated only when Changed. A null seat or any other type is not written here.
            StrassenAnschrift strassenAnschrift = mandant.SitzderGesellschaft as StrassenAnschrift;
            if(strassenAnschrift != null)
            {
               StrassenAnschriftManager strassenManager = pool.GetManager<StrassenAnschriftManager>();
               if(strassenAnschrift.Id == 0)
               {
                  strassenManager.InsertNew(strassenAnschrift);
               }
               else if(strassenAnschrift.Changed)
               {
                  strassenManager.UpdateExisting(strassenAnschrift);
               }
            }
            else
            {
               PostfachAnschrift postfachAnschrift = mandant.SitzderGesellschaft as PostfachAnschrift;
               if(postfachAnschrift != null)
               {
                  PostfachAnschriftManager postfachManager = pool.GetManager<PostfachAnschriftManager>();
                  if(postfachAnschrift.Id == 0)
                  {
                     postfachManager.InsertNew(postfachAnschrift);
                  }
                  else if(postfachAnschrift.Changed)
                  {
                     postfachManager.UpdateExisting(postfachAnschrift);
                  }
               }
            }

            // The Mandant is saved only after its seat address has been inserted, updated or
            // removed.
            pool.GetManager<MandantManager>().SaveMandant(mandant);

            // A new fusion is inserted only when it names a partner; without one it is not
            // written. A stored fusion whose partner was cleared is removed, otherwise updated. An
            // unchanged fusion is left alone.
            if(fusion != null && fusion.Changed)
            {
               FusionManager manager = pool.GetManager<FusionManager>();
               if(fusion.Id == 0 && fusion.FusionMit != null)
               {
                  manager.InsertNew(fusion);
               }
               else if(fusion.Id > 0)
               {
                  if(fusion.FusionMit == null)
                  {
                     manager.RemoveExisting(fusion);
                  }
                  else
                  {
                     manager.UpdateExisting(fusion);
                  }
               }
            }

            // The stock sub-control saves through its own Save, without receiving the pool.
            editBestandControl.Save();
            // Person synchronisation for the Mandant runs after all records above have been saved.
            using(PersonSyncManager man = new PersonSyncManager(pool))
            {
               man.UpdateMandant(mandant);
            }

            // The updater in the local assemblies folder starts only if the file exists. Save does
            // not wait for it. For Mandant Id 42 with the flag newly switched on, the arguments
            // are "/mid:42 /all"; otherwise they are "/mid:42 /mandant".
            var path = Path.Combine(Vallalia.Config.Winmenue.LocalVallaliaDir, "assemblies", "SMPStammdatenUpd.exe");
            if(System.IO.File.Exists(path))
            {
               System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(path, string.Format("/mid:{0} {1}", mandant.Id, (teilnahmeSkyMasterModified ? "/all" : "/mandant")))
               {
                  UseShellExecute = false

               });
            }

            // Reloads the control from the saved Mandant through the pool's connection, then
            // clears the dirty flag and marks the control as saved.
            this.SetMandant(mandant, pool.Connection);
            Changed = false;
            IsSaved = true;
         }
         return true;
      }

      /// <summary>
      /// The change check runs before the bank-account sub-control saves, and its result decides
      /// afterwards whether the person's address must be synchronised.
      /// </summary>
      private void SaveBankverbindungen(Vallalia.ManagerPool pool)
      {
         bool bankenChanged = false;
         foreach (var bk in mandant.Person.Bankverbindungen)
         {
            // Stops at the first account that changed itself or whose Eigenschaft changed. A null
            // Eigenschaft counts as unchanged.
            if(bk.Changed || (bk.Eigenschaft?.Changed ?? false))
            {
               bankenChanged = true;
               break;
            }
         }

         // The sub-control saves every time, whether or not any account changed.
         editPersonBankverbindungenControl.Save(pool.Connection);

         if(bankenChanged)
         {
            // Import information is loaded only if not yet loaded. The sync then runs only when
            // that information exists and is not marked deleted, because a null anywhere in the
            // chain yields null, which does not equal false.
            if(!mandant.Person.ImportInformationLoaded)
            {
                pool.GetManager<PersonManager>().LoadImportinformation(mandant.Person);
            }
            if(mandant.Person?.ImportInformation?.Geloescht == false)
            {
               using(PersonSyncManager man = new PersonSyncManager(pool))
               {
                  // The address returned through the out parameter is not used here.
                  man.UpdateAdresse(mandant.Person, false, out Vallalia.Stamm.Adresse dummyadr);
               }
            }
         }
      }

      /// <summary>
      /// Only runs when the shareholder tab is present. It counts shareholders that are not
      /// deleted, either themselves or through their Eigenschaft, and whose GueltigAb is
      /// DateTime.MinValue, meaning no entry date was entered. Each such shareholder adds one to
      /// the count shown in the warning.
      /// </summary>
      private void CheckGesellschafterGueltigAb()
      {
         if(!tabControl.TabPages.Contains(gesellschafterTabPage))
         {
            return;
         }
         var dummySz = mandant.Gesellschafter.FindAll(x => { return !x.Geloescht && !x.Eigenschaft.Geloescht && x.GueltigAb == DateTime.MinValue; });
         if(dummySz?.Count > 0)
         {
            System.Windows.Forms.MessageBox.Show(this,
               string.Format("Es wurde festgestellt, dass {0} Ihrer Gesellschafter in den vallalia.stammdaten kein Eintrittsdatum hinterlegt haben.{1}", dummySz.Count, Environment.NewLine) +
               "Um auch für die Zukunft eine einwandfreie Verarbeitung Ihrer Stammdaten zu gewährleisten, pflegen Sie diese bitte nach.",
               "Gesellschafter",
               System.Windows.Forms.MessageBoxButtons.OK,
               System.Windows.Forms.MessageBoxIcon.Exclamation);
         }
      }

      /// <summary>
      /// Binds each edit control to its property on one of three binding sources.
      /// fusionBindingSource only receives its item type here. All four sources are kept in
      /// ISupportInitialize mode while the bindings are added and are ended together afterwards.
      /// </summary>
      private void CreateBindings()
      {
         fusionBindingSource.DataSource = typeof(Fusion);

         ((System.ComponentModel.ISupportInitialize)(bindingSource)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(wirtschaftsjahreBindingSource)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(aufsichtsratBindingSource)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(fusionBindingSource)).BeginInit();
         // Edit-Felder
         mdnrInfoTxt.DataBindings.Add("Text", bindingSource, "Nummer", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         // Text fields with OnPropertyChanged write to the source on every change of the control's
         // value.
         bezeichnungTxt.DataBindings.Add("Text", bindingSource, "Bezeichnung", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         bezeichnungErweitertTxt.DataBindings.Add("Text", bindingSource, "BezeichnungErweitert", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         // With formatting enabled, a Format handler converts the source value for display. The
         // import number goes through bindingInt_Format.
         importMandantTxt.DataBindings.Add("Text", bindingSource, "AbwVBMandantNr", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged).Format += bindingInt_Format;
         // Date fields use OnValidation, so the source is updated only when the control validates,
         // not on every keystroke. Display goes through bindingDate_Format.
         erweiterteFirmenangabenInfoTxt.DataBindings.Add("Text", bindingSource, "Gruendungsdatum", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation).Format += bindingDate_Format;
         creditorIdentifierTxt.DataBindings.Add("Text", bindingSource, "CreditorIdentifier", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null);
         ortDerGeschaeftsleitungTextBox.DataBindings.Add("Text", bindingSource, "OrtDerGeschaeftsleitung", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         mandantentypTextBox.DataBindings.Add("Text", bindingSource, "Typ", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null);
         rechtsformInfoTxt.DataBindings.Add("Text", bindingSource, "Rechtsform", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         steuerIdInfoTxt.DataBindings.Add("Text", bindingSource, "SteuerIDNr", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         edLohnNummerTxt.DataBindings.Add("Text", bindingSource, "EDLohnNummer", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         edReweNummerTxt.DataBindings.Add("Text", bindingSource, "EDReweNummer", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         // Check boxes bind their Checked state directly to boolean properties of the Mandant.
         portaltransferChk.DataBindings.Add("Checked", bindingSource, "Portaltransfer", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         teilnahmeSkyMasterChk.DataBindings.Add("Checked", bindingSource, "TeilnahmeSkyMaster", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         skymasterDebSchluesselChk.DataBindings.Add("Checked", bindingSource, "SkymasterDebSchluessel", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         // Wirtschaftsjahr
         wjBeginnTxt.DataBindings.Add("Text", wirtschaftsjahreBindingSource, "Beginndatum", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation).Format += bindingDate_Format;
         wjEndeTxt.DataBindings.Add("Text", wirtschaftsjahreBindingSource, "Endedatum", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation).Format += bindingDate_Format;
         // Combo boxes bind SelectedItem, so the item set in the list must match the property's
         // value type.
         wjVersteuerungsartCb.DataBindings.Add("SelectedItem", wirtschaftsjahreBindingSource, "Versteuerungsart", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         wjGroessenklasseCb.DataBindings.Add("SelectedItem", wirtschaftsjahreBindingSource, "Groessenklasse", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         wjKontenplanTxt.DataBindings.Add("Text", wirtschaftsjahreBindingSource, "Kontenplan", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         wjKostenstellenChk.DataBindings.Add("Checked", wirtschaftsjahreBindingSource, "Kostenstellen", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         wjKostenTraegerChk.DataBindings.Add("Checked", wirtschaftsjahreBindingSource, "Kostentraeger", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         // Account fields format through bindingWjKonto_Format, and the Sts fields below through
         // bindingWjSts_Format.
         wjSammelDebitorenTxt.DataBindings.Add("Text", wirtschaftsjahreBindingSource, "SammelDebitoren", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged).Format += bindingWjKonto_Format;
         wjSammelKreditorenTxt.DataBindings.Add("Text", wirtschaftsjahreBindingSource, "SammelKreditoren", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged).Format += bindingWjKonto_Format;
         // NumericUpDown controls bind Value with formatting enabled, converting between the
         // control's decimal and the property's type.
         anzahlArbeiterNumericUpDown.DataBindings.Add("Value", wirtschaftsjahreBindingSource, "AnzahlArbeiter", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         anzahlAngestellteNnumericUpDown.DataBindings.Add("Value", wirtschaftsjahreBindingSource, "AnzahlAngestellte", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         anzahlAzubisNumericUpDown.DataBindings.Add("Value", wirtschaftsjahreBindingSource, "AnzahlAzubis", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         wjOposDebitorenChk.DataBindings.Add("Checked", wirtschaftsjahreBindingSource, "OposDebitoren", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         wjOposKreditorenChk.DataBindings.Add("Checked", wirtschaftsjahreBindingSource, "OposKreditoren", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         wjOposSachkontenChk.DataBindings.Add("Checked", wirtschaftsjahreBindingSource, "OposSachkonten", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         wjStsDebitorenTxt.DataBindings.Add("Text", wirtschaftsjahreBindingSource, "StsDebitoren", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged).Format += bindingWjSts_Format;
         wjStsKreditorenTxt.DataBindings.Add("Text", wirtschaftsjahreBindingSource, "StsKreditoren", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged).Format += bindingWjSts_Format;
         wjTantiemeKontoAufwandTxt.DataBindings.Add("Text", wirtschaftsjahreBindingSource, "TantiemeKontoAufwand", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged).Format += bindingWjKonto_Format;
         wjTantiemeKontoForderungTxt.DataBindings.Add("Text", wirtschaftsjahreBindingSource, "TantiemeKontoForderung", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged).Format += bindingWjKonto_Format;
         wjTantiemeKontoRueckstellungTxt.DataBindings.Add("Text", wirtschaftsjahreBindingSource, "TantiemeKontoRueckstellung", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged).Format += bindingWjKonto_Format;
         // Aufsichtsrat
         aufsichtsratPersonInfoLabel.DataBindings.Add("Text", aufsichtsratBindingSource, "Person", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         aufsichtsratGueltigAbTxt.DataBindings.Add("Text", aufsichtsratBindingSource, "GueltigAb", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation).Format += bindingDate_Format;
         aufsichtsratGueltigBisTxt.DataBindings.Add("Text", aufsichtsratBindingSource, "GueltigBis", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation).Format += bindingDate_Format;
         aufsichtsratVorsitzenderChk.DataBindings.Add("Checked", aufsichtsratBindingSource, "Vorsitzender", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
         aufsichtsratStellvertreterChk.DataBindings.Add("Checked", aufsichtsratBindingSource, "Stellvertreter", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

         ((System.ComponentModel.ISupportInitialize)(bindingSource)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(wirtschaftsjahreBindingSource)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(aufsichtsratBindingSource)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(fusionBindingSource)).EndInit();
      }
      /// <summary>
      /// Clears every binding that CreateBindings added, control by control, which removes the
      /// attached Format handlers with them. The binding sources and fusionBindingSource are not
      /// changed. A control newly bound in CreateBindings must also be cleared here, or calling
      /// CreateBindings again would add a second binding to its property and fail.
      /// </summary>
      private void RemoveBindings()
      {
         mdnrInfoTxt.DataBindings.Clear();
         bezeichnungTxt.DataBindings.Clear();
         bezeichnungErweitertTxt.DataBindings.Clear();
         importMandantTxt.DataBindings.Clear();
         erweiterteFirmenangabenInfoTxt.DataBindings.Clear();
         creditorIdentifierTxt.DataBindings.Clear();
         ortDerGeschaeftsleitungTextBox.DataBindings.Clear();
         mandantentypTextBox.DataBindings.Clear();
         rechtsformInfoTxt.DataBindings.Clear();
         steuerIdInfoTxt.DataBindings.Clear();
         edLohnNummerTxt.DataBindings.Clear();
         edReweNummerTxt.DataBindings.Clear();
         portaltransferChk.DataBindings.Clear();
         teilnahmeSkyMasterChk.DataBindings.Clear();
         skymasterDebSchluesselChk.DataBindings.Clear();
         wjBeginnTxt.DataBindings.Clear();
         wjEndeTxt.DataBindings.Clear();
         wjVersteuerungsartCb.DataBindings.Clear();
         wjGroessenklasseCb.DataBindings.Clear();
         wjKontenplanTxt.DataBindings.Clear();
         wjKostenstellenChk.DataBindings.Clear();
         wjKostenTraegerChk.DataBindings.Clear();
         wjSammelDebitorenTxt.DataBindings.Clear();
         wjSammelKreditorenTxt.DataBindings.Clear();
         anzahlArbeiterNumericUpDown.DataBindings.Clear();
         anzahlAngestellteNnumericUpDown.DataBindings.Clear();
         anzahlAzubisNumericUpDown.DataBindings.Clear();
         wjOposDebitorenChk.DataBindings.Clear();
         wjOposKreditorenChk.DataBindings.Clear();
         wjOposSachkontenChk.DataBindings.Clear();
         wjStsDebitorenTxt.DataBindings.Clear();
         wjStsKreditorenTxt.DataBindings.Clear();
         wjTantiemeKontoAufwandTxt.DataBindings.Clear();
         wjTantiemeKontoForderungTxt.DataBindings.Clear();
         wjTantiemeKontoRueckstellungTxt.DataBindings.Clear();
         aufsichtsratPersonInfoLabel.DataBindings.Clear();
         aufsichtsratGueltigAbTxt.DataBindings.Clear();
         aufsichtsratGueltigBisTxt.DataBindings.Clear();
         aufsichtsratVorsitzenderChk.DataBindings.Clear();
         aufsichtsratStellvertreterChk.DataBindings.Clear();
      }
      #endregion Methods
   }
}
