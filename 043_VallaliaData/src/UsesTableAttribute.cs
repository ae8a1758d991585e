/*
 * Attribute declaring which database type and tables an assembly, constructor or method uses, and
 * it may be applied several times to one target. A table is given by name, optionally with its
 * name in a tdf. It can also be given by a tdf name alone, which implies Komponenten_global.
 * Equality compares the type and all three names but ignores DisableAssemblyAttributes.
 * VorgCustomList is a fixed set of Vorg_Custom entries, each mapping an S- or V-prefixed table to
 * the name without that prefix.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;

namespace Vallalia.Data
{
    [Serializable]
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    [DebuggerDisplay("{DbTyp} {TdfName} {TableName} {TableNameInTdf}")]
    public sealed class UsesTableAttribute : Attribute, IEquatable<UsesTableAttribute>
    {
        private readonly VallaliaDbTypEnum dbTyp;
        private string tableName;
        private string tdfName;
        private string tableNameInTdf;

        public UsesTableAttribute(VallaliaDbTypEnum dbTyp) : this(dbTyp, null)
        {
        }

        public UsesTableAttribute(VallaliaDbTypEnum dbTyp, string tableName) : this(dbTyp, tableName, null)
        {
        }

        /// <summary>
        /// The tdf name is set after chaining because the chained constructor has no tdf parameter;
        /// both table names stay null.
        /// </summary>
        public UsesTableAttribute(string tdfName) : this(VallaliaDbTypEnum.Komponenten_global, null, null)
        {
            this.tdfName = tdfName;
        }

        public UsesTableAttribute(VallaliaDbTypEnum dbTyp, string tableName, string tableNameInTdf)
        {
            this.dbTyp = dbTyp;
            this.tableName = tableName;
            this.tableNameInTdf = tableNameInTdf;
        }

        public VallaliaDbTypEnum DbTyp => dbTyp;

        /// <summary>
        /// The setters allow these values to be given as named arguments where the attribute is
        /// applied.
        /// </summary>
        public string TableName { get => tableName; set => tableName = value; }

        public string TableNameInTdf { get => tableNameInTdf; set => tableNameInTdf = value; }

        public string TdfName { get => tdfName; set => tdfName = value; }

        [DefaultValue(false)]
        public bool DisableAssemblyAttributes { get; set; }

        /// <summary>
        /// Names are compared with string ==, so case matters. Two attributes with the same type
        /// and all names null are equal.
        /// </summary>
        public bool Equals(UsesTableAttribute other)
        {
            if (other == null) { return (false); }
            return (this.dbTyp == other.dbTyp
                && this.tableName == other.tableName
                && this.tdfName == other.tdfName
                && this.tableNameInTdf == other.tableNameInTdf);
        }

        /// <summary>
        /// S- and V-prefixed tables share one tdf table name, e.g. both SRechnungen and VRechnungen
        /// map to Rechnungen. The list is built once and exposed read-only.
        /// </summary>
        internal static readonly ReadOnlyCollection<UsesTableAttribute> VorgCustomList =
            new List<UsesTableAttribute>(new[] {
                new UsesTableAttribute(VallaliaDbTypEnum.Vorg_Custom, "SRechnungen", "Rechnungen"),
                new UsesTableAttribute(VallaliaDbTypEnum.Vorg_Custom, "VRechnungen", "Rechnungen"),
                new UsesTableAttribute(VallaliaDbTypEnum.Vorg_Custom, "SRechnungsdaten", "Rechnungsdaten"),
                new UsesTableAttribute(VallaliaDbTypEnum.Vorg_Custom, "VRechnungsdaten", "Rechnungsdaten"),
                new UsesTableAttribute(VallaliaDbTypEnum.Vorg_Custom, "VRechnungUmlageRabatt", "RechnungUmlageRabatt"),
                new UsesTableAttribute(VallaliaDbTypEnum.Vorg_Custom, "SRechnungUmlageRabatt", "RechnungUmlageRabatt"),
                new UsesTableAttribute(VallaliaDbTypEnum.Vorg_Custom, "VRgEinzelmengen", "RgEinzelmengen"),
                new UsesTableAttribute(VallaliaDbTypEnum.Vorg_Custom, "SRgEinzelmengen", "RgEinzelmengen"),
                new UsesTableAttribute(VallaliaDbTypEnum.Vorg_Custom, "VRgStoppKuerzel", "RgStoppKuerzel"),
                new UsesTableAttribute(VallaliaDbTypEnum.Vorg_Custom, "SRgStoppKuerzel", "RgStoppKuerzel"),
                new UsesTableAttribute(VallaliaDbTypEnum.Vorg_Custom, "VRgZwischensummen", "RgZwischensummen"),
                new UsesTableAttribute(VallaliaDbTypEnum.Vorg_Custom, "SRgZwischensummen", "RgZwischensummen"),
                new UsesTableAttribute(VallaliaDbTypEnum.Vorg_Custom, "VRechnungErloesAufteilung", "RechnungErloesAufteilung"),
                new UsesTableAttribute(VallaliaDbTypEnum.Vorg_Custom, "SRechnungErloesAufteilung", "RechnungErloesAufteilung"),
            }).AsReadOnly();
    }
}
