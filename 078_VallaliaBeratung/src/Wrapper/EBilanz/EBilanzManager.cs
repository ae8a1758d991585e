/*
 * Builds the XBRL values of a Mandant's balance for a stichtag by calling into a UI assembly that
 * is loaded at runtime through reflection. Subclasses supply the loading of Sachkonten and
 * GliederungCalculator; the manager caches both per mandant (calculators also per gliederung) and
 * drops the caches whenever LoadValues gets a different stichtag. LoadValues finds the
 * Wirtschaftsjahr and the calculator, creates the UI Xbrl object, hooks its GetCalculator event
 * and then asks it for the values. The event handler answers requests for the StGew calculator
 * from the wirtschaftsjahr and calcStichtag that LoadValues stored, so it only works during a
 * LoadValues call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Vallalia.Config;
using Vallalia.Data;
using Vallalia.IO;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Xbrl;
using DrariRia;


namespace Vallalia.Beratung.Wrapper.EBilanz
{
    /// <summary>
    /// Erstellung des EBilanz -XBRL Dokuments.
    /// </summary>
    public abstract class EBilanzManager : IDisposable
    {
        ManagerPool managerPool;
        VallaliaConnectionPool conPool;

        /// <summary>
        /// Fixed at construction and not validated; it selects the Gliederung whose values
        /// LoadValues returns.
        /// </summary>
        long gliederungId;
        Mandant mandant;
        /// <summary>
        /// Stichtag the caches belong to. It starts as default(DateTime), so the first LoadValues
        /// call with any real date clears the still empty caches.
        /// </summary>
        DateTime calcStichtag;
        /// <summary>
        /// Set by LoadValues and read by xbrl_GetCalculator, which has no other way to learn the
        /// year.
        /// </summary>
        Wirtschaftsjahr wirtschaftsjahr;

        /// <summary>
        /// Alle Sachkonten des Mandanten mit dem zuletzt berechneten Saldo
        /// </summary>
        readonly Dictionary<long, Sachkonten> sachkontenMand;

        /// <summary>
        /// Alle GliederungCalculator des Mandanten
        /// </summary>
        readonly Dictionary<long, Dictionary<long, GliederungCalculator>> gliedCalcMand;

        /// <summary>
        /// Lädt eine Sachkonten.
        /// </summary>
        protected abstract Sachkonten LoadSachkonten(long mandantId, DateTime stichtag);
        /// <summary>
        /// Lädt einen GliederungCalculator.
        /// </summary>
        protected abstract GliederungCalculator LoadGliederungCalculator(long mandantId, long gliederungId, DateTime stichtag);




        #region Managementmethoden z.B. zum Laden von Objekten die der Manager benötigt

        /// <summary>
        /// These return the live dictionaries, so internal callers read and change the same caches.
        /// </summary>
        internal Dictionary<long, Sachkonten> SachkontenMand { get { return sachkontenMand; } }
        internal Dictionary<long, Dictionary<long, GliederungCalculator>> GliedCalcMand { get { return gliedCalcMand; } }

        public EBilanzManager(ManagerPool managerPool,
            VallaliaConnectionPool conPool, Mandant mandant, long gliederungId)
        {
            if (managerPool == null)
                throw new ArgumentNullException("managerPool");
            if (conPool == null)
                throw new ArgumentNullException("conPool");
            if (mandant == null)
                throw new ArgumentNullException("mandant");

            this.managerPool = managerPool;
            this.conPool = conPool;
            this.mandant = mandant;
            this.gliederungId = gliederungId;

            sachkontenMand = new Dictionary<long, Sachkonten>();
            gliedCalcMand = new Dictionary<long, Dictionary<long, GliederungCalculator>>();
        }

        /// <summary>
        /// Erstellt die Xbrl-Daten aus den gegeben Objekten (alle Buchungen aller Sachkonten)
        /// </summary>
        public XbrlValues LoadValues(
            DateTime stichtag,
            BuchungBilanzTypen typ,
            XBRLNames xbrlNames
            )
        {
            if (xbrlNames == null)
                throw new ArgumentNullException("xbrlNames");

            // FindWirtschaftsjahr below needs the years, so they are loaded on first use.
            if (!mandant.WirtschaftsjahreLoaded)
                managerPool.GetManager<MandantManager>().LoadWirtschaftsjahre(mandant);
            // The cache keys ignore stichtag, so this clear is the only thing that stops values of
            // an earlier stichtag from being reused. For example, a call for 31.12.2022 fills the
            // caches and a later call for 31.12.2023 empties and reloads them.
            if (calcStichtag != stichtag)
            {
                sachkontenMand.Clear();
                gliedCalcMand.Clear();
            }
            calcStichtag = stichtag;
            // Caches are already cleared and calcStichtag updated even when no Wirtschaftsjahr
            // covers the stichtag and null is returned.
            wirtschaftsjahr = mandant.FindWirtschaftsjahr(stichtag);
            if (wirtschaftsjahr == null) return null;
            GliederungCalculator gliederungCalculator = CheckLoadGliederungCalculator(mandant.Id, gliederungId, stichtag);
            if (gliederungCalculator == null)
                return null;

            Assembly asmUi = GetAssemblyUi();
            Type tEBil = asmUi.GetType("Vallalia.Rechnungswesen.Bausteine.Xbrl");
            MethodInfo miGetEBilanz = tEBil.GetMethod(
                "GetXbrl",
                BindingFlags.Static | BindingFlags.Public, null,
                new Type[] { typeof(IWin32Window), typeof(string), typeof(Mandant), typeof(DateTime), typeof(DateTime), typeof(Gliederung), typeof(XBRLNames), typeof(Sachkonten) },
                null);
            // The window owner is null and stichtag is passed for both DateTime parameters; the
            // Sachkonten come from the cache or are loaded here.
            IDisposable ucEBil = miGetEBilanz.Invoke(
                null,
                new object[] { null, managerPool.Laufwerk, mandant, stichtag, stichtag, gliederungCalculator.Gliederung, xbrlNames, CheckLoadSachkonten(mandant.Id, stichtag) })
                as IDisposable;
            // A result that is not IDisposable is treated like a failed creation.
            if (ucEBil == null)
                return null;
            // Disposing the UI object after GetXbrlValues also ends the event subscription's use,
            // so the handler runs only inside this block.
            using (ucEBil)
            {
                // The handler must be attached before GetXbrlValues runs, because calculator
                // requests are raised during that call; it is bound to this instance.
                EventInfo getCalculatorEvent = tEBil.GetEvent("GetCalculator", BindingFlags.Instance | BindingFlags.Public);
                MethodInfo getCalculatorHandler = typeof(EBilanzManager).GetMethod("xbrl_GetCalculator", BindingFlags.Instance | BindingFlags.NonPublic);
                Delegate getCalculatorDelegate = Delegate.CreateDelegate(getCalculatorEvent.EventHandlerType, this, getCalculatorHandler);
                getCalculatorEvent.AddEventHandler(ucEBil, getCalculatorDelegate);

                MethodInfo miGetXbrlValues = tEBil.GetMethod(
                    "GetXbrlValues",
                    BindingFlags.Instance | BindingFlags.Public, null,
                    new Type[] { typeof(GliederungCalculator), typeof(BuchungBilanzTypen) },
                    null);

                // A return value of another type than XbrlValues yields null.
                return miGetXbrlValues.Invoke(ucEBil, new object[] { gliederungCalculator, typ }) as XbrlValues;
            }
        }
        void xbrl_GetCalculator(object sender, EventArgs e)
        {

            Assembly asmUi = GetAssemblyUi();
            // The event argument type lives in the UI assembly, so its properties are read and
            // written through reflection.
            Type tCbe = asmUi.GetType("Vallalia.Rechnungswesen.Bausteine.Xbrl+GetCalculatorEventArgs");
            PropertyInfo piType = tCbe.GetProperty("CalculatorType");
            PropertyInfo piId = tCbe.GetProperty("MandantId");
            PropertyInfo piCalc = tCbe.GetProperty("Calculator");

            int calcType = (int)piType.GetValue(e, null);
            long id = (long)piId.GetValue(e, null);

            // Any other calculator type or mandant leaves Calculator unset, so the UI object
            // handles that request itself.
            if (calcType == 1 //StGew
                && id == mandant.Id) //Mandant!!
            {
                long gliedId = GetStGewGliederung(wirtschaftsjahr);
                // Zero means neither the Wirtschaftsjahr nor the fallback search named a StGew
                // Gliederung.
                if (gliedId > 0)
                {
                    // Uses the stichtag of the running LoadValues call, so the calculator shares
                    // the cache of that call.
                    GliederungCalculator calc = CheckLoadGliederungCalculator(mandant.Id, gliedId, calcStichtag);
                    if (calc != null)
                        piCalc.SetValue(e, calc, null);
                }
            }
        }

        /// <summary>
        /// Returns the Wirtschaftsjahr's GliederungStGewId, or when that is 0, the Id of the first
        /// loaded Gliederung whose Nummer equals the StGew standard number; 0 if none matches.
        /// </summary>
        public long GetStGewGliederung(Wirtschaftsjahr wirtschaftsjahr)
        {
            long stGewGliederung = wirtschaftsjahr.GliederungStGewId;
            if (stGewGliederung == 0)
            {//Fallback
                GliederungManager gliedMan = managerPool.GetManager<GliederungManager>();
                Dictionary<long, GliederungBase> gliederungen = gliedMan.LoadListMandant(wirtschaftsjahr.MandantId);
                foreach (var gliederung in gliederungen.Values)
                {
                    if (gliederung.Nummer == Gliederung.StandardgliederungsnummerStGew)
                    {
                        stGewGliederung = gliederung.Id;
                        break;
                    }
                }
            }
            return stGewGliederung;
        }

        /// <summary>
        /// Returns the cached Sachkonten of the mandant or loads them; Kontenzuordnungen are loaded
        /// only once, on a fresh non-null load.
        /// </summary>
        public Sachkonten CheckLoadSachkonten(long mandantId, DateTime stichtag)
        {
            Sachkonten skonten;
            if (sachkontenMand.TryGetValue(mandantId, out skonten))
                return skonten;

            skonten = LoadSachkonten(mandantId, stichtag);//mit gerechnetem Saldo
            if (skonten != null)
                managerPool.GetManager<SachkontenManager>().LoadKontenzuordnungen(skonten, false);
            // Null is cached as well, so a failed load is not retried for this mandant. The key
            // ignores stichtag, so the first stichtag loaded stays in use until LoadValues is
            // called with another stichtag.
            sachkontenMand.Add(mandantId, skonten);

            return skonten;
        }

        /// <summary>
        /// Two-level cache, mandant then gliederung. The inner dictionary is created on the first
        /// request even if the load then returns null.
        /// </summary>
        public GliederungCalculator CheckLoadGliederungCalculator(long mandantId, long gliederungId, DateTime stichtag)
        {
            Dictionary<long, GliederungCalculator> mandantCalculator;
            if (!gliedCalcMand.TryGetValue(mandantId, out mandantCalculator))
            {
                mandantCalculator = new Dictionary<long, GliederungCalculator>();
                gliedCalcMand.Add(mandantId, mandantCalculator);
            }

            GliederungCalculator gliedCalculator;
            if (mandantCalculator.TryGetValue(gliederungId, out gliedCalculator))
                return gliedCalculator;

            gliedCalculator = LoadGliederungCalculator(mandantId, gliederungId, stichtag);
            // As with the Sachkonten, a null calculator is cached and stichtag is not part of the
            // key. The first load per mandant and gliederung wins until the stichtag changes.
            mandantCalculator.Add(gliederungId, gliedCalculator);
            return gliedCalculator;
        }
        #endregion

        #region IDispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears the caches and drops all references; LoadValues on a disposed manager cannot work
        /// because mandant and managerPool are null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                sachkontenMand.Clear();
                gliedCalcMand.Clear();

                mandant = null;
                wirtschaftsjahr = null;
                managerPool = null;
                conPool = null;
            }
        }
        #endregion

        #region internals

        /// <summary>
        /// Tries the strong-named load first. On any exception it uses the binaries folder when the
        /// startup path ends in "debug" (any case), otherwise or if that file is missing the local
        /// assembly directory. Errors from LoadFrom reach the caller.
        /// </summary>
        internal static Assembly GetAssemblyUi()
        {
            try
            {
                var ass = Assembly.Load(new AssemblyName("Vallalia.Rechnungswesen.UI.dll, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8"));
                return ass;
            }
            catch
            {
                //Fallback
                string dllPath = string.Empty;
                if (Application.StartupPath.EndsWith("debug", StringComparison.OrdinalIgnoreCase))
                    dllPath = System.IO.Path.Combine(Vallalia.IO.Path.GetVallaliaBinariesFolder(), "Vallalia.Rechnungswesen.UI.dll");
                if (string.IsNullOrEmpty(dllPath) || !File.Exists(dllPath))
                    dllPath = System.IO.Path.Combine(Vallalia.Config.Winmenue.LocalAssemblyDir, "Vallalia.Rechnungswesen.UI.dll");
                return Assembly.LoadFrom(dllPath);
            }
            finally
            {
                string x = Vallalia.Config.Winmenue.LocalAssemblyDir;
            }
        }
        #endregion
    }
}
