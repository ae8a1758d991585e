/*
 * Resolves the advisor data record for a text block so that advisor placeholders can be filled
 * with single fields such as number, name, address or country. The record is cached in two fields.
 * GetBeraterdaten fills the cache on first use: it tries the advisor linked to the block's client,
 * then falls back to the block's own advisor list. PreSelection and SelectionDialog can also fill
 * the cache from a stored selection key. ClearPreSelection and ClearOnDispose reset the cache so
 * that the next lookup resolves the advisor again.
 */
using System;
using System.Collections.Generic;
using Vallalia.Kanzlei.Forms;
using Vallalia.Rechnungswesen2;
using DrariRia;
using System.Windows.Forms;
using Vallalia.Security;

namespace Vallalia.Beratung
{
	[Serializable]
	internal class BausteinKuerzelBeraterdaten : BausteinKuerzelBase
	{
		/// <summary>
		/// Cached advisor record; it may still be null after a lookup if nothing was found or the
		/// dialog was cancelled.
		/// </summary>
		Beraterdaten beraterdaten;
		/// <summary>
		/// Set once a lookup has run, even with a null result, so GetBeraterdaten neither repeats
		/// the lookup nor shows its dialog again until the cache is cleared.
		/// </summary>
		bool checkedBeraterdaten;

		internal BausteinKuerzelBeraterdaten(BausteinKuerzelTyp typ)
			: base(typ)
		{
		}

		public override BausteinGruppen Gruppe
		{
			get
			{
				return BausteinGruppen.Beraterdaten;
			}
		}

		public override List<List<ArgumentenNamen>> GetAllowedArguments()
		{
			List<List<ArgumentenNamen>> args = new List<List<ArgumentenNamen>>();
			// Only the Beraterdaten type takes an argument: one numeric Zahl1 that selects which
			// field to output.
			if (Typ == BausteinKuerzelTyp.Beraterdaten)
			{
				args.Add(new List<ArgumentenNamen>(new ArgumentenNamen[]{ArgumentenNamen.Zahl1}));
			}
			return args;
		}

		/// <summary>
		/// Always returns a list holding exactly one string, which is empty when no advisor is
		/// found or Zahl1 matches none of the cases.
		/// </summary>
		public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
		{
			List<string> values = new List<string>();
			string value = string.Empty;
			if (Typ == BausteinKuerzelTyp.Beraterdaten)
			{
				Beraterdaten bd = GetBeraterdaten(baustein);
				if (bd != null)
				{
					// A missing Zahl1 argument is read as 0 and cast to BeraterdatenWerte; a value
					// with no matching case leaves value empty.
					switch ((BeraterdatenWerte)(int)(arguments[ArgumentenNamen.Zahl1] != null ? arguments[ArgumentenNamen.Zahl1].Zahl : 0))
					{
						case BeraterdatenWerte.Beraternummer: value = bd.Beraternummer; break;
						case BeraterdatenWerte.Titel: value = bd.Titel; break;
						case BeraterdatenWerte.Vorname: value = bd.Vorname; break;
						case BeraterdatenWerte.Name: value = bd.Name; break;
						case BeraterdatenWerte.Strasse: value = bd.StrasseHausnummerZusatz; break;
						case BeraterdatenWerte.Postleitzahl: value = bd.PLZ; break;
						case BeraterdatenWerte.Ort: value = bd.Ort; break;
						case BeraterdatenWerte.Telefon: value = bd.Telefon; break;
						case BeraterdatenWerte.Fax: value = bd.Fax; break;
						case BeraterdatenWerte.Mail: value = bd.Mail; break;
						case BeraterdatenWerte.Beruf: value = bd.Beruf; break;
						// Without a country set, the name falls back to "Deutschland"; the next
						// case falls back to the code "DE" in the same way.
						case BeraterdatenWerte.Land: value = bd.Land != null ? bd.Land.Name : "Deutschland"; break;
						case BeraterdatenWerte.LandIso: value = bd.Land != null ? bd.Land.ISOCode2 : "DE"; break;
					}
				}
			}
			else
				value = string.Format("Unbekannter Beraterdaten Kürzel {0}!", Typ.Nummer);
			values.Add(value);
			return values;
		}

		/// <summary>
		/// Lookup order: first the client's advisor, if it exists and is not deleted; then the
		/// block's list, where one entry is taken directly and several open a picker.
		/// </summary>
		private Beraterdaten GetBeraterdaten(Baustein baustein)
		{
			if (checkedBeraterdaten)
				return beraterdaten;

			// Pg Berater
			if (baustein.BausteinAdresse.PgMandant != null && baustein.BausteinAdresse.PgMandant.BeraterId > 0)
			{
				// einmalig laden
				if (baustein.BausteinAdresse.PgMandant.Berater == null || !(baustein.BausteinAdresse.PgMandant.Berater is Beraterdaten))
					baustein.GetManagerPool().GetManager<MandantManager>().LoadBerater<Beraterdaten>(new Mandant[]{baustein.BausteinAdresse.PgMandant}, null);

				Beraterdaten pgBerater = baustein.BausteinAdresse.PgMandant.Berater as Beraterdaten;
				if (pgBerater != null && !pgBerater.Geloescht)
				{
					beraterdaten = pgBerater;
					checkedBeraterdaten = true;
					return beraterdaten;
				}
			}

			List<Beraterdaten> beraterdatenColl = baustein.GetBeraterdaten();
			if (beraterdatenColl.Count == 1)
				beraterdaten = beraterdatenColl[0];
			else if (beraterdatenColl.Count > 1)
			{
				// In service mode no dialog can be shown, so with several candidates the result
				// stays null.
				if (AuthContext.Mode != AuthenticationMode.Service)
				{
					using (FormBeraterdaten bd = new FormBeraterdaten(beraterdatenColl, null))
					{
						if (ShowDialog(baustein,bd) == DialogResult.OK)
							beraterdaten = bd.Selected;
					}
				}
			}
			// Marks the cache as filled even for a null result, so a cancelled picker is not shown
			// again.
			checkedBeraterdaten = true;
			return beraterdaten;
		}

