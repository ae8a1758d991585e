using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Instance of <see cref="Vallalia.Beratung.Argument"/> represents a function parameter value.
    /// </summary>
    [Serializable()]
    public class Argument
    {
        /// <summary>
        /// Defaults to Zahl, so an instance built by the parameterless constructor reads as a
        /// number until Typ is set.
        /// </summary>
        private ArgumentWerteTyp typ = ArgumentWerteTyp.Zahl;
        /// <summary>
        /// Scalar/array mode switch: the single-value getters throw when this is true, the array
        /// getters throw when it is false.
        /// </summary>
        private bool isArray = false;

        protected internal string Value = null;

        protected internal readonly List<string> ArrayValues = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="Argument"/> class.
        /// </summary>
        public Argument()
        {
            // Always non-null here, so AddArray and derived classes can append without a null
            // check.
            this.ArrayValues = new List<string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Argument"/> class with the specified 
        /// argument value and type.
        /// </summary>
        /// <param name="value">The argument value.</param>
        /// <param name="typ">The argument value type.</param>
        public Argument(string value, ArgumentWerteTyp typ)
            : this()
        {
            this.Value = value;
            this.Typ = typ;
        }

        /// <summary>
        /// Does not set IsArray; the caller must set it, or the array getters throw even though
        /// values are present.
        /// </summary>
        internal Argument(List<string> arrayValues, ArgumentWerteTyp typ)
            : this()
        {
            // Replaces the empty list from this() with the caller's list, so later AddArray calls
            // change that list too.
            this.ArrayValues = arrayValues;
            this.Typ = typ;
        }

        public ArgumentWerteTyp Typ
        {
            get { return typ; }
            internal set { typ = value; }
        }

        public bool IsArray
        {
            get { return isArray; }
            internal set { isArray = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a number argument.
        /// </summary>
        public bool IsZahl
        {
            get { return this.Typ == ArgumentWerteTyp.Zahl; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a text argument.
        /// </summary>
        public bool IsText
        {
            get { return this.Typ == ArgumentWerteTyp.Text; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a Boolean argument.
        /// </summary>
        public bool IsBoolean
        {
            get { return this.Typ == ArgumentWerteTyp.Boolean; }
        }

        /// <summary>
        /// Gets the Boolean value of the argument.
        /// </summary>
        /// <remarks>
        /// Returns <see cref="bool"/> value of the argument.
        /// </remarks>
        public bool Boolean
        {
            get
            {
                if (IsArray)
                    throw new ArgumentException("Aufruf von Boolean Wert nicht möglich, Argument ist ein Array!");

                // Only "j" or "ja" in any case give true; null, empty and any other text give
                // false.
                return StringToBoolean(this.Value);
            }
        }

        /// <summary>
        /// Gets the Text value of the argument.
        /// </summary>
        /// <remarks>
        /// Returns Text value of the argument.
        /// </remarks>
        public string Text
        {
            get
            {
                if (IsArray)
                    throw new ArgumentException("Aufruf vom Text Wert nicht möglich, Argument ist ein Array!");

                return this.Value;
            }
        }

        /// <summary>
        /// Gets the number value of the argument.
        /// </summary>
        /// <remarks>
        /// Returns decimal value of the argument.
        /// </remarks>
        public decimal Zahl
        {
            get
            {
                decimal result = 0;

                if (IsArray)
                    throw new ArgumentException("Aufruf vom Zahl Wert nicht möglich, Argument ist ein Array!");

                // An unparsable or null value gives 0 instead of an exception, since the TryParse
                // result is ignored.
                decimal.TryParse(this.Value, out result);

                return result;
            }
        }

        /// <summary>
        /// Gets the numbers of the argument.
        /// </summary>
        /// <remarks>
        /// Returns decimal value of the argument.
        /// </remarks>
        public decimal[] ZahlArray
        {
            get
            {
                if (!IsArray)
                    throw new ArgumentException("Aufruf von Integer Werten nicht möglich, Argument ist kein Array!");

                // Unlike Zahl, an unparsable element throws here because Convert.ToDecimal is
                // used; parsing follows the current culture.
                return this.ArrayValues.Select(m => StringToDecimal(m)).ToArray();
            }
        }

        private static decimal StringToDecimal(string Value)
        {
            return Convert.ToDecimal(Value);
        }


        /// <summary>
        /// Gets the Boolean values of the argument.
        /// </summary>
        /// <remarks>
        /// Returns <see cref="bool"/> value of the argument.
        /// </remarks>
        public bool[] BooleanArray
        {
            get
            {
                if (!IsArray)
                    throw new ArgumentException("Aufruf von Boolean Werten nicht möglich, Argument ist kein Array!");

                return this.ArrayValues.Select(m => StringToBoolean(m)).ToArray();
            }
        }

        /// <summary>
        /// Gets the Text values of the argument.
        /// </summary>
        /// <remarks>
        /// Returns Text values of the argument.
        /// </remarks>
        public string[] TextArray
        {
            get
            {
                if (!IsArray)
                    throw new ArgumentException("Aufruf von String Werten nicht möglich, Argument ist kein Array!");

                // Returns a copy, so changes to the returned array do not reach ArrayValues.
                return this.ArrayValues.ToArray();
            }
        }

        private static bool StringToBoolean(string Value)
        {
            if (Value != null && Value != "")
                switch (Value.ToLower())
                {
                    case "j":
                    case "ja":
                        return true;
                }
            return false;
        }

        /// <summary>
        /// Only appends to ArrayValues; IsArray and Typ are set by the caller once the list is
        /// closed.
        /// </summary>
        internal void AddArray(string Value)
        {
            this.ArrayValues.Add(Value);
        }
    }
}
