using System;
using System.Collections.Generic;
using System.Data.Common;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Finanzämter (Tabelle der öffentlichen Einrichtungen).
    /// </summary>
    public class FinanzamtManager : OeffEinrichtungManager
    {
        public FinanzamtManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public FinanzamtManager(ManagerPool pool)
            : base(pool)
        {
        }

        public FinanzamtManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Zeilen dieses Managers sind Objekte vom Typ <see cref="Finanzamt"/>.</summary>
        protected override OeffEinrichtung CreateObject(DbDataReader reader)
        {
            return new Finanzamt();
        }

        /// <summary>
        /// Lädt die Finanzamt-Objekte mit den <paramref name="ids"/> (keine: alle nicht gelöschten).
        /// </summary>
        public new Dictionary<long, Finanzamt> LoadList(IEnumerable<long> ids)
        {
            return LoadList<Finanzamt>(ids);
        }

        /// <summary>
        /// Lädt die Anschrift für Großkunden des Finanzamts; ist sie schon geladen, nur mit <paramref name="reload"/> erneut.
        /// </summary>
        public void LoadAnschriftGrosskunden(Finanzamt finanzamt, bool reload)
        {
            if (finanzamt == null)
                throw new ArgumentNullException(nameof(finanzamt));
            if (finanzamt.AnschriftGrosskundenLoaded && !reload)
                return;
            bool changed = finanzamt.Changed;
            if (finanzamt.AnschriftGrosskundenId != 0)
                finanzamt.AnschriftGrosskunden = LoadAnschrift(finanzamt.AnschriftGrosskundenId);
            finanzamt.AnschriftGrosskundenLoaded = true;
            finanzamt.Changed = changed;
        }

        /// <summary>
        /// Lädt die Anschriften für Großkunden der Finanzämter (fester Verweis, der Stichtag ändert nichts).
        /// </summary>
        public void LoadAnschriftGrosskunden(IEnumerable<Finanzamt> finanzaemter, DateTime stichtag)
        {
            foreach (Finanzamt finanzamt in finanzaemter)
                LoadAnschriftGrosskunden(finanzamt, false);
        }
    }
}
