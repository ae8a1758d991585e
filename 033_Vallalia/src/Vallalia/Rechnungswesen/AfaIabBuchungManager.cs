using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaIabBuchung"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class AfaIabBuchungManager : ManagerBase<AfaIabBuchung>
    {
        public AfaIabBuchungManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaIabBuchungManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaIabBuchungManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Lädt die Bilanzbuchung der IAB-Buchung, wenn sie noch nicht geladen ist oder <paramref name="force"/> gesetzt ist.</summary>
        public void LoadBilanzBuchung(AfaIabBuchung obj, bool force, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            if (obj == null)
                throw new System.ArgumentNullException("obj");
            if (obj.BilanzBuchungId < 1 || (obj.BilanzBuchungLoaded && !force))
                return;
            GetManager<BuchungBilanzBaseManager>().LoadList(new[] { obj.BilanzBuchungId }, cancellationToken).TryGetValue(obj.BilanzBuchungId, out BuchungBilanzBase buchung);
            obj.SetBilanzBuchung(buchung, true);
            obj.BilanzBuchungLoaded = true;
        }
    }
}
