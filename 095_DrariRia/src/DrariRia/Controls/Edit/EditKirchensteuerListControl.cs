/*
 * Edits the church-tax entries of one object, such as a Bundesland or Gemeinde, where each entry
 * pairs a Kirchensteuer value with a validity period. SetInstance reads the entry collection from
 * a named property by reflection, loads it through a manager when it is empty, and wraps each live
 * entry in a DisplayKirchensteuer. The grid shows these wrappers sorted by Konfession, GueltigAb
 * and GueltigBis and grouped by Konfession. Selecting a row points the detail panel's binding
 * source at that entry, so edits there write into the entry and set Changed. ValidData gathers
 * required-field, date-order and overlap errors and shows them in the grid's error column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using Vallalia;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Steuern;

namespace DrariRia.Controls.Edit
{
	/// <summary>
	/// Steuerelement für die Eingabe von Kirchensteuern in die Stammdaten.
	/// </summary>
	[System.ComponentModel.Description("Steuerelement für die Eingabe von Kirchensteuern in die Stammdaten"), System.ComponentModel.DesignerCategory("UserControl")]
	internal class EditKirchensteuerListControl : EditBaseControl
	{
		#region private class DisplayKirchensteuer
		/// <summary>
		/// Grid row wrapper for one entry. It re-raises the entry's change events so the binding
		/// list reports ItemChanged, and its CompareTo drives both the initial sort and the re-sort
		/// after a Konfession change.
		/// </summary>
		private class DisplayKirchensteuer : INotifyPropertyChanged, IComparable<DisplayKirchensteuer>
		{
			private readonly StichtagZuordnung<Kirchensteuer> kirchensteuer;

			internal DisplayKirchensteuer(StichtagZuordnung<Kirchensteuer> kirchensteuer)
			{
				this.kirchensteuer = kirchensteuer;
				// Changes on the entry and on its Eigenschaft are both forwarded under their own
				// property names, so a Konfession edited in the detail panel reaches the
				// ListChanged handler as an ItemChanged for "Konfession".
				this.kirchensteuer.PropertyChanged += kirchensteuer_PropertyChanged;
				this.kirchensteuer.EigenschaftPropertyChanged += kirchensteuer_PropertyChanged;
			}

			private void kirchensteuer_PropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				OnPropertyChanged(e.PropertyName);
			}

			/// <summary>
			/// Unhooks both handlers. DisplayKirchsteuern calls this on every old wrapper before
			/// clearing the list, so discarded wrappers stop receiving the entries' events.
			/// </summary>
			internal void Detach()
			{
				this.kirchensteuer.PropertyChanged -= kirchensteuer_PropertyChanged;
				this.kirchensteuer.EigenschaftPropertyChanged -= kirchensteuer_PropertyChanged;
			}

			public StichtagZuordnung<Kirchensteuer> Kirchensteuer
			{
				get
				{
					return kirchensteuer;
				}
			}

			#region Properties
			public DateTime GueltigAb
			{
				get
				{
					return kirchensteuer.GueltigAb;
				}
				set
				{
					kirchensteuer.GueltigAb = value;
					OnPropertyChanged(nameof(GueltigAb));
				}
			}
			public DateTime GueltigBis
			{
				get
				{
					return kirchensteuer.GueltigBis;
				}
				set
				{
					kirchensteuer.GueltigBis = value;
					OnPropertyChanged(nameof(GueltigBis));
				}
			}
			public Konfessionen Konfession
			{
				get
				{
					return kirchensteuer.Eigenschaft.Konfession;
				}
				set
				{
					kirchensteuer.Eigenschaft.Konfession = value;
					OnPropertyChanged(nameof(Konfession));
				}
			}
			#endregion Properties


			#region INotifyPropertyChanged Members
			public event PropertyChangedEventHandler PropertyChanged;

			protected virtual void OnPropertyChanged(string propertyName)
			{
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
			#endregion

			#region IComparable<DisplayKirchensteuer> Members
			/// <summary>
			/// Orders by Konfession, then start date, then end date. For example, two entries of
			/// the same Konfession starting in 2015 and in 2010 sort with the 2010 entry first,
			/// whatever their end dates are.
			/// </summary>
			public int CompareTo(DisplayKirchensteuer other)
			{
				int result = Konfession.CompareTo(other.Konfession);
				if (result == 0)
					result = GueltigAb.CompareTo(other.GueltigAb);
				if (result == 0)
					result = GueltigBis.CompareTo(other.GueltigBis);
				return result;
			}
			#endregion
		}
		#endregion DisplayKirchensteuer

		private BaseObject instance;
		private string propertyName;
		/// <summary>
		/// The collection taken from the instance property. It is the list that is validated and
		/// the one unsaved entries are removed from; it is null while no instance is set.
		/// </summary>
		private StichtagZuordnungCollection<Kirchensteuer> kirchensteuerList;
		/// <summary>
		/// The instance's "Add" + propertyName method taking (Kirchensteuer, DateTime, DateTime).
		/// AddKirchensteuer invokes it and expects the new StichtagZuordnung back.
		/// </summary>
		private System.Reflection.MethodInfo methodAdd;
		/// <summary>
		/// Holds one wrapper for each entry not flagged as deleted. It is the grid's data source.
		/// </summary>
		private readonly BindingListView<DisplayKirchensteuer> kirchensteuerBindList;
		/// <summary>
		/// Clipboard format name shared by copy and paste, so paste only reacts to data stored
		/// under this name.
		/// </summary>
		private readonly string FormatClipKs = "Kirchsteneuer";
		/// <summary>
		/// Set while the list is being rebuilt, so selection changes during the rebuild do not
		/// rebind the detail panel.
		/// </summary>
		private bool displayKirchensteuern;
		/// <summary>
		/// Set while the binding source's DataSource is swapped, so the resulting
		/// CurrentItemChanged is not counted as a user edit.
		/// </summary>
		private bool displayKirchensteuerData;

		/// <summary>
		/// Error text per wrapper, filled by ValidData and read by GetCellErrorInfo. It is emptied
		/// by SetInstance and at the start of every ValidData.
		/// </summary>
		private readonly Dictionary<DisplayKirchensteuer, string> errList;
		private readonly int colError;
		private readonly int colKonfession;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox konfessionCb;
		private System.Windows.Forms.Label konfessionLb;
		private System.Windows.Forms.Label steuersatzLb;
		private System.Windows.Forms.TextBox steuersatzTxt;
		private System.Windows.Forms.Label kappungLb;
		private System.Windows.Forms.TextBox kappungTxt;
		private System.Windows.Forms.Label besKirchgeldLb;
		private System.Windows.Forms.CheckBox besKirchgeldChk;
		private System.Windows.Forms.ComboBox auftlKappungCb;
		private System.Windows.Forms.Label auftlKappungLb;
		private System.Windows.Forms.Label auftlKonfessionLb;
		private System.Windows.Forms.TextBox auftlKonfessionTxt;
		private System.Windows.Forms.Label mindestbetragLb;
		private System.Windows.Forms.TextBox mindestbetragTxt;
		private System.Windows.Forms.SplitContainer splitContainer;
		private ProfessionalFlexGrid steuernGrid;
		private System.Windows.Forms.BindingSource bindingSource;
		private ToolStripEx toolStrip;
		private System.Windows.Forms.ToolStripButton addStripBn;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton removeStripBn;
		private ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem neueKirchensteuerAufnehmenToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem kirchensteuerEntfernenToolStripMenuItem;
		private EditBaseControl editKirchensteuerControl;
		private System.Windows.Forms.Label gueltigBisLb;
		private System.Windows.Forms.TextBox gueltigBisTxt;
		private System.Windows.Forms.Label gueltigAbLb;
		private System.Windows.Forms.TextBox gueltigAbTxt;
		private ToolStripMenuItem kirchstensteuerKopierenToolStripMenuItem;
		private ToolStripMenuItem kirchensteuerEinfügenToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator3;

		/// <summary>
		/// The order matters. InitializeComponent creates the controls that CreateBindings binds
		/// and whose columns are then looked up by name. The ListChanged handler is attached before
		/// the list becomes the grid's data source.
		/// </summary>
		public EditKirchensteuerListControl()
		{
			InitializeComponent();
			CreateBindings();
			konfessionCb.DataSource = Enum.GetValues(typeof(Konfessionen));
			auftlKappungCb.DataSource = Enum.GetValues(typeof(KirchensteuerKappung));
			errList = new Dictionary<DisplayKirchensteuer, string>();
			colError = steuernGrid.Cols["Error"].Index;
			colKonfession = steuernGrid.Cols["Konfession"].Index;
			kirchensteuerBindList = new BindingListView<DisplayKirchensteuer>();
			kirchensteuerBindList.ListChanged += kirchensteuerBindList_ListChanged;
			steuernGrid.DataSource = kirchensteuerBindList;
		}

		/// <summary>
		/// The getter returns null when no row is selected, or when the selected row's DataSource
		/// is not a wrapper, such as a Konfession group row. The setter searches the rows for the
		/// wrapper, expands its parent group if it is nested, and selects it. For null or a wrapper
		/// that is not found, it clears the selection with row -1.
		/// </summary>
		private DisplayKirchensteuer SelectedKirchensteuer
		{
			get
			{
				if (steuernGrid.Row > -1)
					return steuernGrid.Rows[steuernGrid.Row].DataSource as DisplayKirchensteuer;
				return null;
			}
			set
			{
				bool check = false;
				if (value != null)
				{
					foreach (Row row in steuernGrid.Rows)
					{
						if (row.DataSource == value)
						{
							if (row.IsNode && row.Node.Level > 0)
								row.Node.GetNode(NodeTypeEnum.Parent).Expanded = true;
							steuernGrid.Select(row.Index, steuernGrid.Col, true);
							check = true;
							break;
						}
					}
				}
				if (!check)
					steuernGrid.Select(-1, steuernGrid.Col);
			}
		}

		/// <summary>
		/// The data source starts as the entry type, which gives the bindings their property schema
		/// before any entry exists. The date boxes use formatting and write back on validation; the
		/// other fields write back on each property change.
		/// </summary>
		private void CreateBindings()
		{
			bindingSource.DataSource = typeof(StichtagZuordnung<Kirchensteuer>);
			bindingSource.BeginInit();
			gueltigAbTxt.DataBindings.Add("Text", bindingSource, "GueltigAb", true, DataSourceUpdateMode.OnValidation);
			gueltigBisTxt.DataBindings.Add("Text", bindingSource, "GueltigBis", true, DataSourceUpdateMode.OnValidation);
			konfessionCb.DataBindings.Add("SelectedItem", bindingSource, "Eigenschaft.Konfession", false, DataSourceUpdateMode.OnPropertyChanged);
			steuersatzTxt.DataBindings.Add("Text", bindingSource, "Eigenschaft.Steuersatz", false, DataSourceUpdateMode.OnPropertyChanged);
			kappungTxt.DataBindings.Add("Text", bindingSource, "Eigenschaft.Kappung", false, DataSourceUpdateMode.OnPropertyChanged);
			mindestbetragTxt.DataBindings.Add("Text", bindingSource, "Eigenschaft.Mindestbetrag", false, DataSourceUpdateMode.OnPropertyChanged);
			auftlKonfessionTxt.DataBindings.Add("Text", bindingSource, "Eigenschaft.AufteilKonfession", false, DataSourceUpdateMode.OnPropertyChanged);
			auftlKappungCb.DataBindings.Add("SelectedItem", bindingSource, "Eigenschaft.AufteilKappung", false, DataSourceUpdateMode.OnPropertyChanged);
			besKirchgeldChk.DataBindings.Add("Checked", bindingSource, "Eigenschaft.BesKirchgeld", false, DataSourceUpdateMode.OnPropertyChanged);
			bindingSource.EndInit();
		}

		public void SetBundesland(Bundesland bundesland, VallaliaDbConnection connection)
		{
			SetInstance(bundesland, nameof(Bundesland.Kirchensteuer), connection);
		}

		public void SetGemeinde(Gemeinde gemeinde, VallaliaDbConnection connection)
		{
			SetInstance(gemeinde, nameof(Gemeinde.Kirchensteuer), connection);
		}

		/// <summary>
		/// propName must name a public property of inst's type; if GetProperty finds none, GetValue
		/// throws on the null result. Errors are cleared first because they are keyed by the old
		/// wrappers. Changed is reset at the end, so loading and display do not count as edits.
		/// </summary>
		public void SetInstance(BaseObject inst, string propName, VallaliaDbConnection connection)
		{
			ClearErrors();
			instance = inst;
			propertyName = propName;
			if (instance != null)
			{
				Type type = instance.GetType();
				kirchensteuerList = type.GetProperty(propertyName).GetValue(instance, null) as StichtagZuordnungCollection<Kirchensteuer>;
				methodAdd = type.GetMethod("Add" + propertyName ,new Type[] { typeof(Kirchensteuer), typeof(DateTime), typeof(DateTime) });
				LoadKirchensteuern(connection);
			}
			else
			{
				kirchensteuerList = null;
				methodAdd = null;
			}
			DisplayKirchsteuern();
			Changed = false;
		}

		/// <summary>
		/// Loads only for a saved instance (Id not 0) whose collection is still empty, so an
		/// already loaded or edited collection is never reloaded. With StichtagInit set, it calls
		/// "Load" + propertyName with a one-element list and that date and ignores the return
		/// value. Otherwise it appends the collection that "LoadAll" + propertyName returns for the
		/// instance Id up to DateTime.MaxValue.
		/// </summary>
		private void LoadKirchensteuern(VallaliaDbConnection connection)
		{
			if ((instance == null) || (instance.Id == 0))
				return;
			if (kirchensteuerList.Count > 0)
				return;
			Type type = instance.GetType();
			using (ManagerPool pool = new ManagerPool(Laufwerk, connection))
			{
				ManagerBase manager = pool.GetManager(type);
				Type managerType = manager.GetType();
				if (StichtagInit.HasValue)
				{
					// Uses the type that declares the property, e.g. Gemeinde for
					// Gemeinde.Kirchensteuer. The closed IEnumerable and List types are then built
					// from its assembly-qualified name, so GetMethod matches the manager's exact
					// parameter type.
					Type propType = type.GetProperty(propertyName).DeclaringType;
					Type enumType = Type.GetType("System.Collections.Generic.IEnumerable`1[[" + propType.AssemblyQualifiedName + "]]");
					System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(Type.GetType("System.Collections.Generic.List`1[[" + propType.AssemblyQualifiedName + "]]"));
					list.Add(instance);
					managerType.GetMethod("Load" + propertyName, new Type[] { enumType, typeof(DateTime) }).Invoke(manager, new object[] { list, StichtagInit.Value });
				}
				else
				{
					System.Reflection.MethodInfo methodLoadAll = managerType.GetMethod("LoadAll" + propertyName, new Type[] { typeof(long), typeof(DateTime) });
					kirchensteuerList.AddRange((StichtagZuordnungCollection<Kirchensteuer>)methodLoadAll.Invoke(manager, new object[] { instance.Id, DateTime.MaxValue }));
				}
			}
		}

		#region ClearErrors
		internal void ClearErrors()
		{
			errList.Clear();
		}
		#endregion ClearErrors

		/// <summary>
		/// Moving focus to another box and back makes the combo box validate. This pushes the
		/// committed SelectedItem into the bound entry at once.
		/// </summary>
		private void cbs_SelectionChangeCommitted(object sender, EventArgs e)
		{
			kappungTxt.Focus();
			((Control)sender).Focus();
		}

		#region ValidData
		/// <summary>
		/// Skips entries flagged as deleted on either level. The first pass lists the display names
		/// of the required Kirchensteuer properties that fail the check. The second pass adds the
		/// date-order or overlap text. Every message ends up in parentheses, e.g. "(Steuersatz,
		/// Kappung, Gültigkeiten überschneiden sich)".
		/// </summary>
		internal static Dictionary<StichtagZuordnung<Kirchensteuer>, string> InValidKirchensteuern(StichtagZuordnungCollection<Kirchensteuer> kirchensteuern)
		{
			Dictionary<StichtagZuordnung<Kirchensteuer>, string> result = new Dictionary<StichtagZuordnung<Kirchensteuer>, string>();
			Dictionary<string, System.Reflection.PropertyInfo> props = EditManager.RequiredProperties(typeof(Kirchensteuer));
			if (props.Count > 0)
			{
				foreach (StichtagZuordnung<Kirchensteuer> kirch in kirchensteuern)
				{
					if (kirch.Geloescht || kirch.Eigenschaft.Geloescht)
						continue;
					string propsError = string.Empty;
					foreach (System.Reflection.PropertyInfo prop in props.Values)
					{
						if (!EditManager.ValidRequiredPropertyEx(kirch.Eigenschaft, prop))
							propsError += EditManager.GetDisplayName(prop) + ", ";
					}
					if (!string.IsNullOrEmpty(propsError))
						result.Add(kirch, propsError.Remove(propsError.Length - 2));
				}
			}
			foreach (StichtagZuordnung<Kirchensteuer> kirch in kirchensteuern)
			{
				if (kirch.Geloescht || kirch.Eigenschaft.Geloescht)
					continue;
				string errString = string.Empty;
				// The full dates are compared, e.g. 2020-06-01 against 2020-03-01 fails.
				if (kirch.GueltigAb > kirch.GueltigBis)
					errString = "Gültig Ab darf nicht größer Gültig Bis sein.";
				// Both checks assign the same variable, so when both apply, only the overlap text
				// is kept.
				if (ExistsUngueltigKirche(kirchensteuern, kirch))
					errString = "Gültigkeiten überschneiden sich";
				if (!string.IsNullOrEmpty(errString))
				{
					// If the first pass already reported this entry, the text is appended to its
					// required-field list.
					if (result.TryGetValue(kirch, out string oldError))
						result[kirch] += ", " + errString;
					else
						result.Add(kirch, errString);
				}
			}
			// The keys are copied first so the dictionary is not changed while its key collection
			// is being enumerated.
			List<StichtagZuordnung<Kirchensteuer>> keys = new List<StichtagZuordnung<Kirchensteuer>>(result.Keys);
			foreach (StichtagZuordnung<Kirchensteuer> kirch in keys)
				result[kirch] = "(" + result[kirch] + ")";
			return result;
		}

		private static bool ExistsUngueltigKirche(StichtagZuordnungCollection<Kirchensteuer> kirchensteuern, StichtagZuordnung<Kirchensteuer> dk)
		{
			// Entries are compared by reference, so a pasted entry with identical data is still a
			// separate entry and takes part in the overlap check.
			return kirchensteuern.Exists(item =>
			{
				// Any intersection counts: an entry is flagged when another live entry of the same
				// Konfession starts on or before its end and ends on or after its start. Two entries with
				// identical periods flag each other, and so do 2010–2020 and 2015–2016.
				return (dk != item) && !item.Geloescht && !item.Eigenschaft.Geloescht && (item.GueltigAb <= dk.GueltigBis) && (item.GueltigBis >= dk.GueltigAb)
					 && (item.Eigenschaft.Konfession == dk.Eigenschaft.Konfession);
			});
		}

		/// <summary>
		/// Returns false with no instance. Each invalid entry is matched to its wrapper by
		/// reference. Deleted entries have no wrapper and are never marked. Invalidate makes the
		/// grid ask GetCellErrorInfo again. The result is true only when no wrapper has an error.
		/// </summary>
		public bool ValidData()
		{
			if (instance == null)
				return false;
			ClearErrors();
			Dictionary<StichtagZuordnung<Kirchensteuer>, string> result = InValidKirchensteuern(kirchensteuerList);
			foreach (StichtagZuordnung<Kirchensteuer> kirch in result.Keys)
			{
				foreach (DisplayKirchensteuer dk in kirchensteuerBindList)
				{
					if (dk.Kirchensteuer == kirch)
						errList.Add(dk, result[kirch]);
				}
			}
			steuernGrid.Invalidate();
			return (errList.Count == 0);
		}
		#endregion ValidData

		#region Events

		/// <summary>
		/// Stores Clone(true) of the selected entry under FormatClipKs. It does nothing when there
		/// is no instance or no selection.
		/// </summary>
		private void kirchstensteuerKopierenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (instance == null)
				return;
			var displayEz = SelectedKirchensteuer;
			if (displayEz != null)
				Clipboard.SetData(FormatClipKs, displayEz.Kirchensteuer.Clone(true));
		}

		/// <summary>
		/// The pasted Eigenschaft and dates go through AddKirchensteuer, so the ReadOnly check,
		/// selection and Changed behave as for a new entry.
		/// </summary>
		private void kirchensteuerEinfügenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (instance == null)
				return;
			if (Clipboard.ContainsData(FormatClipKs))
			{
				var ks= (StichtagZuordnung<Kirchensteuer>)Clipboard.GetData(FormatClipKs);
				AddKirchensteuer(ks.Eigenschaft, ks.GueltigAb, ks.GueltigBis);
			}
		}

		/// <summary>
		/// Detaches the old wrappers, skips deleted entries and sorts before AddRange. The deselect
		/// happens after the flag is reset, so the selection handler can rebind the detail panel to
		/// no entry.
		/// </summary>
		private void DisplayKirchsteuern()
		{
			displayKirchensteuern = true;
			foreach (DisplayKirchensteuer oldDk in kirchensteuerBindList)
				oldDk.Detach();
			kirchensteuerBindList.Clear();
			if (instance != null)
			{
				var list = new List<DisplayKirchensteuer>();
				foreach (StichtagZuordnung<Kirchensteuer> kirchensteuer in kirchensteuerList)
				{
					if (kirchensteuer.Geloescht || kirchensteuer.Eigenschaft.Geloescht)
						continue;
					list.Add(new DisplayKirchensteuer(kirchensteuer));
				}
				list.Sort();
				kirchensteuerBindList.AddRange(list);
			}
			displayKirchensteuern = false;
			steuernGrid.Select(-1, steuernGrid.Col);
		}

		/// <summary>
		/// With no selection, the binding source goes back to the bare type, leaving the fields
		/// empty, and the panel becomes read-only. Otherwise it binds to the entry and follows this
		/// control's ReadOnly setting.
		/// </summary>
		private void DisplayCurrentKirchensteuer()
		{
			DisplayKirchensteuer dk = SelectedKirchensteuer;
			if (dk == null)
			{
				displayKirchensteuerData = true;
				bindingSource.DataSource = typeof(StichtagZuordnung<Kirchensteuer>);
				editKirchensteuerControl.ReadOnly = true;
				displayKirchensteuerData = false;
			}
			else
			{
				displayKirchensteuerData = true;
				bindingSource.DataSource = dk.Kirchensteuer;
				editKirchensteuerControl.ReadOnly = ReadOnly;
				displayKirchensteuerData = false;
			}
		}

		/// <summary>
		/// A new entry gets the open period MinValue to MaxValue. A second new entry of the same
		/// Konfession therefore overlaps the first until either one's dates are narrowed.
		/// </summary>
		private void AddKirchensteuer()
		{
			var kirchensteuer = new Kirchensteuer();
			AddKirchensteuer(kirchensteuer, DateTime.MinValue, DateTime.MaxValue);
		}

		/// <summary>
		/// Does nothing without an instance or when ReadOnly. The entry returned by the reflected
		/// Add method is wrapped, added to the grid list, selected, and marks the control as
		/// changed.
		/// </summary>
		private void AddKirchensteuer(Kirchensteuer ks, DateTime gueltigAb, DateTime gueltigBis)
		{
			if ((instance == null) || ReadOnly)
				return;
			var dk = new DisplayKirchensteuer((StichtagZuordnung<Kirchensteuer>)methodAdd.Invoke(instance, new object[] { ks, gueltigAb, gueltigBis }));
			kirchensteuerBindList.Add(dk);
			SelectedKirchensteuer = dk;
			Changed = true;
		}

		/// <summary>
		/// An unsaved entry (Id 0) is removed from the collection. A saved entry is flagged as
		/// deleted on both the entry and its Eigenschaft, so display and validation skip it.
		/// Changed is set only in that flagged case.
		/// </summary>
		private void RemoveKirchensteuer()
		{
			if ((instance == null) || ReadOnly)
				return;
			DisplayKirchensteuer kirchensteuer = SelectedKirchensteuer;
			if (kirchensteuer != null)
			{
				kirchensteuerBindList.Remove(kirchensteuer);
				if (kirchensteuer.Kirchensteuer.Id == 0)
					kirchensteuerList.Remove(kirchensteuer.Kirchensteuer);
				else
				{
					kirchensteuer.Kirchensteuer.Geloescht = true;
					kirchensteuer.Kirchensteuer.Eigenschaft.Geloescht = true;
					Changed = true;
				}
			}
		}

		/// <summary>
		/// Re-sorts only when Konfession changes, because it is the first sort key and the grouping
		/// column. The selected wrapper is captured before the sort and selected again afterwards.
		/// </summary>
		private void kirchensteuerBindList_ListChanged(object sender, ListChangedEventArgs e)
		{
			if ((e.ListChangedType == ListChangedType.ItemChanged) && (e.PropertyDescriptor != null) && (string.Equals(e.PropertyDescriptor.Name, nameof(DisplayKirchensteuer.Konfession), StringComparison.OrdinalIgnoreCase)))
			{
				DisplayKirchensteuer kirchensteuer = SelectedKirchensteuer;
				kirchensteuerBindList.Sort();
				SelectedKirchensteuer = kirchensteuer;
			}
		}

		private void addStripBn_Click(object sender, EventArgs e)
		{
			AddKirchensteuer();
		}

		private void removeStripBn_Click(object sender, EventArgs e)
		{
			RemoveKirchensteuer();
		}

		/// <summary>
		/// Ignored during a rebuild.
		/// </summary>
		private void steuernGrid_AfterSelChange(object sender, RangeEventArgs e)
		{
			if (!displayKirchensteuern)
				DisplayCurrentKirchensteuer();
		}

		/// <summary>
		/// Supplies the error text for the Error column from errList. Rows without an entry, and
		/// group rows, get no error.
		/// </summary>
		private void steuernGrid_GetCellErrorInfo(object sender, GetErrorInfoEventArgs e)
		{
			if ((e.Row >= 0) && (e.Col == colError))
			{
				if ((steuernGrid.Rows[e.Row].DataSource is DisplayKirchensteuer kirchensteuer) && (errList.TryGetValue(kirchensteuer, out string msg)))
					e.ErrorText = msg;
			}

		}

		/// <summary>
		/// After a reset, existing group rows are cleared and rebuilt as untotalled level-0 nodes
		/// grouped on the Konfession column. That column is then hidden by setting its width to 0.
		/// </summary>
		private void steuernGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.Reset)
			{
				steuernGrid.Subtotal(AggregateEnum.Clear);
				steuernGrid.Subtotal(AggregateEnum.None, 0, colKonfession, colKonfession);
				steuernGrid.Cols[colKonfession].Width = 0;
			}
		}

		#endregion Events

		/// <summary>
		/// Any change to the bound entry marks the control as changed, except while no instance is
		/// set or while DataSource is being swapped.
		/// </summary>
		private void bindingSource_CurrentItemChanged(object sender, EventArgs e)
		{
			if ((instance != null) && !displayKirchensteuerData)
				Changed = true;
		}

		#region Designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The context menu items for add and remove share the toolbar buttons' handlers. The
		/// grid's columns, including "Error" and "Konfession", and its styles come from the
		/// resources.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditKirchensteuerListControl));
			this.konfessionCb = new System.Windows.Forms.ComboBox();
			this.konfessionLb = new System.Windows.Forms.Label();
			this.steuersatzLb = new System.Windows.Forms.Label();
			this.steuersatzTxt = new System.Windows.Forms.TextBox();
			this.kappungLb = new System.Windows.Forms.Label();
			this.kappungTxt = new System.Windows.Forms.TextBox();
			this.besKirchgeldLb = new System.Windows.Forms.Label();
			this.besKirchgeldChk = new System.Windows.Forms.CheckBox();
			this.auftlKappungCb = new System.Windows.Forms.ComboBox();
			this.auftlKappungLb = new System.Windows.Forms.Label();
			this.auftlKonfessionLb = new System.Windows.Forms.Label();
			this.auftlKonfessionTxt = new System.Windows.Forms.TextBox();
			this.mindestbetragLb = new System.Windows.Forms.Label();
			this.mindestbetragTxt = new System.Windows.Forms.TextBox();
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.steuernGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.kirchstensteuerKopierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.kirchensteuerEinfügenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.neueKirchensteuerAufnehmenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.kirchensteuerEntfernenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip = new Vallalia.Common.Controls.ToolStripEx();
			this.addStripBn = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.removeStripBn = new System.Windows.Forms.ToolStripButton();
			this.editKirchensteuerControl = new DrariRia.Controls.Edit.EditBaseControl();
			this.gueltigBisLb = new System.Windows.Forms.Label();
			this.gueltigBisTxt = new System.Windows.Forms.TextBox();
			this.gueltigAbLb = new System.Windows.Forms.Label();
			this.gueltigAbTxt = new System.Windows.Forms.TextBox();
			this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.steuernGrid)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.editKirchensteuerControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// konfessionCb
			// 
			this.konfessionCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.konfessionCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.konfessionCb.FormattingEnabled = true;
			this.konfessionCb.Location = new System.Drawing.Point(200, 74);
			this.konfessionCb.Name = "konfessionCb";
			this.konfessionCb.Size = new System.Drawing.Size(141, 21);
			this.konfessionCb.TabIndex = 5;
			this.konfessionCb.SelectionChangeCommitted += new System.EventHandler(this.cbs_SelectionChangeCommitted);
			// 
			// konfessionLb
			// 
			this.konfessionLb.AutoSize = true;
			this.konfessionLb.Location = new System.Drawing.Point(4, 77);
			this.konfessionLb.Name = "konfessionLb";
			this.konfessionLb.Size = new System.Drawing.Size(59, 13);
			this.konfessionLb.TabIndex = 4;
			this.konfessionLb.Text = "Konfession";
			// 
			// steuersatzLb
			// 
			this.steuersatzLb.AutoSize = true;
			this.steuersatzLb.Location = new System.Drawing.Point(3, 104);
			this.steuersatzLb.Name = "steuersatzLb";
			this.steuersatzLb.Size = new System.Drawing.Size(57, 13);
			this.steuersatzLb.TabIndex = 6;
			this.steuersatzLb.Text = "Steuersatz";
			// 
			// steuersatzTxt
			// 
			this.steuersatzTxt.Location = new System.Drawing.Point(200, 101);
			this.steuersatzTxt.Name = "steuersatzTxt";
			this.steuersatzTxt.Size = new System.Drawing.Size(103, 20);
			this.steuersatzTxt.TabIndex = 7;
			// 
			// kappungLb
			// 
			this.kappungLb.AutoSize = true;
			this.kappungLb.Location = new System.Drawing.Point(3, 130);
			this.kappungLb.Name = "kappungLb";
			this.kappungLb.Size = new System.Drawing.Size(50, 13);
			this.kappungLb.TabIndex = 8;
			this.kappungLb.Text = "Kappung";
			// 
			// kappungTxt
			// 
			this.kappungTxt.Location = new System.Drawing.Point(200, 127);
			this.kappungTxt.Name = "kappungTxt";
			this.kappungTxt.Size = new System.Drawing.Size(103, 20);
			this.kappungTxt.TabIndex = 9;
			// 
			// besKirchgeldLb
			// 
			this.besKirchgeldLb.AutoSize = true;
			this.besKirchgeldLb.Location = new System.Drawing.Point(4, 232);
			this.besKirchgeldLb.Name = "besKirchgeldLb";
			this.besKirchgeldLb.Size = new System.Drawing.Size(110, 13);
			this.besKirchgeldLb.TabIndex = 16;
			this.besKirchgeldLb.Text = "Besonderes Kirchgeld";
			// 
			// besKirchgeldChk
			// 
			this.besKirchgeldChk.AutoSize = true;
			this.besKirchgeldChk.Location = new System.Drawing.Point(200, 232);
			this.besKirchgeldChk.Name = "besKirchgeldChk";
			this.besKirchgeldChk.Size = new System.Drawing.Size(15, 14);
			this.besKirchgeldChk.TabIndex = 17;
			this.besKirchgeldChk.UseVisualStyleBackColor = true;
			// 
			// auftlKappungCb
			// 
			this.auftlKappungCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.auftlKappungCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.auftlKappungCb.FormattingEnabled = true;
			this.auftlKappungCb.Location = new System.Drawing.Point(200, 205);
			this.auftlKappungCb.Name = "auftlKappungCb";
			this.auftlKappungCb.Size = new System.Drawing.Size(141, 21);
			this.auftlKappungCb.TabIndex = 15;
			this.auftlKappungCb.SelectionChangeCommitted += new System.EventHandler(this.cbs_SelectionChangeCommitted);
			// 
			// auftlKappungLb
			// 
			this.auftlKappungLb.AutoSize = true;
			this.auftlKappungLb.Location = new System.Drawing.Point(4, 208);
			this.auftlKappungLb.Name = "auftlKappungLb";
			this.auftlKappungLb.Size = new System.Drawing.Size(100, 13);
			this.auftlKappungLb.TabIndex = 14;
			this.auftlKappungLb.Text = "Aufteilung Kappung";
			// 
			// auftlKonfessionLb
			// 
			this.auftlKonfessionLb.AutoSize = true;
			this.auftlKonfessionLb.Location = new System.Drawing.Point(3, 182);
			this.auftlKonfessionLb.Name = "auftlKonfessionLb";
			this.auftlKonfessionLb.Size = new System.Drawing.Size(109, 13);
			this.auftlKonfessionLb.TabIndex = 12;
			this.auftlKonfessionLb.Text = "Aufteilung Konfession";
			// 
			// auftlKonfessionTxt
			// 
			this.auftlKonfessionTxt.Location = new System.Drawing.Point(200, 179);
			this.auftlKonfessionTxt.Name = "auftlKonfessionTxt";
			this.auftlKonfessionTxt.Size = new System.Drawing.Size(103, 20);
			this.auftlKonfessionTxt.TabIndex = 13;
			// 
			// mindestbetragLb
			// 
			this.mindestbetragLb.AutoSize = true;
			this.mindestbetragLb.Location = new System.Drawing.Point(3, 156);
			this.mindestbetragLb.Name = "mindestbetragLb";
			this.mindestbetragLb.Size = new System.Drawing.Size(74, 13);
			this.mindestbetragLb.TabIndex = 10;
			this.mindestbetragLb.Text = "Mindestbetrag";
			// 
			// mindestbetragTxt
			// 
			this.mindestbetragTxt.Location = new System.Drawing.Point(200, 153);
			this.mindestbetragTxt.Name = "mindestbetragTxt";
			this.mindestbetragTxt.Size = new System.Drawing.Size(103, 20);
			this.mindestbetragTxt.TabIndex = 11;
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer.Location = new System.Drawing.Point(0, 19);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.steuernGrid);
			this.splitContainer.Panel1.Controls.Add(this.toolStrip);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.AutoScroll = true;
			this.splitContainer.Panel2.Controls.Add(this.editKirchensteuerControl);
			this.splitContainer.Size = new System.Drawing.Size(344, 386);
			this.splitContainer.SplitterDistance = 130;
			this.splitContainer.TabIndex = 1;
			// 
			// steuernGrid
			// 
			this.steuernGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.steuernGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
			this.steuernGrid.AutoGenerateColumns = false;
			this.steuernGrid.AutoResize = false;
			this.steuernGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
			this.steuernGrid.ColumnInfo = resources.GetString("steuernGrid.ColumnInfo");
			this.steuernGrid.ContextMenuStrip = this.contextMenuStrip;
			this.steuernGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.steuernGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.steuernGrid.ExtendLastCol = true;
			this.steuernGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.steuernGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.steuernGrid.Location = new System.Drawing.Point(0, 25);
			this.steuernGrid.Name = "steuernGrid";
			this.steuernGrid.ReselectWithRightMouse = true;
			this.steuernGrid.Rows.Count = 1;
			this.steuernGrid.Rows.DefaultSize = 17;
			this.steuernGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.steuernGrid.ShowErrors = true;
			this.steuernGrid.Size = new System.Drawing.Size(344, 105);
			this.steuernGrid.StyleInfo = resources.GetString("steuernGrid.StyleInfo");
			this.steuernGrid.TabIndex = 1;
			this.steuernGrid.Tree.Column = 0;
			this.steuernGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
			this.steuernGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.steuernGrid_AfterSelChange);
			this.steuernGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.steuernGrid_AfterDataRefresh);
			this.steuernGrid.GetCellErrorInfo += new C1.Win.C1FlexGrid.GetErrorInfoEventHandler(this.steuernGrid_GetCellErrorInfo);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.kirchstensteuerKopierenToolStripMenuItem,
            this.kirchensteuerEinfügenToolStripMenuItem,
            this.toolStripSeparator3,
            this.neueKirchensteuerAufnehmenToolStripMenuItem,
            this.toolStripSeparator2,
            this.kirchensteuerEntfernenToolStripMenuItem});
			this.contextMenuStrip.Name = "blContextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(244, 126);
			// 
			// kirchstensteuerKopierenToolStripMenuItem
			// 
			this.kirchstensteuerKopierenToolStripMenuItem.Name = "kirchstensteuerKopierenToolStripMenuItem";
			this.kirchstensteuerKopierenToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.kirchstensteuerKopierenToolStripMenuItem.Size = new System.Drawing.Size(243, 22);
			this.kirchstensteuerKopierenToolStripMenuItem.Text = "Kirchstensteuer kopieren";
			this.kirchstensteuerKopierenToolStripMenuItem.Click += new System.EventHandler(this.kirchstensteuerKopierenToolStripMenuItem_Click);
			// 
			// kirchensteuerEinfügenToolStripMenuItem
			// 
			this.kirchensteuerEinfügenToolStripMenuItem.Name = "kirchensteuerEinfügenToolStripMenuItem";
			this.kirchensteuerEinfügenToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
			this.kirchensteuerEinfügenToolStripMenuItem.Size = new System.Drawing.Size(243, 22);
			this.kirchensteuerEinfügenToolStripMenuItem.Text = "Kirchensteuer einfügen";
			this.kirchensteuerEinfügenToolStripMenuItem.Click += new System.EventHandler(this.kirchensteuerEinfügenToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(240, 6);
			// 
			// neueKirchensteuerAufnehmenToolStripMenuItem
			// 
			this.neueKirchensteuerAufnehmenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.NewDocument;
			this.neueKirchensteuerAufnehmenToolStripMenuItem.Name = "neueKirchensteuerAufnehmenToolStripMenuItem";
			this.neueKirchensteuerAufnehmenToolStripMenuItem.Size = new System.Drawing.Size(243, 22);
			this.neueKirchensteuerAufnehmenToolStripMenuItem.Text = "Neue Kirchensteuer aufnehmen";
			this.neueKirchensteuerAufnehmenToolStripMenuItem.Click += new System.EventHandler(this.addStripBn_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(240, 6);
			// 
			// kirchensteuerEntfernenToolStripMenuItem
			// 
			this.kirchensteuerEntfernenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.Delete;
			this.kirchensteuerEntfernenToolStripMenuItem.Name = "kirchensteuerEntfernenToolStripMenuItem";
			this.kirchensteuerEntfernenToolStripMenuItem.Size = new System.Drawing.Size(243, 22);
			this.kirchensteuerEntfernenToolStripMenuItem.Text = "Kirchensteuer entfernen";
			this.kirchensteuerEntfernenToolStripMenuItem.Click += new System.EventHandler(this.removeStripBn_Click);
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addStripBn,
            this.toolStripSeparator1,
            this.removeStripBn});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(344, 25);
			this.toolStrip.TabIndex = 0;
			this.toolStrip.Text = "toolStrip1";
			// 
			// addStripBn
			// 
			this.addStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.addStripBn.Image = global::Vallalia.Properties.Resources.NewDocument;
			this.addStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addStripBn.Name = "addStripBn";
			this.addStripBn.Size = new System.Drawing.Size(23, 22);
			this.addStripBn.Text = "Neue Kirchensteuer aufnehmen";
			this.addStripBn.Click += new System.EventHandler(this.addStripBn_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// removeStripBn
			// 
			this.removeStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.removeStripBn.Image = global::Vallalia.Properties.Resources.Delete;
			this.removeStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.removeStripBn.Name = "removeStripBn";
			this.removeStripBn.Size = new System.Drawing.Size(23, 22);
			this.removeStripBn.Text = "Kirchensteuer entfernen";
			this.removeStripBn.Click += new System.EventHandler(this.removeStripBn_Click);
			// 
			// editKirchensteuerControl
			// 
			this.editKirchensteuerControl.Controls.Add(this.gueltigBisLb);
			this.editKirchensteuerControl.Controls.Add(this.gueltigBisTxt);
			this.editKirchensteuerControl.Controls.Add(this.gueltigAbLb);
			this.editKirchensteuerControl.Controls.Add(this.gueltigAbTxt);
			this.editKirchensteuerControl.Controls.Add(this.besKirchgeldLb);
			this.editKirchensteuerControl.Controls.Add(this.kappungLb);
			this.editKirchensteuerControl.Controls.Add(this.besKirchgeldChk);
			this.editKirchensteuerControl.Controls.Add(this.kappungTxt);
			this.editKirchensteuerControl.Controls.Add(this.konfessionLb);
			this.editKirchensteuerControl.Controls.Add(this.mindestbetragTxt);
			this.editKirchensteuerControl.Controls.Add(this.auftlKappungCb);
			this.editKirchensteuerControl.Controls.Add(this.konfessionCb);
			this.editKirchensteuerControl.Controls.Add(this.mindestbetragLb);
			this.editKirchensteuerControl.Controls.Add(this.auftlKappungLb);
			this.editKirchensteuerControl.Controls.Add(this.steuersatzLb);
			this.editKirchensteuerControl.Controls.Add(this.steuersatzTxt);
			this.editKirchensteuerControl.Controls.Add(this.auftlKonfessionTxt);
			this.editKirchensteuerControl.Controls.Add(this.auftlKonfessionLb);
			this.editKirchensteuerControl.Dock = System.Windows.Forms.DockStyle.Top;
			this.editKirchensteuerControl.Location = new System.Drawing.Point(0, 0);
			this.editKirchensteuerControl.Name = "editKirchensteuerControl";
			this.editKirchensteuerControl.Size = new System.Drawing.Size(344, 250);
			this.editKirchensteuerControl.TabIndex = 0;
			this.editKirchensteuerControl.Text = "Kirchensteuer bearbeiten";
			// 
			// gueltigBisLb
			// 
			this.gueltigBisLb.AutoSize = true;
			this.gueltigBisLb.Location = new System.Drawing.Point(4, 51);
			this.gueltigBisLb.Name = "gueltigBisLb";
			this.gueltigBisLb.Size = new System.Drawing.Size(50, 13);
			this.gueltigBisLb.TabIndex = 2;
			this.gueltigBisLb.Text = "Gültig bis";
			// 
			// gueltigBisTxt
			// 
			this.gueltigBisTxt.Location = new System.Drawing.Point(200, 48);
			this.gueltigBisTxt.Name = "gueltigBisTxt";
			this.gueltigBisTxt.Size = new System.Drawing.Size(103, 20);
			this.gueltigBisTxt.TabIndex = 3;
			// 
			// gueltigAbLb
			// 
			this.gueltigAbLb.AutoSize = true;
			this.gueltigAbLb.Location = new System.Drawing.Point(4, 25);
			this.gueltigAbLb.Name = "gueltigAbLb";
			this.gueltigAbLb.Size = new System.Drawing.Size(49, 13);
			this.gueltigAbLb.TabIndex = 0;
			this.gueltigAbLb.Text = "Gültig ab";
			// 
			// gueltigAbTxt
			// 
			this.gueltigAbTxt.Location = new System.Drawing.Point(200, 22);
			this.gueltigAbTxt.Name = "gueltigAbTxt";
			this.gueltigAbTxt.Size = new System.Drawing.Size(103, 20);
			this.gueltigAbTxt.TabIndex = 1;
			// 
			// bindingSource
			// 
			this.bindingSource.CurrentItemChanged += new System.EventHandler(this.bindingSource_CurrentItemChanged);
			// 
			// EditKirchensteuerListControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer);
			this.Name = "EditKirchensteuerListControl";
			this.Size = new System.Drawing.Size(344, 405);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel1.PerformLayout();
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.steuernGrid)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.editKirchensteuerControl.ResumeLayout(false);
			this.editKirchensteuerControl.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
