/*
 * Lists the advisor data fields a value can be taken from, with None (value 0) meaning nothing is
 * shown. No member has an explicit number, so values follow declaration order and inserting a
 * member shifts every later one.
 */
using System.ComponentModel;

using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using Vallalia.DALC;
using Vallalia.Korrespondenz.Controls;

namespace Vallalia.Beratung {
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    internal enum BeraterdatenWerte {
        // Nichts anzeigen
        [Description("Keine")]
        None,

        // Anzeigen
        Beraternummer,
        Titel,
        Vorname,
        Name,
        [Description("Straße")]
        Strasse,
        Postleitzahl,
        Ort,
        Telefon,
        Fax,
        Mail,
        Beruf,
        [Description("Land Bezeichnung")]
        Land,
        [Description("Land ISO")]
        LandIso,
    }
}
