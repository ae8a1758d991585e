/*
 * Wraps accounting layouts (Gliederungen) and their positions for text output, from three sources:
 * a Stamm AuswertungBilanz, a Stamm AuswertungBWA or a DrariRia Gliederung.
 * BausteinGliederungSimple carries only a layout's number, name and BilRUG flag.
 * BausteinGliederung builds one BausteinGliederungPosition per source position, in source order,
 * when it is constructed. It keeps them in a list for enumeration and number search, and in a
 * per-source dictionary keyed by the original position object. Each position holds a back
 * reference to its BausteinGliederung, which it needs to reach the address and to map source child
 * positions back to wrappers. Every property branches on which source reference is set and returns
 * a neutral default otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Vallalia.Utility;
using Vallalia.Stamm;
using System.Drawing;
using Vallalia.Stamm.Gliederungen;
using Vallalia.Rechnungswesen;
using DrariRia;
using Vallalia.DALC;
using Vallalia.Texte;
using Vallalia.Beratung.Objects.Filter;

namespace Vallalia.Beratung.Objects
{
	#region BausteinGliederungSimple

	/// <summary>
	/// Holds exactly one of its two sources, because each constructor sets one property and throws
	/// on null.
	/// </summary>
	public sealed class BausteinGliederungSimple 
	{
		internal BausteinGliederungSimple(AuswertungBase vbGlied)
			=> VbGlied = vbGlied          ?? throw new ArgumentNullException("vbGlied");

		public BausteinGliederungSimple(GliederungBase pgGlied) 
			=> PgGlied = pgGlied          ?? throw new ArgumentNullException("pgGlied");

		#region Properties

		public int Nummer
		{
			get
			{ 
				if (PgGlied != null)
					return PgGlied.Nummer;
				else if (VbGlied != null)
					return (int)VbGlied.Nummer;
				else
					return 0;
			}
		}

		public string Bezeichnung
		{
			get
			{
				if (PgGlied != null)
					return PgGlied.Bezeichnung;
				else if (VbGlied != null)
					return VbGlied.Bezeichnung;
				else
					return string.Empty;
			}
		}

		/// <summary>
		/// The BilRUG flag only exists on DrariRia layouts, so AuswertungBase-backed instances
		/// return null rather than false; callers must treat null as unknown.
		/// </summary>
		public bool? IsBilRUG
		{
			get
			{
				if (PgGlied != null)
					return PgGlied.IsBilRUG;
				else if (VbGlied != null)
					return null;
				else
					return null;
			}
		}

		public AuswertungBase VbGlied { get; }

		public GliederungBase PgGlied { get; }

		#endregion

	}

	#endregion

	#region BausteinGliederung

	public sealed class BausteinGliederung:System.Collections.Generic.IEnumerable<BausteinGliederungPosition>
	{
		/// <summary>
		/// Only one of vbGlied, vbGliedBwa and pgGlied is set per instance, and the dictionary
		/// matching that source is the only one that gets filled.
		/// </summary>
		private readonly AuswertungBilanz vbGlied;
		private readonly AuswertungBWA vbGliedBwa;
		private readonly Gliederung pgGlied;
		/// <summary>
		/// positionen keeps source order for enumeration and FindPosByNummer; the dictionaries map
		/// each original source position object to its wrapper.
		/// </summary>
		private readonly List<BausteinGliederungPosition> positionen;
		private readonly BausteinAdresse bausteinAdresse;
		private readonly Dictionary<GliederungPosition, BausteinGliederungPosition> positionenByPgGlied;
		private readonly Dictionary<PositionBilanz, BausteinGliederungPosition> positionenByVbGlied;
		private readonly Dictionary<PositionBWA, BausteinGliederungPosition> positionenByVbGliedBwa;

		#region Konstruktoren

		/// <summary>
		/// Every public constructor chains here through this(), so the collections exist before its
		/// loop starts adding positions.
		/// </summary>
		private BausteinGliederung()
		{
			positionen              = new List<BausteinGliederungPosition>();
			positionenByPgGlied     = new Dictionary<GliederungPosition, BausteinGliederungPosition>();
			positionenByVbGlied     = new Dictionary<PositionBilanz, BausteinGliederungPosition>();
			positionenByVbGliedBwa  = new Dictionary<PositionBWA, BausteinGliederungPosition>();
		}

		internal BausteinGliederung(AuswertungBilanz vbGlied, BausteinAdresse bausteinAdresse): this()
		{
			if (vbGlied == null)
				throw new ArgumentNullException("vbGlied");
			if (bausteinAdresse == null)
				throw new ArgumentNullException("bausteinAdresse");

			this.vbGlied       = vbGlied;
			this.bausteinAdresse = bausteinAdresse;

			foreach (PositionBilanz pos in vbGlied.Positionen)
			{
				var bausteinPos = new BausteinGliederungPosition(this, pos);

				positionen.Add(bausteinPos);
				// Dictionary.Add throws ArgumentException if the source yields the same position
				// object twice, so construction fails instead of keeping a duplicate.
				positionenByVbGlied.Add(pos, bausteinPos);
			}
		}

		internal BausteinGliederung(AuswertungBWA vbGliedBwa, BausteinAdresse bausteinAdresse) : this()
		{
			if (vbGliedBwa == null)
				throw new ArgumentNullException("vbGliedBwa");
			if (bausteinAdresse == null)
				throw new ArgumentNullException("bausteinAdresse");

			this.vbGliedBwa    = vbGliedBwa;
			this.bausteinAdresse = bausteinAdresse;

			foreach (PositionBWA pos in vbGliedBwa.Positionen)
			{
				var bausteinPos = new BausteinGliederungPosition(this, pos);

				positionen.Add(bausteinPos);
				positionenByVbGliedBwa.Add(pos, bausteinPos);
			}
		}

		public  BausteinGliederung(Gliederung pgGlied, BausteinAdresse bausteinAdresse) : this()
		{
			if (pgGlied == null)
				throw new ArgumentNullException("pgGlied");
			if (bausteinAdresse == null)
				throw new ArgumentNullException("bausteinAdresse");

			this.pgGlied       = pgGlied;
			this.bausteinAdresse = bausteinAdresse;

			foreach (GliederungPosition pos in pgGlied.GetPositionen())
			{
				var bausteinPos = new BausteinGliederungPosition(this, pos);

				positionen.Add(bausteinPos);
				positionenByPgGlied.Add(pos, bausteinPos);
			}
		}
		#endregion

		public int Nummer
		{
			get
			{
				if (pgGlied != null)
					return pgGlied.Nummer;
				else if (vbGlied != null)
					return (int)vbGlied.Nummer;
				else if (vbGliedBwa != null)
					return (int)vbGliedBwa.Nummer;
				else
					return 0;
			}
		}

		public string Bezeichnung
		{
			get
			{
				if (pgGlied != null)
					return pgGlied.Bezeichnung;
				else if (vbGlied != null)
					return vbGlied.Bezeichnung;
				else if (vbGliedBwa != null)
					return vbGliedBwa.Bezeichnung;
				else
					return string.Empty;
			}
		}

		public bool? IsBilRUG
		{
			get
			{
				if (pgGlied != null)
					return pgGlied.IsBilRUG;
				else if (vbGlied != null)
					return null;
				else if (vbGliedBwa != null)
					return null;
				else
					return null;
			}
		}

		public BausteinAdresse BausteinAdresse
		{
			get { return bausteinAdresse; }
		}

		public AuswertungBilanz VbGlied
		{
			get { return vbGlied; }
		}

		public AuswertungBWA VbGliedBwa
		{
			get { return vbGliedBwa; }
		}

		public Gliederung PgGlied
		{
			get { return pgGlied; }
		}

		/// <summary>
		/// Linear search over positionen that returns the first wrapper with that number in source
		/// order, or null. BWA positions all report Nummer 0.
		/// </summary>
		public BausteinGliederungPosition FindPosByNummer(int nummer)
		{
			return positionen.Find(delegate(BausteinGliederungPosition item)
			{
				return item.Nummer == nummer;
			});
		}

		public BausteinGliederungPosition FindVb(PositionBilanz pb)
		{
			if (pb == null)
				throw new ArgumentNullException("pb");

			BausteinGliederungPosition pos;

			// TryGetValue leaves pos null for an unknown key, so the Find methods return null
			// instead of throwing. The explicit null check is needed because Dictionary rejects
			// null keys.
			positionenByVbGlied.TryGetValue(pb, out pos);

			return pos;
		}

		public BausteinGliederungPosition FindVbBwa(PositionBWA pb)
		{
			if (pb == null)
				throw new ArgumentNullException("pb");

			BausteinGliederungPosition pos;

			positionenByVbGliedBwa.TryGetValue(pb, out pos);

			return pos;
		}

		public BausteinGliederungPosition FindPg(GliederungPosition gp)
		{
			if (gp == null)
				throw new ArgumentNullException("gp");

			BausteinGliederungPosition pos;

			positionenByPgGlied.TryGetValue(gp, out pos);

			return pos;
		}

		/// <summary>
		/// Returns a new list on every call. Children come from the source's own tree and are
		/// mapped back through the Find methods; a source child without a wrapper is skipped. A
		/// position that does not match this layout's source gets an empty list.
		/// </summary>
		internal List<BausteinGliederungPosition> GetChildPositions(BausteinGliederungPosition pos)
		{
			if (pos == null)
				throw new ArgumentNullException("pos");

			List<BausteinGliederungPosition> children = new List<BausteinGliederungPosition>();

			if (vbGlied != null && pos.VbPos != null)
			{
				foreach(var childVb in vbGlied.Positionen.GetChildrens(pos.VbPos))
				{
					var bausteinPos = FindVb(childVb);

					if (bausteinPos != null)
						children.Add(bausteinPos);
				}
			}
			else if (vbGliedBwa != null && pos.VbPosBwa != null)
			{
			}
			else if (pgGlied != null && pos.PgPos != null)
			{
				// true: the direct children only, as GetChildrens gives them for vbGlied.
				foreach (GliederungPosition childPos in pgGlied.GetChildPositionen(pos.PgPos, true))
				{
					var bausteinPos = FindPg(childPos);

					if (bausteinPos != null)
						children.Add(bausteinPos);
				}
			}

			return children;
		}

		/// <returns>True: Konten alle zugeordnet, false: es gibt noch nicht zugeordnete Konten</returns>
		public bool PruefenKontenzuordnung(Baustein baustein, out List<string> nichtZuordKonten)
		{
			if (vbGlied != null)
			{
				// The Stamm check runs against the mandant connection that the connection pool
				// returns for the address's VbMandantNummer.
				var res = vbGlied.PruefenKontenzuordnung(baustein.GetConnPool().GetMand(this.BausteinAdresse.VbMandantNummer), this.BausteinAdresse.VbMandant, out var nzk);

				// A null out list becomes empty; for example, numbers 4400, 4400 and 1200 become
				// the strings "4400" and "1200".
				nichtZuordKonten = (nzk ?? new List<ulong>()).Select(x => x.ToString()).Distinct().ToList();

				return res;
			}
			else if (vbGliedBwa != null)
			{
				var res = vbGliedBwa.PruefenKontenzuordnung(baustein.GetConnPool().GetMand(this.BausteinAdresse.VbMandantNummer), this.BausteinAdresse.VbMandant, out var nzk);

				nichtZuordKonten = (nzk ?? new List<ulong>()).Select(x => x.ToString()).Distinct().ToList();

				return res;
			}
			else if (pgGlied != null)
			{
				// A BWA layout is checked at StichTagFibu; every other layout type is checked at
				// StichTagBilanz.
				DateTime sTag = (pgGlied.Typ == Gliederungstyp.BWA) ? baustein.StichTagFibu : baustein.StichTagBilanz;

				var bausteinKonten = baustein.GetSachkonten(this.BausteinAdresse);
				var zeitraum       = baustein.GetZeitraeume( this.BausteinAdresse ).GetZeitraumByDate( sTag );

				EBilanzVersionen versionAmStichtag;
				// The E-Bilanz version is first derived from the date alone. If a period covers
				// the date, its own version replaces that value; if no period is found, zeitraum
				// is null and the derived value stays.
				DrariRia.Wirtschaftsjahr.GetEBilanzVersion(sTag, out versionAmStichtag);

				if(zeitraum?.PgZeitraum != null)
					versionAmStichtag = zeitraum.PgZeitraum.EBilanzVersion;

				var result = GliederungCalculator.PruefenKontenzuordnungMandant(
					baustein.VallaliaLw, 
					baustein.GetManagerPool(),
					this.BausteinAdresse.PgMandant, 
					pgGlied, 
					bausteinKonten.PgSachkonten, 
					this.BausteinAdresse.PgKontenplan,
					this.BausteinAdresse.PgMandant.FindRechtsform(sTag), 
					sTag, 
					true, 
					versionAmStichtag, 
					out var nzk);

				// The out list is read as a sequence of Sachkonto, and a null list becomes an
				// empty array.
				var konten = (IEnumerable<Sachkonto>)nzk ?? new Sachkonto[0];
				// Each unassigned DrariRia account is mapped by Id to the baustein's own account
				// and reported by its number. Accounts with no match are dropped, so the list can
				// be shorter than nzk.
				var ko = konten.Select(x => bausteinKonten.FindKontoByPgId(x.Id)).Where(x => x != null).Select(x => x.Nummer).Distinct();

				nichtZuordKonten = ko.ToList();

				return result;
			}
			else
			{
				nichtZuordKonten = new List<string>();
				return true;
			}
		}

		#region IEnumerable<BausteinGliederungPosition> Members

		/// <summary>
		/// Yields positions in construction order straight from the internal list.
		/// </summary>
		public IEnumerator<BausteinGliederungPosition> GetEnumerator()
		{
			return positionen.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return positionen.GetEnumerator();
		}

		#endregion

	}

	#endregion

	#region BausteinGliederungPosition

	/// <summary>
	/// Exactly one of vbPos, vbPosBwa and pgPos is set, and gliederung is never null; both are
	/// enforced by the constructors.
	/// </summary>
	public sealed class BausteinGliederungPosition
	{
		private readonly BausteinGliederung gliederung;
		private readonly PositionBilanz vbPos;
		private readonly PositionBWA vbPosBwa;
		private readonly GliederungPosition pgPos;

		#region Konstruktoren

		internal BausteinGliederungPosition(BausteinGliederung gliederung, PositionBilanz vbPos)
		{
			if (gliederung == null)
				throw new ArgumentNullException("gliederung");
			if (vbPos == null)
				throw new ArgumentNullException("vbPos");

			this.gliederung = gliederung;
			this.vbPos      = vbPos;
		}

		internal BausteinGliederungPosition(BausteinGliederung gliederung, PositionBWA vbPosBwa)
		{
			if (gliederung == null)
				throw new ArgumentNullException("gliederung");
			if (vbPosBwa == null)
				throw new ArgumentNullException("vbPosBwa");

			this.gliederung = gliederung;
			this.vbPosBwa      = vbPosBwa;
		}

		internal  BausteinGliederungPosition(BausteinGliederung gliederung, GliederungPosition pgPos)
		{
			if (gliederung == null)
				throw new ArgumentNullException("gliederung");
			if (pgPos == null)
				throw new ArgumentNullException("pgPos");

			this.gliederung = gliederung;
			this.pgPos      = pgPos;
		}

		#endregion

		public BausteinGliederung Gliederung
		{
			get { return gliederung; }
		}

		/// <summary>
		/// A Stamm position reports its Gliederungsposition as the number, and a BWA position
		/// always reports 0.
		/// </summary>
		public int Nummer
		{
			get
			{
				if (pgPos != null)
					return pgPos.Nummer;
				else if (vbPos != null)
					return (int)vbPos.Gliederungsposition;
				else if (vbPosBwa != null)
					return 0;

				return 0;
			}
		}

		public bool Vorzeichenwechsel
		{
			get
			{
				if (pgPos != null)
					return pgPos.CurrentDaten.Vorzeichenwechsel;
				else if (vbPos != null)
					return vbPos.Vorzeichenwechsel;
				else if(vbPosBwa != null)
					return vbPosBwa.Vorzeichenwechsel;

				return false;
			}
		}

		/// <summary>
		/// Stamm and BWA texts are returned unchanged. A DrariRia text starts from CurrentDaten
		/// and, when a DrariRia mandant is known, is replaced by the text for the mandant's legal
		/// form at StichTagBilanz, in the baustein's language. If no legal form is found,
		/// Einzelunternehmen is used. The null check on baustein applies to every source.
		/// </summary>
		public string Gliederungstext(Baustein baustein)
		{
			if (baustein == null)
				throw new ArgumentNullException("baustein");

			if (vbPos != null)
				return vbPos.Gliederungstext;
			else if (vbPosBwa != null)
				return vbPosBwa.Gliederungstext;
			else if (pgPos != null)
			{
				var sText = pgPos.CurrentDaten.Gliederungstext;

				if (gliederung.BausteinAdresse != null && gliederung.BausteinAdresse.PgMandant != null)
				{
					MandantRechtsform mRF = gliederung.BausteinAdresse.PgMandant.FindRechtsform( baustein.StichTagBilanz );

					sText = GliederungCalculator.GetGliederungstext(pgPos, 
						mRF != null ? (Rechtsformen) mRF.Rechtsform.RF : Rechtsformen.Einzelunternehmen, 
						baustein.LanguageCulture);
				}

				// Only texts containing '#' go through ParseBausteine. InThread is forced to true
				// for the parse and restored in finally, so an exception cannot leave it changed.
				if (sText.Contains("#"))
				{
					var b = baustein.InThread;

					baustein.InThread = true;

					try
					{
						sText = baustein.ParseBausteine(sText, TextTyp.Normal);
					}
					finally
					{
						baustein.InThread = b;
					}
				}

				return sText;
			}
			else
				return string.Empty;
		}

		/// <summary>
		/// Only four BilanzBereich values have a GliederungBereich counterpart; any other value,
		/// and every BWA position, maps to Unbekannt.
		/// </summary>
		internal GliederungBereich Bereich
		{
			get
			{ 
				if (pgPos != null)
					return pgPos.Bereich;
				else if (vbPosBwa != null)
					return GliederungBereich.Unbekannt;
				else if (vbPos != null)
				{
					switch (vbPos.BilanzBereich)
					{
						case BilanzBereich.AktivaAnlageVermoegen:
							return GliederungBereich.AktivaAnlageVermoegen;
						case BilanzBereich.PassivaEigenkapitalRuecklagen:
							return GliederungBereich.PassivaEigenkapitalRuecklagen;
						case BilanzBereich.PassivaRueckstellung:
							return GliederungBereich.PassivaRueckstellungen;
						case BilanzBereich.AktivaUmlaufVermoegen:
							return GliederungBereich.AktivaUmlaufVermoegen;
					}
				}

				return GliederungBereich.Unbekannt;
			}
		}
	 
		/// <summary>
		/// For a Stamm position, the level is the integer value of its Numerierung; a DrariRia
		/// position uses Ebene, and a BWA position is always 0.
		/// </summary>
		internal int Level
		{
			get
			{
				if (vbPos != null)
					return (int)vbPos.Numerierung;
				else if (vbPosBwa != null)
					return 0;
				else if (pgPos != null)
					return pgPos.Ebene;
				else
					return 0;
			}
		}

		public bool Anlagenspiegel
		{
			get
			{
				if (vbPos != null)
					return vbPos.ZusatzauswertungTyp == BilZusatzauswertungsTypen.Anlagenspiegel;
				else if (vbPosBwa != null)
					return false;
				else if (pgPos != null)
					return pgPos.CurrentDaten.Zusatzauswertung == GliederungZusatzauswertung.Anlagenspiegel;
				else
					return false;
			}
		}

		/// <summary>
		/// Translates PositionFontStyle flags one by one into System.Drawing.FontStyle; for
		/// example, Bold and Underline set give FontStyle.Bold | FontStyle.Underline. A missing
		/// FontText gives Regular.
		/// </summary>
		internal FontStyle TextStyle
		{
			get
			{
				if (pgPos != null)
					return pgPos.CurrentDaten.FontStyle;

				else if (vbPos != null && vbPos.FontText != null)
				{
					FontStyle fontstyle = FontStyle.Regular;

					if ((vbPos.FontText.Style & Vallalia.Stamm.Gliederungen.PositionFontStyle.Bold) != 0)
						fontstyle |= FontStyle.Bold;

					if ((vbPos.FontText.Style & Vallalia.Stamm.Gliederungen.PositionFontStyle.Italic) != 0)
						fontstyle |= FontStyle.Italic;

					if ((vbPos.FontText.Style & Vallalia.Stamm.Gliederungen.PositionFontStyle.Underline) != 0)
						fontstyle |= FontStyle.Underline;

					if ((vbPos.FontText.Style & Vallalia.Stamm.Gliederungen.PositionFontStyle.Strikeout) != 0)
						fontstyle |= FontStyle.Strikeout;

					return fontstyle;
				}
				else if (vbPosBwa != null && vbPosBwa.FontText != null)
				{
					FontStyle fontstyle = FontStyle.Regular;

					if ((vbPosBwa.FontText.Style & Vallalia.Stamm.Gliederungen.PositionFontStyle.Bold) != 0)
						fontstyle |= FontStyle.Bold;

					if ((vbPosBwa.FontText.Style & Vallalia.Stamm.Gliederungen.PositionFontStyle.Italic) != 0)
						fontstyle |= FontStyle.Italic;

					if ((vbPosBwa.FontText.Style & Vallalia.Stamm.Gliederungen.PositionFontStyle.Underline) != 0)
						fontstyle |= FontStyle.Underline;

					if ((vbPosBwa.FontText.Style & Vallalia.Stamm.Gliederungen.PositionFontStyle.Strikeout) != 0)
						fontstyle |= FontStyle.Strikeout;

					return fontstyle;
				}

				return FontStyle.Regular;		
			}
		}

		/// <summary>
		/// The Stamm and BWA values are cast by their numeric value, so they must match the
		/// GliederungNumerierung values.
		/// </summary>
		internal GliederungNumerierung Numerierung
		{
			get
			{
				if (vbPos != null)
					return (GliederungNumerierung)vbPos.Numerierung;
				else if (vbPosBwa != null)
					return (GliederungNumerierung)vbPosBwa.Numerierung;
				else if (pgPos != null)
					return pgPos.CurrentDaten.Numerierung;

				return GliederungNumerierung.None;
			}
		}

		/// <summary>
		/// Each source has its own text ID field; with no source set, the result is an empty string
		/// rather than null.
		/// </summary>
		public string TextID
		{
			get
			{
				if (vbPos != null)
					return vbPos.TextID;
				else if (vbPosBwa != null)
					return vbPosBwa.TextID;
				else if (pgPos != null)
					return pgPos.TextId;

				return string.Empty;
			}
		}

		public PositionBilanz VbPos
		{
			get { return vbPos; }
		}

		public PositionBWA VbPosBwa
		{
			get { return vbPosBwa; }
		}

		public GliederungPosition PgPos
		{
			get { return pgPos; }
		}

	}

	#endregion

}
