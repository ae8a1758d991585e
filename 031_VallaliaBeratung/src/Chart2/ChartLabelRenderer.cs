using System;
using Infragistics.UltraChart.Resources;

namespace Vallalia.Beratung.Chart2 {
    /// <summary>
    /// Shows the data value with two decimals and group separators, in the current culture, e.g.
    /// 1234.5 becomes "1,234.50".
    /// </summary>
    public class LabelRendererNachkommaStellen: IRenderLabel {

        // the ToString method is where we do the customization
        public string ToString(System.Collections.Hashtable context) {

            return Convert.ToDouble(context["DATA_VALUE"]).ToString("N2");

        }

    }

    /// <summary>
    /// Shows one decimal without group separators, e.g. 1234.56 becomes "1234.6".
    /// </summary>
    public class LabelRendererTEURO : IRenderLabel {

        // the ToString method is where we do the customization
        public string ToString(System.Collections.Hashtable context) {

            return Convert.ToDouble(context["DATA_VALUE"]).ToString("#0.0");

        }

    }

    /// <summary>
    /// Rounds to a whole number, e.g. 12.5 becomes "12" or "13" depending on rounding.
    /// </summary>
    public class LabelRenderer : IRenderLabel {

        // the ToString method is where we do the customization
        public string ToString(System.Collections.Hashtable context) {

            return Convert.ToDouble(context["DATA_VALUE"]).ToString("#0");

        }

    }

}
