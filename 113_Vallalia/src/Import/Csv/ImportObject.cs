using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Import.Csv
{
	/// <summary>
	/// Represents the an Import Object.
	/// </summary>
	public abstract class ImportObject
	{
		/// <summary>
		/// Held for the whole import; the null check in the public constructor keeps it set, so
		/// members can use it without checking.
		/// </summary>
		private readonly BaseObject baseObject;
		
		/// <summary>
		/// Sorted by severity, so enumerating Keys or Values runs from None up to Error.
		/// </summary>
		private readonly SortedDictionary<ImportResult.Results, List<ImportResult>> importResults;
		/// <summary>
		/// Both old-value maps keep the first entry per property; later calls for the same property
		/// never overwrite it.
		/// </summary>
		private readonly Dictionary<PropertyBase, String> oldValuesDisplay;
		private readonly Dictionary<PropertyBase, Boolean> oldValuesDifferent;

		private ImportObject()
		{
			importResults = new SortedDictionary<ImportResult.Results, List<ImportResult>>();
			oldValuesDisplay = new Dictionary<PropertyBase, String>();
			oldValuesDifferent = new Dictionary<PropertyBase, Boolean>();
		}

		/// <summary>
		/// Constructs a new instance of <see cref="ImportObject"/>.
		/// </summary>
		protected ImportObject(BaseObject baseObject)
			: this()
		{
			if (baseObject == null)
				throw new ArgumentNullException("baseObject");
			
			this.baseObject = baseObject;
		}
		
		/// <summary>
		/// Gets the base object.
		/// </summary>
		/// <value>The base object.</value>
		protected BaseObject BaseObject
		{
			get { return baseObject; }
		}
		
		/// <summary>
		/// Gets the highest import result.
		/// </summary>
		/// <value>The highest import result.</value>
		public ImportResult.Results HighestResult
		{
			get
			{
				// Starting at 0 means an object with no results reports None.
				int resultCode = 0;
				// Keys are sorted ascending, so the last key is already the highest; the loop
				// gives the same answer without relying on that order.
				foreach (ImportResult.Results res in importResults.Keys)
				{
					if (resultCode < (int)res)
						resultCode = (int)res;
				}

				return (ImportResult.Results)resultCode;
			}
		}

		/// <summary>Gets the import results.</summary>
		public SortedDictionary<ImportResult.Results, List<ImportResult>> ImportResults
		{
			get { return importResults; }
		}

		/// <summary>Gets the import results.</summary>
		public ReadOnlyCollection<ImportResult> ImportResultsFlat
		{
			get
			{
				// A new list on every call: ordered by severity, and within one severity in the
				// order the results were added.
				List<ImportResult> list = new List<ImportResult>();
				foreach (List<ImportResult> results in importResults.Values)
				{
					list.AddRange(results);
				}
				return list.AsReadOnly();
			}
		}

		/// <summary>
		/// Sets the old value comparison.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <param name="newValue">The new value.</param>
		/// <param name="oldValue">The old value.</param>
		protected void SetOldValueComparison(PropertyBase property, object newValue, object oldValue)
		{
			// An Id of zero or less is taken as a new object, so there is no old value to compare
			// and nothing is recorded.
			if (this.BaseObject.Id <= 0)
				return;

			if (!oldValuesDifferent.ContainsKey(property))
			{
				// The default test is value equality, and null equals null.
				bool different = !object.Equals(newValue, oldValue);
				if (newValue != null
					&& oldValue != null
					&& newValue.GetType() == oldValue.GetType())
				{
					BaseObject newValueBaseObject = newValue as BaseObject;
					// Two stored objects of the same type count as equal when their Ids match,
					// even if they are different instances. If either Id is zero or less, the
					// Equals result stands.
					if (newValueBaseObject != null
						&& newValueBaseObject.Id > 0)
					{
						BaseObject oldValuebaseObject = oldValue as BaseObject;
						if (oldValuebaseObject != null
							&& oldValuebaseObject.Id > 0)
						{
							different = newValueBaseObject.Id != oldValuebaseObject.Id;
						}
					}
				}

				oldValuesDifferent.Add(property, different);
			}

			// The display text and the difference flag are filled independently, each only on the
			// first call for the property.
			if (!oldValuesDisplay.ContainsKey(property))
				oldValuesDisplay.Add(property, GetPropertyDisplayValue(oldValue));
		}

		/// <summary>
		/// Adds the import result.
		/// </summary>
		/// <param name="result">The result.</param>
		public void AddImportResult(ImportResult result)
		{
			// Creates the severity bucket on first use, so ImportResults only holds keys that have
			// at least one result.
			if (!importResults.ContainsKey(result.Result))
				importResults.Add(result.Result, new List<ImportResult>());

			importResults[result.Result].Add(result);
		}

		/// <summary>
		/// Determines whether [the specified property] [the old value is different] or not.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <returns>
		/// 	<c>true</c> if [is old value different] [the specified property]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsOldValueDifferent(PropertyBase property)
		{
			// A property never compared reads as not different, because TryGetValue leaves the
			// default false.
			bool diff;
			oldValuesDifferent.TryGetValue(property, out diff);
			return diff;
		}

		/// <summary>
		/// Gets the old value display.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <returns>Returns the old value display.</returns>
		public string GetOldValueDisplay(PropertyBase property)
		{
			string display;
			if (oldValuesDisplay.TryGetValue(property, out display))
				return display;

			return String.Empty;
		}

		/// <summary>
		/// Gets the property display value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>Returns the property display value.</returns>
		public static string GetPropertyDisplayValue(object value)
		{
			if (value != null)
			{
				// Enums and booleans go through converters that give display text instead of raw
				// names, for example true shown as the Ja/Nein text.
				if (value is Enum)
				{
					DescriptiveEnumConverter desc = new DescriptiveEnumConverter(value.GetType());
					return desc.ConvertToString(value);
				}
				if (value is Boolean)
				{
					JaNeinConverter jaNein = new JaNeinConverter();
					return jaNein.ConvertToString(value);
				}
				return value.ToString();
			}

			return String.Empty;
		}

		/// <summary>Gets the instance object.</summary>
		/// <param name="baseObject">Base Object.</param>
		/// <param name="property">Property.</param>
		/// <returns>Returns the instance object.</returns>
		public abstract object GetInstance(BaseObject baseObject, PropertyBase property);

		/// <summary>Gets the property display value.</summary>
		/// <param name="property">Property.</param>
		/// <returns>Returns the property display value.</returns>
		public abstract string GetValueDisplay(PropertyBase property);
	}
}
