/*
 * Supplies eight preset layouts for an asset schedule table whose columns and behaviour come from
 * TabelleAfaNetKtos: 5, 8 and 9 column variants and a BilRUG variant, each once as
 * Gruppenverdichtung and once as Kontenausweis. The constructors only forward to the base class,
 * and all layout content sits in the pipe-separated definition strings that GetDefaultDefinitions
 * yields. Because the method is an iterator, each DefaultDefinition is constructed only when a
 * caller enumerates that far.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.DALC;
using Vallalia.Beratung.Editable;
using Vallalia.Buchhaltung;
using Vallalia.Beratung.Dialoge;
using Vallalia.WTools;
using Vallalia.WTools.ArtikelEingabe;
using Vallalia.AnlageBilanziell.BusinessLogic;
using Vallalia.WTools.Extension;
using VallaliaFramework;
using Vallalia.WTools.ProgressWindow;
using Vallalia.Korrespondenz.Controls;

using Vallalia.Beratung.MassenEditor;


namespace Vallalia.Beratung.Tabellarisch
{
    /// <summary>
    /// Overrides only GetDefaultDefinitions; everything else is inherited from TabelleAfaNetKtos.
    /// </summary>
    internal class TabelleAfaNetAnlagenspiegel : TabelleAfaNetKtos
    {
        public TabelleAfaNetAnlagenspiegel() : this(null) { }
        public TabelleAfaNetAnlagenspiegel(BausteinEditableBase currentBaustein)
            : base(currentBaustein)
        {
        }

        /// <summary>
        /// Each string is split by '|' into a number format, a map from column index to column
        /// code, a per-column setting map, then further maps such as a second numeric map and the
        /// header texts. The Kontenausweis twin of each layout puts NR and BEZ at indexes 0 and 1,
        /// so every other index in all maps is two higher; for example AKEBW is column 1 in the 5
        /// SP group layout and column 2 in its account layout.
        /// </summary>
        public override IEnumerable<DefaultDefinition> GetDefaultDefinitions()
        {
            #region Anlagespiegel 5 SP
            // Starts with a TEXT column instead of NR and BEZ and leaves the segment after the
            // column map empty.
            yield return new DefaultDefinition("Anlagenspiegel 5 SP (Gruppenverdichtung)",
                 "#,##0.00|0=TEXT;1=AKEBW;2=AKZZU;3=ABGRBWNU;4=AKLASAAA;5=AKS|||23|0=52;1=29;2=29;3=27;4=28;5=29|1=Bilanz zum!r!n#19#!r!nEUR;2=Zugänge!r!n  !r!nEUR;3=Abgang!r!nRBW!r!nEUR;4=Abschreibung!r!nlfd. Jahr!r!nEUR;5=Bilanz zum!r!n#21#!r!nEUR|||||");
            yield return new DefaultDefinition("Anlagenspiegel 5 SP (Kontenausweis)", "#,##0.00|0=NR;1=BEZ;2=AKEBW;3=AKZZU;4=ABGRBWNU;5=AKLASAAA;6=AKS|||23|0=23;1=86;2=30;3=29;4=26;5=28;6=29|2=Bilanz zum!r!n#19#!r!nEUR;3=Zugänge!r!n!r!nEUR;4=Abgang!r!n;5=Abschreibung!r!nlfd. Jahr!r!nEUR;6=Bilanz zum!r!n#21#!r!nEUR||||1=1|");
            #endregion
            #region Anlagespiegel 8 SP

            // AKS appears twice, at 5 and 6; the segment after the column map gives only column 6
            // the value -1, and its header uses #20(-1)# where column 5 uses #21#, so the same
            // code appears once with and once without that setting.
            yield return new DefaultDefinition("Anlagenspiegel 8 SP (Gruppenverdichtung)", "#,##0.00|0=AKTOAH;1=AKZU;2=AKAB;3=AKURBWAUMB;4=AKAEW;5=AKS;6=AKS;7=AKLASAAA|6=-1||23|0=28;1=24;2=24;3=24;4=24;5=24;6=24;7=23|0=Anschaffungs-/!r!nHerstellungskosten!r!nEUR;1=Zugänge!r!n!r!nEUR;2=Abgänge!r!n!r!nEUR;3=Umbuchung!r!n!r!nEUR;4=Abschreibung!r!nkumuliert!r!nEUR;5=Bilanz zum!r!n#21#!r!nEUR;6=Bilanz zum!r!n#20(-1)#!r!nEUR;7=Abschreibung!r!nlfd. Jahr!r!nEUR|||||");
            // The same eight value columns shifted by two, so the -1 setting moves to column 8;
            // unlike its group twin this layout fills a later segment with 27,28.
            yield return new DefaultDefinition("Anlagenspiegel 8 SP (Kontenausweis)",
                     "#,##0.00|0=NR;1=BEZ;2=AKTOAH;3=AKZU;4=AKAB;5=AKURBWAUMB;6=AKAEW;7=AKS;8=AKS;9=AKLASAAA|8=-1||23|0=10;1=53;2=26;3=24;4=24;5=24;6=24;7=23;8=23;9=23|2=Anschaffungs-/!r!nHerstellungskosten!r!nEUR;3=Zugänge!r!n!r!nEUR;4=Abgänge!r!n!r!nEUR;5=Umbuchung!r!n!r!nEUR;6=Abschreibung!r!nkumuliert!r!nEUR;7=Bilanz zum!r!n#21#!r!nEUR;8=Bilanz zum!r!n#20(-1)#!r!nEUR;9=Abschreibung!r!nlfd. Jahr!r!nEUR||27,28|||");

            #endregion
            #region Anlagespiegel 9 SP
            // Adds AKZUS at 7 before AKLASAAA and keeps the doubled AKS with -1 on the second; the
            // later segment reads 26,27 here and 28,29 in the account twin.
            yield return new DefaultDefinition("Anlagenspiegel 9 SP (Gruppenverdichtung)",
                "#,##0.00|0=AKTOAH;1=AKZU;2=AKAB;3=AKURBWAUMB;4=AKAEW;5=AKS;6=AKS;7=AKZUS;8=AKLASAAA|6=-1||23|0=23;1=20;2=20;3=21;4=23;5=21;6=21;7=22;8=23|0=Anschaffungs-/!r!nHerstellungskosten!r!nEUR;1=Zugänge!r!n!r!nEUR;2=Abgänge!r!n!r!nEUR;3=Umbuchung!r!n!r!nEUR;4=Abschreibung!r!nkumuliert!r!nEUR;5=Bilanz zum!r!n#21#!r!nEUR;6=Bilanz zum!r!n#20(-1)#!r!nEUR;7=Zuschreibungen!r!n   !r!nEUR;8=Abschreibung!r!nlfd. Jahr!r!nEUR||26,27|||");
            yield return new DefaultDefinition("Anlagenspiegel 9 SP (Kontenausweis)", "#,##0.00|0=NR;1=BEZ;2=AKTOAH;3=AKZU;4=AKAB;5=AKURBWAUMB;6=AKAEW;7=AKS;8=AKS;9=AKZUS;10=AKLASAAA|8=-1||23|0=5;1=50;2=24;3=20;4=20;5=21;6=23;7=22;8=22;9=21;10=23|2=Anschaffungs-/!r!nHerstellungskosten!r!nEUR;3=Zugänge!r!n  !r!nEUR;4=Abgänge!r!n  !r!nEUR;5=Umbuchung!r!n!r!nEUR;6=Abschreibung!r!nkumuliert!r!nEUR;7=Bilanz zum!r!n#21#!r!nEUR;8=Bilanz zum!r!n#20(-1)#!r!nEUR;9=Zuschreibungen!r!n  !r!nEUR;10=Abschreibung!r!nlfd. Jahr!r!nEUR||28,29|||");
            #endregion
            #region Anlagespiegel nach BilRUG
            // Fourteen value columns with AKS doubled at 12 and 13, -1 on 12, and an extra 10=1
            // entry for the AKZUS column; in the account twin all of these move by two, to 14=-1
            // and 12=1. Headers here use placeholders with arguments such as #20(0,!'yyyy!')#.
            yield return new DefaultDefinition("Anlagenspiegel nach BilRUG (Gruppenverdichtung)", "#,##0.00|0=AKTOAH;1=AKZUFKZ;2=AKAB;3=AKURBWAUMB;4=AHABEWBil;5=AKABW;6=AKLASAAA;7=AKLAZUG;8=ABG;9=AKAKUMUMB;10=AKZUS;11=AKAEW;12=AKS;13=AKS|12=-1||23|0=15;1=15;2=13;3=14;4=15;5=15;6=15;7=15;8=13;9=15;10=13;11=15;12=15;13=15|0=AHK zum #19#!r!nEUR;1=Zugänge!r!nFK-Zinsen!r!n#20(0,!'yyyy!')#!r!nEUR;2=Abgänge!r!n#20(0,!'yyyy!')#!r!nEUR;3=Umbuchung!r!n#20(0,!'yyyy!')#!r!nEUR;4=AHK zum!r!n#20#!r!nEUR;5=AfA zum!r!n#19#!r!nEUR;6=Afa lfd. #21#!r!nEUR;7=Anteil lfd. AfA auf Zugänge!r!n#20(0,!'yyyy!')#!r!nEUR;8=AfA Abgänge!r!n#20(0,!'yyyy!')#!r!nEUR;9=Afa kum. auf !r!nUmbuchung!r!n#20(0,!'yyyy!')#!r!nEUR;10=Zuschr.!r!n#20(0,!'yyyy!')#!r!nEUR;11=AfA zum!r!n#21#!r!nEUR;12=RBW zum!r!n#19#!r!nEUR;13=RBW zum!r!n#21#!r!nEUR|10=1|28,29|||");
            yield return new DefaultDefinition("Anlagenspiegel nach BilRUG (Kontenausweis)", "#,##0.00|0=NR;1=BEZ;2=AKTOAH;3=AKZUFKZ;4=AKAB;5=AKURBWAUMB;6=AHABEWBil;7=AKABW;8=AKLASAAA;9=AKLAZUG;10=ABG;11=AKAKUMUMB;12=AKZUS;13=AKAEW;14=AKS;15=AKS|14=-1||23|0=5;1=35;2=15;3=15;4=15;5=15;6=15;7=15;8=15;9=15;10=15;11=17;12=15;13=15;14=15;15=15|2=AHK zum #19#!r!nEUR;3=Zugänge!r!nFK-Zinsen!r!n#20(0,!'yyyy!')#!r!nEUR;4=Abgänge!r!n#20(0,!'yyyy!')#!r!nEUR;5=Umbuchung!r!n#20(0,!'yyyy!')#!r!nEUR;6=AHK zum #20#!r!nEUR;7=AfA zum!r!n#19#!r!nEUR;8=lfd. AfA!r!n#20(0,!'yyyy!')#!r!nEUR!r!n;9=Anteil lfd. AfA auf Zugänge!r!n#20(0,!'yyyy!')#!r!nEUR;10=AfA Abgänge!r!n#20(0,!'yyyy!')#!r!nEUR;11=Afa kum. auf!r!nUmbuchungen!r!n#20(0,!'yyyy!')#!r!nEUR;12=Zuschr.!r!n#20(0,!'yyyy!')#!r!nEUR;13=AfA zum!r!n#21#!r!nEUR;14=RBW zum!r!n#19#!r!nEUR;15=RBW zum!r!n#21#!r!nEUR|12=1|28,29|||");
            #endregion

        }

    }
}
