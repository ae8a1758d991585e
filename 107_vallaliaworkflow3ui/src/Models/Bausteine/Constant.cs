/*
 * Describes a fixed-value brick, such as a space or a line break. Its name and value cannot be
 * edited, and its special character code is also exposed as a char.
 */
using System;
using System.Diagnostics;

namespace vallalia.workflow3.ui.Models.Bausteine
{
    [DebuggerDisplay("Var: {Name} #{Id}# {Value}")]
    internal sealed class Constant : ConstantTemplate
    {
        #region Constructors and Destructors

        public Constant()
        {}
        
        public Constant(int id, string name, string description, VariableFieldTypes fieldType, string typ, string value, int specialChar = 0)
            :base(id, name, description, fieldType, typ, false, value)
        {
            SpecialChar = specialChar;
            Value = value;
        }

        #endregion

        #region ITextbaustein

        public override bool CanEditName => false;

        public override bool CanEditValue => false;

        public override int SpecialChar { get; set; }

        /// <summary>
        /// Convert.ToChar throws OverflowException for codes outside 0 to 65535; with the default
        /// of 0 the result is the null character.
        /// </summary>
        public override char AlternateChar => Convert.ToChar(SpecialChar);

        public override string Cn => "C";

        #endregion

        #region Overridden Properties

        public override sealed string Name { get; set; }


        #endregion

        #region Overridden Methods

        /// <summary>
        /// Copies Value and SpecialChar, so the clone inserts the same text as the original.
        /// </summary>
        public override ITextbaustein Clone()
        {
            return new Constant(Id, Name, Description, FieldType, Typ, Value, SpecialChar);
        }

        #endregion
    }
}
