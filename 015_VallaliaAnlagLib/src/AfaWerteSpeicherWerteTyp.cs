namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Kind of a stored value of the asset register of a client (AfaWerteSpeicher.WertTyp, stored as Int16).
    /// The numbers are what the table holds, so they stay fixed.
    /// </summary>
    public enum AfaWerteSpeicherWerteTyp : short
    {
        /// <summary>Last date up to which the depreciation was handed to financial accounting.</summary>
        ExportToFibuLetzteDatum = 1,
        /// <summary>Depreciation is posted to financial accounting directly (on the asset accounts).</summary>
        ExportToFibuArtDirekt = 2,
        /// <summary>Depreciation is posted to financial accounting as imputed depreciation.</summary>
        ExportToFibuArtKalk = 3,
        BereinigteMonatlicheAnzeige = 4,
        GliederungTimeStamp = 5,
        /// <summary>Time stamp of the 2024 layout (Gliederung) of the master data update.</summary>
        GliederungTimeStamp2024 = 11,
        KostenstellenPflicht = 6,
        RumpfWjTaggenau = 7,
        SteuerrechtWieHandelsrecht = 8,
        AnlagVollstaendig = 9,
        VollstaendigkeitManuell = 10
    }
}
