/*
 * Names one group by its Bezeichnung; LaufzettelSb and LaufzettelRowPermission point to such a
 * group through SbGruppe. The setter marks Changed only on a real change, and equality compares
 * Bezeichnung alone.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Vallalia.ApplicationServices;
using Vallalia.ApplicationServices.Data;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using Vallalia.Data;
using Vallalia.Kanzlei;

namespace Vallalia.Kanzlei
{
	#region BusinessObject

	#region LaufzettelSbGroup

	[Serializable]
	public class LaufzettelSbGroup : BaseObject
	{
		#region Variablen

		private string _bezeichnung;
		#endregion


		#region Konstruktoren

		public LaufzettelSbGroup()
		{
		}
		#endregion


		#region Eigenschaften

        /// <summary>
        /// Gibt die Bezeichnung der Gruppe an. z.B. Sachbearbeiter, Rechtsanwalt, Sachbearbeiter 2. Instanz, Anwalt 2. Instanz.
        /// </summary>
		[Required(true)]
		public virtual string Bezeichnung
		{
			get
			{
				return _bezeichnung;
			}
			set
			{
				// String != compares content, so assigning an equal string from another instance
				// leaves Changed untouched.
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}


		#endregion


		#region Methoden

		public override string ToString()
		{
			// Concatenating with "" turns a null Bezeichnung into an empty string, so this never
			// returns null.
			return Bezeichnung + "";
		}

		public static bool BaseObjectEquals(LaufzettelSbGroup x, LaufzettelSbGroup y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Bezeichnung is compared with string ==, which is ordinal and case-sensitive; two null
		/// names count as equal.
		/// </summary>
		public static bool BaseObjectEquals(LaufzettelSbGroup x, LaufzettelSbGroup y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;

			if ((ignoreProperty != null && ignoreProperty("Bezeichnung") || x.Bezeichnung == y.Bezeichnung))
			{
				return true;
			}

			return false;
		}


		#endregion
	}
	#endregion
	#endregion
}
