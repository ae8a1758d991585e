/*
 * Fills a placeholder with a BM table, either the whole table as RTF or the value of one named
 * cell. GetBmTabelle reads the table number, source, cell name and Boolean1 arguments;
 * GetKuerzelValue, IsSelectable and SelectionDialog all rely on it. SelectionDialog lets the user
 * edit a loaded table and stores the result in bmTabelle. The next GetBMTabelle call with the same
 * table number uses that stored table instead of loading it, then clears the field, so a dialog
 * result serves one value only. The license check result is cached per instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Vallalia.Common;

using Vallalia.Beratung.Wrapper;

using Vallalia.BM.BusinessObjects.Tabellen;
using Vallalia.Common.VallaliaTxTextControl;
using Vallalia.Middleware.ClientServer.BM;
using Vallalia.Middleware.ClientServer.Kanzlei;

namespace Vallalia.Beratung
{
	/// <summary>
	/// Platzhalter für BeratungsManagerTabellen
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class BausteinKuerzelBMTabelle : BausteinKuerzelBase
	{
		#region Constructors

		public BausteinKuerzelBMTabelle(BausteinKuerzelTyp typ) : base(typ) { }

		#endregion Constructors

		#region Properties

		public override BausteinGruppen Gruppe
		{
			get { return BausteinGruppen.Sonstiges; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Only SonstBmTabelle declares arguments: one set made of table number, source, cell name
		/// and Boolean1. Every other type gets an empty list.
		/// </summary>
		public override List<List<ArgumentenNamen>> GetAllowedArguments()
		{
			List<List<ArgumentenNamen>> retValue = new List<List<ArgumentenNamen>>();
			if (Typ == BausteinKuerzelTyp.SonstBmTabelle)
			{
				retValue.Add(new List<ArgumentenNamen>(new[] { ArgumentBMTabelle, ArgumentBMTabelleHerkunft, ArgumentBMZellenname, ArgumentenNamen.Boolean1 }));
			}
			return retValue;
		}

		/// <summary>
		/// Returns exactly one string for SonstBmTabelle and an empty list for any other type.
		/// </summary>
		public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
		{
			List<string> retValue = new List<string>();
			if (Typ == BausteinKuerzelTyp.SonstBmTabelle)
				retValue.Add(GetBMTabelle(arguments, baustein));
			return retValue;
		}

		/// <summary>
		/// Computes the result once and caches it in hasBMLizenz. It is true if any of the three
		/// license keys is valid. Later calls return the cached value whatever wmdrive they pass.
		/// </summary>
		internal bool HasBMLizenz(string wmdrive)
		{
			if (!hasBMLizenz.HasValue)
				hasBMLizenz = VallaliaLizenz.KanzleiLizenzOk(wmdrive, VallaliaLizenzKey.Beratungsmanager)
					|| VallaliaLizenz.KanzleiLizenzOk(wmdrive, VallaliaLizenzKey.BeratungsmanagerOld)
					|| VallaliaLizenz.KanzleiLizenzOk(wmdrive, VallaliaLizenzKey.Rating);
			return hasBMLizenz.Value;
		}

		/// <summary>
		/// Missing arguments get defaults: empty cell name, table 0, Boolean1 false and source
		/// Archiv. Returns false when no table number is given, or when the source is negative but
		/// not -1. The source maps as -1 to Hmdarchiv, 0 to Archiv and any positive value to
		/// Mandant; for example, 2 gives Mandant.
		/// </summary>
		private bool GetBmTabelle(Baustein pmbs, ArgumentNameCollection arguments, out uint tabelleNr, out BMTabelleSource tabelleSource, out string zellenName, out bool mitAusw)
		{
			zellenName = arguments[ArgumentBMZellenname] != null ? arguments[ArgumentBMZellenname].Text : string.Empty;
			// The decimal-to-uint cast drops fractions (12.7 becomes 12). A value outside the uint
			// range throws OverflowException.
			tabelleNr = arguments[ArgumentBMTabelle] != null ? (uint)arguments[ArgumentBMTabelle].Zahl : 0;
			mitAusw = arguments[ArgumentenNamen.Boolean1] != null ? arguments[ArgumentenNamen.Boolean1].Boolean : false;
			tabelleSource = BMTabelleSource.Archiv;

			if (tabelleNr == 0)
				return false;

			ArgumentName argTabSource = arguments[ArgumentBMTabelleHerkunft];
			decimal src = argTabSource != null ? argTabSource.Zahl : 0;
			if (src == -1) tabelleSource = BMTabelleSource.Hmdarchiv;
			else if (src == 0) tabelleSource = BMTabelleSource.Archiv;
			else if (src > 0) tabelleSource = BMTabelleSource.Mandant;
			else return false;

			return tabelleNr != 0;
		}

		private string GetBMTabelle(ArgumentNameCollection arguments, Baustein pmbs)
		{
			uint tabelleNr;
			BMTabelleSource tabelleSource;
			string zellenName;
			bool mitAusw;

			if (!GetBmTabelle(pmbs, arguments, out tabelleNr, out tabelleSource, out zellenName, out mitAusw))
				return string.Empty;

			// Loads the table only when none is held or the held one has a different number. A
			// dialog-edited table with the same number is used as it is.
			if (bmTabelle == null || bmTabelle.TabelleNr != tabelleNr)
			{
				Tabelle tabelle = pmbs.GetBMManager().LoadBMTabelle(tabelleNr, tabelleSource);
				// A missing table puts a readable message in place of the value instead of an
				// empty string.
				if (tabelle == null) return string.Format("Tabelle {0} nicht gefunden!", tabelleNr);
				bmTabelle = tabelle;
			}

			string retValue = string.Empty;
			if (bmTabelle != null)
			{
				// Without a cell name the whole table is rendered as RTF; with one, only that
				// cell's value is produced. mitAusw is passed on in both cases.
				if (string.IsNullOrEmpty(zellenName))
					retValue = pmbs.GetBMManager().GenerateRtf(bmTabelle, mitAusw);
				else
					retValue = pmbs.GetBMManager().GenerateCellValue(bmTabelle, zellenName, mitAusw);

				// Clearing the field means the next value is loaded fresh unless another
				// SelectionDialog stores a table first.
				bmTabelle = null;
			}

			return retValue;
		}

		#region Objektauswahlliste im Bausteintext
		/// <summary>
		/// A SonstBmTabelle with valid arguments and no cell name is selectable, with no single
		/// preselected object. Every other case, including a named cell, is left to the base class.
		/// </summary>
		public override bool IsSelectable(Baustein baustein, Bausteintext bausteintext, out string oneSelectableObject)
		{
			if (Typ == BausteinKuerzelTyp.SonstBmTabelle)
			{
				uint tabelleNr;
				BMTabelleSource tabelleSource;
				string zellenName;
				bool mitAusw;

				if (GetBmTabelle(baustein, bausteintext.GetArguments(baustein.CurrentTextTyp()), out tabelleNr, out tabelleSource, out zellenName, out mitAusw))
				{
					if (string.IsNullOrEmpty(zellenName))
					{
						oneSelectableObject = null;
						return true;
					}
				}
			}

			return base.IsSelectable(baustein, bausteintext, out oneSelectableObject);
		}

		/// <summary>
		/// Vergleich Objektauswahl bei zwei Textbausteinfeldern - keine objekteinzelauswahl bei SonstBmtabelle.
		/// </summary>
		/// <param name="baustein"></param>
		/// <param name="btCheck1"></param>
		/// <param name="btCheck2"></param>
		/// <returns></returns>
		public override bool SameSelection(Baustein baustein, Bausteintext btCheck1, Bausteintext btCheck2)
		{
			// Two SonstBmTabelle fields are never reported as the same selection.
			if (btCheck1.Objekt.Typ == BausteinKuerzelTyp.SonstBmTabelle && btCheck1.Objekt.Typ == btCheck2.Objekt.Typ)
				return false;
			else
				return base.SameSelection(baustein, btCheck1, btCheck2);
		}

		public override bool SelectionDialog(Baustein baustein, Bausteintext bausteintext, ref string selected)
		{
			if (bausteintext.Objekt.Typ == BausteinKuerzelTyp.SonstBmTabelle)
			{
				uint tabelleNr;
				BMTabelleSource tabelleSource;
				string zellenName;
				bool mitAusw;

				if (GetBmTabelle(baustein, bausteintext.GetArguments(baustein.CurrentTextTyp()), out tabelleNr, out tabelleSource, out zellenName, out mitAusw))
				{
					// The license is checked only once the arguments are valid. If it is missing,
					// or the table cannot be loaded, a message is shown and false is returned
					// without calling the base.
					if (!HasBMLizenz(baustein.VallaliaLw))
					{
						baustein.ShowDialogMessageBox(
							"Keine BeratungManager Lizenz vorhanden!",
							"Keine BeratungManager Lizenz",
							MessageBoxButtons.OK,
							MessageBoxIcon.Asterisk);
						return false;
					}

					Tabelle tabelle = baustein.GetBMManager().LoadBMTabelle(tabelleNr, tabelleSource);
					if (tabelle == null)
					{
						baustein.ShowDialogMessageBox(
							"Tabelle " + tabelleNr + " konnte nicht gefunden werden.",
							"Tabelle nicht gefunden",
							MessageBoxButtons.OK,
							MessageBoxIcon.Asterisk);
						return false;
					}

					// Only a confirmed dialog stores the edited table for GetBMTabelle. A
					// cancelled dialog falls through to the base implementation.
					if (baustein.GetBMManager().ShowDialogTabelle(ref tabelle, mitAusw))
					{
						bmTabelle = tabelle;
						return true;
					}
				}
			}
			return base.SelectionDialog(baustein, bausteintext, ref selected);
		}

		public override bool PreSelection(Baustein baustein, Bausteintext bausteintext, string selected)
		{
			// Preselection is always off for SonstBmTabelle.
			if (bausteintext.Objekt.Typ == BausteinKuerzelTyp.SonstBmTabelle)
				return false;
			else
				return base.PreSelection(baustein, bausteintext, selected);
		}
		#endregion Objektauswahlliste im Bausteintext

		/// <summary>
		/// Drops the held table in addition to the base cleanup.
		/// </summary>
		protected internal override void ClearOnDispose()
		{
			base.ClearOnDispose();
			bmTabelle = null;
		}

		#endregion Methods

		#region Member

		/// <summary>
		/// Each of these arguments takes a single value: table number and source are numbers, and
		/// the cell name is text.
		/// </summary>
		internal static readonly ArgumentenNamen ArgumentBMTabelle = new ArgumentenNamen(
			240, ArgumentWerteTyp.Zahl, ArgumentenNamen.ValidValues.SingleValue, "BMTabelle");
		internal static readonly ArgumentenNamen ArgumentBMTabelleHerkunft = new ArgumentenNamen(
			241, ArgumentWerteTyp.Zahl, ArgumentenNamen.ValidValues.SingleValue, "BMTabelleHerkunft");
		internal static readonly ArgumentenNamen ArgumentBMZellenname = new ArgumentenNamen(
			244, ArgumentWerteTyp.Text, ArgumentenNamen.ValidValues.SingleValue, "BMZellenname");

		/// <summary>
		/// Null until HasBMLizenz first runs.
		/// </summary>
		private bool? hasBMLizenz = null;

		/// <summary>
		/// Holds a table from SelectionDialog until the next GetBMTabelle consumes and clears it.
		/// </summary>
		private Wrapper.Tabelle bmTabelle;

		#endregion Member
	}
}
