/*
 * Text filter choices that pair German display text with a one-letter database search mode code;
 * three of the eight are marked NoMoreData.
 */
using System.ComponentModel;
using Vallalia.Common.OsTools.Attributes;
using Vallalia.Common.Ui.Utils;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{

    internal enum TextFilterTypes
    {

        /// <summary>
        /// The None mode code is a single space, not an empty string.
        /// </summary>
        [NoMoreData]
        [Description("<Kein Filter>")]
        [DbSearchMode(" ")]
        None = 0,

        [Description("ist genau")]
        [DbSearchMode("q")]
        IstGenau = 1,

        [Description("beginnt mit")]
        [DbSearchMode("s")]
        BeginntMit = 2,


        [Description("endet auf")]
        [DbSearchMode("e")]
        EndetMit = 3,


        [Description("enthält")]
        [DbSearchMode("c")]
        Enthaellt = 4,

        /// <summary>
        /// Like None, both emptiness checks carry NoMoreData; the modes that compare against text
        /// do not.
        /// </summary>
        [NoMoreData]
        [Description("ist leer")]
        [DbSearchMode("v")]
        IstLeer = 5,

        [NoMoreData]
        [Description("ist nicht leer")]
        [DbSearchMode("f")]
        IstNichtLeer = 6,


        /// <summary>
        /// WildCardSuche is the only mode whose description mentions the * wildcard.
        /// </summary>
        [Description("entspricht (mit *)")]
        [DbSearchMode("w")]
        WildCardSuche = 7,
    }
}
