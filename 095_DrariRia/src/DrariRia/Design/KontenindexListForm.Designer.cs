using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.BusinessObjects;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Config;
using Vallalia.Security;
using DrariRia;
using DrariRia.Import;
using DrariRia.Update.Konten;
using Vallalia.Stamm;
using Vallalia.Rechnungswesen;
using Kontenplan = Vallalia.Rechnungswesen.Kontenplan;

namespace DrariRia.Design
{
	partial class KontenindexListForm
	{
		#region Classes, Structs, Enums

		private sealed class DisplayObjectList : BindingListView<DisplayObject>
		{
			private readonly Dictionary<Vallalia.Rechnungswesen.Konto, object?> existingKonten;

			internal DisplayObjectList()
			{
				existingKonten = new Dictionary<Vallalia.Rechnungswesen.Konto, object?>();
			}

			public bool ContainsKonto(Vallalia.Rechnungswesen.Konto konto)
			{
				return existingKonten.ContainsKey(konto);
			}

			protected override void SetItem(int index, DisplayObject item)
			{
				var oldItem = this[index];

				base.SetItem(index, item);

				if (oldItem.Konto != null)
				{
					existingKonten.Remove(oldItem.Konto);
				}

				if (item.Konto != null)
				{
					CheckSetExistingKonto(item.Konto);
				}

			}

			protected override void InsertItem(int index, DisplayObject item)
			{
				base.InsertItem(index, item);

				if (item.Konto != null)
				{
					CheckSetExistingKonto(item.Konto);
				}
			}

			protected override void RemoveItem(int index)
			{
				var item = this[index];

				base.RemoveItem(index);

				if (item.Konto != null)
				{
					existingKonten.Remove(item.Konto);
				}
			}

			protected override void ClearItems()
			{
				base.ClearItems();
				existingKonten.Clear();
			}

			internal void CheckSetExistingKonto(Vallalia.Rechnungswesen.Konto konto)
			{
				if (!existingKonten.ContainsKey(konto))
					existingKonten.Add(konto, null);
			}
		}

		[Serializable]
		private sealed class DisplayObject
		{
			#region Fields

			private readonly Sachkonto? konto;
			private readonly GliederungPosition? position;
			[NonSerialized]
			private readonly MissingZugeordnetCollection? missingZugeordnet;
			[NonSerialized]
			private readonly MissingZugeordnet? mz;
			private readonly long onlyThisOnePlanNrInView;

			internal DisplayObject(Sachkonto? konto, GliederungPosition? position, MissingZugeordnetCollection? missingZugeordnet, long onlyThisOnePlanNrInView)
			{
				this.konto = konto;
				this.position = position;
				this.missingZugeordnet = missingZugeordnet;
				this.mz = missingZugeordnet?.FindMissingPgKonto(konto);
				this.onlyThisOnePlanNrInView = onlyThisOnePlanNrInView;
			}

			#endregion

			#region Properties

			public string Nummer
			{
				get
				{
					if (konto != null)
						return konto.Nummer;
					if (position != null)
						return position.Nummer.ToString();
					return string.Empty;
				}
			}

			public string Bezeichnung
			{
				get
				{
					if (konto != null)
					{
						if (mz == null || mz.ExistingKonto!.Id != 0)
						{
							if (onlyThisOnePlanNrInView > 0 || konto.CurrentDaten == null)
								return konto.GetKontoBezeichnungFibu(onlyThisOnePlanNrInView, false);
							return konto.CurrentDaten.BezeichnungFibu;
						}
					}
					else if (position != null)
						return position.CurrentDaten.Gliederungstext;
					return string.Empty;
				}
			}

			public string BezeichnungMissing
			{
				get
				{
					if (mz != null)
						return mz.VbKonto!.BezeichnungFibu;
					return string.Empty;
				}
			}

			public Sachkonto? Konto
			{
				get { return konto; }
			}

			public GliederungPosition? Position
			{
				get { return position; }
			}

			public MissingZugeordnet? Missing
			{
				get { return mz; }
			}

			public bool IsPosition
			{
				get { return position != null && konto == null; }
			}

			public bool IsKonto
			{
				get { return konto != null; }
			}

			public DisplayObjectStyles Style
			{
				get
				{
					if (position != null && konto == null)
						return DisplayObjectStyles.Gliederung;
					if (konto == null)
						return DisplayObjectStyles.None;
					if (missingZugeordnet != null)
					{
						if (mz == null)
							return DisplayObjectStyles.None;
						if (mz.ExistingKonto!.Id == 0)
							return DisplayObjectStyles.ZuordnungKontoNew;
						if (mz.AutoType != MissingAutoTypes.Nutzer)
							return DisplayObjectStyles.ZuordnungKontoChangedSameBez;
						if (string.Equals(mz.VbKonto!.BezeichnungFibu, mz.ExistingKonto.CurrentDaten!.BezeichnungFibu, StringComparison.OrdinalIgnoreCase))
							return DisplayObjectStyles.ZuordnungKontoChangedSameBez;
						return DisplayObjectStyles.ZuordnungKontoChanged;
					}
					if (konto.MandantId > 0 || konto.ArchivKz == ArchivKennzeichnen.Kanzlei)
					{
						if (konto.ArchivKontoId == 0)
							return DisplayObjectStyles.NoArchiv;
						if (konto.DisconnectedProperties != DisconnectedSachkontoProperties.None)
							return DisplayObjectStyles.ChangedArchiv;
						foreach (var kontodaten in konto.Daten)
						{
							if (kontodaten.DisconnectedProperties != DisconnectedSachkontodatenProperties.None)
								return DisplayObjectStyles.ChangedArchiv;
							if (kontodaten.DisconnectedPropertiesEx != 0)
								return DisplayObjectStyles.ChangedArchiv;
						}
					}
					return DisplayObjectStyles.None;
				}
			}

