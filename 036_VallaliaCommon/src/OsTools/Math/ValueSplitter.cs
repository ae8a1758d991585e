/*
 * Splits a total across weighted parts so that the rounded shares add up to the total exactly.
 * Callers register weights with setter callbacks. Calculate gives each part its share of
 * relativeValue, rounds it to decimalPlaces, then moves single units of the last decimal place
 * between parts to absorb the rounding difference. CalcAndSetValues then passes each result to its
 * callback, while Calc returns the items for inspection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
#pragma warning disable 1591

namespace Vallalia.Common.OsTools.Math
{
	/// <summary>
	/// Value is the weight, CalcedValue is the rounded share. Modulo records how far rounding moved
	/// the share, negative when it was rounded down.
	/// </summary>
	public class ValueSplitItem
	{
		public decimal Value { get; set; }
		public decimal CalcedValue { get; set; }
		public int Modulo { get; set; }

		public Action<decimal> SetCalcedValueAction { get; set; }
	}

	public class ValueSplitter
	{
		private readonly List<ValueSplitItem> _values = new List<ValueSplitItem>();

		public void AddPartialValue(decimal value, Action<decimal> setValueAction)
		{
			if (setValueAction == null)
			{
				throw new ArgumentNullException("setValueAction");
			}

			_values.Add(new ValueSplitItem { Value = value, SetCalcedValueAction = setValueAction });
		}

		public bool Calc(decimal relativeValue, byte decimalPlaces, out IList<ValueSplitItem> calcedItems)
		{
			// The caller receives the internal list itself, so later AddPartialValue or
			// calculation calls change what it sees.
			calcedItems = _values;
			return Calculate(relativeValue, decimalPlaces);
		}

		private bool Calculate(decimal relativeValue, byte decimalPlaces)
		{
			decimal roundedRelativeValue = System.Math.Round(relativeValue, decimalPlaces, MidpointRounding.AwayFromZero);
			if (relativeValue != roundedRelativeValue)
			{
				throw new ArgumentException(
					string.Format("Der zu berechnende Wert ({0}) darf nicht mehr als {1} Nachkommastellen haben.", relativeValue, decimalPlaces),
					"relativeValue");
			}

			// If every weight is zero, each is set to 1 so the total is split evenly; this
			// overwrites the stored weights. An empty list also passes here and ends at the zero
			// check below.
			if (_values.All(x => x.Value == decimal.Zero))
			{
				_values.ForEach(x => { x.Value = decimal.One; });
			}

			decimal totalValue = _values.Sum(x => x.Value);
			decimal baseValue = totalValue != decimal.Zero ? (relativeValue * 100) / totalValue : decimal.Zero;

			// Reached when relativeValue is zero or no items exist; every share is zero, so
			// nothing needs correcting.
			if (baseValue == decimal.Zero)
			{
				_values.ForEach(x => x.CalcedValue = decimal.Zero);
				return true;
			}

			foreach (ValueSplitItem value in _values)
			{
				value.CalcedValue = System.Math.Round((value.Value / 100) * baseValue, decimalPlaces, MidpointRounding.AwayFromZero);
				value.Modulo = (int) System.Math.Floor((((value.CalcedValue - ((value.Value / 100) * baseValue)) * (decimal) System.Math.Pow(10, decimalPlaces)) * 1000) % 1000);
			}

			// diff counts the units of the last decimal place by which the rounded shares miss the
			// total. Example: three weights of 1 with relativeValue 10 and two places each round
			// to 3.33; the sum is 9.99, so diff is -1.
			int diff = (int) System.Math.Floor((_values.Sum(x => x.CalcedValue) - roundedRelativeValue) * (decimal) System.Math.Pow(10, decimalPlaces));
			// Each item may receive at most one unit of correction, so a larger gap cannot be
			// absorbed.
			if (System.Math.Abs(diff) > _values.Count)
			{
				throw new InvalidOperationException("Die Anzahl der zu verteilenden Punkte darf nicht höher als die Anzahl selbst sein.");
			}
			if (diff < 0)
			{
				// A negative diff means the total is short. One unit goes to each item in turn,
				// lowest Modulo (rounded down most) first, with larger weights winning ties. In the
				// example the result is 3.34, 3.33, 3.33.
				foreach (ValueSplitItem value in _values.OrderBy(x => x.Modulo).ThenByDescending(x => x.Value))
				{
					if (diff == 0)
					{
						break;
					}

					value.CalcedValue += decimal.One / (decimal) System.Math.Pow(10, decimalPlaces);
					diff++;
				}
			}
			else if (diff > 0)
			{
				// If the total is too high, one unit is taken from each item in turn, starting
				// with the items rounded up most.
				foreach (ValueSplitItem value in _values.OrderByDescending(x => x.Modulo).ThenByDescending(x => x.Value))
				{
					if (diff == 0)
					{
						break;
					}

					value.CalcedValue -= decimal.One / (decimal) System.Math.Pow(10, decimalPlaces);
					diff--;
				}
			}

			// The shares must now add up to the rounded total exactly; otherwise the correction
			// failed.
			if ((_values.Sum(x => x.CalcedValue) - roundedRelativeValue) != decimal.Zero)
			{
				throw new InvalidOperationException("Die Rundungsdifferenz konnte nicht aufgeteilt werden.");
			}

			return true;
		}

		public void CalcAndSetValues(decimal relativeValue, byte decimalPlaces)
		{
			if (!Calculate(relativeValue, decimalPlaces))
			{
				return;
			}

			foreach (ValueSplitItem splitItem in _values)
			{
				// Callbacks run in the order the parts were added.
				splitItem.SetCalcedValueAction?.Invoke(splitItem.CalcedValue);
			}
		}
	}
}
