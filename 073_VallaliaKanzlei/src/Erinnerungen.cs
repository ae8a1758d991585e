/*
 * Holds reminder data in ErinnerungBase and reads the unread reminders of one staff member from
 * the Info database through ErinnerungManager. ErinnerungBase is a serializable property bag whose
 * setters store values as given, except that Text enforces a 255-character limit and setting
 * ErstelltVon clears the cached creator name. The generic loaders create instances of any subclass
 * with a parameterless constructor and fill them column by column from the query result. The
 * drive-based overload opens its own connection and buffers all rows into a list, while the
 * connection-based overload streams them lazily.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Data.Common;
using System.Security.Permissions;
using System.Security;
using System.Security.AccessControl;

using Vallalia.Data;
using Vallalia.Kanzlei.Postbuch;
using Vallalia.Stamm.Kanzlei;
using Vallalia.Stamm.Sachbearbeiter;
using Microsoft.Win32;

namespace Vallalia.Kanzlei
{
	using Postbuecher = global::Vallalia.Kanzlei.Postbuch.Postbuecher;

	/// <summary>
	/// 
	/// </summary>
	[Serializable]
	public class ErinnerungBase
	{
		int id;
		string adresscode;
		int bereichNr;
		int vorgangId;
		Postbuecher postbuch;
		int belegId;
		DateTime datum;
		int sbNummer;
		int erstelltVon;
		DateTime erstelltAm;
		bool bestaetigung;
		DateTime gelesenAm;
		string text;
		Erinnerungsarten art;
		string auftragscode;
		MonatJahr vzr;
		int bescheidId;
		int chkLsZuordnungId;
		int entwicklungId;
		int terminId;
		int ticketId;

		/// <summary>
		/// Caches the result of ErstellerName: null means not yet resolved, and an empty string
		/// means resolved without a name.
		/// </summary>
		string erstellerName;

		/// <summary>
		/// 
		/// </summary>
		public ErinnerungBase()
		{
			// Matches the DefaultValue attribute declared on Postbuch.
			this.postbuch = Postbuecher.Undefined;
		}

		/// <summary>
		/// Erinnerung mit der Ticket-ID
		/// </summary>
		public virtual int TicketId
		{
			get { return ticketId; }
			set { ticketId = value; }
		}

		/// <summary>
		/// Erinnerung mit der MandantenID und Terminnummer
		/// </summary>
		public virtual int TerminId
		{
			get { return terminId; }
			set { terminId = value; }
		}

		/// <summary>
		/// Erinnerung mit der Entwicklungs-ID
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual int EntwicklungId
		{
			get { return entwicklungId; }
			set { entwicklungId = value; }
		}

		/// <summary>
		/// Erinnerung für ChkLs
		/// </summary>
		public virtual int ChkLsZuordnungId
		{
			get { return chkLsZuordnungId; }
			set { chkLsZuordnungId = value; }
		}

		/// <summary>
		/// Erinnerung für EK-Bescheide
		/// </summary>
		public virtual int BescheidId
		{
			get { return bescheidId; }
			set { bescheidId = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		public virtual MonatJahr VZR
		{
			get { return vzr; }
			set { vzr = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		public virtual string Auftragscode
		{
			get { return auftragscode; }
			set { auftragscode = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		public virtual Erinnerungsarten Art
		{
			get { return art; }
			set { art = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		public virtual string Text
		{
			get { return text; }
			set
			{
				// Null and empty are allowed, and anything over 255 characters throws, whereas
				// SetText truncates instead.
				if (!string.IsNullOrEmpty(value) && value.Length > 255)
				{
					throw new ArgumentException("Der Text einer Erinnerung darf nicht länger als 255 Zeichen sein.");
				}
				text = value;
			}
		}
		/// <summary>
		/// 
		/// </summary>
		public virtual DateTime GelesenAm
		{
			get { return gelesenAm; }
			set { gelesenAm = value; }
		}
		/// <summary>
		/// 
		/// </summary>
		public virtual bool Bestaetigung
		{
			get { return bestaetigung; }
			set { bestaetigung = value; }
		}
		/// <summary>
		/// 
		/// </summary>
		public virtual DateTime ErstelltAm
		{
			get { return erstelltAm; }
			set { erstelltAm = value; }
		}
		/// <summary>
		/// 
		/// </summary>
		public virtual int ErstelltVon
		{
			get { return erstelltVon; }
			set 
			{ 
				erstelltVon = value;
				// Clearing the cache makes the next read of ErstellerName look up the new creator.
				this.erstellerName = null;
			}
		}

		/// <summary>
		/// Der Name des Sachbearbeiters, der die Erinnerung erstellt hat.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public virtual string ErstellerName
		{
			get
			{
				// The name is resolved once and cached. If SachbearbeiterCache is not loaded yet,
				// the creator number is zero or negative, or GetName returns null, an empty string
				// is cached. That empty string stays until ErstelltVon is set again, even after
				// the cache has loaded.
				if (this.erstellerName == null)
				{
					if (erstelltVon > 0 && SachbearbeiterCache.IsLoaded)
					{
						this.erstellerName = SachbearbeiterCache.GetName(erstelltVon);
					}
					if (this.erstellerName == null)
					{
						this.erstellerName = string.Empty;
					}
				}
				return erstellerName;
			}
		}
		/// <summary>
		/// 
		/// </summary>
		public virtual int SbNummer
		{
			get { return sbNummer; }
			set { sbNummer = value; }
		}
		/// <summary>
		/// 
		/// </summary>
		public virtual DateTime Datum
		{
			get { return datum; }
			set { datum = value; }
		}
		/// <summary>
		/// 
		/// </summary>
		public virtual int BelegId
		{
			get { return belegId; }
			set { belegId = value; }
		}
		/// <summary>
		/// 
		/// </summary>
		[DefaultValue(typeof(Postbuecher), "Vallalia.Kanzlei.Postbuch.Postbuecher.Undefined")]
		public virtual Postbuecher Postbuch
		{
			get { return postbuch; }
			set { postbuch = value; }
		}
		/// <summary>
		/// 
		/// </summary>
		public virtual int VorgangId
		{
			get { return vorgangId; }
			set { vorgangId = value; }
		}
		/// <summary>
		/// 
		/// </summary>
		public virtual int BereichNr
		{
			get { return bereichNr; }
			set { bereichNr = value; }
		}
		/// <summary>
		/// 
		/// </summary>
		public virtual string Adresscode
		{
			get { return adresscode; }
			set { adresscode = value; }
		}
		/// <summary>
		/// 
		/// </summary>
		public int Id
		{
			get { return id; }
			set { id = value; }
		}

		/// <summary>
		/// Setzt den Wert in <see cref="Text"/> auf den angegebenen Wert ohne ArgumentException bei zu langen Werten.
		/// </summary>
		/// <param name="value"></param>
		public void SetText(string value)
		{
			// For example, a 300-character value is cut to its first 255 characters, while shorter
			// values, null and empty are stored unchanged. The Text setter is bypassed, so a
			// subclass override of Text is not invoked.
			if (!string.IsNullOrEmpty(value) && value.Length > 255)
			{
				this.text = value.Substring(0, 255);
			}
			else
			{
				this.text = value;
			}
		}
	}

	/// <summary>
	/// Hilfsklasse für den Zugriff auf die Kanzleiorganisations-Datenbank
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public static class ErinnerungManager
	{
		/// <summary>
		/// 
		/// </summary>
		/// <param name="laufwerk"></param>
		/// <param name="von"></param>
		/// <param name="bis"></param>
		/// <param name="sbNummer"></param>
		/// <returns></returns>
		public static List<T> LoadErinnerungen<T>(string laufwerk, DateTime von, DateTime bis, int sbNummer) where T : ErinnerungBase, new()
		{
			// The List constructor enumerates the lazy overload completely while the connection is
			// still open. Returning the iterator directly would read after the using block had
			// disposed the connection.
			using (VallaliaDbConnection info = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Info, true))
			{
				return new List<T>(LoadErinnerungen<T>(info, von, bis, sbNummer));
			}
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="info"></param>
		/// <param name="von"></param>
		/// <param name="bis"></param>
		/// <param name="sbNummer"></param>
		/// <returns></returns>
		public static IEnumerable<T> LoadErinnerungen<T>(VallaliaDbConnection info, DateTime von, DateTime bis, int sbNummer) where T : ErinnerungBase, new()
		{
			// Selects only reminders of kind 0 for the given staff number that are unread, meaning
			// GelesenAm is null or equals NullDate.Value, and whose Termin lies in the inclusive
			// range von to bis. The positional ? parameters are bound in the order of the
			// arguments passed below.
			const string sql = @"SELECT Erinnerungen.ID, Erinnerungen.Adresscode, Erinnerungen.VorgangID, Erinnerungen.Termin, Erinnerungen.ErstelltVon, Erinnerungen.ErstelltAm, Erinnerungen.Auftrag, Erinnerungen.BelegID, Erinnerungen.Text, Erinnerungen.VZR, BereichNr, Postbuch, BescheidID, ZuordnungID, EIBID FROM Erinnerungen WHERE Art = 0 AND Erinnerungen.SachbearbeiterNr = ? AND (Erinnerungen.GelesenAm = ? OR Erinnerungen.GelesenAm IS NULL) AND Termin BETWEEN ? AND ?";

			// Because this method is an iterator, no query runs until enumeration starts. The
			// reader stays open until enumeration ends or the enumerator is disposed, so the
			// caller must keep the connection open for that whole time.
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(info, sql, sbNummer, NullDate.Value, von, bis))
			{
				while (reader.Read())
				{
					T erinnerung = new T();

					// Columns are read by position, so these indexes must follow the order of the
					// SELECT list exactly.
					erinnerung.Id = VallaliaSQLValues.GetInt(reader, 0);
					erinnerung.Adresscode = VallaliaSQLValues.GetString(reader, 1);
					erinnerung.VorgangId = VallaliaSQLValues.GetInt(reader, 2);
					// The Termin column is stored in Datum.
					erinnerung.Datum = VallaliaSQLValues.GetDateTime(reader, 3);
					erinnerung.ErstelltVon = VallaliaSQLValues.GetInt(reader, 4);
					erinnerung.ErstelltAm = VallaliaSQLValues.GetDateTime(reader, 5);
					erinnerung.Auftragscode = VallaliaSQLValues.GetString(reader, 6);
					int beleg;
					// The Beleg ID is kept in a local variable because it decides whether the
					// Postbuch column is read.
					erinnerung.BelegId = beleg = VallaliaSQLValues.GetInt(reader, 7);
					// This goes through the validating Text setter, so a stored text longer than
					// 255 characters throws ArgumentException during enumeration.
					erinnerung.Text = VallaliaSQLValues.GetString(reader, 8);
					erinnerung.VZR = MonatJahr.FromFloat(VallaliaSQLValues.GetFloat(reader, 9));
					erinnerung.BereichNr = VallaliaSQLValues.GetInt(reader, 10);
					// Without a linked Beleg, the stored Postbuch is ignored and Undefined is
					// used, the same value the constructor sets.
					erinnerung.Postbuch = (beleg > 0) ? (Postbuecher)VallaliaSQLValues.GetInt(reader, 11) : Postbuecher.Undefined;
					erinnerung.BescheidId = VallaliaSQLValues.GetInt(reader, 12);
					erinnerung.ChkLsZuordnungId = VallaliaSQLValues.GetInt(reader, 13);
					erinnerung.EntwicklungId = VallaliaSQLValues.GetInt(reader, 14);
					// Art, SbNummer, GelesenAm, Bestaetigung, TerminId and TicketId are not filled
					// by this query and keep their defaults.
					yield return erinnerung;
				}
			}
		}
	}
}
