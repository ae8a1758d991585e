using System;

namespace Vallalia.Data
{
    /// <summary>
    /// Die Anmeldedaten und Einstellungen des PostgreSQL-Servers einer Installation.
    /// </summary>
    public interface IServerConfig
    {
        string Laufwerk { get; }

        string Host { get; }

        int Port { get; }

        string Database { get; }

        string Password { get; }

        string SslMode { get; }

        bool UseCompression { get; }

        string UserNameSuffix { get; }

        bool UsePooling { get; }

        Guid StandardFirmaKennung { get; }

        bool DbServerConfigured { get; }

        bool HostAndPortConfigured { get; }

        bool HasStandardFirmaKennung { get; }

        /// <summary>
        /// Gibt eine Kopie zurück, die sich nicht mehr ändert.
        /// </summary>
        IServerConfig TakeSnapshot();
    }
}
