/*
 * Gives typed access to the values held by GliederungPruefAufgabeBase: Gliederung and PosDaten are
 * cast to their concrete types, and ForeColor is stored as an ARGB int. The internal constructor
 * rejects a null Gliederung, null PosDaten or an Undefiniert typ before storing them.
 */
using System;

namespace Vallalia.Rechnungswesen
{
	[Serializable]
	public class GliederungPruefAufgabe : GliederungPruefAufgabeBase
	{
		[Obsolete("Nur für interne Verwendung")]
		public GliederungPruefAufgabe()
		{
		}

		internal GliederungPruefAufgabe(Gliederung gliederung, GliederungPositionDaten posDaten,GliederungPruefAufgabeTyp typ)
		{
			if(gliederung == null)
				throw new ArgumentNullException("gliederung");

			if(posDaten == null)
				throw new ArgumentNullException("posDaten");

			if(typ == GliederungPruefAufgabeTyp.Undefiniert)
				throw new ArgumentException("Keinen Typen angegeben.","typ");

			Gliederung = gliederung;
			PosDaten = posDaten;
			Typ = typ;
		}

		public virtual new Gliederung Gliederung
		{
			get { return (Gliederung)base.Gliederung; }
			set { base.Gliederung = value; }
		}

		public virtual new GliederungPositionDaten PosDaten
		{
			get { return (GliederungPositionDaten)base.PosDaten; }
			set { base.PosDaten = value; }
		}

		public virtual System.Drawing.Color ForeColor
		{
			get 
			{ 
				// A stored 0 reads back as Color.Empty, and Color.Empty.ToArgb() is 0, so Empty
				// round-trips. A fully transparent black, whose ARGB is also 0, reads back as
				// Empty too.
				if(base.ForeColor == 0) return System.Drawing.Color.Empty;
				return System.Drawing.Color.FromArgb(base.ForeColor); 
			}
			set { base.ForeColor = value.ToArgb(); }
		}
	}
}
