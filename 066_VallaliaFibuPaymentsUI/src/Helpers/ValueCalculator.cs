/*
 * Splits an amount across registered parts in proportion to their weights, rounds each share to a
 * given number of decimal places, then shifts single smallest units between shares so the rounded
 * shares add up exactly to the amount. Callers register parts with AddPartialValue, then either
 * read the shares through Calc or have CalcAndSetValues pass each share to its part's callback.
 * Both paths run the same private calculation on one shared item list, which keeps its weights and
 * results between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Linq;

namespace Vallalia.Fibu.Payments.UI.Helpers
{
    public class ValueCalcItem {

        public decimal Value { get; set; }

        public decimal CalcedValue { get; set; }

        /// <summary>
        /// Rounding error of CalcedValue in thousandths of one smallest unit, negative when the
        /// share was rounded down; it decides which shares absorb leftover units.
        /// </summary>
        public int Modulo { get; set; }

        public Action<decimal> SetCalcedValueAction { get; set; }
 
    }

    public class ValueCalculator
    {
        private readonly IList<ValueCalcItem> _values = new List<ValueCalcItem>();

        public void AddPartialValue(decimal value, Action<decimal> setValueAction)
        {
            if (setValueAction == null)
            {
                throw new ArgumentNullException("setValueAction");
            }
            _values.Add(new ValueCalcItem
                            {
                                Value = value,
                                SetCalcedValueAction = setValueAction,
                            });
        }

        public bool Calc(decimal relativeValue, byte decimalPlaces, out IList<ValueCalcItem> calcedItems)
        {
            // Hands out the internal list itself, assigned even when the calculation returns
            // false, so the caller also sees later results.
            calcedItems = _values;
            return Calculate(relativeValue, decimalPlaces);
        }

        private bool Calculate(decimal relativeValue, byte decimalPlaces)
        {
            if (relativeValue == decimal.Zero)
            {
                return false;
            }
            var roundedRelativeValue = Math.Round(relativeValue, decimalPlaces, MidpointRounding.AwayFromZero);
            if (relativeValue != roundedRelativeValue)
            {
                throw new ArgumentException(string.Format("Der zu berechnende Wert ({0}) darf nicht mehr als {1} Nachkommastellen haben.", relativeValue, decimalPlaces), "relativeValue");
            }

            if (_values.All(x => x.Value == decimal.Zero))
            {
                // All-zero weights become an equal split, and the items keep weight one
                // afterwards.
                _values.ForEach(x => x.Value = decimal.One);
            }

            var totalValue = _values.Sum(x => x.Value);

            // The factor is the amount per hundred weight units, so Value / 100 * factor equals
            // Value * relativeValue / totalValue; weights summing to zero make this return false.
            var factor = totalValue != decimal.Zero ? relativeValue * 100 / totalValue : decimal.Zero;
            if (factor == decimal.Zero)
            {
                return false;
            }

            foreach (var i in _values)
            {
                i.CalcedValue = Math.Round(i.Value / 100 * factor, decimalPlaces, MidpointRounding.AwayFromZero);
                i.Modulo = (int)Math.Floor((i.CalcedValue - i.Value / 100 * factor) * (decimal)Math.Pow(10, decimalPlaces) * 1000 % 1000);
            }

            // Example: 100 over weights 1, 1, 1 with no decimals gives 33 each, Modulo -334 and a
            // difference of -1, so the loop below raises the first share to 34.
            var smallestPartialAmountDifference = (int)Math.Floor((_values.Sum(y => y.CalcedValue) - roundedRelativeValue) * (decimal)Math.Pow(10, decimalPlaces));
            if (Math.Abs(smallestPartialAmountDifference) > _values.Count)
            {
                throw new InvalidOperationException("Die Anzahl der zu verteilenden Punkte darf nicht höher als die Anzahl selbst sein.");
            }

            // A short total adds units to the shares rounded down most, an excess removes units
            // from those rounded up most, and ties favour larger weights.
            if (smallestPartialAmountDifference < 0)
                foreach (var valueItem in _values.OrderBy(x => x.Modulo).ThenByDescending(x => x.Value))
                {
                    if (smallestPartialAmountDifference == 0) break;
                    valueItem.CalcedValue = valueItem.CalcedValue + decimal.One / (decimal) Math.Pow(10, decimalPlaces);
                    ++smallestPartialAmountDifference;
                }
            else if (smallestPartialAmountDifference > 0)
                foreach (var valueItem in _values.OrderByDescending(x => x.Modulo).ThenByDescending(x => x.Value))
                {
                    if (smallestPartialAmountDifference == 0) break;
                    valueItem.CalcedValue = valueItem.CalcedValue - decimal.One / (decimal) Math.Pow(10, decimalPlaces);
                    --smallestPartialAmountDifference;
                }
            if (_values.Sum(x => x.CalcedValue) - roundedRelativeValue != decimal.Zero)
            {
                throw new InvalidOperationException("Die Rundungsdifferenz konnte nicht aufgeteilt werden.");
            }

            return true;
        }

        public void CalcAndSetValues(decimal relativeValue, byte decimalPlaces)
        {
            // Callbacks run only after a successful calculation, in registration order.
            if (relativeValue != decimal.Zero && Calculate(relativeValue, decimalPlaces))
            {
                foreach (var i in _values)
                {
                    if (i.SetCalcedValueAction != null)
                        i.SetCalcedValueAction(i.CalcedValue);
                }
            }
        }
    }
}
