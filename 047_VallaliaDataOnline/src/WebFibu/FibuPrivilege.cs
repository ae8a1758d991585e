#pragma warning disable 1591
namespace Vallalia.Data.Online.WebFibu
{
    /// <summary>
    /// The rights of the signed-in user for one mandant, as LoadMandantPrivileges of the Fibu service returns them:
    /// the flags its callers ask (documents of bookings, comments, cash book, account sheet, dunning, bank statement manager).
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "FibuPrivilege")]
    [System.Serializable]
    public class FibuPrivilege
    {
        [System.Runtime.Serialization.DataMember] public bool FibuBuchungDokumentAnhaengen { get; set; }
        [System.Runtime.Serialization.DataMember] public bool FibuBuchungDokumentLoeschen { get; set; }
        [System.Runtime.Serialization.DataMember] public bool AbschlussBuchungDokumentAnhaengen { get; set; }
        [System.Runtime.Serialization.DataMember] public bool AbschlussBuchungDokumentLoeschen { get; set; }
        [System.Runtime.Serialization.DataMember] public bool ReweKommentare { get; set; }
        [System.Runtime.Serialization.DataMember] public bool ReweKommentareBearbeiten { get; set; }
        [System.Runtime.Serialization.DataMember] public bool StartKassenbuch { get; set; }
        [System.Runtime.Serialization.DataMember] public bool StartKontoblatt { get; set; }
        [System.Runtime.Serialization.DataMember] public bool StartMahnwesen { get; set; }
        [System.Runtime.Serialization.DataMember] public bool KontoAbstimmen { get; set; }
        [System.Runtime.Serialization.DataMember] public bool KontoauszugmanagerAdminMandantSettings { get; set; }
        [System.Runtime.Serialization.DataMember] public bool KontoauszugmanagerBankbewegungenBuchen { get; set; }
        [System.Runtime.Serialization.DataMember] public bool KontoauszugmanagerBankbewegungenLoeschen { get; set; }
        [System.Runtime.Serialization.DataMember] public bool KontoauszugmanagerOnlineLoadlocalfiles { get; set; }
        // The flags 068's bookkeeping start and booking window ask.
        [System.Runtime.Serialization.DataMember] public bool StartFibu { get; set; }
        [System.Runtime.Serialization.DataMember] public bool StartAuswertungen { get; set; }
        [System.Runtime.Serialization.DataMember] public bool StartZahlungsverkehr { get; set; }
        [System.Runtime.Serialization.DataMember] public bool StartKontoauszugmanagerInFibu { get; set; }
        [System.Runtime.Serialization.DataMember] public bool FibuErfassen { get; set; }
        [System.Runtime.Serialization.DataMember] public bool FibuKorrigieren { get; set; }
        [System.Runtime.Serialization.DataMember] public bool FibuLoeschen { get; set; }
    }
}
