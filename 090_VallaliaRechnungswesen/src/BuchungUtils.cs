/*
 * Static helpers for the booking entry mask: background colours and short account-type texts, list
 * sorting, and a set of checks and modal dialogs around one booking entry. WinForms forms are
 * shown with ShowDialog(owner). WPF windows are tied to the calling window's Win32 handle through
 * WindowInteropHelper. Accounts and tax keys come from the management's CheckLoad... calls, which
 * take an id array and return a dictionary keyed by id. Methods return early when an id is 0 or
 * the entry is a standing entry or accrual. The only state kept between calls is the one
 * account-info window used by ShowOrCloseKonteninfos.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Input;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Drawing;
using Vallalia.Fibu.Payments.UI.Models;
using Vallalia.Fibu.Payments.UI.Services;
using Vallalia.Fibu.Payments.UI.Views.Starters;
using Vallalia.IO;
using Vallalia.Rechnungswesen.Kommentare;
using Vallalia.Rechnungswesen.Maske;
using Vallalia.Rechnungswesen.UStVA;
using Vallalia.Rechnungswesen.UStVA.Views;
using Vallalia.Rechnungswesen.Wpf;
using Vallalia.Rechnungswesen.Wpf.ViewModels;
using Vallalia.Rechnungswesen.Wpf.Views;
using Vallalia.Steuern;
using IWin32Window = System.Windows.Forms.IWin32Window;
using MessageBox = System.Windows.Forms.MessageBox;

namespace Vallalia.Rechnungswesen
{
   /// <summary>
	/// Definiert Methoden für Buchungen.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static class BuchungUtils
	{
		/// <summary>
		/// Das Symbol für die EURO-Währung.
		/// </summary>
		public const string KzWaehrungEur = "EUR";

		/// <summary>
		/// Ermittelt die Hintergrundfarbe des Typ der Buchung.
		/// </summary>
		public static Color GetTypBackColor(BuchungBilanzTypen typ)
		{
			// Only the opening, closing and year-change types get their own colour; every other
			// balance type falls through to the system ControlLight colour.
			switch (typ)
			{
				case BuchungBilanzTypen.Eroeffnung:
					return Color.FromArgb(255, 255, 204);
				case BuchungBilanzTypen.Abschluss:
					return Color.FromArgb(153, 204, 255);
				case BuchungBilanzTypen.Jahreswechsel:
					return Color.White;
			}
      return System.Drawing.SystemColors.ControlLight;
		}

		/// <summary>
		/// Builds either a short code (toolTip false) or a readable tooltip (toolTip true). Debitor
		/// gives "D"/"Debitor" and Kreditor gives "K"/"Kreditor". A Sachkonto gives three parts
		/// separated by '|'. Any other account kind gives an empty string.
		/// </summary>
		internal static string GetKontoTypText(IBuchungBaseManagement management, BuchungBilanzBase buchung, long kontoId, bool toolTip)
		{
			if (management == null)
				throw new ArgumentNullException("management");
			// A zero id, or an account that cannot be loaded, yields an empty string rather than
			// an exception.
			if (kontoId == 0L || !management.CheckLoadKonten(new long[] { kontoId }, false).TryGetValue(kontoId, out var konto))
				return string.Empty;
			var result = string.Empty;
			if (konto.Typ == KontenTypen.Debitor)
				result = toolTip ? "Debitor" : "D";
			else if (konto.Typ == KontenTypen.Kreditor)
				result = toolTip ? "Kreditor" : "K";
			else if (konto is Sachkonto sachkonto)
			{
				// Sachkonto format is type|function|tax. For example, a short-form Sachkonto with
				// an undefined function and tax key number 12 yields "S||12". With a tax block it
				// yields "S||99".
				result = toolTip ? "Sachkonto|" : "S|";
				if (sachkonto.Funktion != Kontenfunktionen.Undefiniert)
					result += new DescriptiveEnumConverter(typeof(Kontenfunktionen)).ConvertToString(sachkonto.Funktion);
				result += "|";
				// Takes the account data valid at the entry's Belegdatum. When no entry is given,
				// or no dated record is found, it falls back to CurrentDaten.
				var datum = (buchung != null ? sachkonto.FindDaten(buchung.Belegdatum) : null) ?? sachkonto.CurrentDaten;
				if (datum.Steuerbereich == Steuerbereiche.Steuersperre)
					result += toolTip ? "Steuersperre" : "99";
				else
				{
					// The tax key number is appended only when the data names a positive key id
					// that also loads. Otherwise the third part stays empty.
					if (datum.SteuerschluesselId > 0L && management.CheckLoadSteuerschluessel(new long[] { datum.SteuerschluesselId }).TryGetValue(datum.SteuerschluesselId, out var ss))
						result += (toolTip ? "automatik Steuerschlüssel " : "") + ss.Nummer.ToString();
				}
			}
			return result;
		}

		/// <summary>
		/// Gibt, sofern vorhanden, den PreSelected-Kontotyp zur Kontonummer zurück.
		/// </summary>
		public static KontenTypen? GetPreSelectedKontentyp(Kontenplan plan, string kontonr)
		{
			// The plan must not be null. An empty number returns null before the plan type is
			// looked at.
			if (plan == null)
				throw new ArgumentNullException("plan");
			if (string.IsNullOrEmpty(kontonr))
				return null;

			// Only German-type plans with a positive numeric account number are classified.
			// Non-numeric input such as "A100", zero, or any other plan type gives null.
			if (plan.Typ == KontenplanTypen.Deu && long.TryParse(kontonr, out var kto) && kto > 0L)
			{
				// The divisor is 10 to the power of the plan's digit count, and the quotient is
				// the part of the number in front of those digits. With Stellen = 4: "4711" gives
				// 0 (Sachkonto), "12345" gives 1 (Debitor), and "70001" gives 7 (Kreditor).
				var div = (long)Math.Pow(10.0, (double)plan.Stellen);
				kto = div == 0L ? 0L : kto / div;
				if (kto == 0L)
					return KontenTypen.Sachkonto;
				// Quotients 1 to 6 mean Debitor. Zero has already returned Sachkonto above, and
				// every quotient from 7 upwards means Kreditor.
				if (kto >= 1L && kto <= 6L)
					return KontenTypen.Debitor;
				return KontenTypen.Kreditor;
			}

			return null;
		}

		/// <summary>
		/// Sortiert die Buchungsliste.
		/// </summary>
		public static IEnumerable<T> SortBuchungsliste<T>(IBuchungBaseManagement management, IEnumerable<T> liste, BuchungListeOrderBy orderBy, bool descending) where T : BuchungBilanz
		{
			// Sorting itself is done by BuchungBilanz.SortBuchungsliste. This method only supplies
			// a callback for the orders whose sort key has to be looked up through the management.
			if (management == null)
				throw new ArgumentNullException("management");
			if (liste == null)
				throw new ArgumentNullException("liste");
			// The callback returns the key for one entry and one order. It returns null for every
			// order it does not handle.
			Func<T, BuchungListeOrderBy, object> getOrderCallback = new Func<T, BuchungListeOrderBy, object>((x, order) =>
			{
				// Entries sort by the tax key's number. Entries without a tax key, or whose key
				// does not load, sort as 0.
				if (order == BuchungListeOrderBy.Steuerschluessel)
				{
					if (x.SteuerschluesselId == 0L)
						return 0;
					if (management.CheckLoadSteuerschluessel(new long[] { x.SteuerschluesselId }).TryGetValue(x.SteuerschluesselId, out var ss))
						return ss.Nummer;
					return 0;
				}
				else if (order == BuchungListeOrderBy.Kostenstelle || order == BuchungListeOrderBy.Kostentraeger)
				{
					// Cost centres and cost carriers sort by the numeric value of their display
					// text. For example, a display of "4100" sorts as 4100. No id, empty text or
					// non-numeric text all sort as 0.
					var solmerexId = order == BuchungListeOrderBy.Kostentraeger ? x.KostentraegerId : x.KostenstelleId;
					if (solmerexId == 0)
						return 0L;
					var solmerex = management.GetDisplayKostenstelleTraeger(solmerexId, false);
					if (string.IsNullOrEmpty(solmerex) || !long.TryParse(solmerex, out var lkst))
						return 0L;
					return lkst;
				}

				return null;
			});

			return BuchungBilanz.SortBuchungsliste<T>(liste, orderBy, descending, getOrderCallback);
		}

		/// <summary>
		/// Zeigt den Dialog zur Filterung der UStVA-Korrekturbuchungen an.
		/// </summary>
		public static bool ShowDialogFilterUStVAKorrektur(IWin32Window owner, ref string filterUStId, ref bool? filterUStVAKorrekturen, ref int filterUStVAKorrekturenZeitraum, ref bool? filterUStVAKorrekturenStatusOriginal, ref int filterUStVAMinderungKz)
		{
			// The dialog starts with the caller's current filter values. The ref parameters are
			// overwritten only when the user confirms, so a cancel leaves them unchanged.
			var dialog = new BuchungenListFilterUStVAWindow(filterUStId, filterUStVAKorrekturen, filterUStVAKorrekturenZeitraum, filterUStVAKorrekturenStatusOriginal, filterUStVAMinderungKz);
			// Giving the WPF window the owner's Win32 handle ties it to the calling WinForms
			// window. A null owner leaves it without an owner.
			if (owner != null)
				new WindowInteropHelper(dialog).Owner = owner.Handle;
			if (dialog.ShowDialog() == true)
			{
				filterUStId = dialog.FilterUStId;
				filterUStVAKorrekturen = dialog.FilterUStVAKorrekturen;
				filterUStVAKorrekturenZeitraum = dialog.FilterUStVAKorrekturenZeitraum;
				filterUStVAKorrekturenStatusOriginal = dialog.FilterUStVAKorrekturenStatusOriginal;
				filterUStVAMinderungKz = dialog.FilterUStVAMinderungKz;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Zeigt den Dialog zur Auswahl des Kontentyps an.
		/// </summary>
		public static bool ShowDialogAuswahlKontentyp(IWin32Window owner, IEnumerable<KontenTypen> kontentypen, bool mitMultiMandanten, KontenTypen? select, out KontenTypen selKontentyp, out bool selMitMulti)
		{
			// The form is disposed when the using block ends, but its selection is copied out
			// before that.
			using (var dialog = new BuchungMaskeKontentypAuswahlForm(kontentypen, mitMultiMandanten, select))
			{
				if (dialog.ShowDialog(owner) == DialogResult.OK)
				{
					selKontentyp = dialog.SelectedTyp;
					selMitMulti = dialog.SelectedMultiVerrKto;
					return true;
				}
			}
			// On cancel the out values are set to the fixed defaults Sachkonto and false, so
			// callers must check the return value.
			selKontentyp = KontenTypen.Sachkonto;
			selMitMulti = false;
			return false;
		}

		/// <summary>
		/// Zeigt den Dialog der Buchungsbeschreibungen an.
		/// </summary>
		public static bool ShowDialogListeErfassungstexte(IWin32Window owner, IBuchungBaseManagement management, BuchungBilanzBase buchung)
		{
			if (management == null)
				throw new ArgumentNullException("management");

			if (buchung == null)
				throw new ArgumentNullException("buchung");

			// The counter account is preferred when it is set. An entry with neither account has
			// no texts to list and returns false without a dialog.
			var kontoId = buchung.GKontoId > 0L ? buchung.GKontoId : buchung.KontoId;
			if (kontoId == 0L)
				return false;

			using (var dialog = new ListeBuchungstexteForm(management, buchung, kontoId))
			{
				return dialog.ShowDialog(owner) == DialogResult.OK;
			}
		}

		/// <summary>
		/// Zeigt den Suchen-Dialog der Konten-Bezeichnung an.
		/// </summary>
		public static bool ShowDialogSearchKontoBezeichnung(IWin32Window owner, IBuchungBaseManagement management, string searchtext, out long kontoId)
		{
			if (management == null)
				throw new ArgumentNullException("management");

			// Zero hits return false, and exactly one hit returns its key as the account id
			// without a dialog. Only several hits open the result list for the user to choose
			// from.
			var items = management.SearchKonto(searchtext);
			if (items.Count == 0)
			{
				kontoId = 0L;
				return false;
			}
			if (items.Count == 1)
			{
				kontoId = items[0].Key;
				return true;
			}

			using (var dialog = new KontensucheErgebnisForm(management, items))
			{
				if (dialog.ShowDialog(owner) == DialogResult.OK)
				{
					kontoId = dialog.SelectedKontoId;
					return true;
				}
			}
			kontoId = 0L;
			return false;
		}

		/// <summary>
		/// Führt die Suche der OP-Belege anhand der Belegnummer durch und zeigt, falls relevant, das Ergebnis an.
		/// </summary>
		public static bool ShowDialogSearchOpos(System.Windows.Interop.IWin32Window owner, IBuchungMaskeBaseManagement management, IBuchung buchung, BuchungMaskeControlFields entry, string searchBeleg)
		{
			// Convenience overload: a plain search without assigning, so the search rule from
			// GetOposSearchRule is used.
			return ShowDialogSearchOpos(owner, management, buchung, entry, searchBeleg, false);
		}

		/// <summary>
		/// Führt die Suche der OP-Belege anhand der Belegnummer durch und zeigt, falls relevant, das Ergebnis an.
		/// </summary>
		public static bool ShowDialogSearchOpos(System.Windows.Interop.IWin32Window owner, IBuchungMaskeBaseManagement management, IBuchung buchung, BuchungMaskeControlFields entry, string searchBeleg, bool searchAndAssign)
		{
			if (management == null)
				throw new ArgumentNullException("management");
			if (buchung == null)
				throw new ArgumentNullException("buchung");
			// Standing entries and accruals never search open items.
			if (buchung.IsDauerbuchungOrRechnungsabgrenzung())
				return false;

			// Outside the view-model design scenario, the management's data factory is registered
			// when no factory is registered yet. The payment views opened below appear to rely on
			// this registration.
			if (management.Management.DataFactory.ApplicationModel.ApplicationScenario != Vallalia.Applications.ApplicationScenario.ViewModelDesign && DataFactoryRegistrar.Current == null)
				DataFactoryRegistrar.Register(management.Management.DataFactory);

			// Usage counters are written through SetStatistik. When the search starts from the
			// Belegnummer field, the first counter depends on whether the search text is empty.
			// One counter is written for every search, and one more on a hit from that field.
			if (entry == BuchungMaskeControlFields.Belegnummer)
			{
				if (string.IsNullOrEmpty(searchBeleg))
					management.Management.SetStatistik(1201014);
				else
					management.Management.SetStatistik(1201015);
			}

			management.Management.SetStatistik(1201010);
			var service = new OposSearchService();
			bool found;
			// Search-and-assign takes no rule. A plain search passes GetOposSearchRule with
			// isFindBetrag false, which yields None for every source.
			if (searchAndAssign)
			{
				found = service.FindAndAssignByBelegnummer(owner, buchung, searchBeleg);
			}
			else
			{
				found = service.FindByBelegnummer(owner, buchung, GetOposSearchRule(buchung, false), searchBeleg);
			}
			if (found)
			{
				if (entry == BuchungMaskeControlFields.Belegnummer)
					management.Management.SetStatistik(1201016);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Ermittelt, ob die Sachkonto-EB-Buchung, unter Berücksichtigung der Einstellungen, gebucht werden kann.
		/// </summary>
		public static bool IsSachkontoEbBuchungAccordingSettings(IBuchungBaseManagement management, BuchungBilanz buchung)
		{
			// Returns true only when all of these hold: the entry is an opening or year-change
			// entry, its amount type is one of the two OP balance kinds, the Fibu mask is active,
			// a fiscal year is available that is not closed, and one side is a Sachkonto with
			// function EinnahmeAusAnlagenabgang.
			if (management == null)
				throw new ArgumentNullException("management");
			if (buchung == null)
				throw new ArgumentNullException("buchung");
			if (buchung.IsDauerbuchungOrRechnungsabgrenzung())
				return false;

			if (buchung.Typ == BuchungBilanzTypen.Eroeffnung ||
				buchung.Typ == BuchungBilanzTypen.Jahreswechsel)
			{
				if (buchung.BetragTyp == BuchungswertKennzeichen.OPoSeldo ||
					buchung.BetragTyp == BuchungswertKennzeichen.OPoSeldoEEuro)
				{
					if (!management.IsFibuMaskeAktiv)
						return false;

					// The entry's own fiscal year wins, and the management's fiscal year is the
					// fallback.
					var wj = buchung.Wirtschaftsjahr ?? management.Wirtschaftsjahr;
					// A fiscal year whose AbschlussBilanz holds exactly one element, Abschluss,
					// counts as closed and rejects the entry.
					if (wj == null || (wj.AbschlussBilanz.Length == 1 && wj.AbschlussBilanz[0] == BuchungBilanzTypen.Abschluss))
						return false;

					// The account side is checked first and the counter side second. Either one
					// matching is enough.
					if (buchung.KontoId > 0L && management.CheckLoadKonten(new long[] { buchung.KontoId }, false).TryGetValue(buchung.KontoId, out var konto))
					{
						if (konto is Sachkonto sachkonto && sachkonto.Funktion == Kontenfunktionen.EinnahmeAusAnlagenabgang)
						{
							return true;
						}
					}

					if (buchung.GKontoId > 0L && management.CheckLoadKonten(new long[] { buchung.GKontoId }, false).TryGetValue(buchung.GKontoId, out var gkonto))
					{
						if (gkonto is Sachkonto sachkonto && sachkonto.Funktion == Kontenfunktionen.EinnahmeAusAnlagenabgang)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Ermittelt, ob der OP-Ausgleich teilweise erfolgt ist.
		/// </summary>
		public static bool IsOposAusgleichPartialAssigned(BuchungBilanz buchung)
		{
			// Standing entries and accruals always count as not partially assigned. For every
			// other entry, the open-item search service decides.
			if (buchung.IsDauerbuchungOrRechnungsabgrenzung())
				return false;

			return new OposSearchService().IsPartiallyAssigned(buchung);
		}

		/// <summary>
		/// Führt die Suche der OP-Belege anhand des Betrags durch und zeigt, falls relevant, das Ergebnis an.
		/// </summary>
		public static bool ShowDialogSearchOpos(System.Windows.Interop.IWin32Window owner, IBuchungMaskeBaseManagement management, IBuchung buchung, BuchungMaskeControlFields entry, decimal searchBetrag, SollHabenKennzeichen sollHaben)
		{
			// Amount-based counterpart of the Belegnummer search. Its counters depend on whether
			// the amount is zero when the search starts from the Betrag field.
			if (management == null)
				throw new ArgumentNullException("management");
			if (buchung == null)
				throw new ArgumentNullException("buchung");
			if (buchung.IsDauerbuchungOrRechnungsabgrenzung())
				return false;

			if (management.Management.DataFactory.ApplicationModel.ApplicationScenario != Vallalia.Applications.ApplicationScenario.ViewModelDesign && DataFactoryRegistrar.Current == null)
				DataFactoryRegistrar.Register(management.Management.DataFactory);

			if (entry == BuchungMaskeControlFields.Betrag)
			{
				if (searchBetrag == decimal.Zero)
					management.Management.SetStatistik(1201011);
				else
					management.Management.SetStatistik(1201012);
			}

			management.Management.SetStatistik(1201010);
			var service = new OposSearchService();
			// With isFindBetrag true, entries from scan or plug-in sources also search pending
			// items (see GetOposSearchRule).
			var rule = GetOposSearchRule(buchung, true);
			if (service.FindByBetrag(owner, buchung, rule))
			{
				if (entry == BuchungMaskeControlFields.Betrag)
					management.Management.SetStatistik(1201013);
				return true;
			}
			return false;
		}

		public static readonly string KzKtoMulti = "VK->";

		/// <summary>
		/// Zeigt den manuell Skonto-Dialog an.
		/// </summary>
		public static bool ShowDialogSkontiManuell(IWin32Window owner, IBuchungMaskeBaseManagement management, BuchungBilanz buchung, bool oposEb)
		{
			if (management == null)
				throw new ArgumentNullException("management");
			if (buchung == null)
				throw new ArgumentNullException("buchung");
			if (buchung.IsDauerbuchungOrRechnungsabgrenzung())
				return false;

			// Manual cash discount needs both accounts.
			if (buchung.KontoId == 0L || buchung.GKontoId == 0L)
				return false;

			// The dialog opens only when GetKontenZuweisung reports an invoice or payment
			// assignment on either side. Any one of the four flags is enough.
			var zuweisung = management.Management.GetKontenZuweisung(buchung, oposEb, false);
			if ((zuweisung & (BuchungKontenzuweisungen.KontoRechnung | BuchungKontenzuweisungen.KontoZahlung)) != 0 ||
				(zuweisung & (BuchungKontenzuweisungen.GKontoRechnung | BuchungKontenzuweisungen.GKontoZahlung)) != 0)
			{
				using (var dialog = new BuchungSkontiManuellForm(management, buchung, oposEb))
				{
					return dialog.ShowDialog(owner) == DialogResult.OK;
				}
			}
			return false;
		}

		/// <summary>
		/// Öffnet die Fibu-OPos und filter auf das Konto (f1f6cca9-b3e7-4ec7-9991-009918a29e93).
		/// </summary>
		public static bool ShowDialogOpos(System.Windows.Interop.IWin32Window owner, IBuchungBaseManagement management, long kontoId, DateTime? stichtag)
		{
			if (management == null)
				throw new ArgumentNullException("management");

			// The open-item list is offered only in the Fibu mask, and only for a positive account
			// id.
			if (!management.IsFibuMaskeAktiv)
				return false;

			if (kontoId <= 0L)
				return false;

			if (management.DataFactory.ApplicationModel.ApplicationScenario != Vallalia.Applications.ApplicationScenario.ViewModelDesign && DataFactoryRegistrar.Current == null)
				DataFactoryRegistrar.Register(management.DataFactory);
			// The client id comes from the management's current fiscal year, so a fiscal year must
			// be set.
			return OposBelegStarter.ShowListAsDialog(owner, management.Wirtschaftsjahr.MandantId, kontoId, stichtag);
		}

		/// <summary>
		/// Zeigt den OSS-Korrekturen-Dialog für Buchungen an. Defaultmäßig wird der Dialog
		/// nicht eingeblendet.
		/// </summary>
		public static bool ShowDialogBuchungSondermeldungOSSKorrekturen(IWin32Window owner, IBuchungBaseManagement management, BuchungBilanzBase buchung)
		{
			if (management == null)
				throw new ArgumentNullException("management");
			if (buchung == null)
				throw new ArgumentNullException("buchung");

			// This dialog opens only when exactly Ctrl and Shift are held at call time. The
			// comparison is for equality, so Ctrl+Shift+Alt or Ctrl alone returns false.
			if (Control.ModifierKeys != (Keys.Control | Keys.Shift))
				return false;

			if (management.DataFactory.ApplicationModel.ApplicationScenario != Vallalia.Applications.ApplicationScenario.ViewModelDesign && DataFactoryRegistrar.Current == null)
				DataFactoryRegistrar.Register(management.DataFactory);

			// The window's result is ignored, and true is returned whenever it was shown.
			var dialog = new Sondermeldungen.Views.OSSBuchungKorrekturenWindow(buchung);
			if (owner != null)
				new WindowInteropHelper(dialog).Owner = owner.Handle;
			dialog.ShowDialog();
			return true;
		}

		/// <summary>
		/// Zeigt den UStVA second Korrekturen-Dialog für Buchungen an.
		/// </summary>
		public static bool ShowDialogUStVASecondKorrekturen(IWin32Window owner, IBuchungBaseManagement management, BuchungBilanzBase buchung)
		{
			if (management == null)
				throw new ArgumentNullException("management");
			if (buchung == null)
				throw new ArgumentNullException("buchung");

			// The year of the entry's UStVA-relevant date decides whether the second UStVA is
			// active. The generator is disposed right after this check.
			using (var generator = management.CreateUStVAGenerator())
			{
				var datum = BuchungBilanz.GetDatumBuchungUStVAWert(buchung, out bool dynamicUStVaWert);
				if (!generator.IsActiveUStVASecond((short)datum.Year))
					return false;
			}

			if (management.DataFactory.ApplicationModel.ApplicationScenario != Vallalia.Applications.ApplicationScenario.ViewModelDesign && DataFactoryRegistrar.Current == null)
				DataFactoryRegistrar.Register(management.DataFactory);

			var dialog = new UStVASecond_BuchungKorrekturWindow(buchung);
			if (owner != null)
				new WindowInteropHelper(dialog).Owner = owner.Handle;
			// The window's result is ignored, and true is returned whenever the window was shown.
			dialog.ShowDialog();
			return true;
		}

		/// <summary>
		/// Zeigt den Buchungskorrekturen-Dialog an.
		/// </summary>
		public static void ShowDialogBuchungskorrekturen(IWin32Window owner, IBuchungBaseManagement management, BuchungBilanzBase buchung)
		{
			if (management == null)
				throw new ArgumentNullException("management");
			if (buchung == null)
				throw new ArgumentNullException("buchung");

			using (var dialog = new BuchungKorrekturenForm(management, buchung))
			{
				dialog.ShowDialog(owner);
			}
		}

		/// <summary>
		/// Zeigt den Buchung Einzelpos.-Dialog an
		/// </summary>
		public static void ShowDialogBuchungdetails(IWin32Window owner, Buchungdetail detail)
		{
			if (detail == null)
				throw new ArgumentNullException("detail");

			// The owner is set only when one is given, and the dialog's result is not reported
			// back.
			var dialog = new BuchungdetailWindow(detail);
			if (owner != null)
				new WindowInteropHelper(dialog).Owner = owner.Handle;
			dialog.ShowDialog();
		}

		/// <summary>
		/// Zeigt den Dialog zum Löschen, Sortieren etc. der Buchungen an.
		/// </summary>
		public static bool ShowDialogBuchungenLoeschenSortieren(IWin32Window owner, IBuchungBaseManagement management, BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> betragTypen,
			Func<IWin32Window, BuchungenListBuchungModel, BuchungenLoeschenSortierenDoOutsideActionTypes, bool, bool, bool?> doOutsideAction,out BuchungBilanzBase editBuchung)
		{
			if (management == null)
				throw new ArgumentNullException("management");

			if (management.DataFactory.ApplicationModel.ApplicationScenario != Vallalia.Applications.ApplicationScenario.ViewModelDesign && DataFactoryRegistrar.Current == null)
				DataFactoryRegistrar.Register(management.DataFactory);

			// The doOutsideAction callback is handed to the window, which uses it to run actions
			// outside the dialog.
			var dialog = new BuchungenLoeschenSortierenWindow(management, typ, betragTypen, doOutsideAction);
			if (owner!=null)
			{
				new WindowInteropHelper(dialog).Owner = owner.Handle;
			}
			// Lets a WPF window opened from a WinForms message loop receive keyboard input.
			System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(dialog);
			dialog.ShowDialog();
			// Both values are read after the window has closed. The bool reports whether any
			// entries were deleted or changed.
			editBuchung = dialog.EditBuchung;
			return dialog.IsBuchungenDeletedOrChanged;
		}

		/// <summary>
		/// Prüft und zeigt den Dialog zum Bearbeiten der IdNummer an.
		/// </summary>
		public static bool? CheckShowDialogIdNummer(IWin32Window owner, IBuchungBaseManagement management, BuchungBilanz hauptbuchung)
		{
			// Returns null for standing entries and accruals, false when the user cancels the id
			// dialog or an exception occurs, and true otherwise. The input entry's
			// IdNummerBinnenmarkt and its check documents may be changed along the way.
			if (management == null)
				throw new ArgumentNullException("management");
			if (hauptbuchung == null)
				throw new ArgumentNullException("hauptbuchung");

			try
			{
				if (hauptbuchung.IsDauerbuchungOrRechnungsabgrenzung())
					return null;

				// Entries to check: the main entry alone, or, when it is split, each part instead
				// of the main entry.
				var list = new List<BuchungBilanzBase>();
				// Parts without both accounts are skipped. So are parts whose accounts cannot be
				// loaded, because of the konto/gkonto null check below.
				if (hauptbuchung.Teilbuchungen.Count == 0)
				{
					list.Add(hauptbuchung);
				}
				else
				{
					list.AddRange(hauptbuchung.Teilbuchungen);
				}

				foreach (var buchung in list)
				{
					if (buchung.KontoId == 0L || buchung.GKontoId == 0L)
						continue;

					// Account objects already attached to the entry are used when present.
					// Otherwise the accounts are loaded by id.
					var konto = buchung.Konto;
					if (konto == null)
						management.CheckLoadKonten(new long[] { buchung.KontoId }, false).TryGetValue(buchung.KontoId, out konto);
					var gkonto = buchung.GKonto;
					if (gkonto == null)
						management.CheckLoadKonten(new long[] { buchung.GKontoId }, false).TryGetValue(buchung.GKontoId, out gkonto);
					// Each side is classed as Sachkonto or Personenkonto. Any other account kind
					// gives null for both casts.
					var skonto = konto as Sachkonto;
					var sgkonto = gkonto as Sachkonto;
					var pkonto = konto as Personenkonto;
					var pgkonto = gkonto as Personenkonto;

					if (konto != null && gkonto != null)
					{
						var ss = buchung.Steuerschluessel;
						if (ss == null && buchung.SteuerschluesselId > 0L)
							management.CheckLoadSteuerschluessel(new long[] { buchung.SteuerschluesselId }).TryGetValue(buchung.SteuerschluesselId, out ss);
						// Tax key data for the entry's tax date, within the current fiscal year's
						// chart of accounts.
						var ssd = ss?.FindDatenWithPlanId(BuchungBilanz.GetDatumBuchungSteuer(buchung), management.Wirtschaftsjahr.KontenplanId);
						var sammel = false;
						var pruefen = false;
						Personenkonto auslpk = null;
						string id = string.Empty;
						// When one side is a revenue-type Sachkonto (ProduktErloese,
						// EG_Erloese_steuerfrei or EUSteuerpflichtInnergem), the other side
						// decides. A Debitor supplies its id and collective-account flag. A second
						// Sachkonto uses the entry's own IdNummerBinnenmarkt. The next branch is
						// the mirror image.
						if (skonto != null && (skonto.Funktion == Kontenfunktionen.ProduktErloese || skonto.Funktion == Kontenfunktionen.EG_Erloese_steuerfrei ||
							skonto.Funktion == Kontenfunktionen.EUSteuerpflichtInnergem))
						{
							if (pgkonto != null && pgkonto.Typ == KontenTypen.Debitor)
							{
								pruefen = true;
								auslpk = pgkonto;
								id = pgkonto.IDNummer;
								sammel = pgkonto.IsSammelkonto;
							}
							else if (sgkonto != null)
							{
								pruefen = true;
								id = buchung.IdNummerBinnenmarkt;
							}
						}
						else if (sgkonto != null && (sgkonto.Funktion == Kontenfunktionen.ProduktErloese || sgkonto.Funktion == Kontenfunktionen.EG_Erloese_steuerfrei ||
							sgkonto.Funktion == Kontenfunktionen.EUSteuerpflichtInnergem))
						{
							if (pkonto != null && pkonto.Typ == KontenTypen.Debitor)
							{
								pruefen = true;
								auslpk = pkonto;
								id = pkonto.IDNummer;
								sammel = pkonto.IsSammelkonto;
							}
							else if (skonto != null)
							{
								pruefen = true;
								id = buchung.IdNummerBinnenmarkt;
							}
						}
						// Independently of the above, an intra-EU taxable tax area with a Kreditor
						// on either side overrides those values. The Kreditor's id and flag are
						// used, with the account side taking precedence over the counter side.
						if (ssd != null)
						{
							if (ssd.Steuerbereich == Steuerbereiche.InnergemEUSteuerpflichtEU ||
								ssd.Steuerbereich == Steuerbereiche.InnergemEUSteuerpflichtEUAnders)
							{
								if (pkonto != null && pkonto.Typ == KontenTypen.Kreditor)
								{
									pruefen = true;
									auslpk = pkonto;
									id = pkonto.IDNummer;
									sammel = pkonto.IsSammelkonto;
								}
								else if (pgkonto != null && pgkonto.Typ == KontenTypen.Kreditor)
								{
									pruefen = true;
									auslpk = pgkonto;
									id = pgkonto.IDNummer;
									sammel = pgkonto.IsSammelkonto;
								}
							}
						}
						// A personal account without a stored id falls back to the id already on
						// the entry.
						if (pruefen && string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(buchung.IdNummerBinnenmarkt))
							id = buchung.IdNummerBinnenmarkt;

						// auslpk is set only together with pruefen, so this branch always starts
						// with the dialog planned.
						if (auslpk != null && !string.IsNullOrEmpty(id))
						{
							// An id failing the format check is cleared while pruefen stays true,
							// so the dialog opens with an empty id.
							if (!UstIdChecker.Check(id, out var msg))
							{
								id = string.Empty;
							}
							else
							{
								// A valid id that differs from the entry's id invalidates the
								// stored id-check document, which belongs to the old id.
								if (buchung.IdNummerBinnenmarkt != id)
								{
									(buchung as IBuchung)?.ZusatzInfo.Dokumente.RemoveAll(x => x.Key == BuchungZusatzinfoDokument.KeyIdNummerPruefung);
								}

								// Collective accounts keep the id already on the entry, because
								// the account's own id need not match the customer.
								if (sammel && !string.IsNullOrEmpty(buchung.IdNummerBinnenmarkt))
									id = buchung.IdNummerBinnenmarkt;

								buchung.IdNummerBinnenmarkt = id;
								// After a valid id, the dialog stays required for collective
								// accounts. Otherwise it is required only when
								// UStIdChecker.UStIdSameCountryAsMandantUStId returns true.
								pruefen = sammel || UstIdChecker.UStIdSameCountryAsMandantUStId(management.Mandant, id);
							}
						}
						else if (string.IsNullOrEmpty(id) && !pruefen)
						{
							(buchung as IBuchung)?.ZusatzInfo.Dokumente.RemoveAll(x => x.Key == BuchungZusatzinfoDokument.KeyIdNummerPruefung);
							// With no id and nothing to check, a leftover id and its check
							// document are removed from the entry.
							buchung.IdNummerBinnenmarkt = string.Empty;
						}

						// When the settings ask for it and no dialog is planned yet, ids not
						// starting with "de" are checked online. The prefix test ignores case, so
						// "DE…" is skipped too. A progress form is shown during the check.
						if (!pruefen && !string.IsNullOrEmpty(id) && !id.StartsWith("de", StringComparison.OrdinalIgnoreCase) &&
							(management.MaskeSettings?.PruefenAuslUStId ?? false))
						{
							// Both failure branches close the progress form before the message
							// box, so the message is not hidden behind it.
							using (var progress = new ProgessForm("Prüfe ausl. USt-Id", "ausländische USt-Id wird geprüft..."))
							{
								progress.Show(owner);
								progress.Refresh();
								if (!UstIdChecker.Check(id, out var msg))
								{
									progress.Close();
									MessageBox.Show(owner, "Ungültige Umsatzsteuer-Identifikationsnummer: " + msg, "Umsatzsteuer-Identifikationsnummer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
									pruefen = true;
								}
								else
								{
									// The person id is taken only for non-collective personal
									// accounts, using the data valid at the tax date. In every
									// other case 0 is passed.
									var pkd = auslpk != null && !auslpk.IsSammelkonto ? auslpk.FindDaten(BuchungBilanz.GetDatumBuchungSteuer(buchung)) : null;
									// On failure, a result file left at path is deleted. If
									// deletion fails, it is registered with the temp file manager.
									// The message is shown and the dialog is forced. On success,
									// the file replaces any earlier check document on the entry.
									// In the design scenario the file's bytes are embedded in the
									// document.
									if (!management.PruefenUStIdNummerAuslaendisch(id, pkd?.PersonId ?? 0L, out var msg2, out var state, out var path))
									{
										if (!string.IsNullOrEmpty(path) && File.Exists(path) && !Vallalia.IO.Path.TryDeleteFile(path))
											TempFileManager.AddTempFile(path, false);
										progress.Close();
										MessageBox.Show(owner, "Die Prüfung der ausländischen Umsatzsteuer-Identifikationsnummer ergab folgendes Ergebnis:\n\n" + msg2, "Umsatzsteuer-Identifikationsnummer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
										pruefen = true;
									}
									else if (!pruefen && !string.IsNullOrEmpty(path) && File.Exists(path))
									{
										var ibuchung = buchung as IBuchung;
										if (ibuchung != null)
										{
											ibuchung.ZusatzInfo.Dokumente.RemoveAll(x => x.Key == BuchungZusatzinfoDokument.KeyIdNummerPruefung);
											if (management.DataFactory?.ApplicationModel?.ApplicationScenario != Vallalia.Applications.ApplicationScenario.ViewModelDesign)
												ibuchung.ZusatzInfo.Dokumente.Add(new BuchungZusatzinfoDokument(path, string.Empty) { Key = BuchungZusatzinfoDokument.KeyIdNummerPruefung });
											else
												ibuchung.ZusatzInfo.Dokumente.Add(new BuchungZusatzinfoDokument(path, string.Empty, File.ReadAllBytes(path)) { Key = BuchungZusatzinfoDokument.KeyIdNummerPruefung });
										}
									}
								}
							}
						}

						// Cancelling the id dialog returns false for the whole check, and the
						// remaining parts are not visited.
						if (pruefen)
						{
							using (var dialog = new BuchungIdNummerForm(management, buchung, auslpk, id))
							{
								if (dialog.ShowDialog(owner) != DialogResult.OK)
									return false;
							}
						}

						// For a reverse-charge intra-EU other-service amount with a usable tax key
						// (not Steuersperre), an empty entry id is filled from the personal
						// account. The account side is tried before the counter side.
						var zw = ((IBuchung)buchung).ZusatzBetraege[BuchungBilZusatzBetraege.ReverseChargeIgSonstigeLeistung];
						if (zw != null)
						{
							var szw = zw.Steuerschluessel;
							if (szw == null && zw.SteuerschluesselId > 0L)
								management.CheckLoadSteuerschluessel(new long[] { zw.SteuerschluesselId }).TryGetValue(zw.SteuerschluesselId, out szw);
							var sszw = szw?.FindDatenWithPlanId(BuchungBilanz.GetDatumBuchungSteuer(buchung), management.Wirtschaftsjahr.KontenplanId);
							if (sszw != null && sszw.Steuerbereich != Steuerbereiche.Steuersperre &&
								string.IsNullOrEmpty(buchung.IdNummerBinnenmarkt))
							{
								if (pkonto != null)
									buchung.IdNummerBinnenmarkt = pkonto.IDNummer;
								else if (pgkonto != null)
									buchung.IdNummerBinnenmarkt = pgkonto.IDNummer;
							}
						}
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				// Any exception is shown to the user and reported as false, so callers cannot tell
				// it apart from a cancel.
				Vallalia.Common.ExceptionHandler.Show(owner, ex);
				return false;
			}
		}

		/// <summary>
		/// Prüft und zeigt den Dialog zum Bearbeiten des OP-Ausgleichs an.
		/// </summary>
		public static bool? CheckShowDialogOposAusgleich(System.Windows.Interop.IWin32Window owner, IBuchungMaskeBaseManagement management, IBuchung buchung, BuchungOposAusgleichBehaviour behaviour, out IList<BuchungBilanz> ausgleichsBuchungen, out string error)
		{
			// Returns null when no open-item settlement applies. Otherwise it returns the result
			// of validation, the dialog or the generation. ausgleichsBuchungen receives the
			// generated settlement entries, and error receives the generation or validation
			// message.
			if (management == null)
				throw new ArgumentNullException("management");
			if (buchung == null)
				throw new ArgumentNullException("buchung");

			ausgleichsBuchungen = null;
			error = null;
			if (buchung.IsDauerbuchungOrRechnungsabgrenzung())
				return null;

			var hbuchung = buchung as IHauptBuchung;
			var isTeilbuchung = buchung is BuchungsaufteilungTeilbuchung;
			var hasTeilbuchungen = hbuchung != null ? hbuchung.Teilbuchungen.Count > 0 : false;
			// Save generates entries and is allowed only for main entries. A part entry, or
			// anything that is not an IHauptBuchung, throws.
			if ((hbuchung == null || isTeilbuchung) && behaviour == BuchungOposAusgleichBehaviour.Save)
				throw new ArgumentException("Das Speichern darf nicht für Teilbuchungen verwendet werden.", "behaviour");

			// A split main entry may have no counter account. Any other entry needs both accounts.
			if (buchung.KontoId == 0L || (buchung.GKontoId == 0L && !hasTeilbuchungen))
				return null;

			// Nur im Fibu-Kontext
			if (!management.Management.IsFibuMaskeAktiv)
				return null;

			// Save needs a BuchungBilanz because validation and the dialog take that type.
			var buchungBilanz = buchung as BuchungBilanz;
			if (buchungBilanz == null && behaviour == BuchungOposAusgleichBehaviour.Save)
				return null;

			var konto = buchung.Konto;
			if (konto == null)
				management.Management.CheckLoadKonten(new long[] { buchung.KontoId }, false).TryGetValue(buchung.KontoId, out konto);

			var gkonto = buchung.GKonto;
			if (gkonto == null && buchung.GKontoId > 0L)
				management.Management.CheckLoadKonten(new long[] { buchung.GKontoId }, false).TryGetValue(buchung.GKontoId, out gkonto);

			if (konto == null || (gkonto == null && !hasTeilbuchungen))
				return null;

			// The open-item account is the account side when it carries an invoice or payment
			// assignment, and otherwise the counter side.
			var oposId = (long?)null;
			var zuweisung = management.Management.GetKontenZuweisung((buchung as BuchungBilanzBase), false, true);
			if (buchung.KontoId > 0L && (zuweisung & (BuchungKontenzuweisungen.KontoRechnung | BuchungKontenzuweisungen.KontoZahlung)) != 0)
				oposId = konto.Id;
			else if (buchung.GKontoId > 0L && (zuweisung & (BuchungKontenzuweisungen.GKontoRechnung | BuchungKontenzuweisungen.GKontoZahlung)) != 0)
				oposId = gkonto.Id;

			// With no open-item account, the entry's open-item list is cleared. Only split entries
			// continue, because their parts may still need settling.
			if (!oposId.HasValue)
			{
				buchung.ZusatzInfo.OposListClear();
				if (!hasTeilbuchungen)
					return null;
			}

			// The open-item dialog and its check take a BuchungBilanz only; other entries have
			// nothing to show.
			if (buchungBilanz == null)
				return null;

			if (management.Management.DataFactory.ApplicationModel.ApplicationScenario != Vallalia.Applications.ApplicationScenario.ViewModelDesign && DataFactoryRegistrar.Current == null)
				DataFactoryRegistrar.Register(management.Management.DataFactory);

			// For Save, a successful server validation generates the entries directly, with no
			// dialog. A failed validation of a split entry returns false with the server message.
			// A failed validation of an unsplit entry falls through to the dialog.
			if (behaviour == BuchungOposAusgleichBehaviour.Save)
			{
				var serverRet = new OposAusgleichService().Validate(buchungBilanz);
				if (serverRet?.HasSucceeded == true)
					return CreateOposBuchungen(hbuchung, out ausgleichsBuchungen, out error);
				else if (hasTeilbuchungen)
				{
					error = serverRet?.Message;
					return false;
				}
			}
			else if (behaviour == BuchungOposAusgleichBehaviour.OnlyShowOnValidationError)
			{
				// For OnlyShowOnValidationError, the dialog appears only when validation does not
				// succeed.
				var serverRet = new OposAusgleichService().Validate(buchungBilanz);
				if (serverRet?.HasSucceeded == true)
					return true;
			}

			// When the owner is a WinForms form or control, the dialog is placed over the lower
			// half of its form. For example, a form at (100, 200) sized 800×600 gives a rectangle
			// at (100, 500) sized 800×300. The point is converted to screen coordinates when the
			// form has a parent.
			var f = owner as Form ?? (owner as Control)?.FindForm();
			Rect? rect = null;
			if (f != null)
			{
				var pos = new System.Drawing.Point(f.Location.X, f.Location.Y + f.Height / 2);
				if (f.Parent != null)
					pos = f.Parent.PointToScreen(pos);
				rect = new Rect(new System.Windows.Point(pos.X, pos.Y), new System.Windows.Size(f.Width, f.Height / 2d));
			}

			(buchungBilanz as System.ComponentModel.ISupportInitialize)?.BeginInit();
			// Missing fiscal year, account and counter account objects are filled in from objects
			// already loaded, but only when the ids match. The assignments are bracketed by
			// BeginInit/EndInit when the entry supports ISupportInitialize.
			if (management.Management.Wirtschaftsjahr != null && buchungBilanz.Wirtschaftsjahr == null && buchungBilanz.WirtschaftsjahrId > 0L &&
				buchungBilanz.WirtschaftsjahrId == management.Management.Wirtschaftsjahr.Id)
			{
				buchungBilanz.Wirtschaftsjahr = management.Management.Wirtschaftsjahr;
			}
			if (konto != null && buchungBilanz.Konto == null && buchungBilanz.KontoId > 0L && buchungBilanz.KontoId == konto.Id)
			{
				buchungBilanz.Konto = konto;
			}
			if (gkonto != null && buchungBilanz.GKonto == null && buchungBilanz.GKontoId > 0L && buchungBilanz.GKontoId == gkonto.Id)
			{
				buchungBilanz.GKonto = gkonto;
			}
			(buchungBilanz as System.ComponentModel.ISupportInitialize)?.EndInit();

			// Show returns the dialog result as it is. The other behaviours need a confirmed
			// dialog and a successful generation to return true.
			var ret = OposAusgleichStarter.ShowAsDialog(owner, buchungBilanz, null, rect);
			if (behaviour != BuchungOposAusgleichBehaviour.Show)
				return ret == true && CreateOposBuchungen(hbuchung, out ausgleichsBuchungen, out error);
			return ret;
		}

		/// <summary>
		/// Ruft den Service auf und erstellt die OP-Ausgleichbuchungen.
		/// </summary>
		private static bool CreateOposBuchungen(IHauptBuchung buchung, out IList<BuchungBilanz> ausgleichsBuchungen, out string error)
		{
			// The out list stays null unless Generate succeeds. GetBuchungen is read only after
			// that success.
			OposAusgleichService service = new OposAusgleichService();
			ausgleichsBuchungen = null;
			if (!service.Generate(buchung, out error))
				return false;
			ausgleichsBuchungen = service.GetBuchungen();
			return true;
		}

		/// <summary>
		/// Prüft und zeigt die MaskeHinweise an.
		/// </summary>
		public static bool CheckShowDialogMaskeHinweise(IWin32Window owner, IBuchungMaskeBaseManagement management, BuchungBilanzBase buchung)
		{
			// Runs a chain of warnings with Yes/No questions, and the first refusal returns false.
			// Entries without a loadable account return false. Split main entries return true
			// before any warning is shown.
			if (management == null)
				throw new ArgumentNullException("management");
			if (buchung == null)
				throw new ArgumentNullException("buchung");

			if (buchung.KontoId == 0L)
				return false;

			var konto = buchung.Konto;
			if (konto == null)
				management.Management.CheckLoadKonten(new long[] { buchung.KontoId }, false).TryGetValue(buchung.KontoId, out konto);
			if (konto == null)
				return false;

			// A main entry that already has parts returns true here, before the counter account
			// and all later checks.
			var hauptbuchung = buchung as BuchungBilanz;
			if (hauptbuchung != null && hauptbuchung.Teilbuchungen.Count > 0)
				return true;
			if (buchung.GKontoId == 0L)
				return false;
			var gkonto = buchung.GKonto;
			if (gkonto == null)
				management.Management.CheckLoadKonten(new long[] { buchung.GKontoId }, false).TryGetValue(buchung.GKontoId, out gkonto);
			if (gkonto == null)
				return false;
			var skonto = konto as Sachkonto;
			var sgkonto = gkonto as Sachkonto;
			var pkonto = konto as Personenkonto;
			var pgkonto = gkonto as Personenkonto;

			// Only saved entries in the Fibu mask are checked for existing reconciliations, and a
			// found reconciliation asks for confirmation.
			if (buchung.Id > 0L && management.Management.IsFibuMaskeAktiv && management.Management.LoadAbstimmungen(management.Management.Wirtschaftsjahr.Id, new long[] { buchung.Id }).Count > 0 &&
				MessageBox.Show(owner, "Die Buchung ist bereits abgestimmt!\r\nTrotzdem korrigieren?", "Korrektur/Löschen Buchung", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return false;
			}

			if (!management.Management.MaskeSettings.IgnoreErlKredOrAufwDeb)
			{
				// Pairs one Sachkonto with one personal account. If the account side is personal
				// and the counter side is a Sachkonto, those two are taken; otherwise the counter
				// side's personal account and the account side's Sachkonto are taken. When either
				// is null, the check is skipped.
				var sk = pkonto != null && sgkonto != null ? sgkonto : skonto;
				var pk = pkonto != null && sgkonto != null ? pkonto : pgkonto;
				if (sk != null && pk != null)
				{
					// A Debitor against an export, intra-EU or flat-rate tax area, or a Kreditor
					// against Innergemeinschaftlich or SonstigeLeistung, asks before booking. The
					// current account data is used, not the data at the entry's date.
					if (pk.Typ == KontenTypen.Debitor)
					{
						if (sk.CurrentDaten.Steuerbereich == Steuerbereiche.InnergemEUSteuerpflichtEU ||
							sk.CurrentDaten.Steuerbereich == Steuerbereiche.InnergemEUSteuerpflichtEUAnders ||
							sk.CurrentDaten.Steuerbereich == Steuerbereiche.InnergemEUSteuerfreiEU ||
							sk.CurrentDaten.Steuerbereich == Steuerbereiche.AusserhalbEU ||
							sk.CurrentDaten.Steuerbereich == Steuerbereiche.AusserhalbEUSteuerfrei ||
							sk.CurrentDaten.Steuerbereich == Steuerbereiche.PauschalisierungLandForst)
						{
							var converter = new DescriptiveEnumConverter(typeof(Steuerbereiche));
							if (MessageBox.Show(owner, "Buchung Debitor an Steuerbereich '" + converter.ConvertToString(sk.CurrentDaten.Steuerbereich) + "' nicht zulässig.\r\nTrotzdem buchen?", "Buchung Debitor", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
								return false;
						}
					}
					if (pk.Typ == KontenTypen.Kreditor)
					{
						if (sk.CurrentDaten.Steuerbereich == Steuerbereiche.Innergemeinschaftlich ||
							sk.CurrentDaten.Steuerbereich == Steuerbereiche.SonstigeLeistung)
						{
							var converter = new DescriptiveEnumConverter(typeof(Steuerbereiche));
							if (MessageBox.Show(owner, "Buchung Kreditor an Steuerbereich '" + converter.ConvertToString(sk.CurrentDaten.Steuerbereich) + "' nicht zulässig.\r\nTrotzdem buchen?", "Buchung Kreditor", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
								return false;
						}
					}
				}
			}

			// Reminds about the due date for credit-note-like combinations: a personal account
			// type on one side, a tax area on the other, and a matching debit/credit direction.
			// Only an explicit No aborts.
			if (!buchung.IsDauerbuchungOrRechnungsabgrenzung() && management.Management.MaskeSettings.CheckFaelligkeitsdatumGutschrift)
			{
				if ((pgkonto != null && pgkonto.Typ == KontenTypen.Debitor && skonto != null && skonto.CurrentDaten.Steuerbereich == Steuerbereiche.Innergemeinschaftlich && buchung.SollHaben == SollHabenKennzeichen.Soll) ||
					(pgkonto != null && pgkonto.Typ == KontenTypen.Kreditor && skonto != null && skonto.CurrentDaten.Steuerbereich == Steuerbereiche.AusserhalbEU && buchung.SollHaben == SollHabenKennzeichen.Haben) ||
					(pkonto != null && pkonto.Typ == KontenTypen.Debitor && sgkonto != null && sgkonto.CurrentDaten.Steuerbereich == Steuerbereiche.Innergemeinschaftlich && buchung.SollHaben == SollHabenKennzeichen.Haben) ||
					(pkonto != null && pkonto.Typ == KontenTypen.Kreditor && sgkonto != null && sgkonto.CurrentDaten.Steuerbereich == Steuerbereiche.AusserhalbEU && buchung.SollHaben == SollHabenKennzeichen.Soll))
				{
					if (MessageBox.Show(owner, "Bitte beachten Sie bei Gutschriften das Fälligkeitsdatum.\r\nIst das Fälligkeitdatum in Ordnung?",
						"Fälligkeitsdatum bei Gutschriften", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					{
						return false;
					}
				}
			}

			// The duplicate Belegnummer check runs unless the setting is False. True also matches
			// the Belegdatum. Default passes DateTime.MinValue instead of a date.
			if (!buchung.IsDauerbuchungOrRechnungsabgrenzung() && management.Management.MaskeSettings.CheckOposBelegnummer != BooleanDefaultable.False)
			{
				if (pgkonto != null || pkonto != null)
				{
					if (management.Management.IsFibuMaskeAktiv)
					{
						var zuweisung = management.Management.GetKontenZuweisung(buchung, false, true);
						if ((zuweisung & BuchungKontenzuweisungen.KontoRechnung) == BuchungKontenzuweisungen.KontoRechnung ||
							(zuweisung & BuchungKontenzuweisungen.GKontoRechnung) == BuchungKontenzuweisungen.GKontoRechnung)
						{
							// The counter side's personal account takes precedence when both sides
							// are personal.
							var pk = pgkonto != null ? pgkonto : pkonto;
							// The check applies only when either side has an invoice assignment,
							// and only counts already existing open-item entries.
							if (management.Management.CountOposBuchungen(buchung.MandantId, pk.Id, buchung.Belegnummer,
								management.Management.MaskeSettings.CheckOposBelegnummer == BooleanDefaultable.True ? buchung.Belegdatum : DateTime.MinValue, true) > 0)
							{
								if (MessageBox.Show(owner, "Für diese Belegnummer existiert bereits eine Buchung.\r\nSoll die Belegnummer trotzdem verwendet werden?",
									"Belegnummer verwenden?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
								{
									return false;
								}
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Prüft und zeigt den Buchungsaufteilung-Dialog an.
		/// </summary>
		public static bool? CheckShowDialogBuchungsaufteilung(IWin32Window owner, IBuchungMaskeBaseManagement management, long selectTeilbuchungId)
		{
			// Works on the mask's main entry. Returns null when splitting does not apply,
			// otherwise whether the split dialog was confirmed.
			if (management == null)
				throw new ArgumentNullException("management");
			if (management.BuchungHaupt == null)
				throw new ArgumentNullException("BuchungHaupt");

			if (!management.Management.IsFibuMaskeAktiv)
				return null;

			var buchung = management.BuchungHaupt;
			if (buchung.IsDauerbuchungOrRechnungsabgrenzung())
				return null;
			// The main entry must have an account and no counter account. A saved entry must
			// already have parts, and an unsplit entry needs a non-zero amount. For example, a new
			// entry with Konto set, GKonto 0 and amount 100 passes; setting a GKonto returns null.
			if ((buchung.Id > 0L && buchung.Teilbuchungen.Count == 0) || buchung.KontoId == 0L || buchung.GKontoId != 0L || (buchung.Teilbuchungen.Count == 0 && buchung.Betrag == decimal.Zero))
				return null;
			if (!management.Management.CheckLoadKonten(new long[] { buchung.KontoId }, false).TryGetValue(buchung.KontoId, out var kto))
				return null;
			// The dialog is offered for entries that already have parts, for personal accounts, or
			// for money accounts.
			var show = buchung.Teilbuchungen.Count > 0;
			if (kto is Personenkonto)
				show = true;
			else if (kto is Sachkonto sk && sk.IsGeldkonto)
				show = true;
			if (!show)
				return null;

			using (var dialog = new BuchungAufteilungForm(management, selectTeilbuchungId))
			{
				return dialog.ShowDialog(owner) == DialogResult.OK;
			}
		}

		/// <summary>
		/// Zeigt den FibuJahreswechselWindow Dialog an.
		/// </summary>
		public static bool ShowDialogFibuJahreswechsel(IWin32Window owner, FibuJahreswechselBaseManagement management, out bool stammdatenChangedExcludedNextWj)
		{
			if (management == null)
				throw new ArgumentNullException("management");

			// GetValueOrDefault turns a null dialog result into false. The flag is read before the
			// window is disposed.
			var ret = false;
			using (var dialog = new FibuJahreswechselWindow(management))
			{
				if (owner != null)
					new WindowInteropHelper(dialog).Owner = owner.Handle;
				ret = dialog.ShowDialog().GetValueOrDefault();
				stammdatenChangedExcludedNextWj = dialog.StammdatenChangedExcludedNextWj;
			}
			return ret;
		}

		// The WPF window is held in a class of its own, so that BuchungUtils also loads where WPF does not (Mono).
		private static class Konteninfo
		{
			/// <summary>
			/// The one account-info window shared by all calls. Null or IsClosed means a new window
			/// is needed.
			/// </summary>
			internal static BuchungMaskeKonteninfoWindow Window;
		}

		/// <summary>
		/// Zeigt die Konteninformationen an oder schließt sie.
		/// </summary>
		public static void ShowOrCloseKonteninfos(IWin32Window owner, IBuchungMaskeBaseManagement management, bool closeIt, BuchungMaskeControlFields? showField)
		{
			// An open window that was last filled for a different management is closed and
			// replaced.
			var close = Konteninfo.Window != null && !Konteninfo.Window.IsClosed && !(Konteninfo.Window.LastManagement == management);
			if (closeIt || close || management == null)
			{
				if (Konteninfo.Window != null && !Konteninfo.Window.IsClosed)
				{
					Konteninfo.Window.Close();
					Konteninfo.Window = null;
				}
				if (closeIt || management == null)
					return;
			}
			// Passing closeIt, or a null management, only closes the window. Otherwise the
			// existing window is reused or a new one is created, and then refreshed for the given
			// field.
			if (Konteninfo.Window == null || Konteninfo.Window.IsClosed)
			{
				Konteninfo.Window = new BuchungMaskeKonteninfoWindow();
				if (owner != null)
				{
					new WindowInteropHelper(Konteninfo.Window).Owner = owner.Handle;

					var form = Control.FromHandle(owner.Handle)?.FindForm();
					if (form != null)
					{
						var pos = form.Location;
						if (form.Parent != null)
							pos = form.Parent.PointToScreen(pos);
						// A new window is aligned with the bottom-left corner of the owner form.
						// For example, a form top of 100, a form height of 700 and a window height
						// of 250 give a top of 550.
						pos = new System.Drawing.Point(pos.X, pos.Y + (form.Height - (int)Konteninfo.Window.Height));
						Konteninfo.Window.Left = pos.X;
						Konteninfo.Window.Top = pos.Y;
					}
				}
			}
			Konteninfo.Window.ShowBuchungKonteninfos(management, showField);
		}
		
		/// <summary>
		/// Erhöht den Belegnummer bzw. Belegnummer2.
		/// </summary>
		public static bool IncreaseBeleg(BuchungBilanz buchung, bool forBelegnummer2)
		{
			if (buchung == null)
				throw new ArgumentNullException("buchung");

			// Only a run of digits at the very end of the number is matched. A number without
			// trailing digits is left unchanged and returns false.
			var reg = new Regex("(?'Nr'[0-9]+)$");
			var bRet = false;
			// The last number is incremented and zero-padded to at least its old length. "RE-0099"
			// becomes "RE-0100", while "A999" becomes "A1000". Digits too long to parse as a long
			// are left as they are and return false.
			MatchEvaluator abk = me =>
			{
				if (me.Success && me.Groups["Nr"].Success)
				{
					long n = 0L;
					if (bRet = long.TryParse(me.Groups["Nr"].Value, out n))
						return (n + 1L).ToString(new string('0', me.Groups["Nr"].Value.Length));
				}
				return me.Value;
			};

			if (!forBelegnummer2)
			{
				if (!string.IsNullOrEmpty(buchung.Belegnummer))
					buchung.Belegnummer = reg.Replace(buchung.Belegnummer, abk);
			}
			else
			{
				if (!string.IsNullOrEmpty(buchung.Belegnummer2))
					buchung.Belegnummer2 = reg.Replace(buchung.Belegnummer2, abk);
			}
			// Reports whether an increment took place, because bRet is set only inside the
			// evaluator, which runs only on a match.
			return bRet;
		}

		/// <summary>
		/// Zeigt den Buchungskommentare-Dialog an.
		/// </summary>
		public static void ShowDialogKommentare(IWin32Window owner, IKommentareManagement management, BuchungBilanz buchung, bool infoBriefEnabled, bool? createNew)
		{
			if (buchung == null)
				throw new ArgumentNullException("buchung");

			using (var dialog = new KommentareForm(management))
			{
				// Search dates use Belegdatum only when the entry belongs to the fiscal year of
				// the comments management. Otherwise the default dates are used.
				var sd = BuchungSearchDates.OnlyBelegdatum;
				if (buchung.WirtschaftsjahrId != (management.KommentareWirtschaftsjahr?.Id ?? 0L))
					sd = BuchungSearchDates.Default;
				dialog.Text = buchung.Zusatztext;
				dialog.DisplayKommentare(sd, GliederungKontoKommentar.ReweKommentarZuordnung.Buchung, buchung.ZusatzInfo.Kommentare, infoBriefEnabled, createNew);
				dialog.ShowDialog(owner);
				// The entry's comments are replaced by the dialog's edited list after it closes,
				// whatever the dialog result.
				buchung.ZusatzInfo.Kommentare.Clear();
				buchung.ZusatzInfo.Kommentare.AddRange(dialog.EditKommentare);
			}
		}

		#region Private Helfer

		/// <summary>
		/// Gibt die Regel für die OP-Suche zurück.
		/// </summary>
		private static OposSearchRules GetOposSearchRule(IBuchungBase buchung, bool isFindBetrag)
		{
			// A null entry or an unknown source yields None.
			var quelle = buchung?.Quelle;
			if (quelle.HasValue)
			{
				switch (quelle.Value)
				{
					case Buchungsquellen.Scan:
					case Buchungsquellen.PlugIn:
						if (!isFindBetrag)
							return OposSearchRules.None;
						// Entries from scan or plug-in sources include pending open items, but
						// only for amount searches. Belegnummer searches use None.
						return OposSearchRules.InclutePendend;
				}
			}
			return OposSearchRules.None;
		}

		#endregion
	}
}
