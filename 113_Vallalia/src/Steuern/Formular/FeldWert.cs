using System;

namespace Vallalia.Steuern.Formular
{
    /// <summary>
    /// Die Klasse ist für die Steuernavigator-Steuer-Formulare notwendig.
    /// Die Klasse hält Werte für die einzelnen Koordinaten vor
    /// </summary>
    [Serializable()]
    public class FeldWert
    {
        /// <summary>
        /// The coordinate is fixed when the value is created. Only the text can change later.
        /// </summary>
        readonly Utils.VTS.KoordinatenVTS koord;
        string wert;

        /// <summary>
        /// Dient zur temporärenen verwaltung von einem Wert für die entsprechende
        /// Koordinaten
        /// </summary>
        /// <param name="koordinate">ein KoordinatenVTS-Objekt</param>
        /// <param name="wert">string der den Wert enthält</param>
        public FeldWert(Utils.VTS.KoordinatenVTS koordinate, string wert)
        {
            this.koord = koordinate;
            this.wert = wert;
        }

        ///<summary>
        /// Gibt den Wert als Dezimal-Wert zurück.
        /// War der Wert nicht in ein Decimal konvertierbar, wird 0 zurückgegen
        ///</summary>
        public decimal AsDecimal()
        {
            return AsDecimal(decimal.Zero);
        }
        ///<summary>
        /// Gibt den Wert als Dezimal-Wert zurück.
        /// War der Wert nicht in ein Decimal konvertierbar, wird stdWert zurückgegen
        ///</summary>
        public decimal AsDecimal(decimal stdWert)
        {
            decimal result;
            // decimal.TryParse reads the text with the current culture, so the same stored text
            // can parse differently under another culture. Null, empty or unparsable text gives
            // stdWert.
            if(decimal.TryParse(wert, out result))
                return result;
            return stdWert;
        }

        ///<summary>
        ///Beinhaltet die &lt;code&gt;KoordinatenVTS&lt;/code&gt;, wo der Wert erfasst wird.
        ///</summary>
        public Utils.VTS.KoordinatenVTS Koordinate
        {
            get{ return koord; }
        }
        ///<summary>
        ///Der Wert
        ///</summary>
        public string Wert
        {
            get{ return wert; }
            set{ wert = value; }
        }
    }   // class
}   // ns
