using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaBuchungAkhMinderung"/> (generierte Basis der AfA-Verwaltungsklassen).
    /// </summary>
    public class AfaBuchungAkhMinderungManager : ManagerBase<AfaBuchungAkhMinderung>
    {
        public AfaBuchungAkhMinderungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaBuchungAkhMinderungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaBuchungAkhMinderungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Lädt die HB-Buchung der Minderung, wenn sie noch nicht geladen ist oder <paramref name="force"/> gesetzt ist.</summary>
        public void LoadBuchungHb(AfaBuchungAkhMinderung obj, bool force)
        {
            if (obj == null)
                throw new System.ArgumentNullException("obj");
            if (obj.BuchungHbId < 1 || (obj.BuchungHbLoaded && !force))
                return;
            bool changed = obj.Changed;
            GetManager<AfaBuchungManager>().LoadList(new[] { obj.BuchungHbId }).TryGetValue(obj.BuchungHbId, out AfaBuchung buchung);
            obj.BuchungHb = buchung;
            obj.BuchungHbLoaded = true;
            obj.Changed = changed;
        }

        /// <summary>Lädt die SB-Buchung der Minderung, wenn sie noch nicht geladen ist oder <paramref name="force"/> gesetzt ist.</summary>
        public void LoadBuchungSb(AfaBuchungAkhMinderung obj, bool force)
        {
            if (obj == null)
                throw new System.ArgumentNullException("obj");
            if (obj.BuchungSbId < 1 || (obj.BuchungSbLoaded && !force))
                return;
            bool changed = obj.Changed;
            GetManager<AfaBuchungEStGManager>().LoadList(new[] { obj.BuchungSbId }).TryGetValue(obj.BuchungSbId, out AfaBuchungEStG buchung);
            obj.BuchungSb = buchung;
            obj.BuchungSbLoaded = true;
            obj.Changed = changed;
        }
    }
}
