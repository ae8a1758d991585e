/*
 * Provides two value-column variants that differ only in which inherited settings the property
 * grid shows. SpaltenDefinitionWertEinfach hides BetragArt, Zeitraum and BisStichtag from browsing
 * and editor lists, while SpaltenDefinitionWertZeitraum hides only BetragArt. The overrides pass
 * straight through to the base properties, so stored values, change events and TextWerte behave as
 * in SpaltenDefinitionWert.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Beratung.Tabellarisch
{
    [Serializable()]
    public class SpaltenDefinitionWertEinfach : SpaltenDefinitionWert, INotifyPropertyChanged
    {
        public SpaltenDefinitionWertEinfach(TabellenDefinition tabelle, TabellenSpaltenTypen typ)
            : base(tabelle, typ)
        {
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string BetragArt
        {
            get { return base.BetragArt; }
            set { base.BetragArt = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int Zeitraum
        {
            get { return base.Zeitraum; }
            set { base.Zeitraum = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool BisStichtag
        {
            get { return base.BisStichtag; }
            set { base.BisStichtag = value; }
        }
    }
}

namespace Vallalia.Beratung.Tabellarisch
{
    [Serializable()]
    public class SpaltenDefinitionWertZeitraum : SpaltenDefinitionWert, INotifyPropertyChanged
    {
        public SpaltenDefinitionWertZeitraum(TabellenDefinition tabelle, TabellenSpaltenTypen typ)
            : base(tabelle, typ)
        {
        }

        /// <summary>
        /// Only BetragArt is hidden here, so Zeitraum and BisStichtag stay editable in the grid.
        /// </summary>
        [Browsable(false)]
        public override string BetragArt
        {
            get { return base.BetragArt; }
            set { base.BetragArt = value; }
        }
    }
}