		/// <summary>
		/// With several advisors the text is selectable without a fixed key; with exactly one, that
		/// advisor's key is passed out; with none, the base class decides.
		/// </summary>
		public override bool IsSelectable(Baustein baustein, Bausteintext bausteintext, out string oneSelectableObject)
		{
			if (bausteintext.Objekt.Typ == BausteinKuerzelTyp.Beraterdaten)
			{
				List<Beraterdaten> bdColl = baustein.GetBeraterdaten();
				if (bdColl.Count > 1)
				{
					oneSelectableObject = null;
					return true;
				}
				else if (bdColl.Count == 1)
				{
					oneSelectableObject = CreateSelectionKey(bdColl[0]);
					return true;
				}
			}
			return base.IsSelectable(baustein, bausteintext, out oneSelectableObject);
		}

		public override bool SameSelection(Baustein baustein, Bausteintext btCheck1, Bausteintext btCheck2)
		{
			// Any two texts of the Beraterdaten type count as the same selection, whatever their
			// stored keys.
			if (btCheck1.Objekt.Typ == BausteinKuerzelTyp.Beraterdaten &&
				btCheck1.Objekt.Typ == btCheck2.Objekt.Typ)
				return true;

			return base.SameSelection(baustein, btCheck1, btCheck2);
		}

		public override bool SelectionDialog(Baustein baustein, Bausteintext bausteintext, ref string selected)
		{
			// Service mode returns false before the list is read, so no dialog ever opens there.
			if (AuthContext.Mode == Vallalia.Security.AuthenticationMode.Service)
				return false;

			if (bausteintext.Objekt.Typ == BausteinKuerzelTyp.Beraterdaten)
			{
				List<Beraterdaten> bdColl = baustein.GetBeraterdaten();

				// A key whose id matches no advisor leaves value null, and the dialog opens with
				// nothing preselected.
				long selected_id = GetSelectionId(selected);
				Beraterdaten value = null;
				if (selected_id > 0)
				{
					foreach (Beraterdaten bd in bdColl)
					{
						if (bd.Id == selected_id)
						{
							value = bd;
							break;
						}
					}
				}
				using (FormBeraterdaten bd = new FormBeraterdaten(bdColl, value))
				{
					// OK fills the cache and rewrites the key. A cancel falls through to the base
					// class and leaves the cache as it was.
					if (ShowDialog(baustein, bd) == DialogResult.OK)
					{
						checkedBeraterdaten = true;
						beraterdaten = bd.Selected;
						selected = CreateSelectionKey(bd.Selected);
						return true;
					}
				}
			}

			return base.SelectionDialog(baustein, bausteintext, ref selected);
		}

		public override bool PreSelection(Baustein baustein, Bausteintext bausteintext, string selected)
		{
			// Ids of 0 or less, including unparsable keys, skip the search; an id that is not in
			// the list also goes to the base class.
			long selected_id = GetSelectionId(selected);
			if (selected_id > 0)
			{
				List<Beraterdaten> bdColl = baustein.GetBeraterdaten();
				foreach (Beraterdaten bd in bdColl)
				{
					if (bd.Id == selected_id)
					{
						checkedBeraterdaten = true;
						beraterdaten = bd;
						return true;
					}
				}
			}

			return base.PreSelection(baustein, bausteintext, selected);
		}

		public override void ClearPreSelection(Baustein baustein, Bausteintext bausteintext)
		{
			checkedBeraterdaten = false;
			beraterdaten = null;
			base.ClearPreSelection(baustein, bausteintext);
		}

		/// <summary>
		/// Builds the key parsed back by GetSelectionId, e.g. Id 42 gives "PgBdId:42".
		/// </summary>
		private string CreateSelectionKey(Beraterdaten bd)
		{
			return "PgBdId:" + bd.Id;
		}

		private long GetSelectionId(string selectionKey)
		{
			// The prefix is matched ignoring case. When TryParse fails it leaves id at 0, so
			// "pgbdid:17" yields 17 while "PgBdId:x" yields 0.
			if (!String.IsNullOrEmpty(selectionKey) && selectionKey.StartsWith("PgBdId:", StringComparison.OrdinalIgnoreCase))
			{
				long id; 
				long.TryParse(selectionKey.Substring("PgBdId:".Length), out id);
				return id;
			}

			return 0L;
		}

		protected internal override void ClearOnDispose()
		{
			checkedBeraterdaten = false;
			beraterdaten = null;
			base.ClearOnDispose();
		}
	}
}
