/*
 * Opens one address connection per selected Bereich on demand, runs searches and loads through
 * AdressenManager, then fills in the detail groups chosen by the flags given at construction. The
 * constructor creates the pool and selects the Bereich without connecting. Each public find or
 * load method first calls Connect, then passes its results through CompleteAdressen or
 * CompleteAdresse. Changing the Bereich drops the current connection, so the next Connect opens
 * one for the new number. Subclasses add per-address work through CompleteAdresse and can reach
 * the connection and pool through the protected properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vallalia.Data;

namespace Vallalia.Stamm
{
    public class AdressenFinder : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Null means not connected; Connect fills it lazily and every query shares it until Reset,
        /// SetBereich, CloseConnections or Dispose clears it.
        /// </summary>
        VallaliaDbConnection adrCon;
        VallaliaConnectionPool pool;
        int bereichNr;
        /// <summary>
        /// Fixed for the object's lifetime; CompleteAdressen checks it bit by bit, and the load
        /// methods pass it to AdressenManager.
        /// </summary>
        readonly AdressLoaderFlags details;

        public AdressenFinder(string laufwerk, int bereichNr, AdressLoaderFlags detailsToLoad)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");

            this.details = detailsToLoad;
            // The pool must exist before SetBereich runs, because SetBereich asks the pool whether
            // the Bereich is reachable.
            this.pool = new VallaliaConnectionPool(laufwerk);
            this.SetBereich(bereichNr);
        }

        ~AdressenFinder()
        {
            // Passes false, so the finalizer only drops the connection reference and leaves the
            // pool alone.
            this.Dispose(false);
        }

        /// <summary>
        /// Sucht Adressen nach der genannten Telefonnummer
        /// </summary>
        /// <param name="phoneNumber">Die Telefonnummer, nach der gesucht werden soll.</param>
        /// <returns>Die Liste der gefundenen Adressen, ggf. inkl. Ansprechpartnern.</returns>
        /// <exception cref="ArgumentException">
        /// <paramref name="phoneNumber">telefonnummer</paramref> ist leer.
        /// </exception>
        /// <exception cref="Vallalia.Data.VallaliaDataErrorException">
        /// Die Abfrage am Server konnte nicht ausgeführt werden.
        /// </exception>
        public AdressenList<T> FindByPhone<T>(string phoneNumber) where T : Adresse, new()
        {
            this.Connect();
            AdressenList<T> adressen = AdressenManager.FindByPhone<T>(adrCon, phoneNumber);
            // Search results go through CompleteAdressen, which loads the flagged detail groups
            // and sets the Bereich on BereichAdresse items.
            this.CompleteAdressen(adressen);
            return adressen;
        }

        /// <summary>
        /// Liest alle Adressen (bzw. Personen) heraus, die dem Suchkriterium entsprechen.
        /// </summary>
        /// <param name="searchFor">
        /// Die zu suchende Zeichenkette - da dies eine direkte Suche ist, sollte diese genau aufgebaut
        /// wie das xxs_sk der Adressen selber
        /// </param>
        /// <param name="flags">Legt fest, welche Arten von Adressen (bzw. Personen) gesucht werden.</param>
        /// <returns>Die Liste der gefundenen Adressen bzw. Personen.</returns>
        /// <exception cref="ArgumentException">
        /// <paramref name="searchFor">searchFor</paramref> ist bzw. enthält keine gültigen Zeichen.
        /// </exception>
        /// <exception cref="Vallalia.Data.VallaliaDataErrorException">
        /// Die Abfrage am Server konnte nicht ausgeführt werden.
        /// </exception>
        public AdressenList<T> FindAdressen<T>(string searchFor, SearchFlags flags) where T : Adresse, new()
        {
            this.Connect();
            AdressenList<T> adressen = AdressenManager.FindAdressen<T>(adrCon, searchFor, flags);
            this.CompleteAdressen(adressen);
            return adressen;
        }

        public int BereichNummer
        {
            get { return bereichNr; }
        }

        public virtual void Reset()
        {
            if (adrCon != null)
            {
                // The connection is given back only when the pool holds more than five; with three
                // connections, for example, it stays open for reuse.
                if (pool.ConnectionCount > 5)
                {
                    pool.DisposeConnection(adrCon);
                    adrCon = null;
                }
            }
        }

        public virtual void CloseConnections()
        {
            if (pool != null)
            {
                pool.DisposeConnections();
                adrCon = null;
            }
        }

        public bool SetBereich(int bereichNr)
        {
            return SetBereich(bereichNr, false);
        }

        public bool SetBereich(int bereichNr, bool connect)
        {
            if (bereichNr < 0)
                throw new ArgumentOutOfRangeException("bereichNr", bereichNr, "Bereichsnummer kann nicht negativ sein.");

            if (bereichNr != this.bereichNr)
            {
                // Reset may keep the connection when the pool is small, so the explicit disposal
                // below ensures adrCon is null after any change of Bereich.
                this.Reset();
                if (adrCon != null)
                {
                    pool.DisposeConnection(adrCon);
                    adrCon = null;
                }
            }

            // Zero is accepted without asking the pool; an unreachable number falls back to zero
            // and returns false, so later queries run against Bereich 0.
            if (bereichNr == 0 || pool.BereichErreichbar((uint)bereichNr))
            {
                this.bereichNr = bereichNr;
                if (connect)
                    this.Connect();

                return true;
            }
            else
            {
                this.bereichNr = 0;
                return false;
            }
        }

        public virtual T LoadAdresse<T>(string adresscode) where T : Adresse, new()
        {
            if (String.IsNullOrEmpty(adresscode))
                throw new ArgumentException("Kein Adresscode angegeben.", "adresscode");

            Connect();
            // A null result is returned unchanged and skips CompleteAdresse.
            T adresse = AdressenManager.LoadAdresse<T>(adrCon, adresscode, details);
            if (adresse != null)
                CompleteAdresse(adresse);

            return adresse;
        }

        public AdressenList<T> LoadAdressen<T>(IEnumerable<string> adresscodes) where T : Adresse, new()
        {
            if (adresscodes == null)
                throw new ArgumentNullException("adresscodes");

            this.Connect();
            AdressenList<T> adressen = AdressenManager.LoadAdressen<T>(adrCon, adresscodes, details);
            // Only the overridable hook runs here, not CompleteAdressen, so the detail groups come
            // solely from what AdressenManager loads with details.
            foreach (T a in adressen)
                this.CompleteAdresse(a);

            return adressen;
        }

        protected void Connect()
        {
            // The cast to uint cannot wrap, since SetBereich rejects negative numbers.
            if (adrCon == null)
                adrCon = pool.GetAdr((uint)bereichNr, true);
        }

        /// <summary>
        /// Empty by default; called once per address after any detail loading.
        /// </summary>
        protected virtual void CompleteAdresse(Adresse adresse)
        {
        }

        protected VallaliaDbConnection CurrentAdressConnection
        {
            get { return adrCon; }
        }

        protected VallaliaConnectionPool UsedPool
        {
            get { return pool; }
        }

        /// <summary>
        /// Each detail group is loaded only when its flag is set and the address does not already
        /// report it as loaded, so repeated completion does not reload data. The subclass hook runs
        /// last and sees the completed address.
        /// </summary>
        void CompleteAdressen(System.Collections.IEnumerable adressen)
        {
            using (Adressen aloader = new Adressen(adrCon, false))
            {
                foreach (Adresse adresse in adressen)
                {
                    if ((details & AdressLoaderFlags.Kommunikationsdaten) != 0)
                    {
                        if (!adresse.KommunikationLoaded)
                            aloader.LoadKommunikationsdaten(adresse);
                    }
                    if ((details & AdressLoaderFlags.Bankverbindungen) != 0)
                    {
                        if (!adresse.BankenLoaded)
                            aloader.LoadBankverbindungen(adresse);
                    }
                    if ((details & AdressLoaderFlags.Selektionsarten) != 0)
                    {
                        if (!adresse.SelektionenLoaded)
                            aloader.LoadAdressSelektionen(adresse);
                    }
                    if ((details & AdressLoaderFlags.Verknuepfungen) != 0)
                    {
                        if (!adresse.VerknuepfungenLoaded)
                            aloader.LoadVerknuepfungen(adresse, false, details);
                    }

                    var ba = adresse as BereichAdresse;
                    if (ba != null)
                        ba.BereichNr = this.bereichNr;

                    this.CompleteAdresse(adresse);
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases the pool; afterwards CloseConnections does nothing
            // because pool is null.
            if (disposing && pool != null)
            {
                pool.Dispose();
                pool = null;
            }
            adrCon = null;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
