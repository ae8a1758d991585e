/*
 * Turns mandant-related text shortcuts into strings, producing one string per mandant that the
 * arguments resolve to. GetKuerzelValue gathers the mandants, falling back to the Baustein's own
 * mandant. It picks an address for each one and then branches on Typ, either reading a property
 * directly or calling a private helper. The bankverbindungen dictionary is the shared state: the
 * bank-connection lookup fills it lazily, SelectionDialog and PreSelection overwrite the entry for
 * the Baustein address, and ClearPreSelection and ClearOnDispose remove entries.
 * CreateSelectionKey writes the key format that GetSelectionId parses, so the two must stay in
 * step.
 */
using System;
using System.Collections.Generic;

using Vallalia.Beratung.Objects;
using Vallalia.BrainChange;
using Vallalia.Common;
using Vallalia.Interop;
using Vallalia.Security;
using Vallalia.Steuern.Formular;
using Vallalia.Stamm;
using Vallalia.Stamm.Objects;
using DrariRia;
using Vallalia.Utils.VTS;
using Vallalia.Utils;
using Vallalia.Security.Authentication;

namespace Vallalia.Beratung
{
	[Serializable]
	internal class BausteinKuerzelMandant : BausteinKuerzelBase
	{
		#region Membervariable

		/// <summary>
		/// Caches the chosen bank connection per mandant address. A null value is cached as well,
		/// so a mandant with no connection, or whose dialog was cancelled, is not resolved or asked
		/// again until its entry is removed.
		/// </summary>
		private readonly Dictionary<BausteinAdresse, BausteinBankverbindung> bankverbindungen = null;

		#endregion Membervariable

		#region Konstruktoren

		internal BausteinKuerzelMandant(BausteinKuerzelTyp typ)
			: base(typ)
		{
			this.bankverbindungen = new Dictionary<BausteinAdresse, BausteinBankverbindung>();
		}

		#endregion Konstruktoren

		#region Eigenschaften

		public override BausteinGruppen Gruppe
		{
			get { return BausteinGruppen.Mandant; }
		}

		#endregion Eigenschaften

		#region Methoden