			#endregion
		}
		#endregion

		#region Fields

		private readonly string laufwerk;
		private readonly bool editable;
		private readonly long mandantId;
		private Mandant mandant;
		private readonly ArchivKennzeichnen archiv;
		private readonly RowFilter rowFilter;
		private readonly ColumnFilter columnFilter;

		private readonly StammdatenConfig config;

		private readonly long firstSelectedSachkontoId;

		private readonly int colNummerBezeichnung;
		private readonly int colMissingBezeichnung;

		private MissingZugeordnetCollection? missingZugeordnet;
		private readonly Sachkonten sachkonten;
		private readonly List<Kontenplan> kontenplaene;

		private readonly DisplayObjectList displayList;
		private IComparer<Sachkonto> currentComparer;

		private readonly Dictionary<DisplayObjectStyles, CellStyle> displayStyles;

		private Sachkonto? selectedBnSachkonto;
		private int maxWidthPosNr;
		private int maxWidthKtoNr;
		private long searchKontenplan;

		private KontenindexUnassignedForm? unassignedForm;
		private SachkontenUebernahme statusUebernahme;

		private bool uebernahmeAusVorprogramm;
		private DateTime uebernahmeAusVorprogrammVon;
		private DateTime uebernahmeAusVorprogrammBis;
		private Vallalia.Stamm.Mandant? uebernahmeAusVorprogrammMandant;
		private const string ClipboardKontoFormat = "COPYDISPKONTO";

		private KontenFileDatas? vallaliaKontenFile;

		private Dictionary<long, Dictionary<string, int>>? hotlineDoppelteKontonummer;

		private readonly UserAgent _userAgent;


