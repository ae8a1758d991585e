/*
 * Holds plain data types: a saldo date paired with a decimal amount, the DtsKategorie codes and
 * the DtsDocStatus codes.
 */
using System;
using Vallalia.Portal.Proxy.Api;
using Vallalia.Portal.Connection.Portal;


namespace Vallalia.Portal.Connection.Tacho
{
    public struct SaldoResponse
    {
        public DateTime SaldoDate;
        public decimal Saldo;
    }



    /// <summary>
    /// The numbering skips 11, so SepaXml is 12, and casting 11 gives a value that Enum.IsDefined
    /// rejects.
    /// </summary>
    public enum DtsKategorie : byte
    {
        Rechnungswesen = 1,
        Kontoauszüge = 2,
        Importdateien = 3,
        Dtaus = 4,
        Steuerbescheide = 5,
        Kanzleidokumente = 6,
        Lohngehalt = 7,
        BmExporter = 8,
        EurodataMt940 = 9,
        StbExport = 10,

        SepaXml = 12,
    }


    #region Structs


    /// <summary>
    /// The value 2 is skipped, so VonKanzleiNeu is 3.
    /// </summary>
    public enum DtsDocStatus : byte
    {
        VonMandantNeu = 0,
        VonMandantArchiv = 1,
        VonKanzleiNeu = 3,
        VonKanzleiArchiv = 4,
    }



    #endregion
}