		/// <summary>
		/// Returns the argument names each shortcut type accepts, and each name matches what
		/// GetKuerzelValue reads. Zahl1 picks the country field, Zahl2 the bank field, Zahl3 with
		/// Boolean1 the communication kind and its long form, Boolean2 the second name, and
		/// Boolean3 the MandName source. MandantUSTId gets an empty outer list, and unlisted types
		/// accept only Mandantenbereich.
		/// </summary>
		public override List<List<ArgumentenNamen>> GetAllowedArguments()
		{
			List<List<ArgumentenNamen>> all = new List<List<ArgumentenNamen>>();

			if (this.Typ == BausteinKuerzelTyp.Hebesatz)
			{
				all.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Jahr, ArgumentenNamen.Mandantenbereich }));
			}
			else if (this.Typ == BausteinKuerzelTyp.MandantLand)
			{
				all.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Mandantenbereich, ArgumentenNamen.Zahl1 }));
			}
			else if (this.Typ == BausteinKuerzelTyp.MandantBankverbindung)
			{
				all.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Zahl2 }));
			}
			else if (this.Typ == BausteinKuerzelTyp.MandantKommunikationsverbindung)
			{
				all.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Zahl3, ArgumentenNamen.Boolean1 }));
			}
			else if (this.Typ == BausteinKuerzelTyp.MandantName || this.Typ == BausteinKuerzelTyp.MandantVorname)
			{
				all.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Mandantenbereich, ArgumentenNamen.Boolean2 }));
			}
			else if (this.Typ == BausteinKuerzelTyp.MandantUSTId)
			{
			}
			else if (this.Typ == BausteinKuerzelTyp.MandantMandName)
			{
				all.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Mandantenbereich, ArgumentenNamen.Boolean3 }));
			}
			else
			{
				all.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Mandantenbereich }));
			}

			return all;
		}

		public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
		{
			List<string> values = new List<string>();

			// If the arguments select no mandant, the Baustein's own mandant is used. This happens
			// only when its address is a VbAdresse with a non-zero Mandantennummer and GetMandant
			// returns a result; otherwise the method returns an empty list.
			List<BausteinAdresse> mandanten = baustein.GetMandanten(arguments);
			if (mandanten.Count == 0)
			{
				// Falls der Mand.bereich leer ist, dann den Baustein-Mandant verwenden, wenn er gefüllt ist 
				if (baustein.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbAdresse)
				{
					if (baustein.BausteinAdresse.VbAdresse.Mandantennummer != 0)
					{
						BausteinAdresse ba = baustein.GetMandant(baustein.BausteinAdresse.VbAdresse.Mandantennummer, true);
						if (ba != null) { mandanten.Add(ba); }
					}
				}
			}

			foreach (BausteinAdresse mand in mandanten)
			{
				BausteinAnschrift ba = null;

				// For Winhmd and Winbilanz the company address is tried first. For every program,
				// the standard address is used when that yields null. ba can still be null, and
				// the address-based types then return an empty string.
				switch (baustein.Programm)
				{
					case BausteinProgramme.Winhmd:
					case BausteinProgramme.Winbilanz:
						ba = baustein.GetAnschrift(mand, BausteinAnschriftTypen.Unternehmensanschrift);
						break;
				}

				if (ba == null)
				{
					ba = baustein.GetAnschrift(mand, BausteinAnschriftTypen.Standard);
				}

				string value = String.Empty;
				// Exactly one value is appended per mandant, even an empty one, so the result
				// lines up index for index with the mandant list.
				if (this.Typ == BausteinKuerzelTyp.MandantAll)
				{
					if (ba != null)
					{
						value = AdressenValueCreator.Adresse(baustein, mand, ba);
					}
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantFirma)
				{
					value = AdressenValueCreator.Firma(baustein, mand);
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantNummer)
				{
					value = mand.Mandantennummer.ToString();
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantMandName)
				{
					// A missing Boolean3 argument counts as false and returns MandantName. When it
					// is true, BezeichnungErweitert of the PgMandant is returned, or an empty
					// string if there is no PgMandant.
					bool mandNameAusMand = arguments[ArgumentenNamen.Boolean3] != null ? arguments[ArgumentenNamen.Boolean3].Boolean : false;
					if (mandNameAusMand == false)
						value = mand.MandantName;
					else
						value = mand.PgMandant != null
							? mand.PgMandant.BezeichnungErweitert
							: string.Empty;
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantAdrAnrede)
				{
					value = mand.PersonAnrede;
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantTitel)
				{
					value = mand.PersonTitel1;
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantTitel2)
				{
					value = mand.PersonTitel2;
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantTitel3)
				{
					value = mand.PersonTitel3;
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantTitel4)
				{
					value = mand.PersonTitel4;
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantName)
				{
					// Boolean2 switches to the second name field; a missing argument means the
					// first name field.
					value = (arguments[ArgumentenNamen.Boolean2] != null ? arguments[ArgumentenNamen.Boolean2].Boolean : false)
						? mand.PersonName2
						: mand.PersonName;
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantVorname)
				{
					value = (arguments[ArgumentenNamen.Boolean2] != null ? arguments[ArgumentenNamen.Boolean2].Boolean : false)
						? mand.PersonVorname2
						: mand.PersonVorname;
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantStrasse)
				{
					if (ba != null)
					{
						value = ba.StrasseNr;
					}
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantPLZ)
				{
					if (ba != null)
					{
						value = ba.Postleitzahl;
					}
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantOrt)
				{
					if (ba != null)
					{
						value = ba.Ort;
					}
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantLand)
				{
					if (ba != null)
					{
						// A missing Zahl1 argument is cast from 0. Any LandWerte value other than
						// Bezeichnung or ISO leaves the value empty.
						switch ((LandWerte)(arguments[ArgumentenNamen.Zahl1] != null ? arguments[ArgumentenNamen.Zahl1].Zahl : 0))
						{
							case LandWerte.Bezeichnung:
								value = ba.LandBezeichnung;
								break;
							case LandWerte.ISO:
								value = ba.LandIso;
								break;
						}
					}
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantBranche)
				{
					value = mand.PersonBranche;
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantBriefanrede)
				{
					value = AdressenValueCreator.Briefanrede(baustein, false, mand);
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantBriefanrede2)
				{
					value = AdressenValueCreator.Briefanrede(baustein, true, mand);
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantBankverbindung)
				{
					value = this.GetValueMandantBankverbindung(baustein, arguments, mand);
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantKommunikationsverbindung)
				{
					value = this.GetValueMandantKommunikationsverbindung(baustein, arguments, mand);
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantKontenrahmen)
				{
					value = mand.KontenplanNr.ToString();
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantLizenz)
				{
					value = this.GetValueMandantLizenz(baustein, arguments, mand);
				}
				else if (this.Typ == BausteinKuerzelTyp.Hebesatz)
				{
					value = this.GetValueHebesatz(baustein, arguments, mand);
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantUSTId)
				{
					value = this.GetValueMandantUSTId(baustein, arguments, mand);
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantGruendungsdatum)
				{
					value = this.GetValueMandantGruendungsdatum(baustein, arguments, mand);
				}
				else if (this.Typ == BausteinKuerzelTyp.MandantGroessenklasse)
				{
					value = this.GetValueMandantGroessenklasse(baustein, arguments, mand);
				}
				else
				{
					// Unhandled types produce an error text containing the type number instead of
					// throwing, so the text still renders.
					value = String.Format("Unbekannter Mandantenkürzel {0}!", this.Typ.Nummer);
				}

				values.Add(value);
			}

			return values;
		}

		/// <summary>
		/// Zahl3 selects which communication entry GetKommunikation returns, and Boolean1 picks its
		/// long form. When GetKommunikation reports false, the result is empty.
		/// </summary>
		private string GetValueMandantKommunikationsverbindung(Baustein baustein, ArgumentNameCollection arguments, BausteinAdresse mand)
		{
			KommunikationsWerte komWert = (KommunikationsWerte)(arguments[ArgumentenNamen.Zahl3] != null ? arguments[ArgumentenNamen.Zahl3].Zahl : 0);
			bool komWertLang = arguments[ArgumentenNamen.Boolean1] != null ? arguments[ArgumentenNamen.Boolean1].Boolean : false;
			string value;
			string valueLang;
			if (mand.GetKommunikation(komWert, out value, out valueLang))
			{
				return komWertLang
					? valueLang
					: value;
			}

			return String.Empty;
		}

		/// <summary>
		/// Resolves the bank connection once per mandant. One connection is taken directly, several
		/// open a selection dialog where cancel leaves null, and none leaves null. Zahl2 then picks
		/// the field to return; for an unmatched value or a null connection the result is empty.
		/// </summary>
		private string GetValueMandantBankverbindung(Baustein baustein, ArgumentNameCollection arguments, BausteinAdresse mand)
		{
			BankverbindungsWerte bvWert = (BankverbindungsWerte)(arguments[ArgumentenNamen.Zahl2] != null ? arguments[ArgumentenNamen.Zahl2].Zahl : 0);
			BausteinBankverbindung bv = null;

			if (this.bankverbindungen.TryGetValue(mand, out bv) == false)
			{
				List<BausteinBankverbindung> bvn = baustein.GetBankverbindungen(mand);
				if (bvn.Count == 1)
				{
					bv = bvn[0];
				}
				else if (bvn.Count > 1)
				{
					using (FormBankverbindungen fbv = new FormBankverbindungen(mand, bvn, null))
					{
						if (this.ShowDialog(baustein, fbv) == System.Windows.Forms.DialogResult.OK)
						{
							bv = fbv.Selected;
						}
					}
				}

				// Add cannot collide here because TryGetValue has just failed for this key.
				// Storing null also suppresses repeat dialogs.
				this.bankverbindungen.Add(mand, bv);
			}

			if (bv != null)
			{
				switch (bvWert)
				{
					case BankverbindungsWerte.Bankleitzahl:
						return bv.Bankleitzahl;
					case BankverbindungsWerte.Bankname:
						return bv.Bankname;
					case BankverbindungsWerte.BankKontonummer:
						return bv.BankKontonummer;
					case BankverbindungsWerte.Kontoinhaber:
						return bv.Kontoinhaber;
					case BankverbindungsWerte.BIC:
						return bv.BIC;
					case BankverbindungsWerte.IBAN:
						return bv.IBAN;
				}
			}

			return String.Empty;
		}

		/// <summary>
		/// The first branch runs for ASP, for Dummy authentication, or for any non-VbMandant
		/// address. It reads the licence from the PgMandant's Berater, loading the Berater first
		/// when only BeraterId is set. A deleted Berater or an empty licence falls back to the
		/// client licence source.
		/// </summary>
		private string GetValueMandantLizenz(Baustein baustein, ArgumentNameCollection arguments, BausteinAdresse mand)
		{
			// 1. aus ASP-System
			if (baustein.IsASP || AuthContext.Mode == AuthenticationMode.Dummy || mand.Typ != BausteinAdresse.BausteinAdresseTyp.VbMandant)
			{
				// dann über Beraterdaten der PgMand holen
				if (mand?.PgMandant != null && mand.PgMandant.BeraterId > 0 && mand.PgMandant.Berater == null)
				{
					Beraterdaten ber = baustein.GetManagerPool().GetManager<BeraterdatenManager>().LoadBeraterdaten<Beraterdaten>(new[] { mand.PgMandant.BeraterId })
						.Find(x => x.Id == mand.PgMandant.BeraterId);
					if (ber != null)
					{
						// BeginInit/EndInit bracket the assignment so the Berater is attached to
						// the PgMandant as an initialisation step.
						mand.PgMandant.BeginInit();
						mand.PgMandant.Berater = ber;
						mand.PgMandant.EndInit();
					}
				}

				BeraterdatenBase beraterdaten = mand?.PgMandant?.Berater;
				if (beraterdaten != null && !beraterdaten.Geloescht)
				{
					string lizenz = beraterdaten.Lizenz;
					if (string.IsNullOrEmpty(lizenz) == false)
					{
						return lizenz;
					}
				}

				// 2. als letzte Möglichkeit, dann aus Client ermitteln
				if (AuthContext.Mode == AuthenticationMode.Dummy)
				{
					using (VallaliaMenueWrapper hmw = new VallaliaMenueWrapper())
					{
						// Under Dummy authentication the licensee names are read from the licence
						// file below VallaliaLw, and the first entry wins. Otherwise licensee 1 is
						// read through VallaliaLizenz when at least one exists.
						string[] lizs = hmw.GetLizenznehmerExtern(baustein.VallaliaLw + @"\winhmd\winhmd.lic");
						if (lizs != null && lizs.Length > 0) { return lizs[0]; }
					}
				}
				else
				{
					if (VallaliaLizenz.AnzahlLizenznehmer(baustein.VallaliaLw) > 0)
					{
						return VallaliaLizenz.Lizenznehmer(baustein.VallaliaLw, 1);
					}
				}
			}
			else
			{
				if (mand.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
				{
					// The index is clamped to at least 1. For example, a stored LizenznehmerIndex
					// of 0 uses licensee 1, while an index of 3 with only 2 licensees available
					// returns an empty string.
					short lIndex = Math.Max((short)1, mand.VbMandant.LizenznehmerIndex);
					if (lIndex <= VallaliaLizenz.AnzahlLizenznehmer(baustein.VallaliaLw))
					{
						return VallaliaLizenz.Lizenznehmer(baustein.VallaliaLw, lIndex);
					}
				}
			}

			return String.Empty;
		}

		/// <summary>
		/// Reads a value from the Gewerbesteuer data for the year of the period that contains the
		/// derived key date. This works only for VbMandant and only when StichTagBilanz is after 1
		/// January 1989; any missing period or field gives an empty string.
		/// </summary>
		private string GetValueHebesatz(Baustein baustein, ArgumentNameCollection arguments, BausteinAdresse mand)
		{
			if (mand.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
			{
				if (baustein.StichTagBilanz > new DateTime(1989, 1, 1))
				{
					// Zeitraum zum Stichtag holen
					DateTime stichtag = baustein.GetZeitraumDateTimeEx(mand, this.Typ, baustein.StichTagBilanz, arguments);

					BausteinZeitraum zr = baustein.GetZeitraeume(mand).GetZeitraumByDate(stichtag);
					if (zr != null)
					{
						KoordinatenVTS koord;
						// The cell coordinates depend on the year the period ends. A period ending
						// 31 December 2004 uses the first set, and one ending in 2005 or later
						// uses the second. The same year also indexes Gewerbesteuer.Jahre.
						if (zr.Ende.Year < 2005)
							koord = new KoordinatenVTS(4, 21, 2);
						else
							koord = new KoordinatenVTS(27, 12, 3);
						FeldWert fw = mand.VbMandant.Gewerbesteuer.Jahre[zr.Ende.Year].Werte.GetFeldWert(koord);
						if (fw != null)
						{
							return fw.Wert;
						}
					}
				}
			}

			return String.Empty;
		}

		/// <summary>
		/// Only a VbMandant with a VbAdresse has an IDNummer here; every other case returns an
		/// empty string.
		/// </summary>
		private string GetValueMandantUSTId(Baustein baustein, ArgumentNameCollection arguments, BausteinAdresse mand)
		{
			if (mand.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant && mand.VbAdresse != null)
			{
				if (!string.IsNullOrEmpty(mand.VbAdresse.IDNummer))
					return mand.VbAdresse.IDNummer;
			}
			return String.Empty;
		}

		/// <summary>
		/// DateTime.MinValue counts as unset and yields an empty string. PgMandant reads its own
		/// date, VbMandant reads its address record, and the date is formatted according to the
		/// arguments.
		/// </summary>
		private string GetValueMandantGruendungsdatum(Baustein baustein, ArgumentNameCollection arguments, BausteinAdresse mand)
		{
			string value = String.Empty;

			if (mand.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
			{
				if (mand.PgMandant.Gruendungsdatum > DateTime.MinValue)
					value = Baustein.FormattedValue(arguments, mand.PgMandant.Gruendungsdatum);
			}
			else if (mand.Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant)
			{
				if (mand.VbMandantAdresse != null && mand.VbMandantAdresse.Gruendungsdatum > DateTime.MinValue)
					value = Baustein.FormattedValue(arguments, mand.VbMandantAdresse.Gruendungsdatum);
			}
			return value;
		}

		/// <summary>
		/// Only PgMandant is handled. The period containing StichTagBilanz supplies Groessenklasse,
		/// which DescriptiveEnumConverter turns into its descriptive text.
		/// </summary>
		private string GetValueMandantGroessenklasse(Baustein baustein, ArgumentNameCollection arguments, BausteinAdresse mand)
		{
			string value = String.Empty;

			if (mand.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
			{
				BausteinZeitraum zr = baustein.GetZeitraeume(mand).GetZeitraumByDate(baustein.StichTagBilanz);
				if (zr != null && zr.PgZeitraum != null)
				{
					var conv = new Vallalia.ComponentModel.DescriptiveEnumConverter(typeof(RechtsformGroessenklassen));

					return conv.ConvertToString(zr.PgZeitraum.Groessenklasse);
				};
			}
			return value;
		}

		/// <summary>
		/// Dropping the cached bank connections makes the next lookup resolve them afresh,
		/// including a dialog where there are several.
		/// </summary>
		protected internal override void ClearOnDispose()
		{
			base.ClearOnDispose();

			this.bankverbindungen.Clear();
		}

		#region Selektion

		/// <summary>
		/// Bank connection shortcuts are selectable whenever the Baustein's own address has
		/// connections. With several there is no preset; with exactly one, its key is offered as
		/// the only option. With none, the base class decides.
		/// </summary>
		public override bool IsSelectable(Baustein baustein, Bausteintext bausteintext, out string oneSelectableObject)
		{
			if (bausteintext.Objekt.Typ == BausteinKuerzelTyp.MandantBankverbindung)
			{
				List<BausteinBankverbindung> bvs = baustein.GetBankverbindungen(baustein.BausteinAdresse);
				if (bvs.Count > 1)
				{
					oneSelectableObject = null;
					return true;
				}
				else if (bvs.Count == 1)
				{
					oneSelectableObject = this.CreateSelectionKey(bvs[0]);
					return true;
				}
			}

			return base.IsSelectable(baustein, bausteintext, out oneSelectableObject);
		}

		/// <summary>
		/// Any two bank connection shortcuts are reported as the same selection regardless of their
		/// arguments, so a single chosen connection serves them all.
		/// </summary>
		public override bool SameSelection(Baustein baustein, Bausteintext btCheck1, Bausteintext btCheck2)
		{
			if (btCheck1.Objekt.Typ == BausteinKuerzelTyp.MandantBankverbindung && btCheck1.Objekt.Typ == btCheck2.Objekt.Typ)
				return true;

			return base.SameSelection(baustein, btCheck1, btCheck2);
		}

		/// <summary>
		/// Under Dummy authentication no dialog is shown and false is returned without consulting
		/// the base class. Otherwise an earlier key preselects its connection. OK replaces the
		/// cached choice and returns the new key, while cancel falls through to the base class.
		/// </summary>
		public override bool SelectionDialog(Baustein baustein, Bausteintext bausteintext, ref string selected)
		{
			if (AuthContext.Mode != AuthenticationMode.Dummy)
			{
				if (bausteintext.Objekt.Typ == BausteinKuerzelTyp.MandantBankverbindung)
				{
					List<BausteinBankverbindung> bvs = baustein.GetBankverbindungen(baustein.BausteinAdresse);

					long selectionId;
					bool selectionIsVb;
					BausteinBankverbindung selection = null;
					if (this.GetSelectionId(selected, out selectionId, out selectionIsVb))
					{
						foreach (BausteinBankverbindung bv in bvs)
						{
							if (selectionIsVb == true && bv.VbBankverbindung != null && bv.VbBankverbindung.ID == selectionId)
							{
								selection = bv;
								break;
							}
							if (selectionIsVb == false && bv.PgBankverbindung != null && bv.PgBankverbindung.Id == selectionId)
							{
								selection = bv;
								break;
							}
						}
					}

					using (FormBankverbindungen bv = new FormBankverbindungen(baustein.BausteinAdresse, bvs, selection))
					{
						if (this.ShowDialog(baustein, bv) == System.Windows.Forms.DialogResult.OK)
						{
							// The entry is removed before Add because Dictionary.Add throws if the
							// key already exists.
							this.bankverbindungen.Remove(baustein.BausteinAdresse);
							this.bankverbindungen.Add(baustein.BausteinAdresse, bv.Selected);

							selected = this.CreateSelectionKey(bv.Selected);

							return true;
						}
					}
				}

				return base.SelectionDialog(baustein, bausteintext, ref selected);
			}

			return false;
		}

		/// <summary>
		/// Restores a stored selection key without a dialog. Vb keys are matched against
		/// VbBankverbindung.ID and Pg keys against PgBankverbindung.Id. If the key does not parse,
		/// or no current connection matches it, the base class handles the call.
		/// </summary>
		public override bool PreSelection(Baustein baustein, Bausteintext bausteintext, string selected)
		{
			long selectionId;
			bool selectionIsVb;

			if (this.GetSelectionId(selected, out selectionId, out selectionIsVb))
			{
				BausteinBankverbindung selection = null;
				List<BausteinBankverbindung> bvs = baustein.GetBankverbindungen(baustein.BausteinAdresse);
				foreach (BausteinBankverbindung bv in bvs)
				{
					if (selectionIsVb == true && bv.VbBankverbindung != null && bv.VbBankverbindung.ID == selectionId)
					{
						selection = bv;
						break;
					}
					if (selectionIsVb == false && bv.PgBankverbindung != null && bv.PgBankverbindung.Id == selectionId)
					{
						selection = bv;
						break;
					}
				}

				if (selection != null)
				{
					this.bankverbindungen.Remove(baustein.BausteinAdresse);
					this.bankverbindungen.Add(baustein.BausteinAdresse, selection);
					return true;
				}
			}

			return base.PreSelection(baustein, bausteintext, selected);
		}

		/// <summary>
		/// Removing the entry means the next GetValueMandantBankverbindung call for the Baustein
		/// address resolves the connection again.
		/// </summary>
		public override void ClearPreSelection(Baustein baustein, Bausteintext bausteintext)
		{
			this.bankverbindungen.Remove(baustein.BausteinAdresse);

			base.ClearPreSelection(baustein, bausteintext);
		}

		/// <summary>
		/// Builds a prefix plus ID; for example, a Vb connection with ID 42 becomes "VbBvId:42". A
		/// connection with neither part gives an empty string, which GetSelectionId rejects.
		/// </summary>
		private string CreateSelectionKey(BausteinBankverbindung bv)
		{
			if (bv.VbBankverbindung != null)
				return "VbBvId:" + bv.VbBankverbindung.ID.ToString();
			else if (bv.PgBankverbindung != null)
				return "PgBvId:" + (bv.PgBankverbindung.Id).ToString();

			return string.Empty;
		}

		/// <summary>
		/// Prefixes are compared case-insensitively, so "pgbvid:7" yields id 7 with isVb false. A
		/// non-numeric suffix such as "VbBvId:x" fails TryParse and ends with id 0, isVb false and
		/// a false result.
		/// </summary>
		private bool GetSelectionId(string selectionKey, out long id, out bool isVb)
		{
			if (string.IsNullOrEmpty(selectionKey) == false)
			{
				if (selectionKey.StartsWith("VbBvId:", StringComparison.OrdinalIgnoreCase))
				{
					if (long.TryParse(selectionKey.Substring("VbBvId:".Length), out id))
					{
						isVb = true;
						return true;
					}
				}
				else if (selectionKey.StartsWith("PgBvId:", StringComparison.OrdinalIgnoreCase))
				{
					if (long.TryParse(selectionKey.Substring("PgBvId:".Length), out id))
					{
						isVb = false;
						return true;
					}
				}
			}

			id = 0;
			isVb = false;
			return false;
		}

		#endregion Selektion

		#endregion Methoden
	}
}
