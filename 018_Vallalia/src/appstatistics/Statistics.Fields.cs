using System;
using System.Data.SQLite;
using ThirdParty = Vallalia.Common.Code.ThirdParty;

namespace vallalia.appstatistics
{
    public sealed partial class Statistics : IStatisticsInterface, IDisposable
    {
        /// <summary>
        /// Singleton-Instanz dieser Klasse
        /// </summary>
        private static Statistics _instance;

        /// <summary>
        /// Guards singleton creation and the one-time file setup in Init.
        /// </summary>
        private static readonly object CreationLocker = new object();


        /// <summary>
        /// Dateiname der Statistikdatenbank
        /// </summary>
        private string _fileName;
        
        /// <summary>
        /// Die Mac-Adresse des aktuellen Computers.
        /// </summary>
        private readonly string _macAdress;

        /// <summary>
        /// Datenbankverbindung
        /// </summary>
        private SQLiteConnection _cn;
    }
}
