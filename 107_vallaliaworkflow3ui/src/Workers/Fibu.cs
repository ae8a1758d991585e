/*
 * Drives the finance actions of a workflow item. Transferieren and Buchen share one preparation:
 * they evaluate the selected text bricks into ErfassungsText, prompting through the workflow's
 * InputFunc. They then give each position a booking text and fill in missing tax key, counter
 * account, cost centre and cost unit from their ids before calling DataModel.Transfer or
 * DataModel.Buchen. Datevven runs the brick step on the dispatcher, asks for a ZIP target and
 * calls DataModel.Datevven. A success with no errors passes through Cockpitten, while Ueberweisen
 * returns a fixed failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Vallalia.Common.Ui.Utils;
using Vallalia.Common.OsTools.Text;

using Vallalia.Rechnungswesen;
using vallalia.workflow3.ui.Properties;
using vallalia.workflow3.ui.Models;
using vallalia.workflow3.ui.Models.Bausteine;
using vallalia.workflow3.ui.Dialogs;
using Vallalia.Workflow;
using System.IO.Compression;
using vallalia.workflow3.ui.ViewModels;
using System.Windows;

namespace vallalia.workflow3.ui.Workers
{
	static class Fibu
	{
		/// <summary>
		/// Always returns false with one German message, leaving the ref account untouched.
		/// </summary>
		public static bool Ueberweisen(WorkflowItemModel item, TextBausteinModel bausteine, MandantContainer mc, ref Konto interimsKonto, out List<string> error)
		{
			error = new List<string>() { "Funktion momentan nicht verfügbar." };
			return false;
		}

		public static bool Transferieren(WorkflowItemModel item, TextBausteinModel bausteine, Konto interimsKonto, out List<string> error)
		{
			error = new List<string>();
			var erg = item.EvalBricks(bausteine.AuswahlFelder.ToList(), ref error, out var txt, (arg, parentWindow) =>
			{
				return item.WorkflowModel.InputFunc(arg, parentWindow);
			});
			// A failed brick evaluation returns before any position is changed or anything is
			// transferred.
			if (erg == false)
			{
				return false;
			}

			((WorkflowObjekt)item.WorkflowObjekt).ErfassungsText = txt;
			foreach (var belegPosition in item.BelegModel.Positions)
			{
				if (belegPosition == null)
				{
					continue;
				}
				belegPosition.BuchungsText = belegPosition.EvalBricks(bausteine.AuswahlFelder.ToList(), (arg, parentWindow) => { return item.WorkflowModel.InputFunc(arg, parentWindow); }, item.SystemModel.Parent);

				// Each reference is looked up only when the object is null and its id is non-zero,
				// so an id of 0 leaves it null.
				if (belegPosition.Position.Steuerschluessel == null)
				{
					if (belegPosition.Position.SteuerschluesselId != 0)
					{
						// Without a selected Mandant the lookup uses chart id 0. An id missing
						// from the dictionary, for example 7 when only 1 and 2 exist, sets null.
						belegPosition.Position.Steuerschluessel =
							item.DataModel.GetSteuerschluessels(item.SelectedMandant?.KontenplanId ?? 0).TryGetValue(belegPosition.Position.SteuerschluesselId, out var steuerschluessel) ? steuerschluessel?.Steuerschluessel : null;
					}
				}

				if (belegPosition.Position.Gegenkonto == null)
				{
					if (belegPosition.Position.GegenkontoId != 0)
					{
						// Takes the first Sachkonto entry with a matching Id; no match, or a Konto
						// that is not a Sachkonto, gives null.
						belegPosition.Position.Gegenkonto = item.SelectedMandant.Sachkonten.Values.FirstOrDefault(sk => sk.Id == belegPosition.Position.GegenkontoId)?.Konto as Sachkonto;
					}
				}

				if (belegPosition.Position.Kostenstelle == null)
				{
					if (belegPosition.Position.KostenstelleId != 0)
					{
						belegPosition.Position.Kostenstelle = item.SelectedMandant.GetKostenstelleById(belegPosition.Position.KostenstelleId);
					}
				}

				if (belegPosition.Position.Kostentraeger == null)
				{
					if (belegPosition.Position.KostentraegerId != 0)
					{
						belegPosition.Position.Kostentraeger = item.SelectedMandant.GetKostentraegerById(belegPosition.Position.KostentraegerId);
					}
				}
			}

			// Transfer's out parameter replaces the list filled by EvalBricks, so only its own
			// messages decide the check below.
			var ret = item.DataModel.Transfer(item, interimsKonto, item.WorkflowModel.SystemModel.Ini.KommentareInBuchungUebernehmen, out error);
			if (ret && error.Count == 0)
				return Cockpitten(item);
			return ret;
		}

		/// <summary>
		/// Same preparation as Transferieren, ending in DataModel.Buchen instead of Transfer.
		/// </summary>
		public static bool Buchen(WorkflowItemModel item, TextBausteinModel bausteine, Konto interimsKonto, bool bezahlt, out List<string> error)
		{
			error = new List<string>();
			var erg = item.EvalBricks(bausteine.AuswahlFelder.ToList(), ref error, out var txt, (arg, parentWindow) =>
			{
				return item.WorkflowModel.InputFunc(arg, parentWindow);
			});
			if (erg == false)
			{
				return false;
			}

			((WorkflowObjekt)item.WorkflowObjekt).ErfassungsText = txt;
			foreach (var belegPosition in item.BelegModel.Positions)
			{
				if (belegPosition == null)
				{
					continue;
				}
				belegPosition.BuchungsText = belegPosition.EvalBricks(bausteine.AuswahlFelder.ToList(), (arg, parentWindow) => { return item.WorkflowModel.InputFunc(arg, parentWindow); }, item.SystemModel.Parent);

				if (belegPosition.Position.Steuerschluessel == null)
				{
					if (belegPosition.Position.SteuerschluesselId != 0)
					{
						belegPosition.Position.Steuerschluessel =
							item.DataModel.GetSteuerschluessels(item.SelectedMandant?.KontenplanId ?? 0).TryGetValue(belegPosition.Position.SteuerschluesselId, out var steuerschluessel) ? steuerschluessel?.Steuerschluessel : null;
					}
				}

				if (belegPosition.Position.Gegenkonto == null)
				{
					if (belegPosition.Position.GegenkontoId != 0)
					{
						belegPosition.Position.Gegenkonto = item.SelectedMandant.Sachkonten.Values.FirstOrDefault(sk => sk.Id == belegPosition.Position.GegenkontoId)?.Konto as Sachkonto;
					}
				}

				if (belegPosition.Position.Kostenstelle == null)
				{
					if (belegPosition.Position.KostenstelleId != 0)
					{
						belegPosition.Position.Kostenstelle = item.SelectedMandant.GetKostenstelleById(belegPosition.Position.KostenstelleId);
					}
				}

				if (belegPosition.Position.Kostentraeger == null)
				{
					if (belegPosition.Position.KostentraegerId != 0)
					{
						belegPosition.Position.Kostentraeger = item.SelectedMandant.GetKostentraegerById(belegPosition.Position.KostentraegerId);
					}
				}
			}

			// A true result with entries in error is returned as is, so the caller sees success
			// while Cockpitten is skipped.
			var ret = item.DataModel.Buchen(item, interimsKonto, item.WorkflowModel.SystemModel.Ini.KommentareInBuchungUebernehmen, out error);
			if (ret && error.Count == 0)
				return Cockpitten(item);
			return ret;
		}

		/// <summary>
		/// The whole body runs through Dispatcher.Sync at Background priority with error passed in
		/// as e, and the lambda's result is returned.
		/// </summary>
		public static bool Datevven(WorkflowItemModel item, TextBausteinModel bausteine, Konto interimsKonto, bool bezahlt, string erzeuger, out List<string> error)
		{
			error = new List<string>();
			return item.WorkflowModel.SystemModel.Dispatcher.Sync(new Func<List<string>, bool>((e) =>
			{
				var erg = item.EvalBricks(bausteine.AuswahlFelder.ToList(), ref e, out var txt, (arg, parentWindow) =>
				{
					return item.WorkflowModel.InputFunc(arg, parentWindow);
				});
				if (erg == false)
				{
					return false;
				}

				var directory = PcSettings.Default.TorderelExportDir.NullSet() ?? Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
				// The suggested name joins the item id and the current time, so item 42 gives
				// workflow_42_ plus the timestamp and .zip.
				var zipFile = Utilities.SaveFileDialogEx((Window)item.WorkflowModel.ParentWindow, "Torderel ZIP Datei speichern", $"workflow_{item.Id}_{DateTime.Now:yyyy.MM.dd_HH.mm.ss}.zip", ".zip", new List<Tuple<string, string>>()
				{
					new Tuple<string, string>("ZIP-Archiv", "*.zip")
				}, ref directory);
				// An empty path returns false before the directory is remembered or ErfassungsText
				// is set.
				if (string.IsNullOrEmpty(zipFile))
				{
					return false;
				}
				// directory comes back by ref from the dialog and is kept as the start folder for
				// the next export.
				PcSettings.Default.TorderelExportDir = directory;

				((WorkflowObjekt)item.WorkflowObjekt).ErfassungsText = txt;

				var ret = item.DataModel.Datevven(item, zipFile, interimsKonto, erzeuger, bezahlt, ref e);
				if (ret && e.Count == 0)
					return Cockpitten(item);
				return ret;
			}), error, DispatcherPriority.Background);
		}

		/// <summary>
		/// Returns true without calling DataModel when either GUID is empty. With both set, the
		/// object and its document are handed on, and that call's result becomes the caller's
		/// result.
		/// </summary>
		private static bool Cockpitten(WorkflowItemModel item)
		{
			if (((WorkflowObjekt)item.WorkflowObjekt).EmpfaengerCockpitProzessGuid == Guid.Empty || ((WorkflowObjekt)item.WorkflowObjekt).EmpfaengerCockpitAufgabenGuid == Guid.Empty)
				return true;
			return item.SystemModel.DataModel.Cockpitten(item.WorkflowObjekt, ((WorkflowObjekt)item.WorkflowObjekt).Dokument);
		}
	}
}
