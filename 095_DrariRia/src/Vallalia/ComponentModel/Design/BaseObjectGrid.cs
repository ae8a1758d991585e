/*
 * A flex grid for object lists that strikes out rows whose source is an IDeletableObject marked
 * Geloescht and greys rows whose ISupportActive source is inactive. Deleted rows are hidden unless
 * ShowDeleted is set. Styling is reapplied by OnDataRefresh, either for the one changed row or, on
 * reset, for all rows, and again whenever ShowDeleted changes. Both cell styles are created on
 * first use and cached by name in Styles. The strikeout style is dropped on a font change so that
 * it is rebuilt from the new font.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common.Controls;

namespace Vallalia.ComponentModel.Design {
	public class BaseObjectGrid : ProfessionalFlexGrid {
		/// <summary>
		/// Maps DateTime.MinValue, the OLE automation zero date, MaxValue and the date part of
		/// MaxValue to an empty string. Used as a column DataMap, it makes these sentinel dates
		/// show as blank cells.
		/// </summary>
		public static readonly IDictionary EmptyDateTimeMap;

		static BaseObjectGrid() {
			EmptyDateTimeMap = new Dictionary<DateTime, String>(4) {
				{ DateTime.MinValue, String.Empty },
				{ DateTime.FromOADate(0), String.Empty },
				{ DateTime.MaxValue, String.Empty },
				{ DateTime.MaxValue.Date, String.Empty },
			};
		}

		public BaseObjectGrid() {
			// Enter triggers no built-in grid key action.
			KeyActionEnter = KeyActionEnum.None;
		}

		[Description("Gibt an, ob die Zeilen, die gelöschte Objekte darstellen, dargestellt werden sollen.")]
		[DefaultValue(false)]
		public bool ShowDeleted {
			get { return showDeleted; }
			set {
				if (this.showDeleted != value) {
					this.showDeleted = value;
					// -1 restyles every row, so deleted rows appear or disappear at once.
					ApplyRowStyle(-1);
				}
			}
		}


		protected override void OnDataRefresh(ListChangedEventArgs e) {
			if (e != null) {
				switch (e.ListChangedType) {
					// Schema changes do not alter row data, so no restyling is needed.
					case ListChangedType.PropertyDescriptorAdded:
					case ListChangedType.PropertyDescriptorDeleted:
					case ListChangedType.PropertyDescriptorChanged:
						break;
					case ListChangedType.ItemAdded:
					case ListChangedType.ItemChanged:
						// NewIndex is a list index, and adding Rows.Fixed turns it into a grid
						// row. For example, item 0 under one fixed header row is grid row 1.
						ApplyRowStyle(e.NewIndex + Rows.Fixed);
						break;
					case ListChangedType.Reset:
						ApplyRowStyle(-1);
						break;
				}
			}
			base.OnDataRefresh(e);
		}

		protected override void OnFontChanged(EventArgs e) {
			base.OnFontChanged(e);

			if (Styles.Contains(DeletedRowStyleName)) {
				// Removing the cached style makes GetDeletedStyle build a new strikeout font from
				// the changed Font on the next restyle.
				Styles.Remove(DeletedRowStyleName);
			}
		}

		public void AplyEmptyDateTimeStyle(String columnName) {
			if (String.IsNullOrEmpty(columnName)) {
				throw new ArgumentException("Kein Spaltennamen angegeben.");
			}

			// Cells whose value is one of the map's four sentinel dates display as empty text.
			Cols[columnName].DataMap = EmptyDateTimeMap;
		}

		private const String DeletedRowStyleName = "DeletedRowStyle";
		private const String DisableRowStyleName = "DisabledRowStyle";

		private CellStyle GetDeletedStyle() {
			CellStyle style = Styles[DeletedRowStyleName];
			if (style == null) {
				// DefinedElements limits the style to its font, so merging it into a row keeps the
				// row's other style elements.
				style = Styles.Add(DeletedRowStyleName);
				style.Font = new Font(this.Font, FontStyle.Strikeout);
				style.DefinedElements = StyleElementFlags.Font;
			}
			return style;
		}

		private CellStyle GetDisableStyle() {
			CellStyle style = Styles[DisableRowStyleName];
			if (style == null) {
				style = Styles.Add(DisableRowStyleName);
				style.ForeColor = Color.DarkGray;
				style.DefinedElements = StyleElementFlags.ForeColor;
			}
			return style;
		}

		private void ApplyRowStyle(Int32 rowIndex) {
			CellStyle deletedStyle = GetDeletedStyle();
			CellStyle disableStyle = GetDisableStyle();
			// Any index from 0 up restyles that single row; -1 or lower restyles every row, fixed
			// rows included.
			if (rowIndex > -1) {
				ApplyRowStyle(this.Rows[rowIndex], deletedStyle,disableStyle, this.ShowDeleted);
			} else {
				foreach (Row row in Rows) {
					ApplyRowStyle(row, deletedStyle,disableStyle, this.ShowDeleted);
				}
			}
		}

		private static void ApplyRowStyle(Row row, CellStyle deletedStyle, CellStyle inactiveStyle, Boolean showDeleted) {
			// The existing style is read before StyleNew is touched, so undoing happens only on
			// rows that already have a style.
			CellStyle style = row.Style;
			Vallalia.IDeletableObject deletable = row.DataSource as Vallalia.IDeletableObject;
			if (deletable != null) {
				if (deletable.Geloescht) {
					row.StyleNew.MergeWith(deletedStyle);
				} else if (style != null) {
					// Clears only the font element, which reverses an earlier strikeout when the
					// object is no longer deleted.
					style.Clear(deletedStyle.DefinedElements);
				}
				if (showDeleted) {
					row.Visible = true;
				} else {
					// Deleted rows are hidden only while ShowDeleted is false.
					row.Visible = !deletable.Geloescht;
				}
			}
			// This check is independent of IDeletableObject, so one row can be both struck out and
			// greyed.
			ISupportActive active = row.DataSource as ISupportActive;
			if (active != null) {
				if (!active.IsActive) {
					row.StyleNew.MergeWith(inactiveStyle);
				} else {
					if (style != null) {
						style.Clear(inactiveStyle.DefinedElements);
					}
				}
			}
		}


		private bool showDeleted = false;
	}
}
