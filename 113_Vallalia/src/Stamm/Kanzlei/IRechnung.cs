using System;
using System.Collections.Generic;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Gibt an, dass die Implementierende Klasse über alle Charakteristika
    /// verfügt, die denen einer Rechnung entsprechen.
    /// </summary>
    /// 
    [Obsolete("Vallalia.Kanzlei.IRechnung in vallalia.interfaces verwenden.")]
    [CLSCompliant(false)]
    public interface IRechnung<T> : IEnumerable<T> where T : IRechnungsposition
    {
        /// <summary>
        /// Each invoice enumerates its positions of type T.
        /// </summary>
        string Adresscode {get;}
        int FirmenNr {get;}
        int Nummer {get;}
        decimal Gesamtbetrag {get;}
        RechnungStores Ablage {get;}
        StBGebVTypen StBGebVTyp { get; } 
    }
    
    /// <summary>
    /// Gibt an, dass die Implementierende Klasse über alle Charakteristika verfügt,
    /// die denen einer Rechnungsposition entsprechen.
    /// </summary>
    /// 
    [Obsolete("Vallalia.Kanzlei.IRechnung in vallalia.businessobjects verwenden.")]
    [CLSCompliant(false)]
    public interface IRechnungsposition {
        /// <summary>
        /// Month count, period and tenths come from the position data.
        /// </summary>
        decimal                 Betrag { get;} 
        short                   AnzahlMonate { get;}
        ArtikelBase             Artikel { get;}
        string                  Auftragscode { get;}
        int                     Position { get;}
        MonatJahr               VZR { get;}
        decimal                 Gegenstandswert { get;}
        Zehntel                 Zehntel { get;}
        IEnumerable<RechnungPosMenge> Mengen { get;}
    }
}
