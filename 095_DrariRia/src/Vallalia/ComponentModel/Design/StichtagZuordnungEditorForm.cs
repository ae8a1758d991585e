/*
 * Shows and edits the date-bound assignments (IStichtagZuordnung) that one property of an owner
 * BaseObject holds, either a single assignment or a collection of them. UpdateDataSource merges
 * the assignments held by the edited value with those the designer host's DataService has stored,
 * sorts them by validity and hides deleted ones unless ShowDeleted is on. Toolbar buttons and
 * keyboard shortcuts lead to CreateNew, SelectExisting, EditSelected, RemoveSelected and
 * AnalyzeSelected. New or chosen objects go through StichtagZuordnungEditor.AssignValue, and a
 * successful assignment rebuilds the list. The ShowDeleted setting is read from
 * designerHost.Config on load and written back on close.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using Vallalia.ComponentModel;
using Vallalia.Common;
using Vallalia.Common.Controls;
using DrariRia;
using DrariRia.Design;

#endregion

namespace Vallalia.ComponentModel.Design
{
	/// <summary>
	/// Built only through the two internal constructors, which pick single or collection mode; both
	/// chain to the private constructor that builds the controls.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "A. Muster: Der Editor ist im Grunge noch ein StichtagZuordnungsEditor, der hat gut die Höhe. Das lassen wir mal so, wird wohl selten öfter gebraucht.")]
	class StichtagZuordnungEditorForm : PositionedForm
	{
		#region Felder

		/// <summary>
		/// Created on first use by UngueltigStyle; stays null until then.
		/// </summary>
		private CellStyle ungueltigStyle;

		/// <summary>
		/// Last result of DataService.LoadAllZuordnungen. UpdateDataSource(false) reuses it, so
		/// OnLoad must have loaded it once before any refresh that skips reloading, or the foreach
		/// over it would hit null.
		/// </summary>
		private IStichtagZuordnungCollection savedZuordnungen;

		private readonly BaseObject ownerObject;
		/// <summary>
		/// True in collection mode, where collection is set; false in single mode, where zuordnung
		/// is set.
		/// </summary>
		private readonly bool isCollection;

		private readonly IStichtagZuordnung zuordnung;
		private readonly IStichtagZuordnungCollection collection;
		private readonly PropertyDescriptor property;

		/// <summary>
		/// The first generic argument of the property type; for a property of type Foo&lt;T&gt;
		/// this is T.
		/// </summary>
		private readonly Type valueType;
		/// <summary>
		/// Display name of valueType, used as the caption of the value column and passed on to
		/// AssignValue.
		/// </summary>
		private readonly string valueName;

		private readonly BaseObjectDesignerHost designerHost;
		/// <summary>
		/// The grid's data: stored assignments merged with the ones the edited value holds.
		/// </summary>
		private readonly BindingListView<IStichtagZuordnung> mergedList;
		/// <summary>
		/// Hides deleted entries; its IncludeDeleted flag follows ShowDeleted.
		/// </summary>
		private readonly DeletedFilter filter;

		private IContainer components;
		private BaseObjectGrid grid;
		private BindingSource bindingSource;
		private ToolStripEx toolStrip1;
		private ToolStripButton newToolStripButton;
		private ToolStripButton editToolStripButton;
		private ToolStripButton deleteToolStripButton;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton showDeletedToolStripButton;
		private ToolStripButton openToolStripButton;
		private ToolStripButton relationsToolStripButton;

		#endregion

		#region Konstruktor

		/// <summary>
		/// Collection mode: assignments are read from and added to propertyValue.
		/// </summary>
		internal StichtagZuordnungEditorForm(BaseObjectDesignerHost designerHost, string title, BaseObject owner, PropertyDescriptor property, IStichtagZuordnungCollection propertyValue)
			: this(designerHost, title, owner, property)
		{
			if (propertyValue == null)
			{
				throw new ArgumentNullException("propertyValue");
			}

			isCollection = true;
			collection = propertyValue;
		}

		/// <summary>
		/// Single mode: isCollection stays false and the form works on the one assignment.
		/// </summary>
		internal StichtagZuordnungEditorForm(BaseObjectDesignerHost designerHost, string title, BaseObject owner, PropertyDescriptor property, IStichtagZuordnung propertyValue)
			: this(designerHost, title, owner, property)
		{
			if (propertyValue == null)
			{
				throw new ArgumentNullException("propertyValue");
			}

			zuordnung = propertyValue;
		}

		/// <summary>
		/// Shared setup. Throws ArgumentNullException for a null designerHost, owner or property
		/// before any control is built.
		/// </summary>
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "A. Muster: Ein DesignerHost ist im Grunge noch ein Service Provider. Der Service Provider wird nicht disposed, deshalb kann der hier nicht disposed werden."), SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		private StichtagZuordnungEditorForm(BaseObjectDesignerHost designerHost, string title, BaseObject owner, PropertyDescriptor property)
		{
			if (designerHost == null)
			{
				throw new ArgumentNullException("designerHost");
			}

			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}

			if (property == null)
			{
				throw new ArgumentNullException("property");
			}

			InitializeComponent();
			this.Font = SystemFonts.MessageBoxFont;

			grid.Styles.Highlight.DefinedElements = StyleElementFlags.None;
			grid.Styles.Focus.DefinedElements = StyleElementFlags.None;

			Text = title;

			this.designerHost = designerHost;
			this.ownerObject = owner;
			this.property = property;
			// Needs a generic property type; on a non-generic type the empty argument array makes
			// index 0 throw.
			this.valueType = property.PropertyType.GetGenericArguments()[0];
			this.valueName = BaseObjectConverter.GetDisplayName(this.valueType);
			// The GueltigAb, GueltigBis and Eigenschaft columns come from the resource ColumnInfo
			// loaded in InitializeComponent.
			grid.Cols["GueltigAb"].DataMap = BaseObjectGrid.EmptyDateTimeMap;
			grid.Cols["GueltigBis"].DataMap = BaseObjectGrid.EmptyDateTimeMap;

			var valueColumn = grid.Cols["Eigenschaft"];
			valueColumn.Caption = valueName;
			valueColumn.TextAlign = TextAlignEnum.LeftCenter;
			valueColumn.TextAlignFixed = TextAlignEnum.LeftCenter;

			mergedList = new BindingListView<IStichtagZuordnung>();
			filter = new DeletedFilter();

			// Replaces the typeof(IStichtagZuordnung) placeholder source set in
			// InitializeComponent.
			bindingSource.DataSource = mergedList;
		}

		#endregion

		#region DataLoading

		/// <summary>
		/// Change events are switched off while the list is rebuilt and a single reset is raised at
		/// the end. A stored entry whose Id is also in the current value is left out, so the
		/// in-memory one wins. Example: stored Ids 1, 2, 3 and the collection holds 2 and 4, so the
		/// list gets 1 and 3 from storage, then 2 and 4, then it is sorted.
		/// </summary>
		private void UpdateDataSource(bool reloadSavedValues)
		{
			mergedList.RaiseListChangedEvents = false;
			mergedList.RemoveFilter();
			mergedList.Clear();

			var newList = new List<IStichtagZuordnung>();
			if (isCollection)
			{
				newList.AddRange(collection.Zuordnungen);
			}
			else if (zuordnung.Eigenschaft != null)
			{
				newList.Add(zuordnung);
			}

			// With false, the savedZuordnungen from the last reload are merged again.
			if (reloadSavedValues)
			{
				savedZuordnungen = designerHost.DataService.LoadAllZuordnungen(ownerObject, property.Name);
			}

			foreach (IStichtagZuordnung z in savedZuordnungen)
			{
				if (!newList.Exists(zo => zo.Id == z.Id))
				{
					mergedList.Add(z);
				}
			}

			mergedList.AddRange(newList);
			// Sorted before filtering, so hiding deleted rows keeps the validity order.
			mergedList.Sort(StichtagZuordnungComparer.Gueltigkeit);

			filter.IncludeDeleted = ShowDeleted;
			if (!filter.IncludeDeleted)
			{
				mergedList.ApplyCustomFilter(filter);
			}

			// Events go back on before ResetBindings so the grid gets one full refresh and
			// AfterDataRefresh restyles the rows.
			mergedList.RaiseListChangedEvents = true;
			mergedList.ResetBindings();
		}

		#endregion

		#region Methoden

		#region Property Accessors
		/// <summary>
		/// The getter reads the toolbar button's check state. The setter also rebuilds the list
		/// without loading stored values again.
		/// </summary>
		public bool ShowDeleted
		{
			get
			{
				return this.showDeletedToolStripButton.Checked;
			}
			set
			{
				showDeletedToolStripButton.Checked = value;
				UpdateDataSource(false);
			}
		}
		#endregion //Property Accessors

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// The button's check state is set before the first rebuild so the filter uses the
			// saved setting; UpdateDataSource(true) then loads the stored assignments.
			showDeletedToolStripButton.Checked = designerHost.Config.ShowDeleted;
			UpdateDataSource(true);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			// Only a close that was not cancelled writes the setting back.
			if (e != null && !e.Cancel)
			{
				// Configuration is updated here to persist the changes even when the
				// user cancels the form by pressing the red X in the top right corner.
				designerHost.Config.ShowDeleted = ShowDeleted;
			}
		}

		#region Key Handling

		/// <summary>
		/// Esc cancels the dialog. Ctrl+N and Ctrl+O close the form in single mode after a
		/// successful assignment. Ctrl+E edits, Ctrl+G toggles deleted rows and Delete removes.
		/// Returning true marks the key as handled; other keys go to the base class.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "B. Beispiel - Fangen der allg Exception auf der höchsten Ebene")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "B. Beispiel - Fangen der allg Exception auf der höchsten Ebene")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "B. Beispiel - Fangen der allg Exception auf der höchsten Ebene")]
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Escape)
			{
				this.DialogResult = DialogResult.Cancel;
				return true;
			}
			else if (keyData == (Keys.Control | Keys.N))
			{
				if (this.CreateNew())
				{
					if (!this.isCollection)
						this.Close();
				}
				return true;
			}
			else if (keyData == (Keys.Control | Keys.O))
			{
				if (this.SelectExisting())
				{
					if (!this.isCollection)
						this.Close();
				}
				return true;
			}
			else if (keyData == (Keys.Control | Keys.E))
			{
				this.EditSelected();
				return true;
			}
			else if (keyData == (Keys.Control | Keys.G))
			{
				ShowDeleted = !ShowDeleted;
				return true;
			}
			else if (keyData == Keys.Delete)
			{
				this.RemoveSelected();
				return true;
			}
			else
			{
				return base.ProcessDialogKey(keyData);
			}
		}

		/// <summary>
		/// Creates a new object of valueType through Editor.Create and assigns it. A null result
		/// returns false without assigning; any exception is shown and also gives false.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "B. Beispiel - Fangen der allg Exception auf der höchsten Ebene")]
		private bool CreateNew()
		{
			try
			{
				BaseObject newItem = Editor.Create(this.valueType, this.designerHost, true);
				if (newItem == null)
				{
					return false;
				}

				return this.Assign(newItem);
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}

			return false;
		}

		/// <summary>
		/// Candidates come from DataService.GetAnschriften or GetKontakte when valueType is an
		/// Anschrift or Kontakt and the owner is a NatuerlichePerson. Otherwise GetList uses the
		/// owner's TimeStamp. Objects already assigned are left out. If none remain, the user is
		/// asked whether to create a new one instead.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "B. Beispiel - Fangen der allg Exception auf der höchsten Ebene")]
		private bool SelectExisting()
		{
			try
			{
				IList values;
				if (typeof(Anschrift).IsAssignableFrom(this.valueType) && this.ownerObject is NatuerlichePerson)
				{
					values = this.designerHost.DataService.GetAnschriften((NatuerlichePerson)this.ownerObject, this.valueType);
				}
				else if (typeof(Kontakt).IsAssignableFrom(this.valueType) && this.ownerObject is NatuerlichePerson)
				{
					values = this.designerHost.DataService.GetKontakte((NatuerlichePerson)this.ownerObject, this.valueType);
				}
				else
				{
					values = this.designerHost.GetList(this.valueType, this.ownerObject.TimeStamp, this.ownerObject.TimeStampSpecified);
				}

				if (values.Count > 0)
				{
					// A candidate is dropped when a listed assignment's EigenschaftId equals its
					// Id. Example: candidates 5, 6 and 7 with 6 already assigned leave 5 and 7.
					ArrayList removeDuplicateValues = new ArrayList(values.Count);
					foreach (BaseObject bo in values)
					{
						if (!this.mergedList.Exists(zo => zo.EigenschaftId == bo.Id))
						{
							removeDuplicateValues.Add(bo);
						}
					}

					values = removeDuplicateValues;
				}

				if (values.Count == 0)
				{
					if (MessageBox.Show(this, "Es gibt keine verfügbare Objekte zum Auswählen. Möchten Sie ein neues Erstellen?", "Keine Objekte gefunden", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						return this.CreateNew();
					}

					return false;
				}

				var title = this.Text;
				BaseObject selectedObject = null;
				// selectedObject stays null when nothing is picked, so the method falls through
				// and returns false.
				Selector.ShowDialog(this.valueType, values, title, null, ref selectedObject, designerHost);
				if (selectedObject != null)
				{
					return this.Assign(selectedObject);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}

			return false;
		}

		/// <summary>
		/// Returns true only when AssignValue returns an assignment; the list is then rebuilt from
		/// the current value and the stored entries already loaded.
		/// </summary>
		private bool Assign(BaseObject item)
		{
			IStichtagZuordnung assigned = StichtagZuordnungEditor.AssignValue(this, this.ownerObject, this.property, item, this.valueName, this.isCollection);
			if (assigned != null)
			{
				UpdateDataSource(false);
				return true;
			}

			return false;
		}
		#endregion

		#region Remove

		/// <summary>
		/// Nothing happens when there is no selection or the row is already deleted. The prompt
		/// defaults to No. An assignment the edited value holds is only marked Geloescht in memory;
		/// any other is removed through DataService and the stored list is reloaded.
		/// </summary>
		private void RemoveSelected()
		{
			IStichtagZuordnung selected = this.Selected;
			if (selected != null && !selected.Geloescht)
			{
				// The prompt names the entry by the caption of grid column 2 followed by the
				// selected Eigenschaft.
				string name = this.grid.Cols[2].Caption + " " + selected.Eigenschaft;

				if (MessageBox.Show(this, "Möchten Sie " + name + " entfernen?", "Löschen bestätigen", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					if (this.IsOwnedZuordnung(selected))
					{
						// MarkForRemoval 
						selected.Geloescht = true;
						// Raises a list reset so the grid shows the changed deleted state.
						this.mergedList.ResetBindings();
					}
					else 
					{
						this.RemoveZuordnung(selected);
						this.UpdateDataSource(true);
					}
				}
			}
		}

		/// <summary>
		/// Errors are shown and not rethrown, so the caller still reloads the list afterwards.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "B. Beispiel - Da hier nur der federführende Handler, daruaf kann man nicht eingehen.")]
		private void RemoveZuordnung(IStichtagZuordnung selected)
		{
			try
			{
				designerHost.DataService.RemoveZuordnung(ownerObject, this.property.Name, selected.Id);
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}

		#endregion

		#region Edit

		/// <summary>
		/// Assignments the edited value does not hold count as read-only: Editor.Edit is called
		/// with its editable flag false, and a non-null result reloads the stored list. Assignments
		/// the value holds open an InstanceEditorForm owned by designerHost.DialogOwner.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "B. Beispiel - Da hier nur der federführende Handler, daruaf kann man nicht eingehen.")]
		private void EditSelected()
		{
			IStichtagZuordnung current = this.bindingSource.Position > -1 ? this.bindingSource.Current as IStichtagZuordnung : null;
			if (current != null && current.Eigenschaft != null)
			{
				bool isReadonly = !IsOwnedZuordnung(current);
				if (isReadonly)
				{
					object newItem = Editor.Edit(this, this.designerHost.Laufwerk, current.Eigenschaft, null, this.designerHost, !isReadonly);
					if (newItem != null)
					{
						this.UpdateDataSource(true);
					}
				}
				else
				{
					using (InstanceEditorForm form = new InstanceEditorForm(current.Eigenschaft, designerHost, null, true))
					{
						form.ShowDialog(designerHost.DialogOwner);
					}
				}
			}
		}

		/// <summary>
		/// Collection mode asks the collection whether it contains the entry; single mode compares
		/// references with the edited assignment.
		/// </summary>
		private bool IsOwnedZuordnung(IStichtagZuordnung zuordnung)
		{
			if (isCollection)
			{
				return collection.Contains(zuordnung);
			}
			else
			{
				return zuordnung == this.zuordnung;
			}
		}

		#endregion

		#region Relationen

		/// <summary>
		/// Grey foreground (153, 153, 153) with only ForeColor defined, so rows merged with it keep
		/// their other style settings.
		/// </summary>
		private CellStyle UngueltigStyle
		{
			get
			{
				if (ungueltigStyle == null)
				{
					ungueltigStyle = grid.Styles.Add("Ungültig");
					ungueltigStyle.ForeColor = Color.FromArgb(153, 153, 153);
					ungueltigStyle.DefinedElements = StyleElementFlags.ForeColor;
				}
				return ungueltigStyle;
			}
		}
		#endregion

		#region BindingSource

		/// <summary>
		/// Null when the binding source has no current position or its current item is not an
		/// IStichtagZuordnung.
		/// </summary>
		private IStichtagZuordnung Selected
		{
			[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "B. Beispiel - Da hier nur der federführende Handler, daruaf kann man nicht eingehen.")]
			get
			{
				if (this.bindingSource.Position <= -1)
				{
					return null;
				}
				return this.bindingSource.Current as IStichtagZuordnung;
			}
		}
		#endregion

		#region Special Actions

		/// <summary>
		/// Opens a UsageTreeForm for the selected Eigenschaft; rows without an Eigenschaft are
		/// ignored.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "B. Beispiel - Da hier nur der federführende Handler, daruaf kann man nicht eingehen.")]
		private void AnalyzeSelected()
		{
			IStichtagZuordnung selectedItem = this.Selected;
			if (selectedItem != null && selectedItem.Eigenschaft != null)
			{
				using (UsageTreeForm usageTreeForm = new UsageTreeForm(this.designerHost.Laufwerk, selectedItem.Eigenschaft))
				{
					usageTreeForm.ShowDialog(this);
				}
			}
		}
		#endregion

		#region Event Handler

		/// <summary>
		/// After each data refresh, rows whose assignment is not valid at the owner's TimeStamp are
		/// drawn with the grey style. Columns 0 and 1 are sized to fit only when there are data
		/// rows below the fixed rows.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		private void grid_AfterDataRefresh(object sender, ListChangedEventArgs e)
		{
			foreach (Row row in grid.Rows)
			{
				IStichtagZuordnung zu = row.DataSource as IStichtagZuordnung;
				if (zu != null && !zu.IsGueltig(this.ownerObject.TimeStamp))
				{
					row.StyleNew.MergeWith(UngueltigStyle);
				}
			}

			if (this.grid.Rows.Count > this.grid.Rows.Fixed)
			{
				this.grid.AutoSizeCols(0, 1, 0);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		private void grid_DoubleClick(object sender, EventArgs e)
		{
			this.EditSelected();
		}

		/// <summary>
		/// Delete is enabled only for a selected row that is not already deleted.
		/// </summary>
		private void bindingSource_CurrentChanged(object sender, EventArgs e)
		{
			IStichtagZuordnung current = this.Selected;
			this.deleteToolStripButton.Enabled = (current != null && !current.Geloescht);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		private void showDeletedToolStripButton_Click(object sender, EventArgs e)
		{
			ShowDeleted = showDeletedToolStripButton.Checked;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		private void selectButton_Click(object sender, EventArgs e)
		{
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "B. Beispiel - Da hier nur der federführende Handler, daruaf kann man nicht eingehen.")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		private void relationsToolStripButton_Click(object sender, EventArgs e)
		{
			this.AnalyzeSelected();
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		private void newButton_Click(object sender, EventArgs e)
		{
			if (this.CreateNew())
				if (!this.isCollection)
					this.Close();
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		private void deleteButton_Click(object sender, EventArgs e)
		{
			this.RemoveSelected();
		}

		/// <summary>
		/// Same as Ctrl+O: in single mode a successful selection closes the form.
		/// </summary>
		private void openToolStripButton_Click(object sender, EventArgs e)
		{
			if (this.SelectExisting())
				if (!this.isCollection)
					this.Close();
		}
		#endregion

		#endregion

		#region Designer

		/// <summary>
		/// components holds the BindingSource; the other controls are disposed by the base class as
		/// children of the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-generated layout. The edit button shares grid_DoubleClick, the grid is
		/// read-only with row selection, and its columns and styles are loaded from resources.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(StichtagZuordnungEditorForm));
			this.bindingSource = new BindingSource(this.components);
			this.toolStrip1 = new ToolStripEx();
			this.newToolStripButton = new ToolStripButton();
			this.openToolStripButton = new ToolStripButton();
			this.editToolStripButton = new ToolStripButton();
			this.deleteToolStripButton = new ToolStripButton();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.showDeletedToolStripButton = new ToolStripButton();
			this.grid = new BaseObjectGrid();
			this.relationsToolStripButton = new ToolStripButton();
			((ISupportInitialize)(this.bindingSource)).BeginInit();
			this.toolStrip1.SuspendLayout();
			((ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingSource
			// 
			this.bindingSource.DataSource = typeof(IStichtagZuordnung);
			this.bindingSource.CurrentChanged += new EventHandler(this.bindingSource_CurrentChanged);
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new ToolStripItem[] {
				this.newToolStripButton,
				this.openToolStripButton,
				this.editToolStripButton,
				this.relationsToolStripButton,
				this.deleteToolStripButton,
				this.toolStripSeparator1,
				this.showDeletedToolStripButton});
			this.toolStrip1.Location = new Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new Size(464, 25);
			this.toolStrip1.TabIndex = 9;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// newToolStripButton
			// 
			this.newToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.newToolStripButton.Image = global::Vallalia.Properties.Resources.NewDocument;
			this.newToolStripButton.ImageTransparentColor = Color.Magenta;
			this.newToolStripButton.Name = "newToolStripButton";
			this.newToolStripButton.Size = new Size(23, 22);
			this.newToolStripButton.Text = "Neu";
			this.newToolStripButton.ToolTipText = "Neu (Strg - N)";
			this.newToolStripButton.Click += new EventHandler(this.newButton_Click);
			// 
			// openToolStripButton
			// 
			this.openToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.openToolStripButton.Image = global::Vallalia.Properties.Resources.Open;
			this.openToolStripButton.ImageTransparentColor = Color.Magenta;
			this.openToolStripButton.Name = "openToolStripButton";
			this.openToolStripButton.Size = new Size(23, 22);
			this.openToolStripButton.Text = "Auswählen";
			this.openToolStripButton.ToolTipText = "Auswählen (Strg - O)";
			this.openToolStripButton.Click += new EventHandler(this.openToolStripButton_Click);
			// 
			// editToolStripButton
			// 
			this.editToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.editToolStripButton.Image = global::Vallalia.Properties.Resources.PropertiesHS;
			this.editToolStripButton.ImageTransparentColor = Color.Magenta;
			this.editToolStripButton.Name = "editToolStripButton";
			this.editToolStripButton.Size = new Size(23, 22);
			this.editToolStripButton.Text = "Bearbeiten";
			this.editToolStripButton.ToolTipText = "Bearbeiten (Strg - E)";
			this.editToolStripButton.Click += new EventHandler(this.grid_DoubleClick);
			// 
			// deleteToolStripButton
			// 
			this.deleteToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.deleteToolStripButton.Image = global::Vallalia.Properties.Resources.Delete;
			this.deleteToolStripButton.ImageTransparentColor = Color.Magenta;
			this.deleteToolStripButton.Name = "deleteToolStripButton";
			this.deleteToolStripButton.Size = new Size(23, 22);
			this.deleteToolStripButton.Text = "Löschen";
			this.deleteToolStripButton.ToolTipText = "Löschen (Entf)";
			this.deleteToolStripButton.Click += new EventHandler(this.deleteButton_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new Size(6, 25);
			// 
			// showDeletedToolStripButton
			// 
			this.showDeletedToolStripButton.CheckOnClick = true;
			this.showDeletedToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.showDeletedToolStripButton.Image = global::Vallalia.Properties.Resources.ShowDeleted;
			this.showDeletedToolStripButton.ImageTransparentColor = Color.Magenta;
			this.showDeletedToolStripButton.Name = "showDeletedToolStripButton";
			this.showDeletedToolStripButton.Size = new Size(23, 22);
			this.showDeletedToolStripButton.Text = "Gelöschte anzeigen";
			this.showDeletedToolStripButton.ToolTipText = "Gelöschte anzeigen (Strg - G)";
			this.showDeletedToolStripButton.Click += new EventHandler(this.showDeletedToolStripButton_Click);
			// 
			// grid
			// 
			this.grid.AllowEditing = false;
			this.grid.AutoGenerateColumns = false;
			this.grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
			this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
			this.grid.DataSource = this.bindingSource;
			this.grid.Dock = DockStyle.Fill;
			this.grid.DrawMode = DrawModeEnum.OwnerDraw;
			this.grid.ExtendLastCol = true;
			this.grid.Location = new Point(0, 25);
			this.grid.Name = "grid";
			this.grid.Rows.Count = 1;
			this.grid.Rows.DefaultSize = 17;
			this.grid.SelectionMode = SelectionModeEnum.Row;
			this.grid.Size = new Size(464, 257);
			this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
			this.grid.TabIndex = 7;
			this.grid.AfterDataRefresh += new ListChangedEventHandler(this.grid_AfterDataRefresh);
			this.grid.DoubleClick += new EventHandler(this.grid_DoubleClick);
			// 
			// relationsToolStripButton
			// 
			this.relationsToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.relationsToolStripButton.Image = global::Vallalia.Properties.Resources.RelationshipsHS;
			this.relationsToolStripButton.ImageTransparentColor = Color.Magenta;
			this.relationsToolStripButton.Name = "relationsToolStripButton";
			this.relationsToolStripButton.Size = new Size(23, 22);
			this.relationsToolStripButton.Text = "Verwendung anzeigen";
			this.relationsToolStripButton.Click += new EventHandler(this.relationsToolStripButton_Click);
			// 
			// StichtagZuordnungEditorForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(464, 282);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.toolStrip1);
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(480, 320);
			this.Name = "StichtagZuordnungEditorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Stichtagzuordnung";
			((ISupportInitialize)(this.bindingSource)).EndInit();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			((ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