		#endregion

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer? components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KontenindexListForm));
			Vallalia.ComponentModel.DragDropManager.DragCtrl dragCtrl1 = new Vallalia.ComponentModel.DragDropManager.DragCtrl();
			Vallalia.ComponentModel.DragDropManager.DragCtrl dragCtrl2 = new Vallalia.ComponentModel.DragDropManager.DragCtrl();
			Vallalia.ComponentModel.DragDropManager.DropCtrl dropCtrl1 = new Vallalia.ComponentModel.DragDropManager.DropCtrl();
			Vallalia.ComponentModel.DragDropManager.DropCtrl dropCtrl2 = new Vallalia.ComponentModel.DragDropManager.DropCtrl();
			this.kontenGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.newKontoMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.newImportArchivStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newCreateKontoStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.copyKontoMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.pasteKontoMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.editKontoMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.kontenplanStripSep = new System.Windows.Forms.ToolStripSeparator();
			this.balanceMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.missingMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.hideKontenplanMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.sucheKontenplanMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip = new Vallalia.Common.Controls.ToolStripEx();
			this.newStripBn = new System.Windows.Forms.ToolStripDropDownButton();
			this.newImportArchivStripMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.newCreateKontoStripMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.newImportMandantStripSep = new System.Windows.Forms.ToolStripSeparator();
			this.newImportMandantStripMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.editStripBn = new System.Windows.Forms.ToolStripButton();
			this.removeStripBn = new System.Windows.Forms.ToolStripButton();
			this.missingAssignedStripSep = new System.Windows.Forms.ToolStripSeparator();
			this.missingAssignedPreviousStripBn = new System.Windows.Forms.ToolStripButton();
			this.missingAssignedNextStripBn = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.saveStripBn = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.printStripBn = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.visibilityAllKontenplaeneStripBn = new System.Windows.Forms.ToolStripButton();
			this.hotlineStripBn = new System.Windows.Forms.ToolStripDropDownButton();
			this.hotlineChangeableNumberStripMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.hotlineFachIdxNummerierungStripMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.hotlineDoppelteKtoNrStripMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.hotlineVergleichIndexnummerMitHbfStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.noneEditablePanel = new System.Windows.Forms.Panel();
			this.keineBn = new System.Windows.Forms.Button();
			this.ueberBn = new System.Windows.Forms.Button();
			this.abbrBn = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.dragDropManager = new Vallalia.ComponentModel.DragDropManager(this.components);
			this.searchPanel = new System.Windows.Forms.Panel();
			this.normalLegendePanel = new System.Windows.Forms.Panel();
			this.normalLegendeLb = new System.Windows.Forms.Label();
			this.normalLegendeArchivLb = new System.Windows.Forms.Label();
			this.normalLegendeNoArchivLb = new System.Windows.Forms.Label();
			this.normalLegendeArchivChangedLb = new System.Windows.Forms.Label();
			this.missingLegendePanel = new System.Windows.Forms.Panel();
			this.missingLegendeLb = new System.Windows.Forms.Label();
			this.missingLegendeChangedSameBezLb = new System.Windows.Forms.Label();
			this.missingLegendeChangedLb = new System.Windows.Forms.Label();
			this.missingLegendeNewLb = new System.Windows.Forms.Label();
			this.searchTxt = new System.Windows.Forms.TextBox();
			this.searchLb = new System.Windows.Forms.Label();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.statusStripLb = new System.Windows.Forms.ToolStripStatusLabel();
			((System.ComponentModel.ISupportInitialize)(this.kontenGrid)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.noneEditablePanel.SuspendLayout();
			this.searchPanel.SuspendLayout();
			this.normalLegendePanel.SuspendLayout();
			this.missingLegendePanel.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// kontenGrid
			// 
			this.kontenGrid.AllowEditing = false;
			this.kontenGrid.AutoGenerateColumns = false;
			this.kontenGrid.AutoResize = false;
			this.kontenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
			this.kontenGrid.ColumnInfo = "2,0,2,0,0,85,Columns:0{Width:300;Name:\"NummerBezeichnung\";AllowEditing:False;}\t1{" +
    "Width:200;Name:\"MissingBezeichnung\";Caption:\"Bez. aus alten Stammdaten\";AllowEdi" +
    "ting:False;}\t";
			this.kontenGrid.ContextMenuStrip = this.contextMenuStrip;
			this.kontenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kontenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.kontenGrid.Location = new System.Drawing.Point(0, 25);
			this.kontenGrid.Name = "kontenGrid";
			this.kontenGrid.Rows.Count = 1;
			this.kontenGrid.Rows.DefaultSize = 17;
			this.kontenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
			this.kontenGrid.ShowErrors = true;
			this.kontenGrid.Size = new System.Drawing.Size(613, 383);
			this.kontenGrid.StyleInfo = resources.GetString("kontenGrid.StyleInfo");
			this.kontenGrid.TabIndex = 1;
			this.kontenGrid.Tree.Column = 0;
			this.kontenGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Complete;
			this.kontenGrid.BeforeDragColumn += new C1.Win.C1FlexGrid.DragRowColEventHandler(this.KontenGrid_BeforeDragColumn);
			this.kontenGrid.AfterDragColumn += new C1.Win.C1FlexGrid.DragRowColEventHandler(this.KontenGrid_AfterDragColumn);
			this.kontenGrid.BeforeSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.KontenGrid_BeforeSort);
			this.kontenGrid.MouseHoverCell += new System.EventHandler(this.KontenGrid_MouseHoverCell);
			this.kontenGrid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.KontenGrid_OwnerDrawCell);
			this.kontenGrid.GetCellErrorInfo += new C1.Win.C1FlexGrid.GetErrorInfoEventHandler(this.KontenGrid_GetCellErrorInfo);
			this.kontenGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.KontenGrid_MouseDown);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newKontoMenu,
            this.toolStripSeparator2,
            this.copyKontoMenu,
            this.pasteKontoMenu,
            this.toolStripSeparator4,
            this.editKontoMenu,
            this.kontenplanStripSep,
            this.balanceMenu,
            this.missingMenu,
            this.toolStripSeparator8,
            this.hideKontenplanMenu,
            this.toolStripSeparator7,
            this.sucheKontenplanMenu});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(309, 210);
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStrip_Opening);
			// 
			// newKontoMenu
			// 
			this.newKontoMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newImportArchivStripMenuItem,
            this.newCreateKontoStripMenuItem});
			this.newKontoMenu.Image = global::Vallalia.Properties.Resources.NewDocument;
			this.newKontoMenu.Name = "newKontoMenu";
			this.newKontoMenu.Size = new System.Drawing.Size(308, 22);
			this.newKontoMenu.Text = "Neues Konto anlegen";
			// 
			// newImportArchivStripMenuItem
			// 
			this.newImportArchivStripMenuItem.Name = "newImportArchivStripMenuItem";
			this.newImportArchivStripMenuItem.Size = new System.Drawing.Size(202, 22);
			this.newImportArchivStripMenuItem.Text = "Aus Archiv übernehmen";
			this.newImportArchivStripMenuItem.Click += new System.EventHandler(this.NewImportArchivStripMenuItem_Click);
			// 
			// newCreateKontoStripMenuItem
			// 
			this.newCreateKontoStripMenuItem.Name = "newCreateKontoStripMenuItem";
			this.newCreateKontoStripMenuItem.Size = new System.Drawing.Size(202, 22);
			this.newCreateKontoStripMenuItem.Text = "Neues Konto anlegen";
			this.newCreateKontoStripMenuItem.Click += new System.EventHandler(this.NewCreateKontoStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(305, 6);
			// 
			// copyKontoMenu
			// 
			this.copyKontoMenu.Name = "copyKontoMenu";
			this.copyKontoMenu.Size = new System.Drawing.Size(308, 22);
			this.copyKontoMenu.Text = "Konto kopieren";
			this.copyKontoMenu.Click += new System.EventHandler(this.CopyKontoMenu_Click);
			// 
			// pasteKontoMenu
			// 
			this.pasteKontoMenu.Name = "pasteKontoMenu";
			this.pasteKontoMenu.Size = new System.Drawing.Size(308, 22);
			this.pasteKontoMenu.Text = "Konto einfügen";
			this.pasteKontoMenu.Click += new System.EventHandler(this.PasteKontoMenu_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(305, 6);
			// 
			// editKontoMenu
			// 
			this.editKontoMenu.Image = global::Vallalia.Properties.Resources.PropertiesHS;
			this.editKontoMenu.Name = "editKontoMenu";
			this.editKontoMenu.Size = new System.Drawing.Size(308, 22);
			this.editKontoMenu.Text = "Kontenstamm";
			this.editKontoMenu.Click += new System.EventHandler(this.EditKontoMenu_Click);
			// 
			// kontenplanStripSep
			// 
			this.kontenplanStripSep.Name = "kontenplanStripSep";
			this.kontenplanStripSep.Size = new System.Drawing.Size(305, 6);
			// 
			// balanceMenu
			// 
			this.balanceMenu.Image = global::Vallalia.Properties.Resources.sync;
			this.balanceMenu.Name = "balanceMenu";
			this.balanceMenu.Size = new System.Drawing.Size(308, 22);
			this.balanceMenu.Text = "Übernahme Einstellungen aus Vorprogramm";
			this.balanceMenu.Click += new System.EventHandler(this.BalanceMenu_Click);
			// 
			// missingMenu
			// 
			this.missingMenu.Name = "missingMenu";
			this.missingMenu.Size = new System.Drawing.Size(308, 22);
			this.missingMenu.Text = "Übernahme Sachkonten aus Vorprogramm";
			this.missingMenu.Click += new System.EventHandler(this.MissingMenu_Click);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(305, 6);
			// 
			// hideKontenplanMenu
			// 
			this.hideKontenplanMenu.Name = "hideKontenplanMenu";
			this.hideKontenplanMenu.Size = new System.Drawing.Size(308, 22);
			this.hideKontenplanMenu.Text = "Kontenplan ausblenden";
			this.hideKontenplanMenu.Click += new System.EventHandler(this.HideKontenplanMenu_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(305, 6);
			// 
			// sucheKontenplanMenu
			// 
			this.sucheKontenplanMenu.Image = global::Vallalia.Properties.Resources.search;
			this.sucheKontenplanMenu.Name = "sucheKontenplanMenu";
			this.sucheKontenplanMenu.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F;
			this.sucheKontenplanMenu.Size = new System.Drawing.Size(308, 22);
			this.sucheKontenplanMenu.Text = "Suche für Kontenplan aktivieren";
			this.sucheKontenplanMenu.Click += new System.EventHandler(this.SucheKontenplanMenu_Click);
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newStripBn,
            this.editStripBn,
            this.removeStripBn,
            this.missingAssignedStripSep,
            this.missingAssignedPreviousStripBn,
            this.missingAssignedNextStripBn,
            this.toolStripSeparator1,
            this.saveStripBn,
            this.toolStripSeparator5,
            this.printStripBn,
            this.toolStripSeparator6,
            this.visibilityAllKontenplaeneStripBn,
            this.hotlineStripBn});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(613, 25);
			this.toolStrip.TabIndex = 0;
			this.toolStrip.Text = "toolStrip1";
			// 
			// newStripBn
			// 
			this.newStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.newStripBn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newImportArchivStripMenu,
            this.newCreateKontoStripMenu,
            this.newImportMandantStripSep,
            this.newImportMandantStripMenu});
			this.newStripBn.Image = global::Vallalia.Properties.Resources.NewDocument;
			this.newStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.newStripBn.Name = "newStripBn";
			this.newStripBn.Size = new System.Drawing.Size(29, 22);
			this.newStripBn.Text = "Neues Konto anlegen";
			// 
			// newImportArchivStripMenu
			// 
			this.newImportArchivStripMenu.Name = "newImportArchivStripMenu";
			this.newImportArchivStripMenu.Size = new System.Drawing.Size(311, 22);
			this.newImportArchivStripMenu.Text = "Aus Archiv übernehmen";
			this.newImportArchivStripMenu.Click += new System.EventHandler(this.NewImportArchivStripMenuItem_Click);
			// 
			// newCreateKontoStripMenu
			// 
			this.newCreateKontoStripMenu.Name = "newCreateKontoStripMenu";
			this.newCreateKontoStripMenu.Size = new System.Drawing.Size(311, 22);
			this.newCreateKontoStripMenu.Text = "Neues Konto anlegen";
			this.newCreateKontoStripMenu.Click += new System.EventHandler(this.NewCreateKontoStripMenuItem_Click);
			// 
			// newImportMandantStripSep
			// 
			this.newImportMandantStripSep.Name = "newImportMandantStripSep";
			this.newImportMandantStripSep.Size = new System.Drawing.Size(308, 6);
			// 
			// newImportMandantStripMenu
			// 
			this.newImportMandantStripMenu.Name = "newImportMandantStripMenu";
			this.newImportMandantStripMenu.Size = new System.Drawing.Size(311, 22);
			this.newImportMandantStripMenu.Text = "Aus einem anderen Mandanten übernehmen";
			this.newImportMandantStripMenu.Click += new System.EventHandler(this.NewImportMandantStripMenu_Click);
			// 
			// editStripBn
			// 
			this.editStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.editStripBn.Image = global::Vallalia.Properties.Resources.PropertiesHS;
			this.editStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.editStripBn.Name = "editStripBn";
			this.editStripBn.Size = new System.Drawing.Size(23, 22);
			this.editStripBn.Text = "Kontenstamm";
			this.editStripBn.Click += new System.EventHandler(this.EditKontoMenu_Click);
			// 
			// removeStripBn
			// 
			this.removeStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.removeStripBn.Image = global::Vallalia.Properties.Resources.Delete;
			this.removeStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.removeStripBn.Name = "removeStripBn";
			this.removeStripBn.Size = new System.Drawing.Size(23, 22);
			this.removeStripBn.Text = "Konten entfernen";
			this.removeStripBn.Click += new System.EventHandler(this.RemoveStripBn_Click);
			// 
			// missingAssignedStripSep
			// 
			this.missingAssignedStripSep.Name = "missingAssignedStripSep";
			this.missingAssignedStripSep.Size = new System.Drawing.Size(6, 25);
			// 
			// missingAssignedPreviousStripBn
			// 
			this.missingAssignedPreviousStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.missingAssignedPreviousStripBn.Image = global::Vallalia.Properties.Resources.arrow_up;
			this.missingAssignedPreviousStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.missingAssignedPreviousStripBn.Name = "missingAssignedPreviousStripBn";
			this.missingAssignedPreviousStripBn.Size = new System.Drawing.Size(23, 22);
			this.missingAssignedPreviousStripBn.Text = "Zum vorherigen neu zugeordnetem Konto springen";
			this.missingAssignedPreviousStripBn.Click += new System.EventHandler(this.MissingAssignedPreviousStripBn_Click);
			// 
			// missingAssignedNextStripBn
			// 
			this.missingAssignedNextStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.missingAssignedNextStripBn.Image = global::Vallalia.Properties.Resources.arrow_down;
			this.missingAssignedNextStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.missingAssignedNextStripBn.Name = "missingAssignedNextStripBn";
			this.missingAssignedNextStripBn.Size = new System.Drawing.Size(23, 22);
			this.missingAssignedNextStripBn.Text = "Zum nächsten neu zugeordnetem Konto springen";
			this.missingAssignedNextStripBn.Click += new System.EventHandler(this.MissingAssignedNextStripBn_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// saveStripBn
			// 
			this.saveStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.saveStripBn.Image = global::Vallalia.Properties.Resources.doc_save;
			this.saveStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.saveStripBn.Name = "saveStripBn";
			this.saveStripBn.Size = new System.Drawing.Size(23, 22);
			this.saveStripBn.Text = "Änderungen Speichern";
			this.saveStripBn.Click += new System.EventHandler(this.SaveStripBn_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// printStripBn
			// 
			this.printStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.printStripBn.Image = global::Vallalia.Properties.Resources.PrintHS;
			this.printStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.printStripBn.Name = "printStripBn";
			this.printStripBn.Size = new System.Drawing.Size(23, 22);
			this.printStripBn.Text = "Kontenliste drucken";
			this.printStripBn.Click += new System.EventHandler(this.PrintStripBn_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
			// 
			// visibilityAllKontenplaeneStripBn
			// 
			this.visibilityAllKontenplaeneStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.visibilityAllKontenplaeneStripBn.Image = global::Vallalia.Properties.Resources.FillUpHS;
			this.visibilityAllKontenplaeneStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.visibilityAllKontenplaeneStripBn.Name = "visibilityAllKontenplaeneStripBn";
			this.visibilityAllKontenplaeneStripBn.Size = new System.Drawing.Size(23, 22);
			this.visibilityAllKontenplaeneStripBn.Text = "Alle Kontenpläne einblenden";
			this.visibilityAllKontenplaeneStripBn.Click += new System.EventHandler(this.VisibilityAllKontenplaeneStripBn_Click);
			// 
			// hotlineStripBn
			// 
			this.hotlineStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.hotlineStripBn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hotlineChangeableNumberStripMenu,
            this.hotlineFachIdxNummerierungStripMenu,
            this.toolStripSeparator9,
            this.hotlineDoppelteKtoNrStripMenu,
            this.hotlineVergleichIndexnummerMitHbfStripMenuItem});
			this.hotlineStripBn.Image = ((System.Drawing.Image)(resources.GetObject("hotlineStripBn.Image")));
			this.hotlineStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.hotlineStripBn.Name = "hotlineStripBn";
			this.hotlineStripBn.Size = new System.Drawing.Size(59, 22);
			this.hotlineStripBn.Text = "Hotline";
			this.hotlineStripBn.DropDownOpening += new System.EventHandler(this.HotlineStripBn_DropDownOpening);
			// 
			// hotlineChangeableNumberStripMenu
			// 
			this.hotlineChangeableNumberStripMenu.CheckOnClick = true;
			this.hotlineChangeableNumberStripMenu.Name = "hotlineChangeableNumberStripMenu";
			this.hotlineChangeableNumberStripMenu.Size = new System.Drawing.Size(321, 22);
			this.hotlineChangeableNumberStripMenu.Text = "Indexnummer änderbar";
			// 
			// hotlineFachIdxNummerierungStripMenu
			// 
			this.hotlineFachIdxNummerierungStripMenu.Name = "hotlineFachIdxNummerierungStripMenu";
			this.hotlineFachIdxNummerierungStripMenu.Size = new System.Drawing.Size(321, 22);
			this.hotlineFachIdxNummerierungStripMenu.Text = "Idx Nummer fachbezogene Re-Nummerierung";
			// 
			// toolStripSeparator9
			// 
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new System.Drawing.Size(318, 6);
			// 
			// hotlineDoppelteKtoNrStripMenu
			// 
			this.hotlineDoppelteKtoNrStripMenu.CheckOnClick = true;
			this.hotlineDoppelteKtoNrStripMenu.Name = "hotlineDoppelteKtoNrStripMenu";
			this.hotlineDoppelteKtoNrStripMenu.Size = new System.Drawing.Size(321, 22);
			this.hotlineDoppelteKtoNrStripMenu.Text = "doppelte Kontonummernprüfung";
			this.hotlineDoppelteKtoNrStripMenu.Click += new System.EventHandler(this.HotlineDoppelteKtoNrStripMenu_Click);
			// 
			// hotlineVergleichIndexnummerMitHbfStripMenuItem
			// 
			this.hotlineVergleichIndexnummerMitHbfStripMenuItem.Name = "hotlineVergleichIndexnummerMitHbfStripMenuItem";
			this.hotlineVergleichIndexnummerMitHbfStripMenuItem.Size = new System.Drawing.Size(321, 22);
			this.hotlineVergleichIndexnummerMitHbfStripMenuItem.Text = "Vergleich Indexnummer mit hbf";
			this.hotlineVergleichIndexnummerMitHbfStripMenuItem.Click += new System.EventHandler(this.HotlineVergleichIndexnummerMitHbfStripMenuItem_Click);
			// 
			// noneEditablePanel
			// 
			this.noneEditablePanel.Controls.Add(this.keineBn);
			this.noneEditablePanel.Controls.Add(this.ueberBn);
			this.noneEditablePanel.Controls.Add(this.abbrBn);
			this.noneEditablePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.noneEditablePanel.Location = new System.Drawing.Point(0, 446);
			this.noneEditablePanel.Name = "noneEditablePanel";
			this.noneEditablePanel.Size = new System.Drawing.Size(613, 43);
			this.noneEditablePanel.TabIndex = 2;
			// 
			// keineBn
			// 
			this.keineBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.keineBn.Location = new System.Drawing.Point(319, 6);
			this.keineBn.Name = "keineBn";
			this.keineBn.Size = new System.Drawing.Size(75, 23);
			this.keineBn.TabIndex = 2;
			this.keineBn.Text = "Keine";
			this.keineBn.UseVisualStyleBackColor = true;
			this.keineBn.Click += new System.EventHandler(this.KeineBn_Click);
			// 
			// ueberBn
			// 
			this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ueberBn.Location = new System.Drawing.Point(427, 6);
			this.ueberBn.Name = "ueberBn";
			this.ueberBn.Size = new System.Drawing.Size(93, 23);
			this.ueberBn.TabIndex = 1;
			this.ueberBn.Text = "Übernehmen";
			this.ueberBn.UseVisualStyleBackColor = true;
			this.ueberBn.Click += new System.EventHandler(this.UeberBn_Click);
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.abbrBn.Location = new System.Drawing.Point(526, 6);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new System.Drawing.Size(75, 23);
			this.abbrBn.TabIndex = 0;
			this.abbrBn.Text = "Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new System.EventHandler(this.AbbrBn_Click);
			// 
			// dragDropManager
			// 
			dragCtrl1.Control = this.kontenGrid;
			dragCtrl2.Control = null;
			this.dragDropManager.DragControls.Add(dragCtrl1);
			this.dragDropManager.DragControls.Add(dragCtrl2);
			dropCtrl1.Control = this.kontenGrid;
			dropCtrl2.Control = null;
			this.dragDropManager.DropControls.Add(dropCtrl1);
			this.dragDropManager.DropControls.Add(dropCtrl2);
			this.dragDropManager.ParentControl = this;
			this.dragDropManager.StartDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.StartDragDropEventArgs>(this.DragDropManager_StartDragDrop);
			this.dragDropManager.DropControlDragOver += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.DragDropManager_DropControlDragOver);
			this.dragDropManager.DropControlDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.DragDropManager_DropControlDragDrop);
			this.dragDropManager.DragDropCompleted += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DragDropCompletedEventArgs>(this.DragDropManager_DragDropCompleted);
			// 
			// searchPanel
			// 
			this.searchPanel.Controls.Add(this.normalLegendePanel);
			this.searchPanel.Controls.Add(this.missingLegendePanel);
			this.searchPanel.Controls.Add(this.searchTxt);
			this.searchPanel.Controls.Add(this.searchLb);
			this.searchPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.searchPanel.Location = new System.Drawing.Point(0, 408);
			this.searchPanel.Name = "searchPanel";
			this.searchPanel.Size = new System.Drawing.Size(613, 38);
			this.searchPanel.TabIndex = 5;
			// 
			// normalLegendePanel
			// 
			this.normalLegendePanel.Controls.Add(this.normalLegendeLb);
			this.normalLegendePanel.Controls.Add(this.normalLegendeArchivLb);
			this.normalLegendePanel.Controls.Add(this.normalLegendeNoArchivLb);
			this.normalLegendePanel.Controls.Add(this.normalLegendeArchivChangedLb);
			this.normalLegendePanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.normalLegendePanel.Location = new System.Drawing.Point(-7, 0);
			this.normalLegendePanel.Name = "normalLegendePanel";
			this.normalLegendePanel.Size = new System.Drawing.Size(248, 38);
			this.normalLegendePanel.TabIndex = 3;
			// 
			// normalLegendeLb
			// 
			this.normalLegendeLb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.normalLegendeLb.AutoSize = true;
			this.normalLegendeLb.Location = new System.Drawing.Point(29, 3);
			this.normalLegendeLb.Name = "normalLegendeLb";
			this.normalLegendeLb.Size = new System.Drawing.Size(52, 13);
			this.normalLegendeLb.TabIndex = 13;
			this.normalLegendeLb.Text = "Legende:";
			// 
			// normalLegendeArchivLb
			// 
			this.normalLegendeArchivLb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.normalLegendeArchivLb.AutoSize = true;
			this.normalLegendeArchivLb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.normalLegendeArchivLb.Cursor = System.Windows.Forms.Cursors.Hand;
			this.normalLegendeArchivLb.Location = new System.Drawing.Point(32, 16);
			this.normalLegendeArchivLb.Name = "normalLegendeArchivLb";
			this.normalLegendeArchivLb.Size = new System.Drawing.Size(39, 15);
			this.normalLegendeArchivLb.TabIndex = 12;
			this.normalLegendeArchivLb.Text = "Archiv";
			this.normalLegendeArchivLb.Click += new System.EventHandler(this.NormalLegendeLbs_Click);
			// 
			// normalLegendeNoArchivLb
			// 
			this.normalLegendeNoArchivLb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.normalLegendeNoArchivLb.AutoSize = true;
			this.normalLegendeNoArchivLb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.normalLegendeNoArchivLb.Cursor = System.Windows.Forms.Cursors.Hand;
			this.normalLegendeNoArchivLb.Location = new System.Drawing.Point(171, 16);
			this.normalLegendeNoArchivLb.Name = "normalLegendeNoArchivLb";
			this.normalLegendeNoArchivLb.Size = new System.Drawing.Size(63, 15);
			this.normalLegendeNoArchivLb.TabIndex = 11;
			this.normalLegendeNoArchivLb.Text = "Kein Archiv";
			this.normalLegendeNoArchivLb.Click += new System.EventHandler(this.NormalLegendeLbs_Click);
			// 
			// normalLegendeArchivChangedLb
			// 
			this.normalLegendeArchivChangedLb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.normalLegendeArchivChangedLb.AutoSize = true;
			this.normalLegendeArchivChangedLb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.normalLegendeArchivChangedLb.Cursor = System.Windows.Forms.Cursors.Hand;
			this.normalLegendeArchivChangedLb.Location = new System.Drawing.Point(77, 16);
			this.normalLegendeArchivChangedLb.Name = "normalLegendeArchivChangedLb";
			this.normalLegendeArchivChangedLb.Size = new System.Drawing.Size(88, 15);
			this.normalLegendeArchivChangedLb.TabIndex = 10;
			this.normalLegendeArchivChangedLb.Text = "Änderung Archiv";
			this.normalLegendeArchivChangedLb.Click += new System.EventHandler(this.NormalLegendeLbs_Click);
			// 
			// missingLegendePanel
			// 
			this.missingLegendePanel.Controls.Add(this.missingLegendeLb);
			this.missingLegendePanel.Controls.Add(this.missingLegendeChangedSameBezLb);
			this.missingLegendePanel.Controls.Add(this.missingLegendeChangedLb);
			this.missingLegendePanel.Controls.Add(this.missingLegendeNewLb);
			this.missingLegendePanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.missingLegendePanel.Location = new System.Drawing.Point(241, 0);
			this.missingLegendePanel.Name = "missingLegendePanel";
			this.missingLegendePanel.Size = new System.Drawing.Size(372, 38);
			this.missingLegendePanel.TabIndex = 2;
			this.missingLegendePanel.Visible = false;
			// 
			// missingLegendeLb
			// 
			this.missingLegendeLb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.missingLegendeLb.AutoSize = true;
			this.missingLegendeLb.Location = new System.Drawing.Point(24, 3);
			this.missingLegendeLb.Name = "missingLegendeLb";
			this.missingLegendeLb.Size = new System.Drawing.Size(52, 13);
			this.missingLegendeLb.TabIndex = 13;
			this.missingLegendeLb.Text = "Legende:";
			// 
			// missingLegendeChangedSameBezLb
			// 
			this.missingLegendeChangedSameBezLb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.missingLegendeChangedSameBezLb.AutoSize = true;
			this.missingLegendeChangedSameBezLb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.missingLegendeChangedSameBezLb.Cursor = System.Windows.Forms.Cursors.Hand;
			this.missingLegendeChangedSameBezLb.Location = new System.Drawing.Point(201, 16);
			this.missingLegendeChangedSameBezLb.Name = "missingLegendeChangedSameBezLb";
			this.missingLegendeChangedSameBezLb.Size = new System.Drawing.Size(159, 15);
			this.missingLegendeChangedSameBezLb.TabIndex = 12;
			this.missingLegendeChangedSameBezLb.Text = "Geändertes Konto, gleiche Bez.";
			this.missingLegendeChangedSameBezLb.Click += new System.EventHandler(this.MissingLegendeLbs_Click);
			// 
			// missingLegendeChangedLb
			// 
			this.missingLegendeChangedLb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.missingLegendeChangedLb.AutoSize = true;
			this.missingLegendeChangedLb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.missingLegendeChangedLb.Cursor = System.Windows.Forms.Cursors.Hand;
			this.missingLegendeChangedLb.Location = new System.Drawing.Point(102, 16);
			this.missingLegendeChangedLb.Name = "missingLegendeChangedLb";
			this.missingLegendeChangedLb.Size = new System.Drawing.Size(95, 15);
			this.missingLegendeChangedLb.TabIndex = 11;
			this.missingLegendeChangedLb.Text = "Geändertes Konto";
			this.missingLegendeChangedLb.Click += new System.EventHandler(this.MissingLegendeLbs_Click);
			// 
			// missingLegendeNewLb
			// 
			this.missingLegendeNewLb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.missingLegendeNewLb.AutoSize = true;
			this.missingLegendeNewLb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.missingLegendeNewLb.Cursor = System.Windows.Forms.Cursors.Hand;
			this.missingLegendeNewLb.Location = new System.Drawing.Point(27, 16);
			this.missingLegendeNewLb.Name = "missingLegendeNewLb";
			this.missingLegendeNewLb.Size = new System.Drawing.Size(71, 15);
			this.missingLegendeNewLb.TabIndex = 10;
			this.missingLegendeNewLb.Text = "Neues Konto";
			this.missingLegendeNewLb.Click += new System.EventHandler(this.MissingLegendeLbs_Click);
			// 
			// searchTxt
			// 
			this.searchTxt.Location = new System.Drawing.Point(56, 6);
			this.searchTxt.Name = "searchTxt";
			this.searchTxt.Size = new System.Drawing.Size(178, 20);
			this.searchTxt.TabIndex = 1;
			this.searchTxt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SearchTxt_KeyUp);
			// 
			// searchLb
			// 
			this.searchLb.AutoSize = true;
			this.searchLb.Location = new System.Drawing.Point(12, 9);
			this.searchLb.Name = "searchLb";
			this.searchLb.Size = new System.Drawing.Size(38, 13);
			this.searchLb.TabIndex = 0;
			this.searchLb.Text = "Suche";
			// 
			// statusStrip
			// 
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusStripLb});
			this.statusStrip.Location = new System.Drawing.Point(0, 489);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(613, 22);
			this.statusStrip.TabIndex = 6;
			this.statusStrip.Text = "statusStrip1";
			// 
			// statusStripLb
			// 
			this.statusStripLb.Name = "statusStripLb";
			this.statusStripLb.Size = new System.Drawing.Size(598, 17);
			this.statusStripLb.Spring = true;
			this.statusStripLb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// KontenindexListForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(613, 511);
			this.Controls.Add(this.kontenGrid);
			this.Controls.Add(this.searchPanel);
			this.Controls.Add(this.noneEditablePanel);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.statusStrip);
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(600, 500);
			this.Name = "KontenindexListForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Sachkonten";
			((System.ComponentModel.ISupportInitialize)(this.kontenGrid)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.noneEditablePanel.ResumeLayout(false);
			this.searchPanel.ResumeLayout(false);
			this.searchPanel.PerformLayout();
			this.normalLegendePanel.ResumeLayout(false);
			this.normalLegendePanel.PerformLayout();
			this.missingLegendePanel.ResumeLayout(false);
			this.missingLegendePanel.PerformLayout();
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}


		#endregion
		#endregion

		private Vallalia.Common.Controls.ToolStripEx toolStrip;
		private C1.Win.C1FlexGrid.C1FlexGrid kontenGrid;
		private ContextMenuStrip? contextMenuStrip;
		private ToolStripMenuItem? editKontoMenu;
		private Panel noneEditablePanel;
		private Button keineBn;
		private Button ueberBn;
		private Button abbrBn;
		private ToolStripButton saveStripBn;
		private ToolTip toolTip;
		private DragDropManager dragDropManager;
		private ToolStripButton editStripBn;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem? newKontoMenu;
		private ToolStripSeparator? toolStripSeparator2;
		private ToolStripButton removeStripBn;
		private ToolStripMenuItem? copyKontoMenu;
		private ToolStripMenuItem? pasteKontoMenu;
		private ToolStripSeparator toolStripSeparator4;
		private Panel searchPanel;
		private TextBox searchTxt;
		private Label searchLb;
		private ToolStripSeparator toolStripSeparator5;
		private ToolStripButton printStripBn;
		private StatusStrip statusStrip;
		private ToolStripStatusLabel? statusStripLb;
		private ToolStripSeparator? kontenplanStripSep;
		private Panel missingLegendePanel;
		private Label missingLegendeLb;
		private Label missingLegendeChangedSameBezLb;
		private Label missingLegendeChangedLb;
		private Label missingLegendeNewLb;
		private ToolStripSeparator missingAssignedStripSep;
		private ToolStripButton missingAssignedPreviousStripBn;
		private ToolStripButton missingAssignedNextStripBn;
		private ToolStripMenuItem? hideKontenplanMenu;
		private ToolStripSeparator toolStripSeparator6;
		private ToolStripButton visibilityAllKontenplaeneStripBn;
		private ToolStripSeparator? toolStripSeparator7;
		private Label normalLegendeLb;
		private Label normalLegendeArchivLb;
		private Label normalLegendeNoArchivLb;
		private Label normalLegendeArchivChangedLb;
		private ToolStripMenuItem? sucheKontenplanMenu;
		private ToolStripMenuItem? balanceMenu;
		private Panel normalLegendePanel;
		private ToolStripMenuItem? missingMenu;
		private ToolStripSeparator? toolStripSeparator8;
		private ToolStripMenuItem? newImportArchivStripMenuItem;
		private ToolStripMenuItem? newCreateKontoStripMenuItem;
		private ToolStripDropDownButton newStripBn;
		private ToolStripMenuItem? newImportArchivStripMenu;
		private ToolStripMenuItem? newCreateKontoStripMenu;
		private ToolStripSeparator? newImportMandantStripSep;
		private ToolStripMenuItem? newImportMandantStripMenu;
		private ToolStripDropDownButton hotlineStripBn;
		private ToolStripMenuItem? hotlineChangeableNumberStripMenu;
		private ToolStripMenuItem? hotlineFachIdxNummerierungStripMenu;
		private ToolStripSeparator? toolStripSeparator9;
		private ToolStripMenuItem? hotlineDoppelteKtoNrStripMenu;
		private ToolStripMenuItem hotlineVergleichIndexnummerMitHbfStripMenuItem;
	}
}
