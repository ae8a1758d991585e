/*
 * Loads a Mandant's related data through manager objects, fills the binding lists and grids of the
 * edit control with it, and handles the control's tab, menu and button events. LoadMandantendaten
 * pulls the person, import data, fiscal years, shareholders and other child collections into the
 * mandant and sets the fusion field. SetBindings then copies these collections into the binding
 * lists and selects the first rows. State is shared through fields such as mandant, fusion, init,
 * changingBinding and hasWjOposBuchungen. Property changes and tab switches trigger a prefill of
 * the company seat from the person's address, a caption refresh and tab validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.BalanceControl;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Config;
using Vallalia.Controls;
using Vallalia.DALC;
using Vallalia.DALC.StichtagNavigation2NdGeneration;
using Vallalia.Data;
using Vallalia.Messaging;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Data;
using Vallalia.Security;
using Vallalia.Security.Model;
using Vallalia.Stamm;
using Vallalia.Stamm.Auswahl;
using DrariRia.BuchenNet;
using DrariRia.Design;
using DrariRia.Import;
using Vallalia.Telekom;
using DrariRia.Update;
using VallaliaVersionControl;
using Security;
using SecurityAgent;

namespace DrariRia.Controls.Edit
{
	public partial class EditMandantControl : EditBaseControl
	{
		/// <summary>
		/// Order is relevant: first set the datasource for the bindingsource which is bound to the control and THEN set the datasource for other controls.
		/// Otherwise DevExpress-EditValidation is not informed for which object the GUI should retrieve the settings for validation.
		/// </summary>
		private void SetBindings()
		{
			// Each of the four lists loses its filter while list-changed events are suppressed.
			// Events are turned back on before Clear, so the bound grids see the empty list. This
			// runs even when mandant is null, which leaves all four lists empty.
			bindListGesellschafter.RaiseListChangedEvents = false;
			bindListGesellschafter.RemoveFilter();
			bindListGesellschafter.RaiseListChangedEvents = true;
			bindListGesellschafter.Clear();
			bindListGeschaeftsfuehrer.RaiseListChangedEvents = false;
			bindListGeschaeftsfuehrer.RemoveFilter();
			bindListGeschaeftsfuehrer.RaiseListChangedEvents = true;
			bindListGeschaeftsfuehrer.Clear();
			bindListWirtschaftsjahre.RaiseListChangedEvents = false;
			bindListWirtschaftsjahre.RemoveFilter();
			bindListWirtschaftsjahre.RaiseListChangedEvents = true;
			bindListWirtschaftsjahre.Clear();
			bindListAufsichtsrat.RaiseListChangedEvents = false;
			bindListAufsichtsrat.RemoveFilter();
			bindListAufsichtsrat.RaiseListChangedEvents = true;
			bindListAufsichtsrat.Clear();

			// changingBinding stays true for the whole rebuild and is reset below in every case,
			// including a null mandant.
			changingBinding = true;
			// Binding to the Mandant type first gives the binding source its schema. If mandant is
			// null, the controls stay bound to the type with no object.
			bindingSource.DataSource = typeof(Mandant);

			if (mandant != null)
			{
				bindingSource.DataSource = mandant;
				// Without a loaded fusion, the fusion source is bound only to the Fusion type, so
				// its controls show no record.
				if (fusion == null)
				{
					fusionBindingSource.DataSource = typeof(Fusion);
				}
				else {
					fusionBindingSource.DataSource = fusion;
				}

				bindListGesellschafter.RaiseListChangedEvents = false;
				// Each entry is a StichtagZuordnung wrapper, and only its Eigenschaft is added to
				// the list.
				foreach (Gesellschafter g in mandant.Gesellschafter.Cast<StichtagZuordnung<GesellschafterBase>>().Select(z => z.Eigenschaft))
				{
					bindListGesellschafter.Add(g);
				}
				// Sorting happens while events are off, and ResetBindings then sends a single
				// refresh. Unlike the other three lists, no DeletedFilter is applied here, so
				// deleted shareholders stay listed.
				bindListGesellschafter.Sort((x, y) => x.Nummer.CompareTo(y.Nummer));
				bindListGesellschafter.RaiseListChangedEvents = true;
				bindListGesellschafter.ResetBindings();

				// Clears the grid selection during the rebuild. The final selection is set after
				// changingBinding is reset.
				gesellschafterGrid.Select(-1, -1);

				bindListGeschaeftsfuehrer.RaiseListChangedEvents = false;
				foreach (Geschaeftsfuehrer g in mandant.Geschaeftsfuehrer.Cast<StichtagZuordnung<GeschaeftsfuehrerBase>>().Select(z => z.Eigenschaft))
				{
					bindListGeschaeftsfuehrer.Add(g);
				}
				bindListGeschaeftsfuehrer.ApplyCustomFilter(new DeletedFilter<Geschaeftsfuehrer>());
				bindListGeschaeftsfuehrer.RaiseListChangedEvents = true;
				bindListGeschaeftsfuehrer.ResetBindings();

				geschaeftsfuehrerGrid.Select(-1, -1);

				bindListWirtschaftsjahre.RaiseListChangedEvents = false;
				// Fiscal years are sorted by Beginndatum in descending order, so the latest year
				// is the top row. The DeletedFilter hides deleted years.
				bindListWirtschaftsjahre.AddRange(mandant.Wirtschaftsjahre);				
				bindListWirtschaftsjahre.Sort("Beginndatum", ListSortDirection.Descending);
				bindListWirtschaftsjahre.ApplyCustomFilter(new DeletedFilter<Wirtschaftsjahr>());
				bindListWirtschaftsjahre.RaiseListChangedEvents = true;
				bindListWirtschaftsjahre.ResetBindings();

				bindListAufsichtsrat.RaiseListChangedEvents = false;
				bindListAufsichtsrat.AddRange(mandant.Aufsichtsratsmitglieder);
				bindListAufsichtsrat.ApplyCustomFilter(new DeletedFilter<Aufsichtsratsmitglied>());
				bindListAufsichtsrat.RaiseListChangedEvents = true;
				bindListAufsichtsrat.ResetBindings();

				// Betriebsstaetten are bound straight to the mandant's collection, not to a
				// separate binding list.
				betriebsstaettenBindingSource.DataSource = mandant.Betriebsstaetten;
				
				StyleDeletedBindingFields();
			}

			changingBinding = false;
			// setzt einen ersten Datensatz nach selektiert
			geschaeftsfuehrerGrid.Select(geschaeftsfuehrerBindingSource.Position + geschaeftsfuehrerGrid.Rows.Fixed, 0);
			gesellschafterGrid.Select(gesellschafterBindingSource.Position + gesellschafterGrid.Rows.Fixed, 0);
		}

		/// <summary>
		/// fills a collection of DataConverter objects with C1FlexGrid.
		/// Those objects are later used to convert the data being displayed as numbers in FlexGrid
		/// to a format equal to the Control
		/// </summary>
		private void CreateDataMaps()
		{
			// Each block below builds a dictionary from enum value to descriptive text and sets it
			// as a column DataMap, so the grid shows text instead of the raw enum value.
			DescriptiveEnumConverter vsConverter =
				new DescriptiveEnumConverter(typeof(Versteuerungsart));
			Dictionary<Versteuerungsart, string> vsData =
			new Dictionary<Versteuerungsart, string>();
			foreach (Versteuerungsart vs in Enum.GetValues(typeof(Versteuerungsart)))
			{
				// MaximalKomplett is skipped in the loop and added after all other values, so it
				// is inserted last.
				if (vs != Versteuerungsart.MaximalKomplett)
				{
					vsData.Add(vs, vsConverter.ConvertToString(vs));
				}
			}
			vsData.Add(Versteuerungsart.MaximalKomplett, vsConverter.ConvertToString(Versteuerungsart.MaximalKomplett)); 
			this.wirtschaftsjahreGrid.Cols[this.colWjVersteuerungsart].DataMap = vsData;


			DescriptiveEnumConverter rfConverter =
				new DescriptiveEnumConverter(typeof(RechtsformGroessenklassen));
			Dictionary<RechtsformGroessenklassen, string> rfData =
			new Dictionary<RechtsformGroessenklassen, string>();
			foreach (RechtsformGroessenklassen rf in Enum.GetValues(typeof(RechtsformGroessenklassen)))
			{
				rfData.Add(rf, rfConverter.ConvertToString(rf));
			}
			this.wirtschaftsjahreGrid.Cols[this.colWjGroessenklasse].DataMap = rfData;

			DescriptiveEnumConverter wjStatConverter =
			new DescriptiveEnumConverter(typeof(WirtschaftsjahrStatus));
			Dictionary<WirtschaftsjahrStatus, string> wjstatData =
				new Dictionary<WirtschaftsjahrStatus, string>();
			foreach (WirtschaftsjahrStatus wjStatus in Enum.GetValues(typeof(WirtschaftsjahrStatus)))
			{
				// unbestimmt als leer darstellend
				if (wjStatus == WirtschaftsjahrStatus.Unbekannt)
				{
					wjstatData.Add(wjStatus, string.Empty);
				}
				else
				{
					wjstatData.Add(wjStatus, wjStatConverter.ConvertToString(wjStatus));
				}
			}
			// The same status map serves both the Abschluss and the FiBu status columns.
			this.wirtschaftsjahreGrid.Cols[this.colWjStatusAbschluss].DataMap = wjstatData;
			this.wirtschaftsjahreGrid.Cols[this.colWjStatusFibu].DataMap = wjstatData;

			DescriptiveEnumConverter haftungsConverter =
			new DescriptiveEnumConverter(typeof(GesellschafterHaftungsart));
			Dictionary<GesellschafterHaftungsart, string> haftungData =
				new Dictionary<GesellschafterHaftungsart, string>();
			foreach (GesellschafterHaftungsart haftung in Enum.GetValues(typeof(GesellschafterHaftungsart)))
			{
				// GesellschafterHaftungsart.None is shown as an empty cell, the same way Unbekannt
				// is handled for the status columns.
				if (haftung == GesellschafterHaftungsart.None)
				{
					haftungData.Add(haftung, string.Empty);
				}
				else
				{
					haftungData.Add(haftung, haftungsConverter.ConvertToString(haftung));
				}
			}
			this.gesellschafterGrid.Cols[this.colHaftungsart].DataMap = haftungData;

			// Maps the dates of DateTime.MinValue and DateTime.MaxValue to empty text, so
			// entry-date cells holding either extreme show blank.
			var dates = new Dictionary<DateTime, string>();
			dates.Add(DateTime.MinValue.Date, string.Empty);
			dates.Add(DateTime.MaxValue.Date, string.Empty);
			this.gesellschafterGrid.Cols[this.colGeselEintrittsdatum].DataMap = dates;

		}

		/// <summary>
		/// Property names are compared case-insensitively. "Typ" uses the current culture, while
		/// the other names use ordinal comparison.
		/// </summary>
		private void mandant_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (string.Equals(e.PropertyName, "stammkapital", StringComparison.OrdinalIgnoreCase))
			{
				editGesellschafterControl.ResetKapital();
			}

			if (string.Equals(e.PropertyName, "person", StringComparison.OrdinalIgnoreCase))
			{
				CheckButtonsAndCaptions();

				using (ManagerPool pool = new ManagerPool(Laufwerk))
				{
					// load is false here, so no address is read from the database. The seat is
					// only prefilled if the person's address is already loaded.
					VorbelegungSitzDerGesellschaft(pool, false, mandant.Person);
				}
			}
			if (string.Equals(e.PropertyName, "sitzdergesellschaft", StringComparison.OrdinalIgnoreCase))
			{
				CheckButtonsAndCaptions();
			}
			if (string.Equals(e.PropertyName, "Typ", StringComparison.CurrentCultureIgnoreCase))
			{
				CheckButtonsAndCaptions();
			}
		}

		/// <summary>
		/// Prefills SitzderGesellschaft from the person's address, but only when a mandant exists,
		/// it has no seat yet (SitzderGesellschaftId 0) and its person is loaded. A natural person
		/// supplies the residence address, a juristic person the company address. With load true, a
		/// missing address is loaded first.
		/// </summary>
		private void VorbelegungSitzDerGesellschaft(ManagerPool pool, bool load, Person p)
		{
			// mandant.SitzderGesellschaftId == 0L ist notwendig, sonst wird eine manuell eingebene SitzderG überschrieben
			if (mandant != null && mandant.SitzderGesellschaftId == 0L && mandant.PersonLoaded)
			{
				// SitzderG auto-befüllen
				if (IsNatuerlich)
				{
					if (load)
					{
						if (!((NatuerlichePerson)p).AnschriftWohnortLoaded)
						{
							NatuerlichePersonManager pm = pool.GetManager<NatuerlichePersonManager>();

							// With StichtagInit set, the array overload loads the address valid at
							// that date. Otherwise the single-object overload is called with
							// false.
							if (StichtagInit.HasValue)
							{
								pm.LoadAnschriftWohnort(new NatuerlichePerson[] { (NatuerlichePerson)p }, StichtagInit.Value);
							}
							else
							{
								pm.LoadAnschriftWohnort((NatuerlichePerson)p, false);
							}
						}
					}

					// The address is only used if it is loaded, its assignment is not deleted and
					// it actually holds an address.
					if (((NatuerlichePerson)p).AnschriftWohnortLoaded &&
						!((NatuerlichePerson)p).AnschriftWohnort.Geloescht &&
						((NatuerlichePerson)p).AnschriftWohnort.Eigenschaft != null)
					{
						// The seat gets the result of Clone(true), not the person's own address
						// object. Land is then taken from the source address.
						Anschrift a = (Anschrift)((NatuerlichePerson)p).AnschriftWohnort.Eigenschaft.Clone(true);

						a.Land = ((NatuerlichePerson)p).AnschriftWohnort.Eigenschaft.Land;

						mandant.SitzderGesellschaft = a;
					}
				}
				else if (IsJuristisch)
				{
					if (load)
					{
						if (!((JuristischePerson)p).AnschriftUnternLoaded)
						{
							JuristischePersonManager pm = pool.GetManager<JuristischePersonManager>();

							if (StichtagInit.HasValue)
							{
								pm.LoadAnschriftUntern(new JuristischePerson[] { (JuristischePerson)p }, StichtagInit.Value);
							}
							else
							{
								pm.LoadAnschriftUntern((JuristischePerson)p, false);
							}
						}
					}

					if (((JuristischePerson)p).AnschriftUnternLoaded &&
						!((JuristischePerson)p).AnschriftUntern.Geloescht &&
						((JuristischePerson)p).AnschriftUntern.Eigenschaft != null)
					{
						Anschrift a = (Anschrift)((JuristischePerson)p).AnschriftUntern.Eigenschaft.Clone(true);
						a.Land = ((JuristischePerson)p).AnschriftUntern.Eigenschaft.Land;

						mandant.SitzderGesellschaft = a;
					}
				}
			}
		}

		/// <summary>
		/// Returns at once for a null mandant and holds init true while loading. Only a saved
		/// mandant (Id &gt; 0) loads its person, import and ELSTER data, tax duties, fiscal years,
		/// child collections and fusion, and prefills the seat with load true. Firmen are loaded
		/// for new and saved mandants alike.
		/// </summary>
		private void LoadMandantendaten(ManagerPool managerPool)
		{
			if (mandant == null)
			{
				return;
			}

			init = true;

			MandantManager mm = managerPool.GetManager<MandantManager>();

			if (mandant.Id > 0L)
			{
				// The person is loaded only if it isn't yet loaded and a PersonId exists. For
				// example, PersonId 0 skips the load.
				bool loadPerson = !mandant.PersonLoaded && mandant.PersonId > 0L;

				if (StichtagInit.HasValue)
				{
					if (loadPerson)
					{
						mm.LoadPerson(new Mandant[] { mandant }, StichtagInit.Value);
					}
				}
				else
				{
					if (loadPerson)
					{
						mm.LoadPerson(mandant, false);
					}
				}

				managerPool.GetManager<PersonManager>().CleanupStichtagRedundanz(mandant.Person);

				// The import fields are cleared first, so values from an earlier mandant don't
				// remain when there is no import information.
				vorprogrammMdNrTxt.Text = string.Empty;
				importAusFirmaTxt.Text = string.Empty;
				importFirmaNameTextBox.ResetText();

				if (!mandant.ImportInformationLoaded)
				{
					mm.LoadImportinformation(mandant);
				}
				if (mandant.ImportInformation != null)
				{
					vorprogrammMdNrTxt.Text = mandant.ImportInformation.OldNummer.ToString();

					// The company is looked up by FirmaId. If none is found, both company fields
					// stay empty.
					Firma f = managerPool.Firmen[mandant.ImportInformation.FirmaId];
					if (f != null)
					{
						importAusFirmaTxt.Text = f.Nummer.ToString();
						importFirmaNameTextBox.Text = f.Bezeichnung;
					}
				}

				if (!mandant.MandantElsterLoaded)
				{
					mm.LoadMandantElster(mandant);
				}

				if (mandant.Person != null)
				{
					if (!mandant.Person.ImportInformationLoaded)
					{
						managerPool.GetManager<PersonManager>().LoadImportinformation(mandant.Person, false);
					}
					if (mandant.Person.ImportInformation != null)
					{
						// The checkbox mirrors the Geloescht flag of the person's import
						// information. It is unchecked when the person has none.
						syncLockCb.Checked = mandant.Person.ImportInformation.Geloescht;
						// GegenstandDesUnternehmens is read from the Stamm database by mandant
						// number, cast to uint. This happens only if the mandant's own value is
						// empty and the import information isn't deleted. Only a non-empty result
						// is stored.
						if (mandant != null && string.IsNullOrEmpty(mandant.GegenstandDesUnternehmens) && !mandant.Person.ImportInformation.Geloescht)
						{
							using (var dbConnection = new VallaliaDbConnection(Laufwerk, VallaliaDbTypEnum.Stamm, true))
							{
								var gegenstandDesUnternehmens =
									MandantenManager.GetGegenstandDesUnternehmens(dbConnection, (uint)mandant.Nummer);
								if (!string.IsNullOrEmpty(gegenstandDesUnternehmens))
								{
									mandant.GegenstandDesUnternehmens = gegenstandDesUnternehmens;
								}

							}
						}
					}
					else
					{
						syncLockCb.Checked = false;
					}
				}

				if (mandant.Person != null && !mandant.Person.SteuerpflichtenLoaded)
				{
					PersonManager pm = managerPool.GetManager<PersonManager>();

					if (StichtagInit.HasValue)
					{
						pm.LoadSteuerpflichten(new Person[] { mandant.Person }, StichtagInit.Value);
					}
					else
					{
						pm.LoadSteuerpflichten(mandant.Person, false);
					}
				}

				mm.LoadWirtschaftsjahre(mandant);

				// Load flag if a wj has oposbuchungen
				hasWjOposBuchungen.Clear();
				foreach (Wirtschaftsjahr wj in mandant.Wirtschaftsjahre)
				{
					if (!wj.Geloescht && wj.Id != 0)
					{
						hasWjOposBuchungen.Add(wj.Id, managerPool.GetManager<OposBuchungManager>().ExistsOposBuchungen(wj.Id));
					}
				}

				mm.LoadGesellschafter(mandant);
				mm.LoadGeschaeftsfuehrer(mandant);
				mm.LoadRechtsform(mandant);
				mm.LoadSatzung(mandant);
				mm.LoadMandantCheckListe(mandant);
				mm.LoadAufsichtsratsmitglieder(mandant);
				mm.LoadBerater(mandant, false);
				mm.LoadFoerderer(mandant);
				mm.LoadEstPerson(mandant,false);
				mm.LoadBetriebsstaetten(mandant);
				mm.LoadOSSNiederlWarenl(mandant, CancellationToken.None);

				// Chart of accounts, account assignments, referenced accounts and tax keys are
				// loaded only when at least one fiscal year exists.
				if (mandant.Wirtschaftsjahre.Count > 0)
				{
					WirtschaftsjahrManager wj = managerPool.GetManager<WirtschaftsjahrManager>();

					wj.LoadKontenplaene(mandant.Wirtschaftsjahre, true);
					wj.LoadMandantKontenzuordnungen(mandant.Wirtschaftsjahre, false, false);
					wj.LoadReferencedKonten(mandant.Wirtschaftsjahre, false);
					wj.LoadReferencedSteuerschluessel(mandant.Wirtschaftsjahre, false);
				}

				if (mandant.Gesellschafter.Count > 0)
				{
					PersonManager pm = managerPool.GetManager<PersonManager>();
					GesellschafterManager gm = managerPool.GetManager<GesellschafterManager>();
					// Unlike the mandant's person, tax duties of shareholder persons are loaded
					// without checking SteuerpflichtenLoaded first.
					foreach (GesellschafterBase gesellschafter in mandant.Gesellschafter.Cast<StichtagZuordnung<GesellschafterBase>>().Select(z => z.Eigenschaft))
					{
						if (gesellschafter.Person != null)
						{
							if (StichtagInit.HasValue)
							{
								pm.LoadSteuerpflichten(new Person[] { gesellschafter.Person }, StichtagInit.Value);
							}
							else
							{
								pm.LoadSteuerpflichten(gesellschafter.Person, false);
							}
						}
					}
				}

				var fm = managerPool.GetManager<FusionManager>();
				// The fusion field is replaced on each load and is picked up by SetBindings
				// through fusionBindingSource.
				fusion = fm.LoadFusioniertePerson(mandant.Id);

				// Here load is true, so a missing address is fetched before the seat is prefilled.
				VorbelegungSitzDerGesellschaft(managerPool, true, mandant.Person);
			}

			if (!mandant.FirmenLoaded)
			{
				mm.LoadFirmen(mandant);
			}
			if (mandant.Id == 0L)
			{
				// A new mandant (Id 0) gets a single active company through SetSingleAktiv.
				mandant.Firmen.SetSingleAktiv();
			}

			init = false;
		}

		private void selEstPersonButton_Click(object sender, EventArgs e)
		{
			if (mandant == null)
			{
				return;
			}

			// Without an assigned person, no import information is passed.
			using (EstPersonAuswahlDialog eap = new EstPersonAuswahlDialog(Laufwerk, mandant, mandant.Person != null ? mandant.Person.ImportInformation : null))
			{
				// The info fields are refreshed only when the dialog returns OK.
				if (eap.ShowDialog(this) == DialogResult.OK)
				{
					ShowInfoFields();
				}
			}
		}

		/// <summary>
		/// Collects a PersonExtended for every Foerderer entry that is not deleted and has a
		/// Foerderer set. Nothing is collected when mandant is null.
		/// </summary>
		private void DisplayFoerderer()
		{
			List<PersonExtended> personenExt = new List<PersonExtended>();

			if (mandant != null)
			{
				foreach (MandantFoerderer mf in mandant.Foerderer)
				{
					if (mf.Foerderer != null && !mf.Geloescht)
					{
						personenExt.Add(new PersonExtended(mf.Foerderer));
					}
				}
			}
		}

		/// <summary>
		/// Leaving one of the four validated tabs is cancelled when ValidSettings fails. Other
		/// tabs, a read-only control and a null mandant never block the switch.
		/// </summary>
		private void tabControl_Deselecting(object sender, TabControlCancelEventArgs e)
		{
			if (mandant == null || ReadOnly)
			{
				return;
			}

			using (ManagerPool pool = new ManagerPool(Laufwerk))
			{
				// Validierung: stellt sicher, dass alle Edits übersprungen werden, wenn es fehlerhafte Eingaben gibt

				if (e.TabPage == gesellschafterTabPage)
				{
					e.Cancel = !ValidSettings(pool, TabPages.Gesellschafter);
					return;
				}
				else if (e.TabPage == geschaeftsfuehrerTabPage)
				{
					e.Cancel = !ValidSettings(pool, TabPages.Geschaeftsfuehrer);
					return;
				}
				else if (e.TabPage == aufsichtsratTabPage)
				{
					e.Cancel = !ValidSettings(pool, TabPages.Aufsichtsrat);
					return;
				}
				else if (e.TabPage == wirtschaftszeitraeumeTabPage)
				{
					e.Cancel = !ValidSettings(pool, TabPages.Zeitraeume);
					return;
				}
			}
		}

		/// <summary>
		/// Entering the shareholder tab sets the column and menu captions for the fiscal year's
		/// closing type. The year is taken from AktuellesWirtschaftsjahrFiBu, falling back to
		/// AktuellesWirtschaftsjahr. Gesamthandsgemeinschaft gets "Rechnung" captions, and any
		/// other type or no year gets "Bilanz" captions.
		/// </summary>
		private void tabControl_Selecting(object sender, TabControlCancelEventArgs e)
		{
			if (e.TabPage == gesellschafterTabPage)
			{
				if (mandant == null || ReadOnly)
				{
					return;
				}

				Wirtschaftsjahr wj = mandant.AktuellesWirtschaftsjahrFiBu ?? mandant.AktuellesWirtschaftsjahr;
				if (wj != null && wj.Abschlussart == Abschlussarten.Gesamthandsgemeinschaft)
				{
					gesellschafterGrid.Cols[colGeselErgaenzungsbilanz].Caption = "Ergänzungsrechnung";
					gesellschafterGrid.Cols[colGeselNegativbilanz].Caption = "n. Ergänzungsrechnung";
					gesellschafterGrid.Cols[colGeselSonderbilanz].Caption = "Sonderberechnung";
					sonderbilanzTsmi.Text = openAbschlussSonderbilanzTsmi.Text = "Sonderberechnung";
					ergaenzungsbilanzTsmi.Text = openAbschlussErgaenzungsbilanzTsmi.Text = "Ergänzungsrechnung";
					negativbilanzTsmi.Text = openAbschlussNegativbilanzTsmi.Text = "n. Ergänzungsrechnung";
				}
				else
				{
					gesellschafterGrid.Cols[colGeselErgaenzungsbilanz].Caption = "Ergänzungsbilanz";
					gesellschafterGrid.Cols[colGeselNegativbilanz].Caption = "n. Ergänzungsbilanz";
					gesellschafterGrid.Cols[colGeselSonderbilanz].Caption = "Sonderbilanz";
					sonderbilanzTsmi.Text = openAbschlussSonderbilanzTsmi.Text = "Sonderbilanz";
					ergaenzungsbilanzTsmi.Text = openAbschlussErgaenzungsbilanzTsmi.Text = "Ergänzungsbilanz";
					negativbilanzTsmi.Text = openAbschlussNegativbilanzTsmi.Text = "n. Ergänzungsbilanz";
				}

				using (ManagerPool pool = new ManagerPool(Laufwerk))
				{
					// The result is ignored here, and the tab is always entered.
					ValidSettings(pool, TabPages.Gesellschafter);
				}

				return;
			}
			else if (e.TabPage == bestandTabPage)
			{
				if (mandant == null)
				{
					return;
				}

				// The Bestand tab is filled whenever a mandant exists, even in read-only mode.
				editBestandControl.Display(mandant);
			}
		}

		public void CheckImportByNextSetMandant()
		{
			// Only sets checkImport, and nothing else happens here.
			checkImport = true;
		}

		private void openAbschlussSonderbilanzTsmi_Click(object sender, EventArgs e)
		{
			// The && order means the license dialog appears only after a shareholder is selected,
			// the Sonderbilanz is active and its mandant id is positive.
			if (SelectedGesellschafter != null && SelectedGesellschafter.SonderbilanzAktiv &&
				SelectedGesellschafter.MandantSonderbilanzId > 0 && VallaliaLizenz.CheckKanzleiLizenzDialog(this, Laufwerk, VallaliaLizenzKey.AbschlussSonderbilanzen))
			{
				StartAbschluss(SelectedGesellschafter.MandantSonderbilanzId, DateTime.MinValue);
			}
		}

		private void openAbschlussErgaenzungsbilanzTsmi_Click(object sender, EventArgs e)
		{
			if (SelectedGesellschafter != null && SelectedGesellschafter.ErgaenzungsbilanzAktiv &&
				SelectedGesellschafter.MandantErgaenzungsbilanzId > 0 && VallaliaLizenz.CheckKanzleiLizenzDialog(this, Laufwerk, VallaliaLizenzKey.AbschlussErgaenzungsbilanzen))
			{
				StartAbschluss(SelectedGesellschafter.MandantErgaenzungsbilanzId, DateTime.MinValue);
			}
		}

		private void openAbschlussNegativbilanzTsmi_Click(object sender, EventArgs e)
		{
			// The Negativbilanz item checks the same license key as the Ergänzungsbilanz item.
			if (SelectedGesellschafter != null && SelectedGesellschafter.NegativbilanzAktiv &&
				SelectedGesellschafter.MandantNegativbilanzId > 0 && VallaliaLizenz.CheckKanzleiLizenzDialog(this, Laufwerk, VallaliaLizenzKey.AbschlussErgaenzungsbilanzen))
			{
				StartAbschluss(SelectedGesellschafter.MandantNegativbilanzId, DateTime.MinValue);
			}
		}

		/// <summary>
		/// Starts Abschluss.exe from the local assembly directory without waiting for it. For
		/// mandantId 42 and DateTime.MinValue, the arguments are "/p:1 /mid:42 /dt:00010101". The
		/// wait cursor is only on while the process is being started.
		/// </summary>
		private void StartAbschluss(long mandantId, DateTime stichtag)
		{
			UseWaitCursor = true;
			string args = string.Format("/p:{0} /mid:{1} /dt:{2}", 1, mandantId, stichtag.ToString("yyyyMMdd"));

			ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(Vallalia.Config.Winmenue.LocalAssemblyDir, @"Abschluss.exe"), args);

			Process p = new Process();
			p.StartInfo = psi;
			p.Start();

			UseWaitCursor = false;
		}

		public void Hotlinemodus(bool b)
		{
			// Hotline mode controls whether the shareholder undelete button is visible, and the
			// buttons and captions are checked again.
			hotlinemodusAktiv = b;
			undeleteGesellschafterTsb.Visible = b;
			CheckButtonsAndCaptions();
		}

		private void undeleteGesellschafterTsb_Click(object sender, EventArgs e)
		{
			GesellschafterUndelete();
		}

		private void estePersonenButton_Click(object sender, EventArgs e)
		{
			// A new mandant (Id 0) has no saved record, so the dialog is not opened.
			if (mandant.Id == 0)
			{
				return;
			}

			using (AbweichendeEstPersonForm form = new AbweichendeEstPersonForm(Laufwerk, mandant))
			{
				form.ShowDialog(this);

				using (ManagerPool pool = new ManagerPool(Laufwerk))
				{
					// After the dialog closes, the EstPerson data is reloaded for the current time
					// whatever the dialog result, and the info fields are refreshed.
					pool.GetManager<MandantManager>().LoadEstPerson(mandant, DateTime.Now);
				}

				ShowInfoFields();
			}
		}
	}
}
