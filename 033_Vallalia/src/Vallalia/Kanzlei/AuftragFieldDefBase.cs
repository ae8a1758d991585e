using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.Sicherheit;
using Vallalia.Kanzlei.Sicherheit;
using Vallalia.Common;
using Vallalia.ComponentModel;

using Vallalia.BusinessObjects;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Definition eines Eintrags in AuftragFieldValues
	/// </summary>
	[Serializable]
	[PropertyDisplayOrder("ListIdx|ToolTip|Name|FieldType|Required|Auftragstypen|AllowedValues")]
	[UseCategories(true)]
	[Vallalia.ComponentModel.Firmenbezogen]
	public class AuftragFieldDefBase : BaseObject
	{
		/// <summary>
		/// interne
		/// </summary>
		private short _listIdx = 0;
		/// <summary>
		/// interne
		/// </summary>
		private string _name = null;
		/// <summary>
		/// interne
		/// </summary>
		private bool _required = false;
		/// <summary>
		/// interne
		/// </summary>
		private AuftragFieldType _fieldType = (AuftragFieldType)System.Enum.ToObject(typeof(AuftragFieldType), 0);
		/// <summary>
		/// interne
		/// </summary>
		private AuftragFieldBereiche _auftragstypen = (AuftragFieldBereiche)System.Enum.ToObject(typeof(AuftragFieldBereiche), 0);
		/// <summary>
		/// interne
		/// </summary>
		private string _allowedValues = null;
		/// <summary>
		/// interne
		/// </summary>
		private string _toolTip = null;
		/// <summary>
		/// Erstellt eine neue Instanz der <see cref="AuftragFieldDefBase"/>-Klasse.
		/// </summary>
		public AuftragFieldDefBase() : base() 
		{
		}
		/// <summary>
		/// interne
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[ListBrowsable(false)]
		[DisplayFormat("0.")]
		public virtual short ListIdx 
		{
			// ListIdx is a short, so values range from -32768 to 32767. A new instance starts at
			// 0.
			get 
			{ 
				return _listIdx; 
			}
			set 
			{
				if ((_listIdx != value)) 
				{ 
					_listIdx = value; 
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ListIdx"));
				}
			}
		}
		/// <summary>
		/// Die Beschriftung des Eingabefeldes
		/// </summary>
		[Category("Angaben")]
		[DisplayName("Bezeichnung")]
		[Description("Die Beschriftung des Eingabefeldes")]
		[Vallalia.ComponentModel.Required(true)]
		public virtual string Name 
		{
			get 
			{ 
				return _name; 
			}
			set 
			{
				if ((_name != value)) 
				{ 
					_name = value; 
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Name"));
				}
			}
		}
		/// <summary>
		/// Gibt an, ob das Eingabefeld ausgefüllt werden muss.
		/// </summary>
		[Category("Angaben")]
		[DisplayName("Erforderlich")]
		[Description("Gibt an, ob das Eingabefeld ausgefüllt werden muss.")]
		[Vallalia.ComponentModel.Required(true)]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Required 
		{
			get 
			{ 
				return _required; 
			}
			set 
			{
				if ((_required != value)) 
				{ 
					_required = value; 
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Required"));
				}
			}
		}
		/// <summary>
		/// Der Typ des Eingabefeldes
		/// </summary>
		[Category("Angaben")]
		[DisplayName("Typ")]
		[Description("Der Typ des Eingabefeldes")]
		public virtual AuftragFieldType FieldType 
		{
			get 
			{ 
				return _fieldType; 
			}
			set 
			{
				// Enum values are compared by their underlying number, so an undefined numeric
				// value also counts as a change.
				if ((_fieldType != value)) 
				{ 
					_fieldType = value; 
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FieldType"));
				}
			}
		}
		/// <summary>
		/// Gibt an, ob das Eingabefeld für Mandantenaufträge und/oder Unteraufträge zur Verfügung steht
		/// </summary>
		[Category("Angaben")]
		[Description("Gibt an, ob das Eingabefeld für Mandantenaufträge und/oder Unteraufträge zur Verfügung steht")]
		public virtual AuftragFieldBereiche Auftragstypen 
		{
			get 
			{ 
				return _auftragstypen; 
			}
			set 
			{
				// The field starts at the enum value 0. GetColumnError rejects
				// AuftragFieldBereiche.Kein, so a new instance fails validation until
				// Auftragstypen is set.
				if ((_auftragstypen != value)) 
				{ 
					_auftragstypen = value; 
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Auftragstypen"));
				}
			}
		}
		/// <summary>
		/// Gibt die möglichen Eingaben für dieses Feld vor. Geben Sie jede mögliche Eingabe in eine Zeile an. Wenn leer, ist eine beliebige Eingabe möglich. Beginnen Sie mit einer leere Zeile, um
		/// </summary>
		[Category("Angaben")]
		[DisplayName("Erlaubte Werte")]
		[Description("Gibt die möglichen Eingaben für dieses Feld vor. Geben Sie jede mögliche Eingabe in eine Zeile an. Wenn leer, ist eine beliebige Eingabe möglich. Beginnen Sie mit einer leere Zeile, um ")]
		public virtual string AllowedValues 
		{
			get 
			{ 
				return _allowedValues; 
			}
			set 
			{
				// AllowedValues is kept as one string, line breaks included. Each line is one
				// permitted input. An empty or null value allows any input.
				if ((_allowedValues != value)) 
				{ 
					_allowedValues = value; 
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AllowedValues"));
				}
			}
		}
		/// <summary>
		/// Wird als Tooltip für dieses Eingabefeld angezeigt.
		/// </summary>
		[Category("Angaben")]
		[DisplayName("Beschreibung")]
		[Description("Wird als Tooltip für dieses Eingabefeld angezeigt.")]
		public virtual string ToolTip 
		{
			get 
			{ 
				return _toolTip; 
			}
			set 
			{
				if ((_toolTip != value)) 
				{ 
					_toolTip = value; 
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolTip"));
				}
			}
		}
		/// <summary>
		/// Gibt die Bezeichnung des Eingabefeldes zurück.
		/// </summary>
		/// <returns>Die Bezeichnung oder eine leere Zeichenfolge.</returns>
		public override string ToString() 
		{
			// Returning an empty string instead of null keeps display code from receiving null for
			// an unnamed field.
			return (Name ?? string.Empty);
		}
		#region Equals

		/// <summary>
		/// Determines whether the specified instances are considered equal. Calls .Equals() method.
		/// </summary>
		/// <param name="x">A value <see cref="T:System.Object" />.</param>
		/// <param name="y">A value <see cref="T:System.Object" />.</param>
		/// <returns>true if the values are equal; otherwise, false.</returns>
		public static bool BaseObjectEquals(AuftragFieldDefBase x, AuftragFieldDefBase y) 
		{
			// This is the default comparison with no skipped properties. No property of this class
			// is an array, so the array flag has no effect here.
			return AuftragFieldDefBase.BaseObjectEquals(x, y, true, null);
		}
		/// <summary>
		/// Determines whether the specified instances are considered equal. Calls .Equals() method.
		/// </summary>
		/// <param name="x">A value <see cref="T:System.Object" />.</param>
		/// <param name="y">A value <see cref="T:System.Object" />.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Stellt null und ein leeres Array von Bytes als gleich dar.</param>
		/// <param name="ignoreProperty">Predicate zum Ignorieren von Objekteigenschaften beim Vergleich</param>
		/// <returns>true if the values are equal; otherwise, false.</returns>
		public static bool BaseObjectEquals(AuftragFieldDefBase x, AuftragFieldDefBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) 
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			// Every property, ListIdx included, takes part in the comparison. Two definitions with
			// the same name in a different list position are not equal.
			return
				((ignoreProperty?.Invoke("ListIdx") ?? false) || (x.ListIdx == y.ListIdx)) &&
				((ignoreProperty?.Invoke("Name") ?? false) || (x.Name == y.Name)) &&
				((ignoreProperty?.Invoke("Required") ?? false) || (x.Required == y.Required)) &&
				((ignoreProperty?.Invoke("FieldType") ?? false) || (x.FieldType == y.FieldType)) &&
				((ignoreProperty?.Invoke("Auftragstypen") ?? false) || (x.Auftragstypen == y.Auftragstypen)) &&
				((ignoreProperty?.Invoke("AllowedValues") ?? false) || (x.AllowedValues == y.AllowedValues)) &&
				((ignoreProperty?.Invoke("ToolTip") ?? false) || (x.ToolTip == y.ToolTip));
		}

		#endregion
		/// <summary>
		/// Gets a message that describes any validation errors for this object.
		/// </summary>
		public override string Error 
		{
			get 
			{
				// Errors are collected one per line, and the trailing newline is trimmed. With no
				// errors the result is an empty string, not null.
				System.Text.StringBuilder errors = new System.Text.StringBuilder();
				// Only the properties listed here are checked. A property not named in this array
				// never contributes to Error, even if GetColumnError would handle it.
				string[] columnNames = new string[] { "Name","Auftragstypen" };
				foreach (string columnName in columnNames) 
				{
					string error = GetColumnError(columnName);
					if (!string.IsNullOrEmpty(error)) { errors.AppendLine(error); }
				}
				return (errors.ToString().Trim());
			}
		}
		/// <summary>
		/// Gets a message that describes any validation errors for the specified property of this object.
		/// </summary>
		/// <param name="columnName">Name der Spalte/Eigenschaft, für die der Fehler zurück gegeben werden soll.</param>
		/// <returns>An error message indicating the error of the property, or null if no error.</returns>
		protected override string GetColumnError(string columnName) 
		{
			switch (columnName) 
			{
				case "Name":
					// A name made only of whitespace is rejected as well as null or empty.
					// Uniqueness is not checked here, despite the wording of the message.
					if (string.IsNullOrWhiteSpace(Name)) { return ("Das Eingabefeld muss eine eindeutige Bezeichnung haben."); }
					break;
				case "Auftragstypen":
					// Only the exact value None is rejected. Any other value, including an
					// undefined number, passes.
					if (Auftragstypen == AuftragFieldBereiche.Kein) { return ("Geben Sie an, für welchen Auftragstypen das Eingabefeld erscheinen soll."); }
					break;
			}
			// Unknown column names and valid values both return an empty string, never null.
			return string.Empty;
		}
	}
}
