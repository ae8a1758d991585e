using System.Diagnostics;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine
{
    /// <summary>
    /// Konstante ist eine Variable die einfach so in den Text eingebunden wird
    /// </summary>
    [DebuggerDisplay("Var: {Name} #{Id}# {Value}")]
    public sealed class Constant : ConstantTemplate
    {
        /// <summary>
        /// Parameterless constructor for callers that create the object without arguments; Name,
        /// Value and SpecialChar then keep their defaults until set.
        /// </summary>
        [UsedImplicitly]
        public Constant()
        {
        }

        /// <param name="id">Id</param>
        /// <param name="name">Name</param>
        /// <param name="description">Beschreibung</param>
        /// <param name="fieldType">Feldart</param>
        /// <param name="typ">Typ</param>
        /// <param name="value">Value</param>
        /// <param name="specialChar">spezial Char</param>
        public Constant(
            int id,
            string name,
            string description,
            VariableFieldTypes fieldType,
            string typ,
            string value,
            int specialChar = 0)
            : base(id, name, description, fieldType, typ, false, value)
        {
            // Stored here because this class overrides SpecialChar with its own auto-property, so
            // the base cannot hold it.
            SpecialChar = specialChar;
            // Value is assigned again after the base constructor has already received it.
            Value = value;
        }

        /// <summary>
        /// A constant is fixed text, so neither its name nor its value can be edited.
        /// </summary>
        public override bool CanEditName => false;
        public override bool CanEditValue => false;

        /// <summary>
        /// The copy carries SpecialChar along, so AlternateChar stays the same on the clone.
        /// </summary>
        public override ITextbaustein Clone() => new Constant(
            Id, Name, Description, FieldType, Typ, Value, SpecialChar);


        public override int SpecialChar { get; set; }
        /// <summary>
        /// Converts the number to its UTF-16 char, so 0 gives '\0'; Convert.ToChar throws
        /// OverflowException for values below 0 or above 65535.
        /// </summary>
        public override char AlternateChar => System.Convert.ToChar(SpecialChar);
        public override string Cn => "C";

        // Im Constructor
        public override string Name { get; set; }
    }
}
