/*
 * Exposes tables of the Vallalia.Beratung.Manager assembly to the rest of the program without a
 * compile-time reference, going through reflection for every call. TabellenManager is the static
 * entry point: its GetAssembly locates and loads that assembly for every wrapper here and in the
 * helper classes. Its other methods list, load, render and look up saved values, and wrap any
 * non-null manager object they get back. Tabelle carries a loaded manager table and is filled by
 * FillCompleteEx before its cell values are read. TabellenControl hosts the manager's control
 * read-only and shows a Tabelle passed to SetTabelle.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Linq;

namespace Vallalia.Beratung.Wrapper
{

	/// <summary>
	/// Wraps one manager Tabelle; number and name are read once, while cell data is fetched lazily
	/// and cached.
	/// </summary>
	[DebuggerDisplay("{Bezeichnung}")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class Tabelle
	{

		private readonly uint tabelleNr;
		private readonly string bezeichnung;

		private readonly object refObject;
		private readonly Type refObjectType;
		private object refDataCollection;
		private ReadOnlyCollection<string> listedNamedCells;

		#region Constructors

		internal Tabelle(object refObject)
		{
			if (refObject == null)
				throw new ArgumentNullException("refObject");

			System.Reflection.Assembly asm = TabellenManager.GetAssembly();

			this.refObject = refObject;
			this.refObjectType = asm.GetType("Vallalia.Beratung.Manager.Tabelle");
			// Both values are copied at construction, so later changes on the manager object are
			// not reflected in TabelleNr or Bezeichnung.
			this.tabelleNr = (uint)this.refObjectType.InvokeMember(
				"TabelleNr",
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty,
				null, this.refObject, null);
			this.bezeichnung = (string)this.refObjectType.InvokeMember(
				"Bezeichnung",
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty,
				null, this.refObject, null);
		}

		#endregion


		#region Methods

		/// <summary>
		/// Forwards to the manager's FillCompleteEx overload matching the runtime types of both
		/// wrapped objects. Both arguments must be non-null.
		/// </summary>
		internal void FillCompleteEx(clsWerte clsWerte, CalcTabelleSettings calcSettings)
		{
			if (clsWerte == null)
				throw new ArgumentNullException("clsWerte");
			if (calcSettings == null)
				throw new ArgumentNullException("calcSettings");
			System.Reflection.MethodInfo miFillCompleteEx = this.refObjectType.GetMethod("FillCompleteEx", new Type[] { clsWerte.RefObjectType, calcSettings.RefObjectType });
			miFillCompleteEx.Invoke(this.refObject, new object[] { clsWerte.RefObject, calcSettings.RefObject });
		}

		internal string GetCellValue(string cellname)
		{
			// The Datas collection is fetched on first use and cached in refDataCollection, which
			// GetNamedCells shares.
			if (this.refDataCollection == null)
				this.refDataCollection = this.refObjectType.GetProperty("Datas").GetValue(this.refObject, null);
			// Looks up the cell through the collection's string indexer. A null result, meaning no
			// cell came back for that name, returns an empty string.
			object refCell =
				this.refDataCollection.GetType().GetProperty("Item", new Type[] { typeof(string) })
				.GetValue(this.refDataCollection, new object[] { cellname });
			if (refCell == null)
				return string.Empty;
			else
				return string.Concat(refCell.GetType().GetProperty("CaptionDisplay").GetValue(refCell, null));
		}

		/// <summary>
		/// Builds the list of cell names once and then returns the cached collection. Later changes
		/// to the manager data are not picked up. An empty enumeration gives an empty collection.
		/// </summary>
		internal ReadOnlyCollection<string> GetNamedCells()
		{
			if (this.listedNamedCells != null)
				return this.listedNamedCells;

			if (this.refDataCollection == null)
				this.refDataCollection = this.refObjectType.GetProperty("Datas").GetValue(this.refObject, null);

			List<string> namedCellsList = new List<string>();

			System.Reflection.MethodInfo miGetNamedCells = this.refDataCollection.GetType().GetMethod("GetNamedCells");
			System.Reflection.PropertyInfo piName = null;
			foreach (object refCell in (IEnumerable)miGetNamedCells.Invoke(this.refDataCollection, null))
			{
				// The Name property is taken from the first cell's runtime type and reused for
				// every later cell.
				if (piName == null)
					piName = refCell.GetType().GetProperty("Name");
				string cellname = string.Concat(piName.GetValue(refCell, null));
				namedCellsList.Add(cellname);
			}

			this.listedNamedCells = new ReadOnlyCollection<string>(namedCellsList);

			return this.listedNamedCells;
		}

		#endregion


		#region Properties

		public uint TabelleNr { get { return this.tabelleNr; } }

		public string Bezeichnung { get { return this.bezeichnung; } }

		internal object RefObject { get { return this.refObject; } }

		internal Type RefObjectType { get { return this.refObjectType; } }
		
		/// <summary>
		/// Queried on each access rather than cached. It is true once the manager table holds
		/// non-null CalcSettings, for example after FillCompleteEx.
		/// </summary>
		internal bool IsCalculated
		{
			get
			{
				return this.refObjectType.GetProperty("CalcSettings").GetValue(this.refObject, null) != null;
			}
		}

		#endregion

	}

	[DesignerCategory("code")]
	internal sealed class TabellenControl : Control
	{

		private Control internalControl;
		private Type internalType;

		#region Constructors

		/// <summary>
		/// Any early return, where the assembly, type or instance is missing, leaves loadedTable
		/// false. The finally block still runs on return, so it adds a docked label with the
		/// default text. An exception replaces that text with its type name and message.
		/// </summary>
		public TabellenControl()
		{
			bool loadedTable = false;
			string table_error_text = "TabellenControl konnte nicht geladen werden.";
			try
			{
				System.Reflection.Assembly asm = TabellenManager.GetAssembly();
				if (asm == null)
					return;
				this.internalType = asm.GetType("Vallalia.Beratung.Manager.TabellenControl");
				if (this.internalType == null)
					return;
				this.internalControl = Activator.CreateInstance(this.internalType) as Control;
				if (internalControl == null)
					return;
				this.Controls.Add(this.internalControl);
				this.internalControl.Dock = DockStyle.Fill;
				// These six switches turn off editing, resizing, copy, paste, hidden rows and user
				// cell editing, leaving the hosted table read-only for display.
				this.internalType.GetProperty("AllowEditing", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).SetValue(this.internalControl, false, null);
				this.internalType.GetProperty("AllowResizing", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).SetValue(this.internalControl, false, null);
				this.internalType.GetProperty("AllowCopy", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).SetValue(this.internalControl, false, null);
				this.internalType.GetProperty("AllowPaste", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).SetValue(this.internalControl, false, null);
				this.internalType.GetProperty("ShowHidden", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).SetValue(this.internalControl, false, null);
				this.internalType.GetProperty("UserCellEditing", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).SetValue(this.internalControl, false, null);
				loadedTable = true;
			}
			catch (Exception ex)
			{
				table_error_text = "TabellenControl konnte nicht geladen werden.\r\n" + ex.GetType().Name + ":\r\n" + ex.Message;
			}
			finally
			{
				if (!loadedTable)
				{
					Label lblError = new Label();
					lblError.BorderStyle = BorderStyle.FixedSingle;
					lblError.Text = table_error_text;
					lblError.TextAlign = ContentAlignment.MiddleCenter;
					lblError.Dock = DockStyle.Fill;
					this.Controls.Add(lblError);
				}
			}
		}

		#endregion


		#region Methods

		/// <summary>
		/// Sets the table's non-public Passwort property, then assigns the table to the control and
		/// calls Generate so the view is rebuilt. Passing null clears the control and still
		/// regenerates it.
		/// </summary>
		public void SetTabelle(Tabelle tabelle)
		{
			// Passwort setzen
			if (tabelle != null)
				tabelle.RefObjectType.GetProperty("Passwort", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(tabelle.RefObject, "1", null);

			// AuswerungTabelle in Control setzen
			System.Reflection.PropertyInfo propTabelle = this.internalType.GetProperty("Tabelle", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
			propTabelle.SetValue(this.internalControl, tabelle == null ? null : tabelle.RefObject, null);

			// TabellenControl neu generieren
			System.Reflection.MethodInfo methodGenerate = this.internalType.GetMethod("Generate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
			methodGenerate.Invoke(this.internalControl, null);
		}

		/// <summary>
		/// The table is detached through SetTabelle(null) before the inner control is disposed. The
		/// IsDisposed check skips a control already disposed elsewhere.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.internalControl != null)
					this.SetTabelle(null);
				if (this.internalControl != null && !this.internalControl.IsDisposed)
					this.internalControl.Dispose();
				this.internalControl = null;
				this.internalType = null;
			}
			base.Dispose(disposing);
		}

		#endregion

	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class TabellenManager
	{

		#region Static Methods

		public static List<TabelleSimple> GetSimpleTabellen(Vallalia.Data.VallaliaDbConnection con)
		{
			// Passes null as the table filter to the internal overload.
			return GetSimpleTabellen(con, null);
		}
		internal static List<TabelleSimple> GetSimpleTabellen(Vallalia.Data.VallaliaDbConnection con, IEnumerable<uint> tabellen)
		{
			if ((object)con == null)
				throw new ArgumentNullException("con");

			List<TabelleSimple> result = new List<TabelleSimple>();

			System.Reflection.Assembly asm = TabellenManager.GetAssembly();
			Type refTabellenManagerType = asm.GetType("Vallalia.Beratung.Manager.TabellenManager");
			// The method found here is a generic definition. MakeGenericMethod closes it over the
			// manager's TabelleSimple before it can be invoked.
			System.Reflection.MethodInfo refGetSimpleTabellenMethod = refTabellenManagerType.GetMethod("GetSimpleTabellen", new Type[] { typeof(Vallalia.Data.VallaliaDbConnection), Type.GetType("System.Collections.Generic.IEnumerable`1[System.UInt32]") });
			refGetSimpleTabellenMethod = refGetSimpleTabellenMethod.MakeGenericMethod(new Type[] { asm.GetType("Vallalia.Beratung.Manager.TabelleSimple") });


			// The result is treated as a non-generic IList, and each element is wrapped in a local
			// TabelleSimple.
			IList refList = (IList)refGetSimpleTabellenMethod.Invoke(null, new object[] { con, tabellen });
			foreach (object refTabelle in refList)
				result.Add(new TabelleSimple(refTabelle));

			return result;
		}

		/// <summary>
		/// Picks the connection by source: Hmdarchiv uses GetRwArc, Archiv uses GetRew, and Mandant
		/// uses GetMand with the client number. Mandant with number 0, or any other source, returns
		/// null without touching the database.
		/// </summary>
		internal static Tabelle LoadTabelleFromDB(string laufwerk, Vallalia.Data.VallaliaConnectionPool conPool, uint tabelleNr, BMTabelleSource tabelleSource, uint tabelleSourceMand)
		{
			if (tabelleSource == BMTabelleSource.Hmdarchiv)
				return LoadTabelleFromDB(laufwerk, conPool.GetRwArc(), tabelleNr);
			else if (tabelleSource == BMTabelleSource.Archiv)
				return LoadTabelleFromDB(laufwerk, conPool.GetRew(), tabelleNr);
			else if (tabelleSource == BMTabelleSource.Mandant && tabelleSourceMand != 0U)
				return LoadTabelleFromDB(laufwerk, conPool.GetMand(tabelleSourceMand), tabelleNr);
			else
				return null;
		}

		internal static Tabelle LoadTabelleFromDB(string laufwerk, Vallalia.Data.VallaliaDbConnection con, uint tabelleNr)
		{
			System.Reflection.Assembly asm = TabellenManager.GetAssembly();
			Type refTabellenManagerType = asm.GetType("Vallalia.Beratung.Manager.TabellenManager");
			System.Reflection.MethodInfo refLoadTabelleFromDB = refTabellenManagerType.GetMethod("LoadTabelleFromDB", new Type[] { typeof(string), typeof(Vallalia.Data.VallaliaDbConnection), typeof(uint) });
			// A null from the manager becomes null here instead of an empty wrapper.
			object refTabelle = refLoadTabelleFromDB.Invoke(null, new object[] { laufwerk, con, tabelleNr });
			if (refTabelle != null)
				return new Tabelle(refTabelle);
			else
				return null;
		}

		/// <summary>
		/// Chooses one of four static manager render methods: VbMandant is checked before
		/// PgMandant, and withTx20 selects the "20" variant. The last argument is always false.
		/// Appending "" turns a null result into an empty string, and a client of neither kind
		/// returns a message text instead of throwing.
		/// </summary>
		internal static string RenderToRTF(string laufwerk, BausteinAdresse mandant, Tabelle tabelle, bool withTx20)
		{
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			if (mandant == null)
				throw new ArgumentNullException("mandant");
			if (tabelle == null)
				throw new ArgumentNullException("tabelle");
			System.Reflection.Assembly asm = TabellenManager.GetAssembly();
			Type refTabellenControlType = asm.GetType("Vallalia.Beratung.Manager.TabellenControl");
			if (mandant.VbMandant != null)
			{
				if (withTx20)
				{
					// The overload is matched on the runtime type of the table's manager object,
					// not on a name string.
					System.Reflection.MethodInfo refHtmlRenderMethod = refTabellenControlType.GetMethod("RenderToRTF20", new Type[] { typeof(string), typeof(Vallalia.Stamm.Mandant), tabelle.RefObject.GetType(), typeof(bool) });
					string rtf = refHtmlRenderMethod.Invoke(null, new object[] { laufwerk, mandant.VbMandant, tabelle.RefObject, false }) as string;
					return rtf + "";
				}
				else
				{
					System.Reflection.MethodInfo refHtmlRenderMethod = refTabellenControlType.GetMethod("RenderToRTF", new Type[] { typeof(string), typeof(Vallalia.Stamm.Mandant), tabelle.RefObject.GetType(), typeof(bool) });
					string rtf = refHtmlRenderMethod.Invoke(null, new object[] { laufwerk, mandant.VbMandant, tabelle.RefObject, false }) as string;
					return rtf + "";
				}
			}
			else if (mandant.PgMandant != null)
			{
				if (withTx20)
				{
					System.Reflection.MethodInfo refHtmlRenderMethod = refTabellenControlType.GetMethod("RenderToRTF20Pg", new Type[] { typeof(string), typeof(DrariRia.Mandant), tabelle.RefObject.GetType(), typeof(bool) });
					string rtf = refHtmlRenderMethod.Invoke(null, new object[] { laufwerk, mandant.PgMandant, tabelle.RefObject, false }) as string;
					return rtf + "";
				}
				else
				{
					System.Reflection.MethodInfo refHtmlRenderMethod = refTabellenControlType.GetMethod("RenderToRTFPg", new Type[] { typeof(string), typeof(DrariRia.Mandant), tabelle.RefObject.GetType(), typeof(bool) });
					string rtf = refHtmlRenderMethod.Invoke(null, new object[] { laufwerk, mandant.PgMandant, tabelle.RefObject, false }) as string;
					return rtf + "";
				}
			}
			else
				return "Unbekannter Mandantentyp.";
		}

		internal static SavedTabellenValue GetLatestSavedValue(Vallalia.Data.VallaliaDbConnection con, uint tabelle)
		{
			if ((object)con == null)
				throw new ArgumentNullException("con");

			System.Reflection.Assembly asm = TabellenManager.GetAssembly();
			Type refTabellenValueManagerType = asm.GetType("Vallalia.Beratung.Manager.TabellenValueManager");
			System.Reflection.MethodInfo refGetLatestSavedValue = refTabellenValueManagerType.GetMethod("GetLatestSavedValue", new Type[] { typeof(Vallalia.Data.VallaliaDbConnection), typeof(uint) });
			object refTabelle = refGetLatestSavedValue.Invoke(null, new object[] { con, tabelle });
			if (refTabelle != null)
				return new SavedTabellenValue(refTabelle);
			else
				return null;
		}

		internal static bool CheckGetSavedValue(string vallaliaLw, Vallalia.Data.VallaliaDbConnection con, uint tabelle,
			DateTime stichtag, DateTime stichtagFibu, uint bwaGliederung, int veranlagungszeitraum, out SavedTabellenValue ausw)
		{
			if ((object)con == null)
				throw new ArgumentNullException("con");

			System.Reflection.Assembly asm = TabellenManager.GetAssembly();
			Type refTabellenValueManagerType = asm.GetType("Vallalia.Beratung.Manager.TabellenValueManager");
			// The out parameter is matched as a by-ref version of the manager SavedTabellenValue
			// type, which the static wrapper property supplies.
			System.Reflection.MethodInfo refGetLatestSavedValue = refTabellenValueManagerType.GetMethod(
				"CheckGetSavedValue", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public,
				null,
				new Type[] { 
				typeof(string), typeof(Vallalia.Data.VallaliaDbConnection), typeof(uint), typeof(DateTime), typeof(DateTime), typeof(uint), typeof(int), 
				SavedTabellenValue.RefObjectType.MakeByRefType() },
				null
				);

			// Index 7 carries the out value. MethodInfo.Invoke writes out arguments back into this
			// array, so the slot is read after the call.
			object[] parameter = new object[] { vallaliaLw, con, tabelle, stichtag, stichtagFibu, bwaGliederung, veranlagungszeitraum, null };
			if ((bool)refGetLatestSavedValue.Invoke(null, parameter))
			{
				// A true result can still come with no saved value, in which case ausw is null
				// while the method returns true.
				if (parameter[7] != null)
				{
					ausw = new SavedTabellenValue(parameter[7]);
				}
				else
					ausw = null;
				return true;
			}
			else
			{
				ausw = null;
				return false;
			}
		}

		/// <summary>
		/// Every wrapper calls this method before touching a manager type. It first loads the
		/// assembly by name through normal probing. On any failure it uses the binaries folder when
		/// the startup path ends in "debug" (case-insensitively). If that path is empty or the file
		/// is missing, it falls back to LocalAssemblyDir and loads from that file path.
		/// </summary>
		internal static System.Reflection.Assembly GetAssembly()
		{
			try
			{
				return System.Reflection.Assembly.Load(new System.Reflection.AssemblyName("Vallalia.Beratung.Manager"));
			}
			catch
			{
				string assembly = string.Empty;
				if (Application.StartupPath.EndsWith("debug", StringComparison.OrdinalIgnoreCase))
					assembly = System.IO.Path.Combine(Vallalia.IO.Path.GetVallaliaBinariesFolder(), "Vallalia.Beratung.Manager.dll");
				if (string.IsNullOrEmpty(assembly) || !System.IO.File.Exists(assembly))
					assembly = System.IO.Path.Combine(Vallalia.Config.Winmenue.LocalAssemblyDir, "Vallalia.Beratung.Manager.dll");
				return System.Reflection.Assembly.LoadFrom(assembly);
			}
			finally
			{
				string uncPath = Vallalia.Config.Winmenue.LocalAssemblyDir;
			}
		}

		#endregion

	}

}
