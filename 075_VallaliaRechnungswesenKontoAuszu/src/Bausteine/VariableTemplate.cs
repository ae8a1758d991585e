/*
 * Describes a read-only variable building block that is shown as "[Name]" and cloned into a
 * Variable. It gets its identity either from a VariableFieldAttribute plus an origin, type, usage
 * and global flag passed by the caller, or from the protected constructor used by subclasses.
 * Value, SpecialChar and Runtime ignore writes, and Format stays null unless a subclass overrides
 * it. FieldType decides between value formatting (CanFormat) and text formatting (CanFormatText).
 * TextFormats offers selectable whitespace options, and the selection is written back into Format.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Vallalia.Common.OsTools.Annotations;
using Newtonsoft.Json;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine
{
    [DebuggerDisplay("Doc: {Name} #{Id}#")]
    public class VariableTemplate : ITextbaustein
    {
        /// <summary>
        /// Each entry is (key, short code, description); an entry starts selected when Format
        /// contains its key, so Format "LTrimRTrim" preselects the first two.
        /// </summary>
        private static readonly Tuple<string, string, string>[] StaticTextFormats = {
            new Tuple<string, string, string>("LTrim", "L", "Führende Leerzeichen entfernen"),
            new Tuple<string, string, string>("RTrim", "R", "Nachfolgende Leerzeichen entfernen"),
            new Tuple<string, string, string>("De-Space", "S", "Mehrfachleerzeichen entfernen"),
            new Tuple<string, string, string>("De-Tab", "T", "Tabs durch Leerzeichen ersetzen"),
            new Tuple<string, string, string>("De-Line", "E", "Zeilenumbruch durch Leerzeichen ersetzen")
        };

        [UsedImplicitly]
        public VariableTemplate()
        {
        }

        /// <summary>
        /// Name, description, field type and id come from the attribute, but usage and the global
        /// flag come from the arguments, not from the attribute's own Verwendung and IsGlobal.
        /// </summary>
        public VariableTemplate(VariableFieldAttribute attr, BrickOrigin origin, string typ
            , BausteineVerwendung verwendung, bool isGlobal)
        {
            Typ = typ;
            BrickOrigin = origin;
            Name = attr.Name;
            Description = attr.Description;
            FieldType = attr.FieldType;
            Id = attr.Id;
            Verwendung = verwendung;
            IsGlobal = isGlobal;
        }

        protected VariableTemplate(int id, string name, string description,
            VariableFieldTypes fieldType, 
            BrickOrigin origin, string typ
            , BausteineVerwendung verwendung, bool isGlobal)
        {
            BrickOrigin = origin;
            Name = name;
            Description = description;
            FieldType = fieldType;
            Id = id;
            Typ = typ;
            Verwendung = verwendung;
            IsGlobal = isGlobal;
        }

        /// <summary>
        /// Runtime, SpecialChar and Value discard writes, so they read false, 0 and null whatever
        /// is assigned through ITextbaustein.
        /// </summary>
        public bool Runtime { get => false; set { } }
        public BrickOrigin BrickOrigin { get; set; }
        public VariableFieldTypes FieldType { get; set; }
        public int SpecialChar { get => 0; set { } }
        public char AlternateChar => default;
        public string Value { get => null; set { } }
        public int Id { get; private set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsLeaf => true;
        public string Typ { get; set; }

        /// <summary>
        /// <para>Die Applikationsglobalen Bausteine dürfen nicht verändert werden</para>
        /// 
        /// </summary>
        [JsonIgnore]
        public bool CanEditName => false;
        public bool CanEditValue => false;

        /// <summary>
        /// True for every listed type except String; reading it with a FieldType value that is not
        /// listed throws ArgumentOutOfRangeException.
        /// </summary>
        [JsonIgnore]
        public bool CanFormat => FieldType switch
        {
            VariableFieldTypes.Bool => true,
            VariableFieldTypes.Amount => true,
            VariableFieldTypes.Int => true,
            VariableFieldTypes.Decimal => true,
            VariableFieldTypes.Date => true,
            VariableFieldTypes.DateTime => true,
            VariableFieldTypes.Long => true,
            VariableFieldTypes.Time => true,
            VariableFieldTypes.String => false,
            _ => throw new ArgumentOutOfRangeException()
        };

        /// <summary>
        /// Inverse of CanFormat: only String allows text formatting.
        /// </summary>
        [JsonIgnore]
        public bool CanFormatText => FieldType switch
        {
            VariableFieldTypes.Bool => false,
            VariableFieldTypes.Amount => false,
            VariableFieldTypes.Int => false,
            VariableFieldTypes.Decimal => false,
            VariableFieldTypes.Date => false,
            VariableFieldTypes.DateTime => false,
            VariableFieldTypes.Long => false,
            VariableFieldTypes.Time => false,
            VariableFieldTypes.String => true,
            _ => throw new ArgumentOutOfRangeException()
        };

        /// <summary>
        /// Get-only, like Verwendung; the parameterless constructor leaves it false and Verwendung
        /// None.
        /// </summary>
        [JsonIgnore]
        public bool IsGlobal { get; }
        [JsonIgnore]
        public bool IsVisible { get; set; }
        /// <summary>
        /// This base version reads null and ignores writes, so here no text format starts selected
        /// and the write-back in TextFormat_PropertyChanged is lost.
        /// </summary>
        public virtual string Format { get => null; set { } }

        public string Display => "[" + Name + "]";

        public ITextbaustein Clone() => new Variable(this);
        public virtual string Cn => "VT";
        [JsonIgnore] public BausteineVerwendung Verwendung { get; }

        [JsonIgnore]
        public ObservableCollection<FormatItem> TextFormats
        {
            get
            {
                // The list is built once and cached, so the preselection reflects Format only as
                // it was at the first read.
                if (_textFormats != null) return _textFormats;
                _textFormats = new(StaticTextFormats.Select(f =>
                    new FormatItem(f.Item1, f.Item2, f.Item3, Format?.Contains(f.Item1) ?? false)));
                foreach (var item in _textFormats) item.PropertyChanged += TextFormat_PropertyChanged;
                return _textFormats;
            }
            // An assigned collection is cached as given and its items are not subscribed, so
            // changes to them do not update Format.
            set => _textFormats = value;
        }
        private void TextFormat_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on any item rebuilds Format by joining the Format of the
            // selected items in list order with no separator; if none is selected the result is an
            // empty string.
            Format = TextFormats.Where(t => t.IsSelected).Select(t => t.Format).Aggregate(string.Empty, (s, c) => s + c);
        }

        private ObservableCollection<FormatItem> _textFormats;
    }
}
