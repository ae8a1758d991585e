namespace Vallalia.Stamm.Kanzlei
{    
    /// <summary>
    /// Gibt an, dass eine Implementierung eine Beziehung hinsichtlich eines
    /// Auftrag und eines Mandanten darstellt.
    /// </summary>
    public interface IMandantenAuftrag {
        /// <summary>
        /// The order code and address code identify the client order.
        /// </summary>
        string Auftragscode {get;}
        string Adresscode {get;}
        MonatJahr VZR {get;}


    }
}
