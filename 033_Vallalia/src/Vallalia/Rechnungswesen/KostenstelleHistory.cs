/*
 * KostenstelleHistory holds a snapshot of a cost centre or cost unit, filled by AssignFrom,
 * together with IsPublic, VonDbInitialen, VonPlaintext, Am and a nested HistoryList that the copy
 * leaves alone. GetPropertiesListBrowsable uses reflection to find the properties marked
 * ListBrowsable(true) and orders them for display. It builds that list on its first call and keeps
 * it in a static field shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// One history entry of a cost centre or cost unit.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("Kostenstelle/-träger Hist: {Am} - {VonDbInitialen} - {VonPlaintext}")]
	public class KostenstelleHistory 
	{
		public KostenstelleHistory()
		{
			// The list is created here, and its setter is private, so every instance starts with
			// an empty, non-null HistoryList that callers can fill but not replace.
			HistoryList = new List<KostenstelleHistory>();
		}

		/// <summary>
		/// Loads the data from the given <see cref="Kostenstelle" />.
		/// </summary>
		/// <param name="kostenstelle">The cost centre to copy the values from.</param>
		/// <exception cref="ArgumentNullException">The value is null.</exception>
		public KostenstelleHistory(Kostenstelle kostenstelle) : this()
		{
			if (kostenstelle == null)
				throw new ArgumentNullException("kostenstelle");
			AssignFrom(kostenstelle);
		}

		public void AssignFrom(Kostenstelle kostenstelle)
		{
			if (kostenstelle == null)
				throw new ArgumentNullException("kostenstelle");
			
// Twelve values are copied here. IsPublic, VonDbInitialen, VonPlaintext, Am and HistoryList are
// not touched, so calling AssignFrom again on an existing entry keeps their earlier values.
MandantId = kostenstelle.MandantId;
Nummer = kostenstelle.Nummer;
IstKtr = kostenstelle.IstKtr;
Id = kostenstelle.Id;
BeginnSolmerex = kostenstelle.BeginnSolmerex;
EndeSolmerex = kostenstelle.EndeSolmerex;
Buchungssperre = kostenstelle.Buchungssperre;
Jahresuebergreifend = kostenstelle.Jahresuebergreifend;
Bezeichnung = kostenstelle.Bezeichnung;
BezeichnungFremd = kostenstelle.BezeichnungFremd;
Selektion = kostenstelle.Selektion;
KostenstellengruppeId = kostenstelle.KostenstellengruppeId;


		}

		/// <summary>
		/// Gets or sets the id of the cost centre or cost unit.
		/// </summary>
		[System.ComponentModel.DisplayName("Solmerex/Ktr")]
		[System.ComponentModel.Description("Kostenstelle/-träger um den es sich handelt.")]
		[Vallalia.ComponentModel.ListBrowsable(true)]
		public long Id { get; set; }

		[System.ComponentModel.DisplayName("Beginn Solmerex/Ktr")]
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.ListBrowsable(true)]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		[System.ComponentModel.Description("Datum ab dem die Solmerex/Ktr bebucht werden darf.")]
		public DateTime BeginnSolmerex { get; set; }


		[System.ComponentModel.DisplayName("Ende Solmerex/Ktr")]
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.ListBrowsable(true)]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		[System.ComponentModel.Description("Datum bis zu dem die Solmerex/Ktr bebucht werden darf.")]
		public DateTime EndeSolmerex { get; set; }
		

		[System.ComponentModel.DisplayName("Buchungssperre")]
		[System.ComponentModel.Description("Solmerex/Ktr darf nicht gebucht werden.")]
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		[Vallalia.ComponentModel.ListBrowsable(true)]
		public bool Buchungssperre { get; set; }

		[System.ComponentModel.DisplayName("Jahresuebergreifend")]
		[System.ComponentModel.Description("Ob die Solmerex/Ktr jahresübergreifend dargestellt wird.")]
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		[Vallalia.ComponentModel.ListBrowsable(true)]
		public bool Jahresuebergreifend { get; set; }


		[System.ComponentModel.DisplayName("Bezeichnung")]
		[System.ComponentModel.Description("Bezeichnung der Solmerex/Ktr")]
		[Vallalia.ComponentModel.ListBrowsable(true)]
		public string Bezeichnung { get; set; }


		[System.ComponentModel.DisplayName("Fremdbezeichnung")]
		[System.ComponentModel.Description("Bezeichnung der Solmerex/Ktr für Auswertungen in Fermdsprache")]
		[Vallalia.ComponentModel.ListBrowsable(true)]
		public string BezeichnungFremd { get; set; }


		[System.ComponentModel.DisplayName("Selektion")]
		[System.ComponentModel.Description("")]
		[Vallalia.ComponentModel.ListBrowsable(true)]
		public string Selektion { get; set; }


		[System.ComponentModel.DisplayName("Gruppe")]
		[System.ComponentModel.Description("Gruppe zu der die Solmerex/Ktr zugeordnet ist.")]
		[Vallalia.ComponentModel.ListBrowsable(true)]
		public long KostenstellengruppeId { get; set; }






		/// <summary>
		/// Nummer, MandantId and IstKtr carry no ListBrowsable attribute, so they never appear in
		/// the GetPropertiesListBrowsable result even though AssignFrom copies them.
		/// </summary>
		public long Nummer { get; set; }
		public long MandantId { get; set; }
		
		public bool IstKtr { get; set; }
		public bool IsPublic { get; set; }
		public string VonDbInitialen { get; set; }
		public string VonPlaintext { get; set; }
		public DateTime Am { get; set; }
		public List<KostenstelleHistory> HistoryList { get; private set; }


		
		
		
		
		/// <summary>
		/// Gets all properties with a <see cref="Vallalia.ComponentModel.ListBrowsableAttribute" />,
		/// where <see cref="Vallalia.ComponentModel.ListBrowsableAttribute.Browsable" /> is <strong>true</strong>.
		/// </summary>
		/// <returns></returns> 
		public static PropertyInfo[] GetPropertiesListBrowsable()
		{
#region init
			// The list is built only while the static cache is still null. Later calls reuse it,
			// so attribute changes made after the first call have no effect.
			if(listBrowsableProperties == null)
			{
				Dictionary<string, PropertyInfo> dc = new Dictionary<string, PropertyInfo>();
				PropertyInfo[] pis = typeof(KostenstelleHistory).GetProperties(BindingFlags.Public | BindingFlags.Instance);
				foreach (PropertyInfo pi in pis)
				{
					// Inherited attributes are ignored, and only the first ListBrowsable attribute
					// found on a property decides whether it is included.
					object[] attrs = pi.GetCustomAttributes(typeof(Vallalia.ComponentModel.ListBrowsableAttribute), false);
					if(attrs != null && attrs.Length > 0)
					{
						Vallalia.ComponentModel.ListBrowsableAttribute attr = attrs[0] as Vallalia.ComponentModel.ListBrowsableAttribute;
						if(attr != null && attr.Browsable)
						{
							dc.Add(pi.Name, pi);
						}
					}
				}



				List<PropertyInfo> list = new List<PropertyInfo>();
				// This fixed order sets the column order, not the order in which the properties
				// are declared. Id comes first and Bezeichnung second, although BeginnSolmerex is
				// declared before Bezeichnung. A listed name that is not marked browsable is
				// skipped without error.
				foreach (string propName in new string[] { "Id", "Bezeichnung", "BeginnSolmerex", "EndeSolmerex", "Buchungssperre", "Jahresuebergreifend", "BezeichnungFremd", "Selektion", "KostenstellengruppeId" })
				{
					PropertyInfo pi;
					if(dc.TryGetValue(propName, out pi))
					{
						list.Add(pi);
						// Removing each matched name leaves only the browsable properties that are
						// not in the fixed order, so none of them is added twice.
						dc.Remove(propName);
					}
				}
				// Leftover browsable properties are appended after the ordered ones, in whatever
				// order the dictionary yields them. All nine marked properties are named in the
				// fixed order, so this currently adds nothing.
				if(dc.Count > 0)
					list.AddRange(dc.Values);
				listBrowsableProperties = list;
			}
			// Each call returns a new array, so a caller that reorders or overwrites its array
			// does not change the cached list.
			return listBrowsableProperties.ToArray();
#endregion
		}
		/// <summary>
		/// A list with all public properties marked
		/// with the <see cref="Vallalia.ComponentModel.ListBrowsableAttribute" /> set to true.
		/// </summary>
		private static List<PropertyInfo> listBrowsableProperties;
	}
	
}
