/*
 * Exposes loan interest lookup to COM clients and .NET callers. An instance must first be
 * initialized with a data drive path. Callers use either the path constructor or, for COM clients
 * that create it with the parameterless constructor, the explicit IDarlehenZinsManager.Initialize;
 * both public members throw InvalidOperationException until then. GetZinsbetrag opens a new
 * ManagerPool on that path for each call, finds the client by number and then finds the loan by
 * its account number in the current FiBu fiscal year's chart of accounts. It then delegates to the
 * annuity or amortization calculation, and lookup failures are traced and yield 0 rather than an
 * exception.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Vallalia;
using Vallalia.Config;
using DrariRia;

namespace DrariRia
{
    #region Darlehen

    /// <summary>
    /// Tool zum Berechnen von Darlehen.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("vallalia.DarlehenZinsManager")]
    [Guid("26CFC8E7-3FBA-4927-8011-9FA7A6F9B42C")]
    public sealed class DarlehenZinsManager : IDarlehenZinsManager
    {
        #region variables

        /// <summary>
        /// Data drive path given to Initialize; GetZinsbetrag reuses it to open a ManagerPool on
        /// every call.
        /// </summary>
        private string laufwerk;
        /// <summary>
        /// Set by Initialize; both public members check it first and throw
        /// InvalidOperationException while it is false.
        /// </summary>
        private bool initialize;
        /// <summary>
        /// Configuration read from the data drive; PsqlAvailable inspects its server address, admin
        /// password and database name.
        /// </summary>
        private VallaliaCfg cfg;

        #endregion

        #region Constructor
                
        /// <summary>
        /// Parameterless constructor for COM activation only; the Obsolete error flag makes direct
        /// C# calls fail to compile, and the object stays uninitialized until the COM client calls
        /// Initialize.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Nur für COM.",true)]
        public DarlehenZinsManager()
        {
        }

        /// <summary>
        /// Erzeugt eine neue Instanz von DarlehenZinsManager.
        /// </summary>
        public DarlehenZinsManager(string laufwerk)
        {
            ((IDarlehenZinsManager)this).Initialize(laufwerk);
        }

        #endregion

        #region IDarlehenZinsManager

        /// <summary>
        /// Initialisiert das Objekt.
        /// </summary>
        /// <param name="laufwerk">Pfad zum Datenlaufwerk inkl. Laufwerk Bsp. Z:\</param>
        void IDarlehenZinsManager.Initialize(string laufwerk)
        {
            // Null and empty paths both throw ArgumentNullException, and the object stays
            // uninitialized.
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentNullException("laufwerk");
            }

            this.laufwerk = laufwerk;
            this.initialize = true;
            this.cfg = new VallaliaCfg(laufwerk);
           
        }

        /// <summary>
        /// Hat der aktuelle Standort die PSQL-Daten verfügbar.
        /// </summary>
        public bool PsqlAvailable
        {
            get 
            {
                if (!initialize)
                {
                    throw new InvalidOperationException("Das Objekt wurde noch nicht Initialisiert.");
                }

                // Returns true only when server address, admin password and database name are all
                // non-empty; the first empty entry returns false.
                if (string.IsNullOrEmpty(cfg.DbServerAddress))
                {
                    return false;
                }

                if (string.IsNullOrEmpty(cfg.AdminUserPassword))
                {
                    return false;
                }

                if (string.IsNullOrEmpty(cfg.DatabaseName))
                {
                    return false;
                }
             
                return true;
            }
        }

        /// <summary>
        /// Ermittelt eine Zinsbetrag für ein Darlehen zu einen Stichtag.
        /// Kündigung und Zins-Datum werden berücksichtigt. Wenn der Stichtag vor Zins-Datum ist, wird 0,00 zurückgegeben.
        /// </summary>
        public decimal GetZinsbetrag(int mdnr, string darlehenskonto, DateTime stichtag)
        {
            // Logs the call parameters at error level, with the key date formatted as
            // day.month.year.
            System.Diagnostics.Trace.TraceError("Methode GetZinsbetrag wurde mit folgenden Parametern aufgerufen -> MdNr:" + mdnr + " Darlehenskonto:" + darlehenskonto + " Stichtag:" + stichtag.ToString("dd.MM.yyyy"));
            if (!initialize)
            {
                throw new InvalidOperationException("Das Objekt wurde noch nicht Initialisiert.");
            }
            
            // Zero and negative client numbers throw; a positive number that matches no client
            // returns 0 further down.
            if(mdnr <= 0)
            {
                throw new ArgumentOutOfRangeException("mdnr");
            }
            
            Mandant mandant = null; 
            MandantBestaende bestaende = null;
            // The pool is disposed on every return inside this block, including each early return
            // of 0.
            using (ManagerPool pool = new ManagerPool(laufwerk))
            {
                MandantManager mandantManager = pool.GetManager<MandantManager>();
                // A non-positive id means no client has this number, so this is traced and 0
                // returned.
                long mandantId = mandantManager.FindMandant(mdnr);
                if (mandantId <= 0)
                {
                    System.Diagnostics.Trace.TraceError("Kein PSQL-Mandant zur Mandantennummer " + mdnr + " gefunden.");
                    return 0;
                }

                // Mandant laden
                mandant = mandantManager.LoadMandant<DrariRia.Mandant>(mandantId);
                if(mandant == null)
                {
                    System.Diagnostics.Trace.TraceError("PSQL Mandant-Id " + mandantId + " konnte nicht geladen werden.");
                    return 0;
                }
                mandantManager.LoadWirtschaftsjahre(mandant);
                // Without a current FiBu fiscal year there is no chart of accounts to resolve
                // account numbers against, so 0 is returned.
                if (mandant.AktuellesWirtschaftsjahrFiBu == null)
                {
                    System.Diagnostics.Trace.TraceError("Kein aktuelles Fibu-Wirtschaftsjahr gesetzt.");
                    return 0;
                }

                if(mandant.AktuellesWirtschaftsjahrFiBu != null)
                {
                    // The loan search below passes this fiscal year's Kontenplan.Nummer to
                    // GetKontonummer, so the chart of accounts is loaded first.
                    pool.GetManager<WirtschaftsjahrManager>().LoadKontenplan(mandant.AktuellesWirtschaftsjahrFiBu,false);
                }

                bestaende = MandantBestaendeManager.Load(pool, mandant);                   
                if(mandant == null || bestaende == null)
                {
                    return 0;
                }
               
                if(bestaende.Darlehen == null)
                {
                    System.Diagnostics.Trace.TraceError("Darlehen konnte nicht geladen werden.");
                    return 0;
                }

                MdBestandDarlehen darlehen = null;
                // Takes the first loan whose account, formatted for the current chart, equals
                // darlehenskonto by ordinal string comparison, and skips loans without an account.
                // For example, with darlehenskonto "3150" only a loan whose GetKontonummer yields
                // exactly "3150" matches.
                foreach(MdBestandDarlehen md in bestaende.Darlehen)
                {
                    if(md.Darlehenskonto != null && md.Darlehenskonto.GetKontonummer(mandant.AktuellesWirtschaftsjahrFiBu.Kontenplan.Nummer) == darlehenskonto)
                    {
                        darlehen = md;
                        break;
                    }
                }
                if(darlehen == null)
                {
                    System.Diagnostics.Trace.TraceError("Das Darlehen für Konto (" + darlehenskonto + ") wurde nicht gefunden.");
                    return 0;
                }

                #region Annuitätendarlehen
                
                // Annuity loans: the schedule is loaded and completed by CalcComplete before
                // GetZinsbetrag reads the interest for the key date.
                if(darlehen.Art == MdBestandDarlehenart.Annuitaet)
                {
                    AnnuitaetendarlehenCollection darlehenCollections = AnnuitaetendarlehenManager.LoadAnnuitaetendarlehenCollection(darlehen, pool);
                    AnnuitaetendarlehenManager.CalcComplete(darlehenCollections);
                    return darlehenCollections.GetZinsbetrag(stichtag);
                }
                #endregion

                #region Tilgungsdarlehen

                // Interest-and-amortization loans follow the same load, complete and query
                // sequence using the Tilgungsdarlehen types.
                if (darlehen.Art == MdBestandDarlehenart.ZinsTilgung)
                {
                    TilgungsdarlehenCollection darlehenCollections = TilgungsdarlehenManager.LoadTilgungsdarlehenCollection(darlehen, pool);
                    TilgungsdarlehenManager.CalcComplete(darlehenCollections);
                    return darlehenCollections.GetZinsbetrag(stichtag);
                }

                #endregion
            }
            
            // Reached for a loan of any other kind, which yields 0 just like the lookup failures.
            return 0;
        }
        #endregion
    }

    #endregion
}
