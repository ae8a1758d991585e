/*
 * Resolves the tax-value placeholder to a single text element for a Baustein. GetAllowedArguments
 * declares which arguments the placeholder accepts. GetKuerzelValue reads those numeric arguments:
 * Zahl1 picks the tax kind, Zahl2 to Zahl4 address a value, and Zahl5 picks how it is rendered. It
 * then fetches the income-tax projection for the period date and reads the addressed value from
 * it. Every path returns a list with exactly one string, which may be empty or an error message.
 */
namespace Vallalia.Beratung {
    using System;
    using System.Collections.Generic;

    [Serializable()]
    class BausteinKuerzelSteuern : BausteinKuerzelBase {
        #region constructor
        internal BausteinKuerzelSteuern(BausteinKuerzelTyp typ)
            : base(typ) {

        }
        #endregion constructor

        #region public properties
        public override BausteinGruppen Gruppe {
            get {
                return BausteinGruppen.Steuern;
            }
        }
        #endregion public properties

        #region public methods
        /// <summary>
        /// Only Steuerwerte has a signature: one list with Jahr and Zahl1 to Zahl5. Any other Typ
        /// gets an empty list, so it allows no argument combination.
        /// </summary>
        public override List<List<ArgumentenNamen>> GetAllowedArguments() {
            List<List<ArgumentenNamen>> args = new List<List<ArgumentenNamen>>();
            if (Typ == BausteinKuerzelTyp.Steuerwerte) {
                args.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] {
                    ArgumentenNamen.Jahr, ArgumentenNamen.Zahl1, ArgumentenNamen.Zahl2,
                    ArgumentenNamen.Zahl3, ArgumentenNamen.Zahl4, ArgumentenNamen.Zahl5}));
            }
            return args;
        }
        public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments) {
            List<string> elements = new List<string>();
            // Only VbMandant addresses carry tax data here; any other address yields one empty
            // string rather than an error text.
            if(baustein.BausteinAdresse.Typ != BausteinAdresse.BausteinAdresseTyp.VbMandant) {
                elements.Add(string.Empty);
                return elements;
            }
            if (Typ == BausteinKuerzelTyp.Steuerwerte) {
                // The lookup date is derived from the balance key date together with the arguments
                // (for example Jahr) by GetZeitraumDateTimeEx. It selects which projection is
                // used.
                DateTime stichDt = baustein.GetZeitraumDateTimeEx(baustein.BausteinAdresse, Typ,
                    baustein.StichTagBilanz, arguments);
                // A missing argument counts as 0. The decimal is narrowed to byte before the enum
                // cast, so a value outside 0 to 255 raises OverflowException instead of wrapping.
                BausteinSteuerarten steuer = (BausteinSteuerarten)(byte) (arguments[ArgumentenNamen.Zahl1] != null ?
                                                  arguments[ArgumentenNamen.Zahl1].Zahl : 0);
                // Zahl2 to Zahl4 default to 0 and are later cast to uint as the three coordinates
                // passed to GetValue. A negative or fractional-overflowing value throws on that
                // cast.
                decimal n1 = arguments[ArgumentenNamen.Zahl2] != null ?
                                arguments[ArgumentenNamen.Zahl2].Zahl : 0;
                decimal n2 = arguments[ArgumentenNamen.Zahl3] != null ?
                                arguments[ArgumentenNamen.Zahl3].Zahl : 0;
                decimal n3 = arguments[ArgumentenNamen.Zahl4] != null ?
                                arguments[ArgumentenNamen.Zahl4].Zahl : 0;
                {
                                // Zahl5 selects the output form; if it is absent it is 0, which
                                // lands in the default branch and returns raw text unless 0
                                // matches a named member.
                                BausteinSteuerWert value = (BausteinSteuerWert) (byte)(arguments[ArgumentenNamen.Zahl5] != null ?
                                    arguments[ArgumentenNamen.Zahl5].Zahl : 0);
                                switch (steuer) {
                                    case BausteinSteuerarten.ESt:
                                        // ESt is the only tax kind served; it maps to the
                                        // Einkommensteuer projection at stichDt.
                                        BausteinSteuerhochrechnung esthr = baustein.GetHochrechnung(
                                            Vallalia.Steuern.Formular.SteuerArtEnum.Einkommensteuer, stichDt);
                                        // No projection for that date gives one empty string, so
                                        // the output stays blank rather than showing an error.
                                        if (esthr == null) {
                                            elements.Add(string.Empty);
                                            return elements;
                                        }
                                        switch (value) {
                                            case BausteinSteuerWert.Datum:
                                                elements.Add(esthr.GetValueDateString((uint)n1, (uint)n2, (uint)n3));
                                                break;
                                            case BausteinSteuerWert.Betrag:
                                                decimal dec;
                                                // A failed parse leaves dec at 0, so unparsable text
                                                // is shown as a formatted zero.
                                                decimal.TryParse(esthr.GetValue(
                                                    (uint)n1, (uint)n2, (uint)n3), out dec);
                                                elements.Add(Baustein.FormattedValue(arguments, dec));
                                                break;
                                            case BausteinSteuerWert.Ganzzahl:
                                                int val;
                                                // A failed parse leaves val at 0, giving "0"; text
                                                // such as "12.5" is not an integer and also gives
                                                // "0".
                                                int.TryParse(esthr.GetValue(
                                                    (uint)n1, (uint)n2, (uint)n3), out val);
                                                elements.Add(val.ToString());
                                                break;
                                            case BausteinSteuerWert.Text:
                                            default:
                                                elements.Add(esthr.GetValue((uint)n1, (uint)n2, (uint)n3));
                                                break;
                                        }
                                        break;
                                    case BausteinSteuerarten.Unknown:
                                    default:
                                        // Unknown and any unhandled tax kind produce a readable
                                        // message naming the enum value.
                                        elements.Add(string.Format("Unbekannte Steuerart {0}.", steuer));
                                        break;
                                }
                            }
            } else {
                elements.Add(string.Format("Unbekannter Steuernkürzel {0}!",
                                           Typ.Nummer));
            }
            return elements;
        }
        #endregion public methods
    }
}
