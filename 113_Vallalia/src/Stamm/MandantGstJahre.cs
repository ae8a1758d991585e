/*
 * Keeps one lazily built trade tax year object per year for a mandant. Reading a year through the
 * indexer or GetItem creates and stores its MandantGstJahr on first access, so those calls never
 * return null and each year exists at most once. Each MandantGstJahr in turn loads its forms,
 * field values and account assignment only when first read and then keeps them, so the same object
 * does not see later changes in the underlying data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Config;
using Vallalia.Archiv.Kontenzuordnung;
using System.Collections;
using Vallalia.Data;
using Vallalia.Steuern.Formular;

namespace Vallalia.Stamm
{
    public class MandantGstJahre : IEnumerable
    {
        private readonly Dictionary<int, MandantGstJahr> jahre = null;
        private readonly Mandant mand = null;
		
        public MandantGstJahre(Mandant Mand)
        {
			mand = Mand;
            jahre = new Dictionary<int, MandantGstJahr>();
        }

        public bool Exist(int Jahr)
        {
            return jahre.ContainsKey(Jahr);
        }

		public MandantGstJahr this[int Jahr]
		{
			get { return this.GetItem(Jahr); }
		}

		/// <summary>
		/// Unlike Exist, this adds an entry, so Count grows with every distinct year read,
		/// including years that have no data.
		/// </summary>
		public MandantGstJahr GetItem(int Jahr)
        {
            if (this.Exist(Jahr))
                return jahre[Jahr];
			
			MandantGstJahr gstJahr = new MandantGstJahr(Jahr, mand);
            jahre.Add(Jahr, gstJahr);
            return gstJahr;
        }

        public int Count
        {
            get { return jahre.Count; }
        }

        /// <summary>
        /// Yields the MandantGstJahr values only, in the dictionary's order, which is not
        /// guaranteed to follow the years.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return jahre.Values.GetEnumerator();
        }
               
        public class MandantGstJahr : MarshalByRefObject
        {
			private Formulare gstFormulare = null;
			private readonly int jahr;
            private readonly Mandant mand = null;
            private KontenzuordnungenVTS ktz = null;
            private FeldWerte werte = null;

			public MandantGstJahr(int Jahr, Mandant Mand)
			{
				jahr = Jahr;
				mand = Mand;
				ktz = null;
				werte = null;
			}

       		public int Jahr
            {
                get { return jahr; }
            }

			public F1Book Berechnung
			{
				get
				{
					// Berechnung and Formulare share this field, so the forms are fetched once for
					// whichever property is read first.
					if (gstFormulare == null)
						gstFormulare = FormularManager.GetFormulare(SteuerArtEnum.Gewerbesteuer, (ushort)Jahr);
					return gstFormulare.F1Book;
				}
			}

			public Formulare Formulare
			{
				get
				{
					if (gstFormulare == null)
						gstFormulare = FormularManager.GetFormulare(SteuerArtEnum.Gewerbesteuer, (ushort)Jahr);
					return gstFormulare;
				}
			}

			public FeldWerte Werte
			{
				get
				{
                    if(werte == null)
                    {
                        // Years before 2005 look up values by year; later years need a Zeitraum
                        // number instead.
                        if (jahr < 2005)
                            werte = MandantenManager.GetFeldWerte(SteuerArtEnum.Gewerbesteuer, mand, (ushort)jahr);
                        else
                        {
                            Zeitraum zeitraum = null;
                            if (!mand.Rechnungswesen.ZeitraeumeGeladen)
								MandantenManager.LoadZeitraeume(Winmenue.ZentralesLaufwerk, mand.Rechnungswesen);

                            // Keeps the last Zeitraum enumerated, so when several fiscal years end
                            // in the same year only the last one is used.
                            foreach(Zeitraum z in mand.Rechnungswesen.Wirtschaftsjahre.ByEndYear((ushort)jahr))
                                zeitraum = z;

                            if(zeitraum == null)
                                zeitraum = ZeitraumManager.GetSteuerZeitraum(mand.Nummer, (ushort)jahr);
                            // With no Zeitraum from either source, an empty value set is cached
                            // and kept for this object.
                            if(zeitraum == null)
                                werte = new FeldWerte(SteuerArtEnum.Gewerbesteuer);
                            else
                                werte = MandantenManager.GetFeldWerte(VallaliaDbTypEnum.Keine /* Transfer: no such database here, refuses */, SteuerArtEnum.Gewerbesteuer, mand, (ushort)zeitraum.Nummer);
                        }
                    }
                    return werte;
				}
			}

            /// <summary>
            /// Kontenzuordnung für dieses Jahr. Veranlagungsjahr der VTS.
            /// </summary>
            [Browsable(false)]
            [Obsolete("Vallalia.Archiv.Kontenzuordnung.KontenzuordnungManager.GetKontenzuordnungenVeranlagungsjahrVTS verwenden.", false)]
            public KontenzuordnungenVTS Kontenzuordnung
			{
				get 
				{
					if (this.ktz == null)
						this.ktz = KontenzuordnungManager.GetKontenzuordnungenVeranlagungsjahrVTS( 
							Winmenue.ZentralesLaufwerk, mand.Rechnungswesen.GuVKonten, 
							KontenzuordnungProgrammArtEnum.Keine /* VTS: no such program here; the list refuses it */, mand.Nummer, (ushort)jahr );
					return this.ktz; 
				}
			}

            /// <summary>
            /// Reports whether the assignment was loaded without loading it, unlike reading
            /// Kontenzuordnung.
            /// </summary>
            public bool IstKontenzuordnungGeladen => this.ktz != null;
        }

    }
}
