/*
 * Holds master data for each company (Firma) and loads it from the Firmen table. FirmenManager
 * runs one SELECT built from a fixed column list. LoadFromReader then copies the columns into
 * FirmaBase properties by position, so the order of FieldList and the order of the assignments
 * must always match. Firmen is a List of FirmaBase with lookup by ID. The EDBilling and ERechnung
 * properties raise PropertyChanged only when a value really changes, and their string setters
 * enforce maximum lengths through CheckLength. The remaining properties are plain field accessors
 * with no checks and no notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;

using Vallalia.Data;

namespace Vallalia.Stamm.Kanzlei
{
	#region FirmaBase

	/// <summary>
	/// Serializable company record; setting a property here only stores it, nothing is written back
	/// to the database.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("{ID} {Name}")]
	public class FirmaBase: INotifyPropertyChanged
	{
		#region Fields

		int		kopienPauschal;
		string	lastschriftEmpf;
		bool	brutto;
		bool	istVerst;
		int		lieferscheineFirma;
		int		bestellungenFirma;
		string	uStID, stNr;
		bool	printUStID, printStNr;
		int		id;
		string name;
		uint	fibuMdNr;
		int		tageStFaelligkeit;
		bool	euroRg;
		int		kopienHonorar;
		string 	standardVorlage;
		string	pauschalenVorlage;
		string	altAdrVorlage;
		int		tageStFaelligkeitLS;

		/// <summary>
		/// The EDBilling and ERechnung fields are two parallel sets filled from separate column
		/// groups (ETLNum… and ETLNumERg…) and validated by the same rules.
		/// </summary>
		int etlNummerEDbilling;					// EDBillingETLNummer
		string kurzbezeichnungEDbilling;		// EDBillingKurzbezeichnung
		string edbillingAdminMail;
		string edbillingEmailAuftraggeber;
		string edbillingFrom;
		string edbillingMailBody;
		int edbillingPbSbNum;
		int edbillingKreditor;

		int etlNummerERechnung;					// ERechnungETLNummer
		string kurzbezeichnungERechnung;		// ERechnungKurzbezeichnung
		string erechnungAdminMail;
		string erechnungEmailAuftraggeber;
		string erechnungFrom;
		string erechnungMailBody;
		int erechnungPbSbNum;
		int erechnungKreditor;
		#endregion

		#region Constructors

		public FirmaBase()
		{
		}
		#endregion

		#region Properties

		public int ID
		{
			get { return id; }
			set { id = value; }
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		[CLSCompliant(false)]
		public uint MdNummerFibu
		{
			get { return fibuMdNr; }
			set { fibuMdNr = value; }
		}

		public int TageStandardfaelligkeit
		{
			get { return tageStFaelligkeit; }
			set { tageStFaelligkeit = value; }
		}

		public int TageStandardfaelligkeitLS
		{
			get { return tageStFaelligkeitLS; }
			set { tageStFaelligkeitLS = value; }
		}

		public string Standardvorlage
		{
			get { return standardVorlage; }
			set { standardVorlage = value; }
		}

		public string PauschalenVorlage
		{
			get { return pauschalenVorlage; }
			set { pauschalenVorlage = value; }
		}

		public string AltAdrVorlage
		{
			get { return altAdrVorlage; }
			set { altAdrVorlage = value; }
		}

		public bool EuroRg
		{
			get { return euroRg; }
			set { euroRg = value; }
		}

		public int KopienHonorar
		{
			get { return kopienHonorar; }
			set { kopienHonorar = value; }
		}

		public int KopienPauschal
		{
			get { return kopienPauschal; }
			set { kopienPauschal = value; }
		}

		public virtual string LastschriftEmpfaenger
		{
			get { return lastschriftEmpf; }
			set { lastschriftEmpf = value; }
		}

		public bool Brutto
		{
			get { return brutto; }
			set { brutto = value; }
		}

		public bool IstVersteuerer
		{
			get { return istVerst; }
			set { istVerst = value; }
		}

		public int LieferscheineFuerFirma
		{
			get { return lieferscheineFirma; }
			set { lieferscheineFirma = value; }
		}

		public int BestellungenFuerFirma
		{
			get { return bestellungenFirma; }
			set { bestellungenFirma = value; }
		}

		public string UStID
		{
			get { return uStID; }
			set { uStID = value; }
		}

		public string Steuernummer
		{
			get { return stNr; }
			set { stNr = value; }
		}

		public bool PrintUStID
		{
			get { return printUStID; }
			set { printUStID = value; }
		}

		public bool PrintStNr
		{
			get { return printStNr; }
			set { printStNr = value; }
		}

		/// <summary>
		/// Derived from ID alone and has no setter, e.g. ID 42 gives "42"; it follows any later
		/// change of ID.
		/// </summary>
		public string DirName
		{
			get { return id.ToString(); }
		}

		public int EDBillingETLNummer
		{
			get { return etlNummerEDbilling; }
			set
			{
				// The inequality check keeps PropertyChanged from firing when the same value is
				// assigned again; for the string properties below, == compares contents, not
				// references.
				if (etlNummerEDbilling != value)
				{
					etlNummerEDbilling = value;
					OnPropertyChanged("EDBillingETLNummer");
				}
			}
		}

		public string EDBillingKurzbezeichnung
		{
			get { return kurzbezeichnungEDbilling; }
			set
			{
				if (kurzbezeichnungEDbilling != value)
				{
					// The length check runs before the assignment, so a value such as "ABCDE" (5 >
					// 4) throws ArgumentException and leaves both the field and any listeners
					// untouched; null passes.
					CheckLength(value, 4, "Kurzbezeichnung edbilling", "value");
					kurzbezeichnungEDbilling = value;
					OnPropertyChanged("EDBillingKurzbezeichnung");
				}
			}
		}

		public string EDBillingAdminMail
		{
			get { return edbillingAdminMail; }
			set
			{
				if (edbillingAdminMail != value)
				{
					// Limited to 255 characters like the other mail address setters; an exactly
					// 255-character value is accepted.
					CheckLength(value, 255, "Mailadresse im Fehlerfall", "value");
					edbillingAdminMail = value;
					OnPropertyChanged("EDBillingAdminMail");
				}
			}
		}

		public string EDBillingEmailAuftraggeber
		{
			get { return edbillingEmailAuftraggeber; }
			set
			{
				if (value != edbillingEmailAuftraggeber)
				{
					CheckLength(value, 255, "Mailadresse Auftraggeber", "value");
					edbillingEmailAuftraggeber = value;
					OnPropertyChanged("EDBillingEmailAuftraggeber");
				}
			}
		}

		public string EDBillingFrom
		{
			get { return edbillingFrom; }
			set
			{
				if(value != edbillingFrom)
				{
					CheckLength(value, 255, "Mailadresse Absender", "value");
					edbillingFrom = value;
					OnPropertyChanged("EDBillingFrom");
				}
			}
		}

		/// <summary>
		/// Unlike the address properties, the mail body has no length limit.
		/// </summary>
		public string EDBillingMailBody
		{
			get { return edbillingMailBody; }
			set
			{
				if (value != edbillingMailBody)
				{
					edbillingMailBody = value;
					OnPropertyChanged("EDBillingMailBody");
				}
			}
		}

		/// <summary>
		/// Due date of an invoice: with lastschrift and a positive LS term, that term is used,
		/// otherwise the standard term. E.g. standard 30, LS 10: direct debit gives invoice date +
		/// 10 days; with LS 0 or negative it falls back to + 30.
		/// </summary>
		public DateTime GetRechnungFaelligkeit(DateTime rgDate, bool lastschrift)
		{
			if (lastschrift && this.TageStandardfaelligkeitLS > 0)
				return rgDate.AddDays(this.TageStandardfaelligkeitLS);
			return rgDate.AddDays(this.TageStandardfaelligkeit);
		}

		public int EDBillingPbSbNum
		{
			get { return edbillingPbSbNum; }
			set
			{
				if (edbillingPbSbNum != value)
				{
					edbillingPbSbNum = value;
					OnPropertyChanged("EDBillingPbSbNum");
				}
			}
		}

		public int EDBillingKreditor
		{
			get { return edbillingKreditor; }
			set
			{
				if (edbillingKreditor != value)
				{
					edbillingKreditor = value;
					OnPropertyChanged("EDBillingKreditor");
				}
			}
		}

		/// <summary>
		/// Only the ETL number, sender and mail body are required; Kurzbezeichnung, admin mail,
		/// client mail, PbSbNum and Kreditor are not checked.
		/// </summary>
		public bool IsEDBillingComplete
		{
			get { return EDBillingETLNummer > 0 && !String.IsNullOrEmpty(EDBillingFrom) && !String.IsNullOrEmpty(EDBillingMailBody); }
		}

		/// <summary>
		/// Marked obsolete as an error, so any compiled use fails; it only forwards to
		/// EDBillingETLNummer and so also raises that property's notification.
		/// </summary>
		[Obsolete("EDBillingETLNummer verwenden.", true)]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public int ETLNummerKanzlei
		{
			get { return EDBillingETLNummer; }
			set { EDBillingETLNummer = value; }
		}
		[Obsolete("EDBillingKurzbezeichnung verwenden.", true)]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public string Kurzbezeichnung
		{
			get { return EDBillingKurzbezeichnung; }
			set { EDBillingKurzbezeichnung = value; } 
		}
		
		// ERechnung
		public int ERechnungETLNummer
		{
			get { return etlNummerERechnung; }
			set
			{
				if (etlNummerERechnung != value)
				{
					etlNummerERechnung = value;
					OnPropertyChanged("ERechnungETLNummer");
				}
			}
		}

		/// <summary>
		/// Same 4-character limit as the EDBilling Kurzbezeichnung.
		/// </summary>
		public string ERechnungKurzbezeichnung
		{
			get { return kurzbezeichnungERechnung; }
			set
			{
				if (kurzbezeichnungERechnung != value)
				{
					CheckLength(value, 4, "Kurzbezeichnung eRechnung", "value");
					kurzbezeichnungERechnung = value;
					OnPropertyChanged("ERechnungKurzbezeichnung");
				}
			}
		}

		public string ERechnungAdminMail
		{
			get { return erechnungAdminMail; }
			set
			{
				if (erechnungAdminMail != value)
				{
					CheckLength(value, 255, "Mailadresse im Fehlerfall", "value");
					erechnungAdminMail = value;
					OnPropertyChanged("ERechnungAdminMail");
				}
			}
		}

		public string ERechnungEmailAuftraggeber
		{
			get { return erechnungEmailAuftraggeber; }
			set
			{
				if (value != erechnungEmailAuftraggeber)
				{
					CheckLength(value, 255, "Mailadresse Auftraggeber", "value");
					erechnungEmailAuftraggeber = value;
					OnPropertyChanged("ERechnungEmailAuftraggeber");
				}
			}
		}

		public string ERechnungFrom
		{
			get { return erechnungFrom; }
			set
			{
				if (value != erechnungFrom)
				{
					CheckLength(value, 255, "Mailadresse Absender", "value");
					erechnungFrom = value;
					OnPropertyChanged("ERechnungFrom");
				}
			}
		}

		public string ERechnungMailBody
		{
			get { return erechnungMailBody; }
			set
			{
				if (value != erechnungMailBody)
				{
					erechnungMailBody = value;
					OnPropertyChanged("ERechnungMailBody");
				}
			}
		}

		public int ERechnungPbSbNum
		{
			get { return erechnungPbSbNum; }
			set
			{
				if (erechnungPbSbNum != value)
				{
					erechnungPbSbNum = value;
					OnPropertyChanged("ERechnungPbSbNum");
				}
			}
		}

		public int ERechnungKreditor
		{
			get { return erechnungKreditor; }
			set
			{
				if (erechnungKreditor != value)
				{
					erechnungKreditor = value;
					OnPropertyChanged("ERechnungKreditor");
				}
			}
		}

		/// <summary>
		/// Same rule as IsEDBillingComplete, applied to the ERechnung set.
		/// </summary>
		public bool IsERechnungComplete
		{
			get { return ERechnungETLNummer > 0 && !String.IsNullOrEmpty(ERechnungFrom) && !String.IsNullOrEmpty(ERechnungMailBody); }
		}

		#endregion

		#region ToString

		/// <summary>
		/// E.g. ID 7 with name "Nord" gives "7 - Nord"; a null name gives "7 - ".
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} - {1}", id, name);
		}
		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Lets derived classes raise the event with their own sender and arguments; nothing
		/// happens when no handler is attached.
		/// </summary>
		protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
				PropertyChanged(sender, e);
		}

		void OnPropertyChanged(string propertyName)
		{
			this.OnPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		/// <summary>
		/// Null is allowed and a value of exactly maxLength passes; only longer strings throw, with
		/// name and limit in the message.
		/// </summary>
		static void CheckLength(string value, int maxLength, string name, string paramName)
		{
			if (value != null && value.Length > maxLength)
				throw new ArgumentException("Die maximale Länge für '" + name + "' (" + maxLength.ToString() + ") wurde überschritten.", paramName);
		}
	}
	#endregion

	#region Firmen

	/// <summary>
	/// List of companies; lookups by ID search it linearly, and nothing prevents duplicate IDs.
	/// </summary>
	public class Firmen: List<FirmaBase>
	{
		#region Construction

		/// <summary>
		/// Reads the whole table at construction, because the base List copies the enumerated
		/// sequence right away.
		/// </summary>
		[Obsolete("FirmenManager verwenden.")]
		public Firmen(VallaliaDbConnection vorg)
			: base(FirmenManager.EnumFirmen(vorg))
		{}

		public Firmen(IEnumerable<FirmaBase> firmen)
			: base(firmen)
		{}
		#endregion

		#region Public Methods

		[Obsolete("FirmenManager verwenden.")]
		public static FirmaBase LoadFirma(VallaliaDbConnection vorg, int firmaId)
		{
			return FirmenManager.LoadFirma(vorg, firmaId);
		}

		/// <summary>
		/// Returns null when no company has the ID; with duplicate IDs the first match in list
		/// order wins.
		/// </summary>
		public FirmaBase TryGetFirma(int id)
		{
			FirmaBase f;
			TryGetFirma(id, out f);
			return f;
		}

		public bool TryGetFirma(int id, out FirmaBase firma)
		{
			firma = Find(delegate(FirmaBase f) { return f.ID == id; });
			return firma != null;
		}
		#endregion
	}
	#endregion

	public static class FirmenManager
	{
		#region Public Methods

		/// <summary>
		/// Column order here defines the reader indexes used by LoadFromReader; callers append
		/// either ORDER BY or WHERE.
		/// </summary>
		const string FieldList = "SELECT ID, Name, FIBUMNr, TageStandardfaelligkeit, StandardVorlage, StandardPauschalVorlage, AltAddressVorlage, EuroRechnung, KopienHonorar, KopienPauschal, LSEmpfaengerAC, RechnungenBrutto, IstVerst, LieferscheineFuerFa, BestellungenFuerFa, UStID, StNr, PrintUStID, PrintStNr, TageStandardfaelligkeitLS, ETLNum, Kurzbezeichnung, EDBAdminMail, EDBEmailAuftraggeber, EDBFrom, EDBMailBody, EDBPbSbNum, EDBKreditor, ETLNumERg, KurzbezeichnungERg, ERgAdminMail, ERgEmailAuftraggeber, ERgFrom, ERgMailBody, ERgPbSbNum, ERgKreditor FROM Firmen";

		/// <summary>
		/// Lazy: the query runs only when enumeration starts, and the reader stays open until
		/// enumeration ends or the enumerator is disposed.
		/// </summary>
		public static IEnumerable<FirmaBase> EnumFirmen(VallaliaDbConnection vorg)
		{
			foreach (FirmaBase f in EnumFirmen<FirmaBase>(vorg))
				yield return f;
		}
		
		/// <summary>
		/// The new() constraint lets callers load derived company types; each row gets a fresh
		/// instance filled by the same LoadFromReader.
		/// </summary>
		public static IEnumerable<T> EnumFirmen<T>(VallaliaDbConnection vorg) where T: FirmaBase, new()
		{
			// SequentialAccess requires columns to be read in increasing index order, which
			// LoadFromReader keeps by reading each index once with i++.
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, FieldList + " ORDER BY ID"))
			{
				while (reader.Read())
				{
					T f = new T();
					LoadFromReader(reader, f);
					yield return f;
				}
			}

		}

		public static Firmen LoadFirmen(VallaliaDbConnection vorg)
		{
			return new Firmen(EnumFirmen(vorg));
		}

		public static FirmaBase LoadFirma(VallaliaDbConnection vorg, int firmaId)
		{
			// firmaId is passed to ExecuteReader together with the @ID placeholder; if no row
			// matches, the method returns null.
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, CommandBehavior.SingleRow | CommandBehavior.SequentialAccess, FieldList + " WHERE ID=@ID", firmaId))
			{
				if (reader.Read())
					return FromReader(reader);
			}
			return null;
		}
		#endregion

		/// <summary>
		/// Always creates a plain FirmaBase, unlike the generic EnumFirmen.
		/// </summary>
		static FirmaBase FromReader(DbDataReader reader)
		{
			FirmaBase f = new FirmaBase();
			LoadFromReader(reader, f);
			return f;
		}

		/// <summary>
		/// Adding a column means inserting it at the same position in FieldList and here. Because
		/// the EDBilling and ERechnung values go through the checking setters, a stored
		/// Kurzbezeichnung longer than 4 or an address longer than 255 characters throws and aborts
		/// the load.
		/// </summary>
		static void LoadFromReader(DbDataReader reader, FirmaBase f)
		{
			int i = 0;
			f.ID = VallaliaSQLValues.GetInt(reader, i++);
			f.Name = VallaliaSQLValues.GetString(reader, i++);
			f.MdNummerFibu = VallaliaSQLValues.GetUInt(reader, i++);
			f.TageStandardfaelligkeit = VallaliaSQLValues.GetInt(reader, i++);
			f.Standardvorlage = VallaliaSQLValues.GetString(reader, i++);
			f.PauschalenVorlage = VallaliaSQLValues.GetString(reader, i++);
			f.AltAdrVorlage = VallaliaSQLValues.GetString(reader, i++);
			f.EuroRg = VallaliaSQLValues.GetBoolean(reader, i++);
			f.KopienHonorar = VallaliaSQLValues.GetInt(reader, i++);
			f.KopienPauschal = VallaliaSQLValues.GetInt(reader, i++);
			f.LastschriftEmpfaenger = VallaliaSQLValues.GetString(reader, i++);
			f.Brutto = VallaliaSQLValues.GetBoolean(reader, i++);
			f.IstVersteuerer = VallaliaSQLValues.GetBoolean(reader, i++);
			f.LieferscheineFuerFirma = VallaliaSQLValues.GetInt(reader, i++);
			f.BestellungenFuerFirma = VallaliaSQLValues.GetInt(reader, i++);
			f.UStID = VallaliaSQLValues.GetString(reader, i++);
			f.Steuernummer = VallaliaSQLValues.GetString(reader, i++);
			f.PrintUStID = VallaliaSQLValues.GetBoolean(reader, i++);
			f.PrintStNr = VallaliaSQLValues.GetBoolean(reader, i++);
			f.TageStandardfaelligkeitLS = VallaliaSQLValues.GetInt(reader, i++);
			f.EDBillingETLNummer = VallaliaSQLValues.GetInt(reader, i++);
			f.EDBillingKurzbezeichnung = VallaliaSQLValues.GetString(reader, i++);
			f.EDBillingAdminMail = VallaliaSQLValues.GetString(reader, i++);
			f.EDBillingEmailAuftraggeber = VallaliaSQLValues.GetString(reader, i++);
			f.EDBillingFrom = VallaliaSQLValues.GetString(reader, i++);
			f.EDBillingMailBody = VallaliaSQLValues.GetString(reader, i++);
			f.EDBillingPbSbNum = VallaliaSQLValues.GetInt(reader, i++);
			f.EDBillingKreditor = VallaliaSQLValues.GetInt(reader, i++);
			f.ERechnungETLNummer = VallaliaSQLValues.GetInt(reader, i++);
			f.ERechnungKurzbezeichnung = VallaliaSQLValues.GetString(reader, i++);
			f.ERechnungAdminMail = VallaliaSQLValues.GetString(reader, i++);
			f.ERechnungEmailAuftraggeber = VallaliaSQLValues.GetString(reader, i++);
			f.ERechnungFrom = VallaliaSQLValues.GetString(reader, i++);
			f.ERechnungMailBody = VallaliaSQLValues.GetString(reader, i++);
			f.ERechnungPbSbNum = VallaliaSQLValues.GetInt(reader, i++);
			f.ERechnungKreditor = VallaliaSQLValues.GetInt(reader, i++);
		}
	}
}
