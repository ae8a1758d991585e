using System;
using System.Diagnostics;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Name of a placeholder argument: its number, the kind of value it takes, whether it takes
    /// one value, an array or both, and the property of the editable placeholder
    /// (<see cref="Editable.BausteinEditableBase"/>) that shows it. Arguments are positional in
    /// the placeholder text; a placeholder's allowed argument lists give each position its name.
    /// The instances below are the common ones; placeholders declare their own beside them
    /// (numbers from 240 up). Compared by reference.
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("{Id}: {BausteinEditableProperty}")]
    public sealed class ArgumentenNamen
    {
        public enum ValidValues : byte
        {
            SingleValue = 0,
            ArrayValues = 1,
            Both = 2,
        }

        private readonly int nummer;
        private readonly ArgumentWerteTyp werteTyp;
        private readonly ValidValues validValue;
        private readonly string bausteinEditableProperty;

        public ArgumentenNamen(int nummer, ArgumentWerteTyp werteTyp, ValidValues validValue, string bausteinEditableProperty)
        {
            this.nummer = nummer;
            this.werteTyp = werteTyp;
            this.validValue = validValue;
            this.bausteinEditableProperty = bausteinEditableProperty;
        }

        /// <summary>
        /// Number of the argument name.
        /// </summary>
        public int Id
        {
            get { return this.nummer; }
        }

        public ArgumentWerteTyp WerteTyp
        {
            get { return this.werteTyp; }
        }

        public ValidValues ValidValue
        {
            get { return this.validValue; }
        }

        /// <summary>
        /// Name of the property of the editable placeholder that holds this argument.
        /// </summary>
        public string BausteinEditableProperty
        {
            get { return this.bausteinEditableProperty; }
        }

        public override string ToString()
        {
            return this.bausteinEditableProperty;
        }

        // The numbers 1 to 32 are a guess; they are not written into templates.
        public static readonly ArgumentenNamen Jahr = new ArgumentenNamen(1, ArgumentWerteTyp.Zahl, ValidValues.SingleValue, "ParaJahr");
        public static readonly ArgumentenNamen Monat = new ArgumentenNamen(2, ArgumentWerteTyp.Zahl, ValidValues.SingleValue, "ParaMonat");
        public static readonly ArgumentenNamen MonatFest = new ArgumentenNamen(3, ArgumentWerteTyp.Zahl, ValidValues.SingleValue, "ParaMonatFest");
        public static readonly ArgumentenNamen Monatswert = new ArgumentenNamen(4, ArgumentWerteTyp.Boolean, ValidValues.SingleValue, "ParaMonatswert");
        public static readonly ArgumentenNamen Runtime = new ArgumentenNamen(5, ArgumentWerteTyp.Boolean, ValidValues.SingleValue, "ParaRuntime");
        public static readonly ArgumentenNamen Steuerart = new ArgumentenNamen(6, ArgumentWerteTyp.Text, ValidValues.Both, "ParaSteuerarten");
        public static readonly ArgumentenNamen Nummer = new ArgumentenNamen(7, ArgumentWerteTyp.Zahl, ValidValues.SingleValue, "ParaNummer");
        public static readonly ArgumentenNamen Nummern = new ArgumentenNamen(8, ArgumentWerteTyp.Zahl, ValidValues.Both, "ParaNummern");
        public static readonly ArgumentenNamen Format = new ArgumentenNamen(9, ArgumentWerteTyp.Text, ValidValues.SingleValue, "ParaFormat");
        public static readonly ArgumentenNamen Vorzeichendrehen = new ArgumentenNamen(10, ArgumentWerteTyp.Boolean, ValidValues.SingleValue, "ParaVorzeichendrehen");
        public static readonly ArgumentenNamen Kontenwert = new ArgumentenNamen(11, ArgumentWerteTyp.Text, ValidValues.SingleValue, "ParaKontenwert");
        public static readonly ArgumentenNamen KontenFindung = new ArgumentenNamen(12, ArgumentWerteTyp.Text, ValidValues.SingleValue, "ParaKontenFindung");
        public static readonly ArgumentenNamen KontenDefinition = new ArgumentenNamen(13, ArgumentWerteTyp.Text, ValidValues.SingleValue, "ParaKontenDefinition");
        public static readonly ArgumentenNamen Mandant = new ArgumentenNamen(14, ArgumentWerteTyp.Zahl, ValidValues.SingleValue, "ParaMandant");
        public static readonly ArgumentenNamen Mandantenbereich = new ArgumentenNamen(15, ArgumentWerteTyp.Text, ValidValues.SingleValue, "ParaMandantenbereich");
        public static readonly ArgumentenNamen Titel = new ArgumentenNamen(16, ArgumentWerteTyp.Text, ValidValues.SingleValue, "ParaTitel");
        public static readonly ArgumentenNamen Text1 = new ArgumentenNamen(17, ArgumentWerteTyp.Text, ValidValues.SingleValue, "ParaText1");
        public static readonly ArgumentenNamen Text2 = new ArgumentenNamen(18, ArgumentWerteTyp.Text, ValidValues.SingleValue, "ParaText2");
        public static readonly ArgumentenNamen Text3 = new ArgumentenNamen(19, ArgumentWerteTyp.Text, ValidValues.SingleValue, "ParaText3");
        public static readonly ArgumentenNamen Text4 = new ArgumentenNamen(20, ArgumentWerteTyp.Text, ValidValues.SingleValue, "ParaText4");
        public static readonly ArgumentenNamen Text5 = new ArgumentenNamen(21, ArgumentWerteTyp.Text, ValidValues.SingleValue, "ParaText5");
        public static readonly ArgumentenNamen Zahl1 = new ArgumentenNamen(22, ArgumentWerteTyp.Zahl, ValidValues.SingleValue, "ParaZahl1");
        public static readonly ArgumentenNamen Zahl2 = new ArgumentenNamen(23, ArgumentWerteTyp.Zahl, ValidValues.SingleValue, "ParaZahl2");
        public static readonly ArgumentenNamen Zahl3 = new ArgumentenNamen(24, ArgumentWerteTyp.Zahl, ValidValues.SingleValue, "ParaZahl3");
        public static readonly ArgumentenNamen Zahl4 = new ArgumentenNamen(25, ArgumentWerteTyp.Zahl, ValidValues.SingleValue, "ParaZahl4");
        public static readonly ArgumentenNamen Zahl5 = new ArgumentenNamen(26, ArgumentWerteTyp.Zahl, ValidValues.SingleValue, "ParaZahl5");
        public static readonly ArgumentenNamen Zahl6 = new ArgumentenNamen(27, ArgumentWerteTyp.Zahl, ValidValues.SingleValue, "ParaZahl6");
        public static readonly ArgumentenNamen Tabelle = new ArgumentenNamen(28, ArgumentWerteTyp.Text, ValidValues.SingleValue, "ParaTabelle");
        public static readonly ArgumentenNamen Adresscode = new ArgumentenNamen(29, ArgumentWerteTyp.Text, ValidValues.SingleValue, "ParaAdresscode");
        public static readonly ArgumentenNamen Boolean1 = new ArgumentenNamen(30, ArgumentWerteTyp.Boolean, ValidValues.SingleValue, "ParaBoolean1");
        public static readonly ArgumentenNamen Boolean2 = new ArgumentenNamen(31, ArgumentWerteTyp.Boolean, ValidValues.SingleValue, "ParaBoolean2");
        public static readonly ArgumentenNamen Boolean3 = new ArgumentenNamen(32, ArgumentWerteTyp.Boolean, ValidValues.SingleValue, "ParaBoolean3");
    }
}
