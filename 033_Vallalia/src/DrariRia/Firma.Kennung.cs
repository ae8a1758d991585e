/*
 * Adds several members to Firma: reading a company key from a firma.ini in its data path, a
 * display text for its accounting client, IDataErrorInfo validation and the explicit IFirmaDaten
 * members.
 */
using System;
using System.Text;
using Vallalia.ComponentModel;
using Vallalia.AuthLib;
using System.Diagnostics;
using System.IO;
using Vallalia.ApplicationServices;
using Vallalia.ApplicationServices.TypeRegistration;

namespace DrariRia
{
	public partial class Firma
	{
		public Guid KennungFromPath
		{
			get
			{
				// Checked here because GetPfadKennung throws on an empty path, while this property
				// returns Guid.Empty instead.
				if (String.IsNullOrEmpty(AccessPfad))
					return Guid.Empty;

				return GetPfadKennung(AccessPfad);
			}
		}


		/// <summary>
		/// Sucht in einem Pfad nach einer gültigen Kennungsangabe für eine Firma und gibt diese wenn vorhanden oder Guid.Empty wenn nicht vorhanden, zurück. 
		/// </summary>
		/// <param name="pfad">Der Pfad eines zentralen Datenbereiches</param>
		/// <returns>Die Kennung des im Pfad konfigurierten Datenbereiches oder Guid.Empty</returns>
		public static Guid GetPfadKennung(String pfad)
		{
			if (string.IsNullOrEmpty(pfad))
				throw new ArgumentException("Kein zentraler Datenpfad angegeben.", "pfad");

			// The file is looked up directly inside pfad, and the key Kennung is read from section
			// Allgemein with null as the default.
			string firmaIni = Path.Combine(pfad, "firma.ini");
			if (File.Exists(firmaIni))
			{
				var strKennung = Vallalia.Config.IniFile.GetValue(firmaIni, "Allgemein", "Kennung", null);
				if (!String.IsNullOrEmpty(strKennung))
				{
					// A missing file, a missing or empty value, or text the Guid constructor
					// rejects all end in Guid.Empty. Parse failures are traced, not thrown.
					try
					{
						return new Guid(strKennung);
					}
					catch (FormatException)
					{
						Trace.TraceError("Kennung der Firma {0} ist ungültig.", strKennung);
					}
					catch (OverflowException)
					{
						Trace.TraceError("Kennung der Firma {0} ist ungültig.", strKennung);
					}
				}
			}

			return Guid.Empty;
		}

		public string FibuMandNrName
		{
			get
			{
				// Returns null when no client id is set. When the id is set but no object is
				// present, it returns a placeholder that tells "not read in" apart from "read but
				// missing". Otherwise it returns number and name, e.g. 7 and "Hauptbuch" give "7 -
				// Hauptbuch".
				if (FibuMandantId < 1)
					return null;

				var mandant = this.FibuMandant;
				if (mandant == null)
				{
					if (!FibuMandantLoaded)
						return "<nicht eingelesen>";
					else
						return "<ungültig>";
				}

				return mandant.Nummer + " - " + mandant.Bezeichnung;
			}
		}

		public Boolean StandardFirmafreigabenLoaded
		{
			get;
			internal set;
		}

		public StandardFirmafreigaben StandardFirmafreigaben
		{
			get;
			set;
		}
 #pragma warning restore 1591

		#region IDataErrorInfo Members

		public override string Error
		{
			get
			{
				// Collects the messages of the listed columns, one per line; an empty string means
				// every check passed.
				StringBuilder messageBuilder = new StringBuilder();
				string[] columns = { "Nummer", "Bezeichnung", "Art", "FibuMandNrName" };

				foreach (string columnName in columns)
				{
					string error = GetColumnError(columnName);
					if (!String.IsNullOrEmpty(error))
						messageBuilder.AppendLine(error);
				}

				return messageBuilder.ToString();
			}
		}

		protected override string GetColumnError(string columnName)
		{
			switch (columnName)
			{
				case "Nummer":
					if (this.Nummer < 1)
						return "Geben Sie bitte eine Nummer an.";
					break;
				case "Bezeichnung":
					if (String.IsNullOrEmpty(this.Bezeichnung))
						return "Geben Sie bitte eine Bezeichnung an.";
					break;
				case "Art":
					if (this.Art == Vallalia.FirmenArt.Unbekannt)
						return "Geben Sie bitte die Art der Firma an.";
					break;
				case "FibuMandNrName":
					// Flags an id without an object. Unlike FibuMandNrName it does not consult
					// FibuMandantLoaded, so a client not yet read in is also reported as invalid.
					if (this.FibuMandantId > 0 && this.FibuMandant == null)
						return "Fibu-Mandant ungültig.";
					break;
				default:
					break;
			}
			return String.Empty;
		}

		#endregion
		#region IFirmaDaten

		long IFirmaDaten.FirmaId
		{
			get { return this.Id; }
		}

		short IFirmaDaten.FirmenNr
		{
			get
			{
				return this.Nummer;
			}
		}

		string IFirmaDaten.FirmenName
		{
			get
			{
				return this.Bezeichnung;
			}
		}

		bool IFirmaDaten.Aktiv
		{
			// Aktiv is the inverse of Geloescht in both directions.
			get { return !this.Geloescht; }
			set { this.Geloescht = !value; }
		}

		int IFirmaDaten.Nummer
		{
			get { return this.Nummer; }
			// The setter ignores the value, so the number changes only through the short Nummer
			// property.
			set { }
		}

		#endregion
	}
}
