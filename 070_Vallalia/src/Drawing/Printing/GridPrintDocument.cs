using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Text;
using Infragistics.Win.UltraWinGrid;

namespace Vallalia.Drawing.Printing {
	/// <summary>
	/// <see cref="UltraGridPrintDocument"/> mit allen Items in Kopf- und Fußzeile.
	/// <list type="bullet">
	/// <item>[Page #]<br/>Pagenumber in Header, Footer, or Group Header</item>
	/// <item>[Page ##]</item>
	/// <item>[Date Printed]</item>
	/// <item>[User Name]</item>
	/// <item>[Time Printed]</item>
	/// </list>
	/// </summary>
	[DesignerCategory("Code")]
    [LicenseProvider(typeof(Infragistics.Shared.UltraLicenseProvider))]
    [Designer("Infragistics.Win.UltraWinGrid.Design.UltraGridPrintDocumentDesigner, Infragistics2.Win.v10.1.Design, Version=10.1.20101.1007, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb")]
	[ToolboxBitmap(typeof(GridPrintDocument), "GridPrintDocument.png")]
	public class GridPrintDocument: UltraGridPrintDocument {
		AutoFitStyle	origFitStyle;
		bool			autoFitStyleChanged;
		bool			printFilters;
		string			filterFooterText;

		/// <summary>
		/// Neue Instanz mit Default-Einstellungen aufbauen und Default-Texte setzen.
		/// </summary>
		public GridPrintDocument(): base() {
			// Both constructors set the same defaults, which must match the DefaultValue
			// attributes below or the designer serializes them as changes.
			SetDefaultValues();
		}

		/// <summary>
		/// Neue Instanz mit Default-Einstellungen aufbauen und Default-Texte setzen.
		/// </summary>
		public GridPrintDocument(IContainer container): base(container) {
			SetDefaultValues();
		}

		void SetDefaultValues() {
			this.HeaderLeft		= "Seite [Page #]";
			this.HeaderRight	= "[Date Printed]";
			this.PrintFilters	= true;
		}

		/// <summary>
		/// Gibt an, ob die Filter in der Fußzeile links gedruckt werden sollen.
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Behavior")]
        [Description("Gibt an, ob die Filter in der Fußzeile links gedruckt werden sollen.")]
        [DefaultValue(true)]
        public bool PrintFilters {
			get { return this.printFilters; }
			set { this.printFilters = value; }
		}

		/// <summary>
		/// Kopfzeile links. Mögliche Kürzel: [Page #], [Date Printed], [User Name] und [Time Printed].
		/// </summary>
        [DefaultValue("Seite [Page #]")]
        [RefreshProperties(RefreshProperties.All)]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        [Category("Appearance")]
        [Description("Kopfzeile links. Mögliche Kürzel: [Page #], [Date Printed], [User Name] und [Time Printed].")]
        public string HeaderLeft {
			// The header properties only forward to base.Header, so the values are stored in the
			// base document.
			get { return base.Header.TextLeft; }
			set { base.Header.TextLeft = value; }
		}

		/// <summary>
		/// Kopfzeile mitte. Mögliche Kürzel: [Page #], [Date Printed], [User Name] und [Time Printed].
		/// </summary>
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.All)]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        [Category("Appearance")]
        [Description("Kopfzeile mitte. Mögliche Kürzel: [Page #], [Date Printed], [User Name] und [Time Printed].")]
        public string HeaderCenter {
			get { return base.Header.TextCenter; }
			set { base.Header.TextCenter = value; }
		}

		/// <summary>
		/// Kopfzeile rechts. Mögliche Kürzel: [Page #], [Date Printed], [User Name] und [Time Printed].
		/// </summary>
        [DefaultValue("[Date Printed]")]
        [RefreshProperties(RefreshProperties.All)]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        [Category("Appearance")]
        [Description("Kopfzeile rechts. Mögliche Kürzel: [Page #], [Date Printed], [User Name] und [Time Printed].")]
        public string HeaderRight {
			get { return base.Header.TextRight; }
			set { base.Header.TextRight = value; }
		}

		/// <summary>
		/// Wird zu Anfang jedes Druckvorgangs aufgerufen. Hier wird die FooterBox links mit Filter-Texten befüllt und für den Druck wird
		/// der AutofitStyle auf <c>None</c> gesetzt.
		/// </summary>
		/// <param name="e">Sämtliche Ereignisdaten.</param>
		protected override void OnBeginPrint(PrintEventArgs e) {
			// Reset each run so OnPrintEnded restores the fit style only when this run changed it.
			this.autoFitStyleChanged = false;
			if (this.filterFooterText != null && Footer.TextLeft == this.filterFooterText) {
				Footer.TextLeft = string.Empty;
			}
			this.filterFooterText = null;
			if (this.Grid != null) {
				if (printFilters) {
					var sb = new StringBuilder();
					// Collects the conditions of all bands, e.g. two conditions A and B joined by
					// Or produce "A oder B; ".
					foreach (var band in ((UltraGridBase)this.Grid).DisplayLayout.Bands) {
						foreach (ColumnFilter filter in band.ColumnFilters) {
							int count = filter.FilterConditions.Count;
							if (count > 0) {
								var logicalOp = (filter.LogicalOperator == FilterLogicalOperator.And) ? "und" : "oder";
								for (int i = 0; i < count; i++) {
                                    sb.Append(filter.FilterConditions[i].ToString());
                                    if (i < count - 1) { sb.Append(" " + logicalOp + " "); }
                                }
                                // Every filter ends in "; "; the last two characters are cut below
                                // so the footer does not end with a separator.
                                sb.Append("; ");
							}
						}
					}
					// A filter text from an earlier print was removed above; with no active filters
					// the left footer stays empty.
					if (sb.Length > 0) {
						Footer.TextLeft = "Filter: " + sb.ToString(0, sb.Length - 2);
						this.filterFooterText = Footer.TextLeft;
					}
				}
				this.origFitStyle = ((UltraGridBase)this.Grid).DisplayLayout.AutoFitStyle;
				// Auto-fit is switched off during printing and remembered here so that
				// OnPrintEnded can restore it.
				if (this.origFitStyle != AutoFitStyle.None) {
					((UltraGridBase)this.Grid).DisplayLayout.AutoFitStyle = AutoFitStyle.None;
					this.autoFitStyleChanged = true;
				}
			}
			// The base call comes after the footer and layout changes, so printing already sees
			// them.
			base.OnBeginPrint(e);
		}

		/// <summary>
		/// Wird am Ende eines Druckvorgangs aufgerufen. Hier wird der AutofitStyle wieder auf den Zustand vorher gesetzt, wenn OnBeginPrint den Wert geändert hat.
		/// </summary>
		protected override void OnPrintEnded() {
			// Grid is read again at the end; the flag is only set when Grid was non-null at print
			// start.
			if (this.autoFitStyleChanged) {
				((UltraGridBase)this.Grid).DisplayLayout.AutoFitStyle = this.origFitStyle;
			}
			base.OnPrintEnded();
		}
	}
}
