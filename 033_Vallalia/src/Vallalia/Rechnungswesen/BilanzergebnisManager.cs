using System.Linq;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltet die Bilanzergebnisse (<see cref="Bilanzergebnis"/>) je Mandant und Wirtschaftsjahr.
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (BuchungBilanzManager).</remarks>
    public class BilanzergebnisManager : ManagerBase<Bilanzergebnis>
    {
        public BilanzergebnisManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BilanzergebnisManager(ManagerPool pool)
            : base(pool)
        {
        }

        public BilanzergebnisManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Das Bilanzergebnis des Mandanten im Wirtschaftsjahr; <c>null</c>, wenn keines gespeichert ist.</summary>
        public Bilanzergebnis LoadBilanzergebnis(long mandantId, long wirtschaftsjahrId)
        {
            return LoadWhere("mandantid = @MandantId AND wirtschaftsjahrid = @WirtschaftsjahrId", mandantId, wirtschaftsjahrId)
                .Values.OrderBy(b => b.Id).FirstOrDefault();
        }

        /// <summary>Speichert das Bilanzergebnis (neu oder geändert).</summary>
        public void SaveBilanzergebnis(Bilanzergebnis bilanzergebnis)
        {
            Save(bilanzergebnis);
        }
    }
}
