/*
 * Edits the base data of a public body (OeffEinrichtung) across tab pages for general fields,
 * addresses, bank connections, contacts and branch offices. SetOeffEinrichtung clears both binding
 * lists, hands the entity to the contact and branch-office child controls, then fills the lists by
 * loading addresses via reflection and bank connections through managers. Each grid selection
 * change calls SetBindingsAndControl, which binds the selected row to its editor and sets that
 * editor's read-only state. ValidData gathers missing required properties per row into
 * dictionaries; the grids show these as cell errors and the tabs as error icons. Save runs
 * ValidData before it writes the entity, the child controls and the bank links.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;

using Vallalia;
using Vallalia.OE;
using Vallalia.Properties;
using Vallalia.Data;
using C1.Win.C1FlexGrid;
using Vallalia.ComponentModel;

namespace DrariRia.Controls.Edit
{
	/// <summary>
	/// Steuerelement für die Basis Eingaben einer Öffentlichen Einrichtung in die Stammdaten
	/// </summary>
	[Designer(typeof(EditOeffBaseControlDesigner))]
	[DesignerCategory("UserControl")]
	[Description("Steuerelement für die Basis Eingaben einer Öffentlichen Einrichtung in die Stammdaten")]
	internal partial class EditOeffBaseControl : EditBaseControl
	{
		#region Klasse AnschriftDisplay

		/// <summary>
		/// Wraps one address slot of the entity as a grid row. It reads and writes the address
		/// through the property named by its Anschriftstyp, using reflection, so the row shows the
		/// entity's current value. Rows sort by the type's GridSortId.
		/// </summary>
		private class AnschriftDisplay : IComparable<AnschriftDisplay>, INotifyPropertyChanged
		{
			private readonly Anschriftstyp typ;
			private readonly OeffEinrichtung oeffEinrichtung;
			/// <summary>
			/// Resolved once in the constructor from typ.PropertyName on the runtime type.
			/// GetProperty returns null when no such public property exists, and the accessors
			/// below then throw.
			/// </summary>
			private readonly PropertyInfo propertyAnschrift;

			#region Konstruktor

			internal AnschriftDisplay(Anschriftstyp typ, OeffEinrichtung oeffEinrichtung)
			{
				this.typ = typ;
				this.oeffEinrichtung = oeffEinrichtung;
				this.propertyAnschrift = oeffEinrichtung.GetType().GetProperty(typ.PropertyName);
			}

			#endregion Konstruktor.

			#region Eigenschaften.

			#region AnschriftenTyp.

			public Anschriftstyp Typ { get { return this.typ; } }

			#endregion AnschriftenTyp.

			#region OeffEinrichtung.

			public OeffEinrichtung OeffEinrichtung { get { return this.oeffEinrichtung; } }

			#endregion OeffEinrichtung.

			#region Anschrift

			/// <summary>
			/// The setter writes through to the entity and raises notifications for both Anschrift
			/// and the derived AnschriftId, so bound cells for either column refresh.
			/// </summary>
			public Anschrift Anschrift
			{
				get { return this.GetAnschrift(); }
				set
				{
					this.SetAnschrift(value);
					this.OnPropertyChanged("Anschrift");
					this.OnPropertyChanged("AnschriftId");
				}
			}

			public long AnschriftId
			{
				// 0 means the slot currently holds no address.
				get { return this.Anschrift == null ? 0 : this.Anschrift.Id; }
			}

			/// <summary>
			/// The result comes from the declared type of the reflected property, matched exactly.
			/// StrassenAnschrift gives Strassenanschrift and PostfachAnschrift gives Postfach. Any
			/// other declared type, including a subclass, gives Unbekannt.
			/// </summary>
			public EditAnschriftControl.Anschriftsarten AllowedAnschriften
			{
				get
				{
					Type type = this.propertyAnschrift.PropertyType;

					if (type == typeof(StrassenAnschrift))
						return EditAnschriftControl.Anschriftsarten.Strassenanschrift;
					else if (type == typeof(PostfachAnschrift))
						return EditAnschriftControl.Anschriftsarten.Postfach;

					return EditAnschriftControl.Anschriftsarten.Unbekannt;
				}
			}

			#endregion Anschrift

			#endregion Eigenschaften.

			/// <summary>
			/// Any reflection error is wrapped with a message naming the slot through ToString,
			/// that is Bezeichnung. A value that is not an Anschrift comes back as null because of
			/// the as cast.
			/// </summary>
			private Anschrift GetAnschrift()
			{
				try
				{
					return this.propertyAnschrift.GetValue(this.oeffEinrichtung, null) as Anschrift;
				}
				catch (Exception ex)
				{
					throw new Exception("Es ist ein Fehler aufgetreten beim liefern der Anschrift für " + this.Typ + ".", ex);
				}
			}

			/// <summary>
			/// A value of the wrong type or a property without a setter makes SetValue throw, and
			/// the error is wrapped in the same way.
			/// </summary>
			private void SetAnschrift(Anschrift anschrift)
			{
				try
				{
					this.propertyAnschrift.SetValue(this.oeffEinrichtung, anschrift, null);
				}
				catch (Exception ex)
				{
					throw new Exception("Es ist ein Fehler aufgetreten beim setzen der Anschrift für " + this.Typ + ".", ex);
				}
			}

			#region IComparable<AnschriftDisplay> Members

			/// <summary>
			/// Sorting goes by slot type only, so after Sort the grid shows Straßenanschrift (1),
			/// Postfachanschrift (2) and Anschrift Großkunden (3) in that order.
			/// </summary>
			public int CompareTo(AnschriftDisplay other)
			{
				return this.Typ.CompareTo(other.Typ);
			}

			#endregion IComparable<AnschriftDisplay> Members

			#region INotifyPropertyChanged Members

			public event PropertyChangedEventHandler PropertyChanged;
			private void OnPropertyChanged(string propertyName)
			{
				if (this.PropertyChanged != null)
					this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); 
			}

			#endregion INotifyPropertyChanged Members
		}

		#endregion Klasse AnschriftDisplay

		#region Struct Anschriftstyp

		/// <summary>
		/// Describes one address slot: a display name, the entity property that holds the address,
		/// and a sort position. Only the three static instances pass through the private
		/// constructor. default(Anschriftstyp) has null fields and IsValid false, and AnschriftAdd
		/// rejects it for that reason.
		/// </summary>
		private struct Anschriftstyp : IComparable<Anschriftstyp>, IEquatable<Anschriftstyp>
		{
			#region Felder

			/// <summary>
			/// The middle argument must name a public property on the entity. LoadAnschriften also
			/// builds the member names "&lt;name&gt;Loaded" and "Load&lt;name&gt;" from it, so
			/// those members must exist under matching names.
			/// </summary>
			internal static readonly Anschriftstyp Strassenanschrift = new Anschriftstyp("Straßenanschrift", "StrAnschrift", 1);
			internal static readonly Anschriftstyp Postfachanschrift = new Anschriftstyp("Postfachanschrift", "Postfach", 2);
			internal static readonly Anschriftstyp FinAnschriftGrosskunde = new Anschriftstyp("Anschrift Großkunden", "AnschriftGrosskunden", 3);

			private readonly string bezeichnung;
			private readonly string propertyName;
			private readonly int gridSortId;
			/// <summary>
			/// Only the constructor sets this to true, which separates the real instances from
			/// default values.
			/// </summary>
			private readonly bool isValid;
			/// <summary>
			/// Cached from the display name, which agrees with Equals because Equals also compares
			/// display names only.
			/// </summary>
			private readonly int hashCode;

			#endregion Felder

			#region Konstruktor

			private Anschriftstyp(string bezeichnung, string propertyName, int gridSortId)
			{
				this.bezeichnung = bezeichnung;
				this.propertyName = propertyName;
				this.gridSortId = gridSortId;
				this.isValid = true;
				this.hashCode = bezeichnung.GetHashCode();
			}

			#endregion Konstruktor

			#region Eigenschaften

			#region Bezeichnung

			public string Bezeichnung { get { return this.bezeichnung; } }

			#endregion Bezeichnung

			#region PropertyName

			public string PropertyName { get { return this.propertyName; } }

			#endregion PropertyName

			#region GridSortId

			public int GridSortId { get { return this.gridSortId; } }

			#endregion GridSortId

			#region IsValid

			public bool IsValid { get { return this.isValid; } }

			#endregion IsValid

			#endregion Eigenschaften

			#region Methoden

			public override bool Equals(object obj)
			{
				return obj is Anschriftstyp && Equals((Anschriftstyp)obj);
			}

			public override int GetHashCode()
			{
				return this.hashCode;
			}

			public override string ToString()
			{
				return this.Bezeichnung;
			}

			#endregion Methoden

			#region IEquatable<Anschriftstyp> Members

			/// <summary>
			/// Equality uses Bezeichnung alone; PropertyName and GridSortId are ignored. Two
			/// default values compare equal because string.Equals(null, null) is true.
			/// </summary>
			public bool Equals(Anschriftstyp other)
			{
				return string.Equals(this.Bezeichnung, other.Bezeichnung);
			}

			#endregion IEquatable<Anschriftstyp> Members

			#region IComparable<Anschriftstyp> Members

			/// <summary>
			/// Orders by GridSortId. For example, Postfachanschrift (2) compared with
			/// Strassenanschrift (1) gives a positive result.
			/// </summary>
			public int CompareTo(Anschriftstyp other)
			{
				return this.GridSortId.CompareTo(other.GridSortId);
			}

			#endregion IComparable<Anschriftstyp> Members

			#region == != 

			public static bool operator ==(Anschriftstyp a, Anschriftstyp b)
			{
				return a.Equals(b);
			}

			public static bool operator !=(Anschriftstyp a, Anschriftstyp b)
			{
				return !a.Equals(b);
			}

			#endregion ==, !=

			#region Hilfsmethoden

			/// <summary>
			/// Builds a new list on each call. Every entity gets the street and post-office-box
			/// slots; only a Finanzamt also gets the large-customer slot. Loading and the add menu
			/// both read this list, so a slot missing here appears in neither.
			/// </summary>
			internal static List<Anschriftstyp> GetTypen(OeffEinrichtung oeffEinrichtung)
			{
				List<Anschriftstyp> typen = new List<Anschriftstyp>();

				typen.Add(Strassenanschrift);
				typen.Add(Postfachanschrift);

				if (oeffEinrichtung is Finanzamt)
					typen.Add(FinAnschriftGrosskunde);

				return typen;
			}

			#endregion
		}

		#endregion Struct Anschriftstyp

		/// <summary>
		/// The entity being edited. It stays null until SetOeffEinrichtung gets one, and the add,
		/// remove and save paths return early or fail validation while it is null.
		/// </summary>
		private OeffEinrichtung oeffEinrichtung = null;
		/// <summary>
		/// Grid source for address rows. Its items wrap the entity and do not hold addresses
		/// themselves.
		/// </summary>
		private readonly BindingListView<AnschriftDisplay> anschriftenBindList;
		/// <summary>
		/// Grid source holding only the non-deleted Bankverbindung objects. SaveBankverbindungen
		/// walks the entity's own Bankverbindungen collection, not this list.
		/// </summary>
		private readonly BindingListView<Bankverbindung> bankverbindungenBindList;
		
		/// <summary>
		/// ValidData fills these with one error text per invalid row, and the GetCellErrorInfo
		/// handlers read them. AnschriftDisplay keys match by reference because that class does not
		/// override Equals.
		/// </summary>
		private readonly Dictionary<AnschriftDisplay, string> invalidAnschriften;
		private readonly Dictionary<Bankverbindung, string> invalidBankverbindungen;
		/// <summary>
		/// Indexes of the grids' "Error" columns, looked up once after InitializeComponent so the
		/// error handlers annotate only that column.
		/// </summary>
		private readonly int colAnschriftError;
		private readonly int colBankverbindungError;

		public EditOeffBaseControl()
		{
			InitializeComponent();

			// ValidData assigns the key "Error" to a tab page's ImageKey, and the tab control
			// takes its icons from this list.
			this.imageList.Images.Add("Error", Resources.Error);

			// Gives every page the control's own background color.
			this.allgemeinPage.BackColor = this.BackColor;
			this.anschriftenPage.BackColor = this.BackColor;
			this.bankverbindungenPage.BackColor = this.BackColor;
			this.kontaktePage.BackColor = this.BackColor;
			this.aussenstellenPage.BackColor = this.BackColor;

			this.invalidAnschriften = new Dictionary<AnschriftDisplay, string>();
			this.invalidBankverbindungen = new Dictionary<Bankverbindung, string>();

			// Bankverbindungen.
			this.bankverbindungenBindList = new BindingListView<Bankverbindung>();
			// Binding here means each grid row's DataSource is the bound item, which the Selected*
			// properties and the error handlers depend on.
			this.bankverbindungenGrid.DataSource = this.bankverbindungenBindList;

			// Anschriften.
			this.anschriftenBindList = new BindingListView<AnschriftDisplay>();
			this.anschriftenGrid.DataSource = this.anschriftenBindList;

			this.anschriftenToolStrip.Visible = true;

			// Looked up after the grids are bound so the index matches the final column layout.
			this.colAnschriftError = this.anschriftenGrid.Cols["Error"].Index;
			this.colBankverbindungError = this.bankverbindungenGrid.Cols["Error"].Index;
		}

		#region Eigenschaftnen

		#region SelectedAnschrift

		/// <summary>
		/// The getter returns the bound item behind the current row, or null when Row is -1. The
		/// setter clears the selection for null. Otherwise it selects the first row whose
		/// DataSource is the same object and leaves the selection unchanged when no row matches.
		/// </summary>
		private AnschriftDisplay SelectedAnschrift
		{
			get
			{
				return this.anschriftenGrid.Row > -1 ? this.anschriftenGrid.Rows[this.anschriftenGrid.Row].DataSource as AnschriftDisplay : null;

			}
			set
			{
				if (value == null)
				{
					this.anschriftenGrid.Select(-1, this.anschriftenGrid.Col, true);
					return;
				}

				foreach(Row r in this.anschriftenGrid.Rows)
				{
					if (r.DataSource == value)
					{
						this.anschriftenGrid.Select(r.Index, this.anschriftenGrid.Col, true);
						break;
					}
				}
			}
		}

		#endregion SelectedAnschrift.

		#region SelectedBankverbindung

		/// <summary>
		/// Follows the same selection rules as SelectedAnschrift, applied to the bank-connection
		/// grid.
		/// </summary>
		private Bankverbindung SelectedBankverbindung
		{
			get
			{
				return this.bankverbindungenGrid.Row > -1 ? this.bankverbindungenGrid.Rows[this.bankverbindungenGrid.Row].DataSource as Bankverbindung : null;

			}
			set
			{
				if (value == null)
				{
					this.bankverbindungenGrid.Select(-1, this.bankverbindungenGrid.Col, true);
					return;
				}

				foreach(Row r in this.bankverbindungenGrid.Rows)
				{
					if (r.DataSource == value)
					{
						this.bankverbindungenGrid.Select(r.Index, this.bankverbindungenGrid.Col, true);
						break;
					}
				}
			}

		}

		#endregion SelectedBankverbindung

		/// <summary>
		/// Content serialization makes the designer store what is placed inside the panel, so
		/// derived controls can lay out fields on the general tab.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Panel PanelAllgemein
		{
			get { return this.panelAllgemein; }
		}

		/// <summary>
		/// Exposed with content serialization in the same way, so derived controls can change the
		/// pages in the designer.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TabControl TabControl
		{
			get { return this.tabControl; }
		}

		#region Changed

		/// <summary>
		/// Reports true if this control or either the contacts or branch-office child does. The
		/// address and bank editors reach base.Changed through their ChangedChanged handlers
		/// instead. Setting false also resets both children; setting true marks only this control.
		/// </summary>
		public override bool Changed 
		{
			get 
			{
				if (base.Changed)
					return true;
				
				if (this.editKontakteControl.Changed)
					return true;

				if (this.editAussenstellenControl.Changed)
					return true;

				return false;
			}
			set
			{
				base.Changed = value;
				if (value == false)
				{
					this.editKontakteControl.Changed = value;
					this.editAussenstellenControl.Changed = value;
				}
			}
		}

		#endregion

		#endregion Eigenschaftnen

		#region Methoden

		#region Init

		/// <summary>
		/// The children receive this.Laufwerk as set by the base Init, not the raw argument.
		/// </summary>
		public override void Init(string laufwerk, DateTime? stichtag, VallaliaDbConnection connection)
		{
			base.Init(laufwerk, stichtag, connection);
			this.editAnschriftControl.Init(this.Laufwerk, stichtag, connection);
			this.editBankverbindungControl.Init(this.Laufwerk, stichtag, connection);
			this.editKontakteControl.Init(this.Laufwerk, stichtag, connection);
			this.editAussenstellenControl.Init(this.Laufwerk, stichtag, connection);
		}

		#endregion Init.

		#region SetOeffEinrichtung

		/// <summary>
		/// Errors are cleared first so stale markers cannot attach to the new rows. A null entity
		/// only resets the children. Otherwise pool must be non-null, because pool.Connection is
		/// read, and the addresses are sorted after loading. The grid is then repainted and the
		/// editors are rebound to the new selection.
		/// </summary>
		public void SetOeffEinrichtung(OeffEinrichtung oeff, ManagerPool pool)
		{
			this.ClearErrors();
			this.oeffEinrichtung = oeff;

			this.anschriftenBindList.Clear();
			this.bankverbindungenBindList.Clear();

			if (this.oeffEinrichtung == null)
			{
				this.editKontakteControl.SetOeffEinrichtung(null, null);
				this.editAussenstellenControl.SetOeffEinrichtung(null, null);
			}
			else
			{
				this.editKontakteControl.SetOeffEinrichtung(oeff, pool.Connection);
				this.editAussenstellenControl.SetOeffEinrichtung(oeff, pool.Connection);
				this.LoadAnschriften(pool);
				this.LoadBankverbindungen(pool);
				this.anschriftenBindList.Sort();
			}

			this.anschriftenGrid.Invalidate();
			this.SetBindingsAndControl();
		}

		#region LoadAnschriften

		/// <summary>
		/// Returns early for unsaved entities (Id &lt;= 0). Each slot's "Loaded" flag is checked,
		/// and the manager loads the slot only if needed. Only slots holding a non-deleted address
		/// become rows; the others appear only when added through the menu.
		/// </summary>
		private void LoadAnschriften(ManagerPool pool)
		{
			if (this.oeffEinrichtung == null || this.oeffEinrichtung.Id <= 0)
				return;

			List<Anschriftstyp> typen = Anschriftstyp.GetTypen(this.oeffEinrichtung);

			Type oeffType = this.oeffEinrichtung.GetType();
			// Builds List<T> and IEnumerable<T> for the entity's runtime type from their names so
			// the key-date overload can be found. For a Finanzamt this gives List<Finanzamt>.
			Type listType = Type.GetType("System.Collections.Generic.List`1[[" + oeffType.AssemblyQualifiedName + "]]");
			Type enumerableType = Type.GetType("System.Collections.Generic.IEnumerable`1[[" + oeffType.AssemblyQualifiedName + "]]");

			// Nach den laden der Anschrift muss von jeder Anschrift die Land-Eigenschaft geladen werden.

			OeffEinrichtungManager oeffEinrichtungManager = (OeffEinrichtungManager)pool.GetManager(oeffType);
			AnschriftManager anschriftManager = pool.GetManager<AnschriftManager>();
			Type oeffEinrichtungManagerType = oeffEinrichtungManager.GetType();

			List<Anschrift> anschriften = new List<Anschrift>();
			foreach (Anschriftstyp typ in typen)
			{
				try
				{
					// The "<PropertyName>Loaded" property must exist and return bool; otherwise
					// InvokeMember or the cast throws and the catch below wraps the error.
					bool isLoaded = (bool)oeffType.InvokeMember(typ.PropertyName + "Loaded", BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, this.oeffEinrichtung, null);

					if (isLoaded == false)
					{
						// With a key date, the overload taking (IEnumerable<T>, DateTime) gets a
						// one-element list. Without one, the overload taking (T, bool) is called
						// with false.
						if (this.StichtagInit.HasValue) 
						{
							IList list = (IList)Activator.CreateInstance(listType);
							list.Add(this.oeffEinrichtung);
							oeffEinrichtungManagerType.GetMethod("Load" + typ.PropertyName, new Type[] { enumerableType, typeof(DateTime) }).Invoke(oeffEinrichtungManager, new object[] { list, this.StichtagInit.Value });
						}
						else
						{
							oeffEinrichtungManagerType.GetMethod("Load" + typ.PropertyName, new Type[] { oeffType, typeof(bool) }).Invoke(oeffEinrichtungManager, new object[] { this.oeffEinrichtung, false });
						}
					}

					AnschriftDisplay anschriftItem = new AnschriftDisplay(typ, this.oeffEinrichtung);
					if (anschriftItem.Anschrift != null && anschriftItem.Anschrift.Geloescht == false)
					{
						anschriften.Add(anschriftItem.Anschrift);
						this.anschriftenBindList.Add(anschriftItem);
					}
				}
				catch (Exception ex)
				{
					throw new Exception("Fehler beim laden vom Anschriftstyp " + typ + " aufgetreten.", ex);
				}
			}

			// Land is loaded in one batch for all collected addresses after the loop, and only
			// when at least one address row exists.
			if (anschriften.Count > 0)
			{
				if (this.StichtagInit.HasValue)
					anschriftManager.LoadLand(anschriften, this.StichtagInit.Value);
				else
					anschriftManager.LoadLand<Land>(anschriften, null);
			}
		}

		#endregion LoadAnschriften.

		#region LoadBankverbindungen

		/// <summary>
		/// Loads the entity's bank connections only if they are not loaded yet, by key date when
		/// StichtagInit has a value. isLoaded records that this call did the loading. Only then are
		/// the Bank references fetched, so connections that were already loaded are not fetched
		/// again.
		/// </summary>
		private void LoadBankverbindungen(ManagerPool pool)
		{
			if (this.oeffEinrichtung == null || this.oeffEinrichtung.Id <= 0)
				return;

			bool isLoaded = false;

			if (this.oeffEinrichtung.BankverbindungenLoaded == false)
			{
				isLoaded = true;

				OeffEinrichtungManager oeffEinrichtungManager = (OeffEinrichtungManager)pool.GetManager(this.oeffEinrichtung.GetType());
				if (this.StichtagInit.HasValue)
					oeffEinrichtungManager.LoadBankverbindungen(new OeffEinrichtung[] { this.oeffEinrichtung }, this.StichtagInit.Value);
				else
					oeffEinrichtungManager.LoadBankverbindungen(this.oeffEinrichtung, false);
			}

			// Works on a copy with deleted entries removed, so those are neither shown nor given
			// their banks.
			List<Bankverbindung> bankverbindungen = new List<Bankverbindung>(this.oeffEinrichtung.Bankverbindungen);
			bankverbindungen.RemoveAll(b => b.Geloescht);

			if (isLoaded && bankverbindungen.Count > 0)
			{
				BankverbindungManager manager = pool.GetManager<BankverbindungManager>();
				if (this.StichtagInit.HasValue)
					manager.LoadBank(bankverbindungen, this.StichtagInit.Value);
				else
					manager.LoadBank<Bank>(bankverbindungen, null);
			}

			this.bankverbindungenBindList.AddRange(bankverbindungen);
		}

		#endregion LoadBankverbindungen.

		#endregion SetOeffEinrichtung.

		#region ClearErrors

		/// <summary>
		/// Empties both error dictionaries and the children's errors and removes every tab error
		/// icon. SetOeffEinrichtung and ValidData both call this first, so markers never carry
		/// over.
		/// </summary>
		internal void ClearErrors()
		{
			this.invalidAnschriften.Clear();
			this.anschriftenPage.ImageKey = string.Empty;
			this.invalidBankverbindungen.Clear();
			this.bankverbindungenPage.ImageKey = string.Empty;
			this.editKontakteControl.ClearErrors();
			this.kontaktePage.ImageKey = string.Empty;
			this.editAussenstellenControl.ClearErrors();
			this.aussenstellenPage.ImageKey = string.Empty;
		}

		#endregion ClearErrors.

		#region ValidData

		/// <summary>
		/// Returns false at once when there is no entity. For each row, the display names of
		/// missing required properties are joined with ", " and the last separator is cut off. For
		/// example, "Straße, Ort, " becomes "Fehlende Angaben (Straße, Ort)".
		/// </summary>
		internal bool ValidData()
		{
			if (this.oeffEinrichtung == null)
				return false;

			this.ClearErrors();

			Dictionary<string, PropertyInfo> requiredInfos;

			foreach (AnschriftDisplay anschriftItem in this.anschriftenBindList)
			{
				string missingAttributes = string.Empty;

				// Reads the address through reflection, so the entity's current value is
				// validated.
				if ((requiredInfos = EditManager.InvalidRequiredPropertiesEx(anschriftItem.Anschrift)).Count > 0)
				{
					foreach (PropertyInfo info in requiredInfos.Values)
						missingAttributes += EditManager.GetDisplayName(info) + ", ";

					missingAttributes = missingAttributes.Remove(missingAttributes.Length - 2);
				}

				if (!string.IsNullOrEmpty(missingAttributes))
					this.invalidAnschriften.Add(anschriftItem, "Fehlende Angaben (" + missingAttributes + ")");
			}

			foreach (Bankverbindung bankverbindung in this.bankverbindungenBindList)
			{
				String missingAttributes = string.Empty;

				if ((requiredInfos = EditManager.InvalidRequiredPropertiesEx(bankverbindung)).Count > 0)
				{
					foreach (PropertyInfo info in requiredInfos.Values)
						missingAttributes += EditManager.GetDisplayName(info) + ", ";
					missingAttributes = missingAttributes.Remove(missingAttributes.Length - 2);
				}

				if (string.IsNullOrEmpty(missingAttributes) == false)
					this.invalidBankverbindungen.Add(bankverbindung, "Fehlende Angaben (" + missingAttributes + ")");
			}
			
			// Repainting makes the grids ask GetCellErrorInfo again and show the new texts.
			this.anschriftenGrid.Invalidate();
			this.bankverbindungenGrid.Invalidate();

			// All four checks run before the result is combined, so every failing tab gets its
			// error icon.
			bool anschriftenOk = this.invalidAnschriften.Count == 0;
			bool bankverbindungenOk = this.invalidBankverbindungen.Count == 0;
			bool kontakteOk = this.editKontakteControl.ValidData();
			bool aussenstellenOk = this.editAussenstellenControl.ValidData();
			
			if (!anschriftenOk)
				this.anschriftenPage.ImageKey = "Error";
			if (!bankverbindungenOk)
				this.bankverbindungenPage.ImageKey = "Error";
			if (!kontakteOk)
				this.kontaktePage.ImageKey = "Error";
			if (!aussenstellenOk)
				this.aussenstellenPage.ImageKey = "Error";

			return anschriftenOk & bankverbindungenOk & kontakteOk & aussenstellenOk;
		}

		#endregion ValidData.

		#region Save

		/// <summary>
		/// Nothing is written if validation fails. The entity is saved before the bank links, which
		/// are then written with this.oeffEinrichtung.Id.
		/// </summary>
		internal bool Save(DataLayerService dls, ManagerPool pool)
		{
			if (!this.ValidData())
				return false;

			dls.Save(this.oeffEinrichtung);
			this.editKontakteControl.Save(pool.Connection);
			this.editAussenstellenControl.Save(pool);
			this.SaveBankverbindungen(pool);

			return true;
		}

		#region SaveBankverbindungen

		/// <summary>
		/// Walks every link, including deleted ones, and acts only on links that are changed, new
		/// (Id 0) or whose bank connection changed. A deleted link that was stored removes both the
		/// bank connection and the link row. A deleted link that was never stored is just skipped.
		/// Both flags are reset afterwards so the next save skips the link.
		/// </summary>
		private void SaveBankverbindungen(ManagerPool pool)
		{
			OeffEinrichtungManager oeffEinrichtungManager = pool.GetManager<OeffEinrichtungManager>();
			BankverbindungManager manager = pool.GetManager<BankverbindungManager>();

			foreach (StichtagZuordnung<Bankverbindung> bankverbindungZuordnung in this.oeffEinrichtung.Bankverbindungen)
			{
				if (bankverbindungZuordnung.Changed || bankverbindungZuordnung.Id == 0 || bankverbindungZuordnung.Eigenschaft.Changed)
				{
					if (bankverbindungZuordnung.Geloescht || bankverbindungZuordnung.Eigenschaft.Geloescht)
					{
						if (bankverbindungZuordnung.Id != 0)
						{
							manager.RemoveExisting(bankverbindungZuordnung.Eigenschaft);
							oeffEinrichtungManager.RemoveBankverbindungen(bankverbindungZuordnung.Id);
						}
					}
					else
					{
						// The bank connection is inserted or updated before a new link is added,
						// and the link insert passes Eigenschaft.Id.
						if (bankverbindungZuordnung.Eigenschaft.Id == 0)
							manager.InsertNew(bankverbindungZuordnung.Eigenschaft);
						else if (bankverbindungZuordnung.Eigenschaft.Changed)
							manager.UpdateExisting(bankverbindungZuordnung.Eigenschaft);

						if (bankverbindungZuordnung.Id == 0)
							bankverbindungZuordnung.Id = oeffEinrichtungManager.AddBankverbindungen(
								bankverbindungZuordnung.GueltigAb,
								bankverbindungZuordnung.GueltigBis,
								this.oeffEinrichtung.Id,
								bankverbindungZuordnung.Eigenschaft.Id);
					}

					bankverbindungZuordnung.Changed = false;
					bankverbindungZuordnung.Eigenschaft.Changed = false;
				}
			}
		}

		#endregion SaveBankverbindungen.

		#endregion Save.

		#region SetBindingsAndControl

		/// <summary>
		/// Pushes the current grid selections into the two editors. An Unbekannt slot without an
		/// address first gets a new StrassenAnschrift written into the entity. Each editor is
		/// read-only when this control is read-only or its grid has no selection.
		/// </summary>
		private void SetBindingsAndControl()
		{
			Bankverbindung bankverbindung = this.SelectedBankverbindung;
			this.editBankverbindungControl.SetBankverbindung(bankverbindung, null);

			AnschriftDisplay anschriftItem = this.SelectedAnschrift;

			if (anschriftItem == null)
			{
				this.editAnschriftControl.SetAnschrift(null, null);
			}
			else
			{
				if (anschriftItem.AllowedAnschriften == EditAnschriftControl.Anschriftsarten.Unbekannt && anschriftItem.Anschrift == null)
				{
					anschriftItem.Anschrift = new StrassenAnschrift();
				}

				this.editAnschriftControl.AllowedAnschriften = anschriftItem.AllowedAnschriften;
				this.editAnschriftControl.SetAnschrift(anschriftItem.Anschrift, null);
			}

			this.editBankverbindungControl.ReadOnly = this.ReadOnly || bankverbindung == null;
			this.editAnschriftControl.ReadOnly = this.ReadOnly || anschriftItem == null;
		}

		#endregion SetBindingsAndControl.

		#region OnReadOnlyChanged

		/// <summary>
		/// Only editors that currently show an object follow the new state. Empty editors keep the
		/// read-only state set by SetBindingsAndControl.
		/// </summary>
		protected override void OnReadOnlyChanged(EventArgs e)
		{
			base.OnReadOnlyChanged(e);
			if (this.editBankverbindungControl.Bankverbindung != null)
				this.editBankverbindungControl.ReadOnly = this.ReadOnly;
			if (this.editAnschriftControl.Anschrift != null)
				this.editAnschriftControl.ReadOnly = this.ReadOnly;
		}
		#endregion OnReadOnlyChanged.

		#endregion Methoden.

		#region Anschrift.

		/// <summary>
		/// Matches rows by Anschriftstyp equality, that is by label, and returns null when the slot
		/// has no row.
		/// </summary>
		private AnschriftDisplay AnschriftFind(Anschriftstyp typ)
		{
			return this.anschriftenBindList.Find(item =>  item.Typ == typ);
		}

		/// <summary>
		/// Ignores the call when there is no entity, when the type is a default value, or when the
		/// slot already has a row. A blank address of the allowed kind is written into the entity.
		/// For Unbekannt none is created here, and SetBindingsAndControl creates one. The method
		/// then sorts, selects the new row, rebinds and marks the control changed.
		/// </summary>
		private void AnschriftAdd(Anschriftstyp typ)
		{
			if (this.oeffEinrichtung == null || !typ.IsValid || this.AnschriftFind(typ) != null)
				return;

			AnschriftDisplay anschriftItem = new AnschriftDisplay(typ, this.oeffEinrichtung);

			switch (anschriftItem.AllowedAnschriften)
			{
				case EditAnschriftControl.Anschriftsarten.Strassenanschrift:
					anschriftItem.Anschrift = new StrassenAnschrift();
					break;
				case EditAnschriftControl.Anschriftsarten.Postfach:
					anschriftItem.Anschrift = new PostfachAnschrift();
					break;
			}

			this.anschriftenBindList.Add(anschriftItem);

			this.anschriftenBindList.Sort();
			this.SelectedAnschrift = anschriftItem;
			this.editAnschriftControl.Focus();
			this.SetBindingsAndControl();
			this.Changed = true;
		}

		/// <summary>
		/// Setting Anschrift to null clears the entity's property before the row is dropped. The
		/// address object itself is not marked deleted, unlike a removed bank connection.
		/// </summary>
		private void AnschriftRemove()
		{
			if (this.oeffEinrichtung == null)
				return;

			AnschriftDisplay anschriftItem = this.SelectedAnschrift;
			if (anschriftItem != null)
			{
				anschriftItem.Anschrift = null;
				this.anschriftenBindList.Remove(anschriftItem);
			
				this.SetBindingsAndControl();
				this.Changed = true;
			}
		}

		#endregion Anschrift.

		#region Events.

		#region Anschrift

		/// <summary>
		/// Rebuilds the menu each time it opens, with one entry per slot that has no row; each
		/// entry's Tag carries its type. Both the toolbar drop-down and the context-menu item are
		/// ToolStripDropDownItems. With no entity the menu stays empty and no message appears. When
		/// every slot is used, a message is shown instead.
		/// </summary>
		private void anschriftAddStripBn_DropDownOpening(object sender, EventArgs e)
		{
			ToolStripDropDownItem item = (ToolStripDropDownItem)sender;
			item.DropDownItems.Clear();

			if (this.oeffEinrichtung == null)
				return;

			List<Anschriftstyp> listAnschrift = Anschriftstyp.GetTypen(this.oeffEinrichtung);

			foreach (Anschriftstyp typ in listAnschrift)
			{
				if (this.AnschriftFind(typ) == null)
				{
					ToolStripMenuItem menuItem = new ToolStripMenuItem(typ.Bezeichnung, null, this.anschriftAdd_Click);
					menuItem.Tag = typ;
					item.DropDownItems.Add(menuItem);
				}
			}

			if (item.DropDownItems.Count == 0)
				MessageBox.Show(this, "Es wurden alle möglichen Anschriften zugeordnet.", "Anschrift setzen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Senders whose Tag is not an Anschriftstyp are ignored.
		/// </summary>
		private void anschriftAdd_Click(object sender, EventArgs e)
		{
			ToolStripItem item = sender as ToolStripItem;
			if (item != null && item.Tag is Anschriftstyp)
				AnschriftAdd((Anschriftstyp)item.Tag);
		}

		private void anschriftRemoveStripBn_Click(object sender, EventArgs e)
		{
			AnschriftRemove();
		}

		#endregion Anschrift

		#region EditAnschriftControl

		/// <summary>
		/// Stores the address the editor created into the entity through the selected row.
		/// </summary>
		private void editAnschriftControl_AnschriftCreated(object sender, EventArgs e)
		{
			this.SelectedAnschrift.Anschrift = this.editAnschriftControl.Anschrift;
		}

		/// <summary>
		/// Only a change to true is passed on, so the editor turning unchanged never resets this
		/// control.
		/// </summary>
		private void editAnschriftControl_ChangedChanged(object sender, EventArgs e)
		{
			if (this.editAnschriftControl.Changed)
				this.Changed = true;
		}

		#endregion EditAnschriftControl

		#region AnschriftenGrid

		/// <summary>
		/// Error text is supplied only for the Error column of rows that have an entry from the
		/// last ValidData.
		/// </summary>
		private void anschriftenGrid_GetCellErrorInfo(object sender, GetErrorInfoEventArgs e)
		{
			if (e.Row >= 0 && e.Col == this.colAnschriftError)
			{
				AnschriftDisplay anschriftItem = this.anschriftenGrid.Rows[e.Row].DataSource as AnschriftDisplay;
				string text;
				if (anschriftItem != null && this.invalidAnschriften.TryGetValue(anschriftItem, out text))
					e.ErrorText = text;
			}
		}

		/// <summary>
		/// Rebinds both editors, because SetBindingsAndControl always handles both grids.
		/// </summary>
		private void anschriftenGrid_AfterSelChange(object sender, RangeEventArgs e)
		{
			this.SetBindingsAndControl();
		}

		#endregion AnschriftenGrid

		#region Bankverbindung

		/// <summary>
		/// The new connection goes into the grid list and into the entity with the range
		/// DateTime.MinValue to DateTime.MaxValue. Its new link has Id 0, so SaveBankverbindungen
		/// inserts it.
		/// </summary>
		private void BankverbindungAdd()
		{
			if (this.oeffEinrichtung == null)
				return;

			Bankverbindung bankverbindung = new Bankverbindung();
			this.bankverbindungenBindList.Add(bankverbindung);
			this.oeffEinrichtung.AddBankverbindungen(bankverbindung, DateTime.MinValue, DateTime.MaxValue);

			this.SelectedBankverbindung = bankverbindung;
			this.editBankverbindungControl.Focus();
			this.Changed = true;
		}

		/// <summary>
		/// Marks the connection deleted rather than removing it from the entity. It stays in the
		/// entity's collection, where SaveBankverbindungen checks the deleted flag; only the grid
		/// row goes away.
		/// </summary>
		private void BankverbindungRemove()
		{
			if (this.oeffEinrichtung == null)
				return;

			Bankverbindung bankverbindung = this.SelectedBankverbindung;
			if (bankverbindung != null)
			{
				bankverbindung.Geloescht = true;
				this.bankverbindungenBindList.Remove(bankverbindung);
				this.Changed = true;
			}
		}

		private void bankverbindungAddStripBn_Click(object sender, EventArgs e)
		{
			BankverbindungAdd();
		}

		private void bankverbindungRemoveStripBn_Click(object sender, EventArgs e)
		{
			BankverbindungRemove();
		}

		#endregion Bankverbindung

		#region BankverbindungenGrid

		/// <summary>
		/// Follows the same rules as the address grid, using invalidBankverbindungen.
		/// </summary>
		private void bankverbindungenGrid_GetCellErrorInfo(object sender, GetErrorInfoEventArgs e)
		{
			if (e.Row >= 0 && e.Col == this.colBankverbindungError)
			{
				Bankverbindung bankverbindung = this.bankverbindungenGrid.Rows[e.Row].DataSource as Bankverbindung;
				string text;
				if (bankverbindung != null && this.invalidBankverbindungen.TryGetValue(bankverbindung, out text))
					e.ErrorText = text;
			}
		}

		private void bankverbindungenGrid_AfterSelChange(object sender, RangeEventArgs e)
		{
			this.SetBindingsAndControl();
		}

		private void bankverbindungenGrid_CellButtonClick(object sender, RowColEventArgs e)
		{
		}

		#endregion BankverbindungGrid

		#region EditBankverbindungControl

		/// <summary>
		/// As with the address editor, only a change to true is passed on to this control.
		/// </summary>
		private void editBankverbindungControl_ChangedChanged(object sender, EventArgs e)
		{
			if (this.editBankverbindungControl.Changed)
				this.Changed = true;
		}

		#endregion EditBankverbindungControl

		#endregion Events.

	}
}
