/*
 * Holds one country's master data for writing to and reading from files, together with its states
 * and its dated VAT rates. The struct is serializable and its scalar fields are readonly. The two
 * collections are created in the constructor and filled afterwards by other code through the
 * internal accessors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace DrariRia.Update.Laender
{
    /// <summary>
    /// Enthält die Informationen zu einem Land zum Speichern in und Laden aus Dateien.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{ISO2} - {Name}")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct LandFileData
    {
        //
        // Fields
        //
        readonly string iso2;
        /// <summary>
        /// These readonly fields are only set in the constructor and exposed unchanged through the
        /// expression-bodied properties below.
        /// </summary>
        readonly string name;
        readonly bool euLand;
        readonly string vorwahl;
        readonly string plzFormat;
        readonly string waehrung;
        readonly int kennung;
        readonly string bezeichnungStaatsangehoerigkeit;
        readonly string waehrungsbezeichnung;
        readonly int isoNum;
        readonly string uStIdLaenderkennung;
        /// <summary>
        /// Nullable, so a country can be saved with no start or end of EU membership.
        /// </summary>
        readonly DateTime? eULandAb;
        readonly DateTime? eULandBis;

        /// <summary>
        /// Being a struct, default(LandFileData) leaves both collections null; only the constructor
        /// creates them. Copies of a value share the same dictionary and list instances.
        /// </summary>
        readonly Dictionary<string, LandFileDataBl> bundeslaender;
        readonly List<UmsatzsteuerLandFileData> umsatzsteuerList;

        //
        // Properties
        //
        /// <summary>
        /// Ländercode nach ISO 3166-1 alpha-2.
        /// </summary>
        public string ISO2 => iso2;

        /// <summary>
        /// The ISO3166-1 Numeric code of this country.
        /// </summary>
        public int ISONum => isoNum;

        public string Name => name;
        public bool EULand => euLand;
        public string Vorwahl => vorwahl;
        public string PLZFormat => plzFormat;
        public string Waehrung => waehrung;
        public int Kennung => kennung;
        public string BezeichnungStaatsangehoerigkeit => bezeichnungStaatsangehoerigkeit;
        public string Waehrungsbezeichnung => waehrungsbezeichnung;
        public string UStIdLaenderkennung => uStIdLaenderkennung;

        public DateTime? EULandAb => eULandAb;
        public DateTime? EULandBis => eULandBis;

        /// <summary>
        /// Bundesländer zu dem Land mit dem Bundesland-Kürzel als Key (z. B. "BW"), am Besten case-insensitive behandeln.
        /// </summary>
        internal Dictionary<string, LandFileDataBl> Bundeslaender => bundeslaender;
        internal List<UmsatzsteuerLandFileData> UmsatzsteuerList => umsatzsteuerList;

        //
        // Constructors
        //
        internal LandFileData(string iso2, string name, bool euLand, string vorwahl, string plzFormat, string waehrung, int kennung,
            string bezeichnungStaatsangehoerigkeit, string waehrungsbezeichnung, int isoNum, string uStIdLaenderkennung, DateTime? eULandAb, DateTime? eULandBis)
        {
            this.iso2 = iso2;
            this.name = name;
            this.euLand = euLand;
            this.vorwahl = vorwahl;
            this.plzFormat = plzFormat;
            this.waehrung = waehrung;
            this.kennung = kennung;
            this.bezeichnungStaatsangehoerigkeit = bezeichnungStaatsangehoerigkeit;
            this.waehrungsbezeichnung = waehrungsbezeichnung;
            this.isoNum = isoNum;
            this.uStIdLaenderkennung = uStIdLaenderkennung;
            this.eULandAb = eULandAb;
            this.eULandBis = eULandBis;
            bundeslaender = new Dictionary<string, LandFileDataBl>();
            umsatzsteuerList = new List<UmsatzsteuerLandFileData>();
        }
    }
}
