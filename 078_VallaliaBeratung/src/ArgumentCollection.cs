/*
 * Splits the argument text of a function call into an ordered list of Argument objects and exposes
 * them by index, count and enumeration. The constructor walks the text one character at a time,
 * cuts each finished argument off the front of the string and restarts at index zero, so the
 * working string shrinks as parsing goes on. Commas outside double quotes end a value, quoted
 * values become Text, and braces group values into one array Argument. In RTF input the braces are
 * expected as backslash-escaped pairs. Equality compares the trimmed source text plus each
 * argument's type and array flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Membervariablen Collection zur funktion-System
    /// </summary>
    [Serializable()]
    public class ArgumentCollection : IEnumerable<Argument>
    {
        /// <summary>
        /// Trimmed input as received, kept before the parse loop cuts the working copy down; Equals
        /// compares it.
        /// </summary>
        private readonly string functionString;

        private readonly List<Argument> list;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArgumentCollection"/> class.
        /// </summary>
        internal ArgumentCollection()
        {
            this.functionString = string.Empty;
            this.list = new List<Argument>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArgumentCollection"/> class by text and <see cref="Typ"/>.
        /// </summary>
        /// <param name="innerFunction">The inner function.</param>
        /// <param name="Typ">The <see cref="Typ"/>.</param>
        public ArgumentCollection(string innerFunction, TextTyp Typ) : this()
        {
            #region Defaultwerte Zuweisung

            // isString is true between an opening and a closing double quote, and typ is the type
            // of the value being collected. arrayTyp starts as Unknow, takes the first array
            // element's type and turns to None once an element differs.
            bool isString = false;
            ArgumentWerteTyp typ = ArgumentWerteTyp.Zahl;
            string word, Value, newString, NewChar;
            int num;
            bool IsArray = false, IsEndOfArray = false;
            Argument tempArray = null;
            ArgumentWerteTyp arrayTyp = ArgumentWerteTyp.Unknow;

            #endregion

            #region Startbedingung

            string ZW_START = "{";
            string ZW_ENDE = "}";

            innerFunction = innerFunction.Trim();

            this.functionString = innerFunction;

            // RTF escapes literal braces as \{ and \}, so both markers become two characters long
            // and the lookahead below compares two-character slices.
            if (Typ == TextTyp.RTF)
            {
                ZW_START = "\\{";
                ZW_ENDE = "\\}";
            }

            #endregion

            #region Hauptschleife

            // eintext is set to -1 whenever the consumed prefix is cut off, so the increment
            // restarts the scan at the front of the shortened string.
            for (int eintext = 0; eintext < innerFunction.Length; eintext++)
            {
                IsEndOfArray = false;

                #region Merker-Zuweisung, Variablen-Reset, Substring-Aufteilung

                //Charwerte 
                word = innerFunction.Substring(eintext, 1);

                // NewChar and newString stay empty when fewer characters remain than the marker is
                // long, which keeps Substring in range.
                NewChar = "";

                //Zeichenkette auf ZEICHENKETTE_START
                if (eintext < innerFunction.Length - (ZW_START.Length - 1))
                    NewChar = innerFunction.Substring(eintext, ZW_START.Length);

                newString = "";

                //Zeichenkette auf ZEICHENKETTE_ENDE
                if (eintext < innerFunction.Length - (ZW_ENDE.Length - 1))
                    newString = innerFunction.Substring(eintext, ZW_ENDE.Length);

                #endregion

                #region Arrayprüfung

                // An opening marker outside quotes starts a new array; any text before it is
                // dropped together with the marker, and the scan restarts.
                if (NewChar == ZW_START && !isString)
                {
                    tempArray = new Argument();
                    IsArray = true;

                    innerFunction = innerFunction.Substring(eintext + NewChar.Length).Trim();
                    eintext = -1;
                    continue;
                }

                #endregion

                #region Array Ende

                // The closing marker is removed, so eintext now points at whatever followed it.
                // Example: "3}, 5" becomes "3, 5" with eintext 1, and the value before the brace
                // is finished below.
                if (newString == ZW_ENDE && !isString)
                {
                    IsEndOfArray = true;

                    if (eintext != innerFunction.Length)
                    {
                        innerFunction = innerFunction.Remove(eintext, newString.Length);
                    }
                }

                #endregion

                #region Bedingte Verkettung

                // A value ends at an unquoted comma, at the last character or at a closing marker;
                // commas inside quotes are skipped because isString is set.
                if ((((word == ",") && (!isString)) || (eintext == innerFunction.Length - 1)) || (IsEndOfArray))
                {
                    if (eintext == innerFunction.Length - 1)
                        Value = innerFunction.Substring(0).Trim();
                    else
                        Value = innerFunction.Substring(0, eintext).Trim();

                    // For Text the value runs from index 1 to the last quote at or before eintext.
                    // Example: "\"a\"}" becomes "\"a\"" with eintext 3; the guard skips num 3 as
                    // past the end, num stops at 2, giving Substring(1, 1) = "a".
                    if (typ == ArgumentWerteTyp.Text)
                    {
                        //do the lookup
                        for (num = eintext; num >= 0; num--)
                        {
                            if ((num + 1 <= innerFunction.Length) && (innerFunction.Substring(num, 1) == "\""))
                            {
                                break;
                            }
                        }

                        //at this point, num is where we want to start shaving
                        Value = innerFunction.Substring(1, num - 1).Trim();
                    }

                    // A non-empty unquoted value that int.TryParse rejects, such as ja, is typed
                    // Boolean; an integer or an empty value stays Zahl.
                    if ((Value != "") && (!(typ == ArgumentWerteTyp.Text)))
                    {
                        if (!int.TryParse(Value, out num))
                            typ = ArgumentWerteTyp.Boolean;
                    }

                    // Outside braces each value becomes its own Argument; inside, it is appended
                    // to tempArray and folded into arrayTyp.
                    if (!IsArray)
                        this.list.Add(new Argument(Value, typ));
                    else
                    {
                        //Wert in die Liste packen
                        if (tempArray != null)
                            tempArray.AddArray(Value);

                        if (arrayTyp == ArgumentWerteTyp.Unknow)
                            arrayTyp = typ;
                        else if (arrayTyp != typ)
                            arrayTyp = ArgumentWerteTyp.None;
                    }

                    // Resets so the next value counts as Zahl unless an opening quote marks it
                    // Text.
                    typ = ArgumentWerteTyp.Zahl;

                    // Unless the value ran to the end, the consumed text plus the separator at
                    // eintext is cut away. After a closing marker the comma sits at eintext, so
                    // "3, 5" becomes "5"; if the brace was last, eintext equals the length and
                    // nothing is cut.
                    if (eintext != innerFunction.Length - (IsEndOfArray ? 0 : 1))
                    {
                        innerFunction = innerFunction.Substring(eintext + 1).Trim();
                        eintext = -1;
                    }
                }

                else if ((word == "\""))
                {
                    isString = !isString;

                    if (isString)
                        typ = ArgumentWerteTyp.Text;
                }
                #endregion

                if (IsEndOfArray)
                {
                    // The array is added only when all its elements share one type, which becomes
                    // its Typ; with mixed types arrayTyp is None and the group is discarded.
                    if (tempArray != null && arrayTyp != ArgumentWerteTyp.Unknow && arrayTyp != ArgumentWerteTyp.None)
                    {
                        tempArray.IsArray = true;
                        tempArray.Typ = arrayTyp;
                        this.list.Add(tempArray);
                    }

                    IsArray = false;
                    tempArray = null;
                    arrayTyp = ArgumentWerteTyp.Unknow;
                }
            }
            #endregion
            tempArray = null;
        }

        public int Count
        {
            get { return this.list.Count; }
        }

        /// <summary>
        /// An index outside 0 to Count - 1 makes the underlying List throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Argument this[int index]
        {
            get { return this.list[index]; }
        }

        internal string FunctionString
        {
            get { return this.functionString; }
        }

        /// <summary>
        /// Liefert true wenn die ArgumentCollection gleich ist, sonst false
        /// </summary>
        /// <param name="arg">Die zu vergleichende ArgumentCollection</param>
        /// <returns>true wenn die ArgumentCollection gleich ist, sonst false</returns>
        public bool Equals(ArgumentCollection arg)
        {
            // Inside this class Equals(this, arg) binds to the static overload below, whose
            // ArgumentCollection parameters are preferred over object.Equals(object, object).
            return !ReferenceEquals(arg, null) && Equals(this, arg);
        }

        /// <summary>
        /// Liefert true wenn die ArgumentCollection's gleich sind, sonst false
        /// </summary>
        /// <param name="argA">Die erste ArgumentCollection</param>
        /// <param name="argB">Die zweite ArgumentCollection</param>
        /// <returns>true wenn die ArgumentCollection's gleich sind, sonst false</returns>
        public static bool Equals(ArgumentCollection argA, ArgumentCollection argB)
        {
            // Values are not compared one by one: collections match when their trimmed source text
            // is equal and each position has the same Typ and IsArray.
            if (!string.Equals(argA.FunctionString, argB.FunctionString))
                return false;

            if (argA.Count != argB.Count)
                return false;

            for (int i = 0; i < argA.Count; i++)
            {
                if (argA[i].Typ != argB[i].Typ)
                    return false;

                if (argA[i].IsArray != argB[i].IsArray)
                    return false;
            }

            return true;
        }
        #region IEnumerable<Argument> Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection <see cref="ArgumentCollection"/>.
        /// </summary>
        public IEnumerator<Argument> GetEnumerator()
        {
            // Yields the arguments in the order they appear in the source text.
            return this.list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.list.GetEnumerator();
        }
        #endregion
    }
}
