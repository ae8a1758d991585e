/*
 * Wraps a non-null Konto for selection lists, exposing its id, its names and an account number
 * resolved against the Kontenplan number passed in.
 */
using System;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;

namespace Vallalia.Data.Stammdaten.Models
{
    [Serializable]
    public class KontoSelectionModel
    {
        private readonly long _kontenplanNummer;

        public KontoSelectionModel(Konto konto, long kontenplanNummer)
        {
            Konto = konto ?? throw new ArgumentNullException(nameof(konto));
            _kontenplanNummer = kontenplanNummer;
        }

        public Konto Konto { get; }
        public long Id => Konto.Id;
        /// <summary>
        /// A Sachkonto shows its number for _kontenplanNummer and falls back to Konto.Nummer when
        /// GetKontonummer returns null; any other Konto always shows Konto.Nummer.
        /// </summary>
        public string Nummer => Konto is Sachkonto sachkonto ? sachkonto.GetKontonummer(_kontenplanNummer) ?? Konto.Nummer : Konto.Nummer;
        public string Name => Konto.BezeichnungFibu;
        public string BezeichnungFremd => Konto.BezeichnungFremd;
    }  
}
