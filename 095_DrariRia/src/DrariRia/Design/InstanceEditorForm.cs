/*
 * Shows one BaseObject in a property grid inside a modal dialog, checks it and the related objects
 * that changed with it, lists warnings and errors in a grid below, and stores the object through a
 * data-layer service. The constructor sets up the grid, the title and the first selection, and
 * sets Site to the designer host; every later service lookup goes through that Site. Save, called
 * from the button or from the close prompt, validates first and reaches DataLayerService.Save only
 * when not in apply-only mode. The validationResults list is shared by ValidateInstance, the
 * binding source and the error grid. It is cleared and refilled on each validation. Edits to a
 * property that one of the listed results refers to start a new validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Media;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Properties;

namespace DrariRia.Design
{
  class InstanceEditorForm : Vallalia.Common.PositionedForm
  {
    /// <summary>
    /// Holds only Warning and Error results. This same list object is the binding source's data
    /// source, so it is cleared and refilled in place, never replaced.
    /// </summary>
    private readonly List<ValidationResult> validationResults;

    private readonly BaseObject baseObject;

    /// <summary>
    /// Created on demand by ShowDebugForm and created again if the user closed it. It is a separate
    /// window, so Dispose releases it explicitly.
    /// </summary>
    private DebugForm debugForm;

    /// <summary>
    /// When true, Save validates without persisting and AskIfChanged never prompts.
    /// </summary>
    private readonly bool aplyOnly;
    /// <summary>
    /// Upper limit in pixels for the summed row heights that OptimizeErrorsHeight gives the error
    /// pane.
    /// </summary>
    private const int maxErrorsHeight = 240;
    private bool deletedVisible;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button saveButton;
    private System.Windows.Forms.Button cancelButton;
    private Vallalia.Common.Controls.PropertyGrid propertyGrid;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton historyToolStripButton;
    private System.Windows.Forms.SplitContainer splitContainer;
    private ProfessionalFlexGrid errorGrid;
    private System.Windows.Forms.BindingSource errorsBindingSource;
    private System.Windows.Forms.ToolStripButton expandToolStripButton;
    private System.Windows.Forms.ToolStripButton collapseToolStripButton;
    private System.Windows.Forms.Label deletedLabel;
    private System.Windows.Forms.Panel deletedPanel;


    #region constructor/destructor

    /// <summary>
    /// Throws ArgumentNullException for a null instance before any control is built. gotoProperty
    /// may be null or empty.
    /// </summary>
    internal InstanceEditorForm(BaseObject instance, BaseObjectDesignerHost host, string gotoProperty, bool aplyOnly)
    {
      if (instance == null)
        throw new ArgumentNullException();

      InitializeComponent();

      // Maps the Escape key to the cancel button, whose DialogResult is Cancel.
      this.CancelButton = this.cancelButton;
      this.Font = SystemFonts.MessageBoxFont;

      deletedPanel.Height = 32;
      // Lets the Result column show an icon for each result kind. Other kinds have no image.
      Dictionary<ValidationResult.Results, Image> errorImages = new Dictionary<ValidationResult.Results, Image>(2);
      errorImages[ValidationResult.Results.Warning] = Resources.Warning;
      errorImages[ValidationResult.Results.Error] = Resources.Error;
      errorGrid.Cols["Result"].ImageMap = errorImages;

      validationResults = new List<ValidationResult>();
      errorsBindingSource.DataSource = validationResults;

      if (aplyOnly)
        saveButton.Text = "Ü&bernehmen";
      else
        saveButton.Text = "&Speichern";

      this.aplyOnly = aplyOnly;

      baseObject = instance;
      // Id 0 marks an object that was never stored. It gets a "create" title and the new icon,
      // while a stored object's title uses its ToString text.
      if (instance.Id == 0)
      {
        this.Text = BaseObjectConverter.GetDisplayName(instance.GetType()) + " anlegen";
        this.Icon = Resources.NewIcon;
      }
      else
      {
        this.Text = "Eigenschaften von " + instance;
        this.Icon = Resources.Properties;
      }

      // Must happen before any validation or save, because those look up their services through
      // Site.
      this.Site = host;
      this.propertyGrid.Site = host;

      // The expand and collapse buttons are useful only with categories, so they are shown only in
      // categorized mode.
      if (BaseObjectConverter.UseCategories(instance))
      {
        this.propertyGrid.PropertySort = PropertySort.Categorized;
        expandToolStripButton.Visible = true;
        collapseToolStripButton.Visible = true;
      }
      else
      {
        this.propertyGrid.PropertySort = PropertySort.NoSort;
        expandToolStripButton.Visible = false;
        collapseToolStripButton.Visible = false;
      }

      this.propertyGrid.SelectedObject = instance;
      this.propertyGrid.CollapseAllGridItems();

      // A requested property takes precedence. If the name is not found, only a trace warning is
      // written and nothing is selected.
      if (!String.IsNullOrEmpty(gotoProperty))
        GotoProperty(instance, gotoProperty);
      else
        SelectFirstEditableGridItem();

      // Deletion details are fetched only for deleted objects. DeletedVisible is set afterwards so
      // the layout moves the split container below the banner.
      if (instance.Geloescht)
      {
        DeletionInfo deletionInfo = host.DataService.GetDeletionInfo(instance);
        deletedLabel.Text = String.Format("Gelöscht am {0} von {1}.", deletionInfo.GeloeschtAm, deletionInfo.GeloeschtVon);
      }

      this.DeletedVisible = instance.Geloescht;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      if (disposing && debugForm != null)
        debugForm.Dispose();
      base.Dispose(disposing);
    }

    #endregion constructor/destructor


    #region properties

    /// <summary>
    /// Returns the simple name of the runtime type, so every instance of one type shares a single
    /// settings sub key.
    /// </summary>
    protected internal override string SettingsSubKeyName
    {
      get { return baseObject.GetType().Name; }
    }

    #endregion properties


    #region event overrides

    /// <summary>
    /// Only stored objects (Id &gt; 0) are validated on show, without sound. New objects show no
    /// errors until the first save.
    /// </summary>
    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // validate if already created
      if (baseObject.Id > 0)
        ValidateInstance(false);
    }

    /// <summary>
    /// The base handler runs first. The user is asked about unsaved changes only if nothing has
    /// cancelled the close yet, and answering Cancel keeps the form open.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);

      if (!e.Cancel && !this.AskIfChanged())
        e.Cancel = true;
    }

    /// <summary>
    /// A Tab character is replaced by a carriage return and marked handled before the base class
    /// sees it. KeyPreview makes the form receive keys first.
    /// </summary>
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      if (e.KeyChar == '\t')
      {
        e.KeyChar = '\r';
        e.Handled = true;
      }

      base.OnKeyPress(e);
    }

    #endregion event overrides


    /// <summary>
    /// Keeps the split container's bottom edge fixed and moves only its top. With the banner at Top
    /// 28 and Height 32, showing it sets Top to 63; a bottom of 447 then gives Height 384.
    /// </summary>
    public bool DeletedVisible
    {
      get { return deletedVisible; }

      set
      {
        deletedVisible = value;
        deletedPanel.Visible = value;

        int bottom = splitContainer.Bottom;
        if (value)
          splitContainer.Top = deletedPanel.Bottom + 3;
        else
          splitContainer.Top = deletedPanel.Top;
        splitContainer.Height = bottom - splitContainer.Top;
      }
    }


    /// <summary>
    /// Returns true when the form may close. It returns true without checking if there is no
    /// validator service or in apply-only mode. Yes saves and closes with OK unless saving fails,
    /// No closes without saving, and any other answer keeps the form open.
    /// </summary>
    private bool AskIfChanged()
    {
      if (Site.GetService(typeof(IBaseObjectValidatorService)) == null)
        return true;

      if (aplyOnly)
        return true;

      // check for changes
      List<IChangedBaseObject> changedObjects = DataLayerService.GetChangedInstances(baseObject);

      if (changedObjects.Count > 0)
      {
        using (ChangedObjectsDialog dlg = new ChangedObjectsDialog(changedObjects))
        {
          switch (dlg.ShowDialog(this))
          {
            case DialogResult.Yes:
            {
              if (Save() == false)
                return false;

              DialogResult = DialogResult.OK;
              return true;
            }

            case DialogResult.No:
            {
              return true;
            }

            default:
            {
              return false;
            }
          }
        }
      }

      return true;
    }

    /// <summary>
    /// DialogResult is set only after a successful save, which closes the modally shown form.
    /// </summary>
    private void saveButton_Click(object sender, EventArgs e)
    {
      if (this.Save())
        DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Returns true when nothing was found or when no validator service exists. It returns false
    /// when results were listed or when an exception was shown.
    /// </summary>
    private bool ValidateInstance(bool playSound)
    {
      validationResults.Clear();

      try
      {
        IBaseObjectValidatorService svc = (IBaseObjectValidatorService)Site.GetService(typeof(IBaseObjectValidatorService));
        if (svc == null)
          return true;

        List<IChangedBaseObject> changedObjects = DataLayerService.GetChangedInstances(baseObject);

        // Runs every validator on one instance and keeps only Warning and Error results. Other
        // result kinds are dropped.
        ValidateDelegate validateMethod = delegate(BaseObject instance, PropertyDescriptor parentProperty)
                                          {
                                            foreach (IBaseObjectValidator validator in svc.Validators)
                                            {
                                              foreach (ValidationResult result in validator.Validate(instance, parentProperty))
                                              {
                                                switch (result.Result)
                                                {
                                                  case ValidationResult.Results.Warning:
                                                  case ValidationResult.Results.Error:
                                                    validationResults.Add(result);
                                                    break;
                                                }
                                              }
                                            }
                                          };

        bool baseObjectValidated = false;

        foreach (IChangedBaseObject changedObject in changedObjects)
        {
          BaseObject changedInstance = changedObject.Value;

          Trace.TraceInformation(
            "Must save {0} {1}: {2}",
            changedInstance.Id == 0 ? "new" : "existing",
            changedInstance.GetType(),
            changedInstance);

          validateMethod(changedInstance, changedObject.ParentDescriptor);

          // For an assignment with a set Eigenschaft, that Eigenschaft is validated too. Under a
          // collection property, the descriptor passed is a flattened one built from the
          // collection, the element and its index, not the plain parent descriptor.
          IStichtagZuordnung sz = changedInstance as IStichtagZuordnung;
          if (sz != null && sz.Eigenschaft != null)
          {
            PropertyDescriptor descriptor = changedObject.ParentDescriptor;
            if (descriptor != null &&
                typeof(IStichtagZuordnungCollection).IsAssignableFrom(descriptor.PropertyType))
            {
              descriptor.GetChildProperties();

              IStichtagZuordnungCollection szCol = descriptor.GetValue(changedObject.ParentObject) as IStichtagZuordnungCollection;
              StichtagZuordnungDescriptor szDesc = new StichtagZuordnungDescriptor(changedObject.ParentObject, descriptor, szCol, sz, szCol.IndexOf(sz));
              FlattenedPropertyDescriptor wrappedDesc = new FlattenedPropertyDescriptor(null, changedObject.ParentDescriptor, sz, szDesc);

              validateMethod(sz.Eigenschaft, wrappedDesc);
            }
            else
              validateMethod(sz.Eigenschaft, changedObject.ParentDescriptor);
          }

          if (changedInstance == baseObject)
            baseObjectValidated = true;
        }

        // The edited object is validated exactly once, even when it has no changes of its own.
        if (!baseObjectValidated)
          validateMethod(baseObject, null);

        // A plain List raises no change events, so the binding must be reset for the grid to show
        // the new contents.
        errorsBindingSource.ResetBindings(false);

        if (validationResults.Count > 0)
        {
          splitContainer.Panel2Collapsed = false;
          errorGrid.AutoSizeCols();
          errorGrid.AutoSizeRows();
          OptimizeErrorsHeight();
          if (playSound)
            SystemSounds.Exclamation.Play();

          return false;
        }
        else
        {
          splitContainer.Panel2Collapsed = true;
          return true;
        }
      }
      catch (Exception ex)
      {
        Vallalia.Common.ExceptionHandler.Show(this, ex);
        return false;
      }
    }

    /// <summary>
    /// Adds up the displayed heights of the grid rows and stops at 240. The pane also needs the
    /// splitter width, the grid border (Height minus ClientSize.Height) and the panel's vertical
    /// padding. Example: three rows of 17 give 51, with an extra 8 and a container height of 419
    /// the distance becomes 360.
    /// </summary>
    private void OptimizeErrorsHeight()
    {
      int rowsHeight = 0;
      foreach (Row row in errorGrid.Rows)
      {
        rowsHeight += row.HeightDisplay;
        if (rowsHeight > maxErrorsHeight)
        {
          rowsHeight = maxErrorsHeight;
          break;
        }
      }

      int deltaHeight = splitContainer.SplitterWidth + errorGrid.Height -
                        errorGrid.ClientSize.Height + splitContainer.Panel2.Padding.Vertical;

      if (rowsHeight > 0)
        splitContainer.SplitterDistance = splitContainer.Height - rowsHeight - deltaHeight;
    }

    /// <summary>
    /// Searches first by descriptor, then by instance, property name and type, both up to depth 99.
    /// Returns whether a grid item was selected.
    /// </summary>
    private bool GotoError(ValidationResult result)
    {
      using (GetWorkerStatus())
      {
        PropertyDescriptor desc = result.Descriptor;
        if (desc != null)
        {
          GridItem gridItem = propertyGrid.FindGridItem(desc,
                                                        99);

          if (gridItem == null)
            gridItem =
              propertyGrid.FindGridItem(result.Instance, desc.Name, desc.PropertyType, 99);

          if (gridItem != null)
          {
            propertyGrid.SelectGridEntry(gridItem, true);
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Only browsable properties are found. An unknown name writes a trace warning and returns
    /// false.
    /// </summary>
    private bool GotoProperty(BaseObject baseObject, string propertyName)
    {
      PropertyDescriptor desc =
        TypeDescriptor.GetProperties(baseObject, new Attribute[] { BrowsableAttribute.Yes }).Find(propertyName, false);
      if (desc == null)
      {
        Trace.TraceWarning("Can't find property {0} of {1} {2}", propertyName, baseObject.GetType(), baseObject);
        return false;
      }

      return GotoProperty(baseObject, desc);
    }

    /// <summary>
    /// Matches by property name and type only. Any exception is swallowed and reported as false.
    /// </summary>
    private bool GotoProperty(BaseObject baseObject, PropertyDescriptor propertyDescriptor)
    {
      try
      {
        GridItem gridItem = propertyGrid.FindGridItem(propertyDescriptor.Name, propertyDescriptor.PropertyType, 99);

        if (gridItem != null)
        {
          propertyGrid.EnsureVisible(gridItem, false);
          gridItem.Select();
          return true;
        }
      }
      catch
      {}

      return false;
    }


    /// <summary>
    /// Selects the first item of type Property, skipping category rows. Errors are ignored.
    /// </summary>
    private void SelectFirstEditableGridItem()
    {
      try
      {
        GridItem gridItem = propertyGrid.FindGridItem(GridItemType.Property);

        if (gridItem != null)
        {
          propertyGrid.EnsureVisible(gridItem, false);
          gridItem.Select();
        }
      }
      catch
      {}
    }


    /// <summary>
    /// Moves focus to the save button before validating, so the property grid's edit box no longer
    /// has focus. Validation plays a sound on failure. Apply-only mode returns true without
    /// storing, and a missing DataLayerService or an exception returns false.
    /// </summary>
    private bool Save()
    {
      this.saveButton.Focus();

      if (!ValidateInstance(true))
        return false;

      if (this.aplyOnly)
        return true;

      try
      {
        using (GetWorkerStatus())
        {
          DataLayerService dataLayerService = Site.GetService(typeof(DataLayerService)) as DataLayerService;
          if (dataLayerService == null)
            return false;

          dataLayerService.Save(baseObject);
        }

        return true;
      }
      catch (Exception ex)
      {
        Vallalia.Common.ExceptionHandler.Show(this, ex);
        return false;
      }
    }


    /// <summary>
    /// Keeps at most one debug window open.
    /// </summary>
    private void ShowDebugForm()
    {
      if (debugForm == null || debugForm.IsDisposed)
      {
        debugForm = new DebugForm(propertyGrid, this.Text);
        debugForm.Show();
      }
    }


    /// <summary>
    /// Null when the binding source has no current position, for example when the list is empty.
    /// </summary>
    private ValidationResult SelectedResult
    {
      get
      {
        if (errorsBindingSource.Position > -1)
          return errorsBindingSource.Current as ValidationResult;
        else
          return null;
      }
    }


    #region Control events

    /// <summary>
    /// Resizes only when data rows exist beyond the fixed header rows.
    /// </summary>
    private void errorGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
    {
      if (errorGrid.Rows.Count > errorGrid.Rows.Fixed)
      {
        errorGrid.AutoSizeCols();
        errorGrid.AutoSizeRows();
      }
    }

    private void errorGrid_DoubleClick(object sender, EventArgs e)
    {
      ValidationResult x = this.SelectedResult;
      if (x != null)
        GotoError(x);
    }

    private void propertyGrid_DoubleClick(object sender, EventArgs e)
    {
      ShowDebugForm();
    }

    /// <summary>
    /// Does two things: it selects a newly created collection element, and it validates again when
    /// the edit touches a listed result.
    /// </summary>
    private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
    {
      // select newly created collection elements
      if (e == null || e.ChangedItem == null)
        return;

      var newElementDesc = e.ChangedItem.PropertyDescriptor as NewCollectionElementDescriptor;
      if (newElementDesc != null && newElementDesc.CreatedValue != null)
      {
        // Looks for the created element at the changed item's own level, selects it, then selects
        // its second child item.
        int level = Vallalia.Common.Controls.PropertyGrid.GetLevel(e.ChangedItem);
        GridItem gridItem = propertyGrid.FindGridItem(newElementDesc.CreatedValue, level);
        if (gridItem != null)
        {
          object value = gridItem.Value;

          propertyGrid.EnsureVisible(gridItem, true);
          gridItem.Select();
          gridItem = gridItem.GridItems[1];
          gridItem.Select();
        }
      }

      // see if validation has to be revised
      bool hasToBeValidated = false;
      // Only while the error pane is visible. A new validation is triggered by a result with no
      // descriptor, the same descriptor, or a flattened descriptor with the same name.
      if (validationResults.Count > 0 && splitContainer.Panel2Collapsed == false)
      {
        var flattenedDesc = e.ChangedItem.PropertyDescriptor as FlattenedPropertyDescriptor;
        foreach (ValidationResult result in validationResults)
        {
          if (result.Descriptor == null
              || result.Descriptor == e.ChangedItem.PropertyDescriptor
              || flattenedDesc != null && String.Equals(flattenedDesc.Name, result.Descriptor.Name))
          {
            hasToBeValidated = true;
            break;
          }
        }
      }

      if (hasToBeValidated)
        ValidateInstance(false);
    }

    /// <summary>
    /// Expanding opens every category, while collapsing closes all grid items.
    /// </summary>
    private void ShowExpanded(bool expand)
    {
      if (expand)
      {
        this.propertyGrid.ExpandAllCategories();
      }
      else
        this.propertyGrid.CollapseAllGridItems();
    }

    private void expandToolStripButton_Click(object sender, EventArgs e)
    {
      this.ShowExpanded(true);
    }

    private void collapseToolStripButton_Click(object sender, EventArgs e)
    {
      this.ShowExpanded(false);
    }

    #endregion


    #region designer

    /// <summary>
    /// The error pane starts collapsed. The deletion banner and the split container start at the
    /// same location, which is why DeletedVisible shifts the split container's top.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstanceEditorForm));
      this.saveButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.propertyGrid = new Vallalia.Common.Controls.PropertyGrid();
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.expandToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.collapseToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.historyToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.splitContainer = new System.Windows.Forms.SplitContainer();
      this.errorGrid = new ProfessionalFlexGrid();
      this.errorsBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.deletedLabel = new System.Windows.Forms.Label();
      this.deletedPanel = new System.Windows.Forms.Panel();
      this.toolStrip1.SuspendLayout();
      this.splitContainer.Panel1.SuspendLayout();
      this.splitContainer.Panel2.SuspendLayout();
      this.splitContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorGrid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.errorsBindingSource)).BeginInit();
      this.deletedPanel.SuspendLayout();
      this.SuspendLayout();
      //
      // saveButton
      //
      this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.saveButton.AutoSize = true;
      this.saveButton.Location = new System.Drawing.Point(498, 453);
      this.saveButton.Name = "saveButton";
      this.saveButton.Size = new System.Drawing.Size(78, 23);
      this.saveButton.TabIndex = 2;
      this.saveButton.Text = "Ü&bernehmen";
      this.saveButton.UseVisualStyleBackColor = true;
      this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
      //
      // cancelButton
      //
      this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(582, 453);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(78, 23);
      this.cancelButton.TabIndex = 3;
      this.cancelButton.Text = "Abbrechen";
      this.cancelButton.UseVisualStyleBackColor = true;
      //
      // propertyGrid
      //
      this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.propertyGrid.Location = new System.Drawing.Point(0, 0);
      this.propertyGrid.Name = "propertyGrid";
      this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
      this.propertyGrid.Size = new System.Drawing.Size(648, 419);
      this.propertyGrid.TabIndex = 0;
      this.propertyGrid.ToolbarVisible = false;
      this.propertyGrid.DoubleClick += new System.EventHandler(this.propertyGrid_DoubleClick);
      this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
      //
      // toolStrip1
      //
      this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expandToolStripButton,
            this.collapseToolStripButton,
            this.historyToolStripButton});
      this.toolStrip1.Location = new System.Drawing.Point(0, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new System.Drawing.Size(672, 25);
      this.toolStrip1.TabIndex = 0;
      this.toolStrip1.Text = "toolStrip1";
      //
      // expandToolStripButton
      //
      this.expandToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.expandToolStripButton.Image = Resources.Collapsed;
      this.expandToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.expandToolStripButton.Name = "expandToolStripButton";
      this.expandToolStripButton.Size = new System.Drawing.Size(23, 22);
      this.expandToolStripButton.Text = "Alle Kategorien aufklappen";
      this.expandToolStripButton.Visible = false;
      this.expandToolStripButton.Click += new System.EventHandler(this.expandToolStripButton_Click);
      //
      // collapseToolStripButton
      //
      this.collapseToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.collapseToolStripButton.Image = Resources.Expanded;
      this.collapseToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.collapseToolStripButton.Name = "collapseToolStripButton";
      this.collapseToolStripButton.Size = new System.Drawing.Size(23, 22);
      this.collapseToolStripButton.Text = "Alle Kategorien zuklappen";
      this.collapseToolStripButton.Visible = false;
      this.collapseToolStripButton.Click += new System.EventHandler(this.collapseToolStripButton_Click);
      //
      // historyToolStripButton
      //
      this.historyToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.historyToolStripButton.Enabled = false;
      this.historyToolStripButton.Image = Resources.history;
      this.historyToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.historyToolStripButton.Name = "historyToolStripButton";
      this.historyToolStripButton.Size = new System.Drawing.Size(23, 22);
      this.historyToolStripButton.Text = "Änderungshistorie anzeigen";
      //
      // splitContainer
      //
      this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.splitContainer.Location = new System.Drawing.Point(12, 28);
      this.splitContainer.Name = "splitContainer";
      this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
      //
      // splitContainer.Panel1
      //
      this.splitContainer.Panel1.Controls.Add(this.propertyGrid);
      //
      // splitContainer.Panel2
      //
      this.splitContainer.Panel2.Controls.Add(this.errorGrid);
      this.splitContainer.Panel2Collapsed = true;
      this.splitContainer.Size = new System.Drawing.Size(648, 419);
      this.splitContainer.SplitterDistance = 298;
      this.splitContainer.TabIndex = 1;
      //
      // errorGrid
      //
      this.errorGrid.AllowEditing = false;
      this.errorGrid.AutoGenerateColumns = false;
      this.errorGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
      this.errorGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
      this.errorGrid.ColumnInfo = resources.GetString("errorGrid.ColumnInfo");
      this.errorGrid.DataSource = this.errorsBindingSource;
      this.errorGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.errorGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
      this.errorGrid.ExtendLastCol = true;
      this.errorGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
      this.errorGrid.Location = new System.Drawing.Point(0, 0);
      this.errorGrid.Name = "errorGrid";
      this.errorGrid.Rows.Count = 1;
      this.errorGrid.Rows.DefaultSize = 17;
      this.errorGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
      this.errorGrid.ShowThemedHeaders = C1.Win.C1FlexGrid.ShowThemedHeadersEnum.Both;
      this.errorGrid.Size = new System.Drawing.Size(150, 46);
      this.errorGrid.StyleInfo = resources.GetString("errorGrid.StyleInfo");
      this.errorGrid.TabIndex = 2;
      this.errorGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.errorGrid_AfterDataRefresh);
      this.errorGrid.DoubleClick += new System.EventHandler(this.errorGrid_DoubleClick);
      //
      // errorsBindingSource
      //
      this.errorsBindingSource.AllowNew = false;
      this.errorsBindingSource.DataSource = typeof(ValidationResult);
      //
      // deletedLabel
      //
      this.deletedLabel.BackColor = System.Drawing.SystemColors.Info;
      this.deletedLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.deletedLabel.ForeColor = System.Drawing.SystemColors.InfoText;
      this.deletedLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.deletedLabel.Location = new System.Drawing.Point(32, 0);
      this.deletedLabel.Name = "deletedLabel";
      this.deletedLabel.Size = new System.Drawing.Size(614, 30);
      this.deletedLabel.TabIndex = 6;
      this.deletedLabel.Text = "Dieses Objekt wurde am 13.11.2009 von Benutzer gelöscht.";
      this.deletedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // deletedPanel
      //
      this.deletedPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.deletedPanel.BackColor = System.Drawing.SystemColors.Info;
      this.deletedPanel.BackgroundImage = Resources.Delete32x32;
      this.deletedPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.deletedPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.deletedPanel.Controls.Add(this.deletedLabel);
      this.deletedPanel.Location = new System.Drawing.Point(12, 28);
      this.deletedPanel.Name = "deletedPanel";
      this.deletedPanel.Padding = new System.Windows.Forms.Padding(32, 0, 0, 0);
      this.deletedPanel.Size = new System.Drawing.Size(648, 32);
      this.deletedPanel.TabIndex = 7;
      this.deletedPanel.Visible = false;
      //
      // InstanceEditorForm
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(672, 488);
      this.Controls.Add(this.deletedPanel);
      this.Controls.Add(this.splitContainer);
      this.Controls.Add(this.toolStrip1);
      this.Controls.Add(this.saveButton);
      this.Controls.Add(this.cancelButton);
      this.KeyPreview = true;
      this.MinimumSize = new System.Drawing.Size(480, 360);
      this.Name = "InstanceEditorForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "BaseObjectEditorDialog";
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.splitContainer.Panel1.ResumeLayout(false);
      this.splitContainer.Panel2.ResumeLayout(false);
      this.splitContainer.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.errorGrid)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.errorsBindingSource)).EndInit();
      this.deletedPanel.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion


    /// <summary>
    /// Signature of the local routine in ValidateInstance that validates one instance under its
    /// parent property.
    /// </summary>
    private delegate void ValidateDelegate(BaseObject instance, PropertyDescriptor parentProperty);
  }
}
