/*
 * Event handlers for a partial WinForms user control that edits financial report settings.
 * Bindings convert values between controls and the settings object: a flag or account class stored
 * in a control's Tag is turned into a checkbox state and back, date strings become DateTime
 * values, and an empty number becomes 0. Combo box selections show or hide an info icon with an
 * explanatory tooltip. Any change to the current item of a binding source re-runs
 * CheckReadOnlyOrVisibility. Dispose removes the bindings before it clears the report and settings
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using Vallalia.Common.Controls;
using Vallalia.Data.Rechnungswesen;
using Vallalia.Data.Stammdaten;
using Vallalia.Rechnungswesen.Auswertungen;
using Vallalia.Rechnungswesen.Design;

namespace Vallalia.Rechnungswesen.View
	{
	/// <summary>
	/// Userkontrolle für den Report für die AuswertungenPlus- Anwendung
	/// </summary>
	public partial class FibuReportControl:UserControl, DynamicLoaderReportControl.IDynamicControlLoader
		{
        /// <summary>
        /// Copies the control's new back color onto every tab page so the pages stay the same color
        /// as the control.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
        	base.OnBackColorChanged(e);
        	foreach(TabPage page in ansichtTabControl.TabPages)
        	{
        		page.BackColor = BackColor;
        	}
        }
        
        #region event-handler

        /// <summary>
        /// Only BWA reports get cultures here, namely the list stored for the selected
        /// GliederungNr. Other report types return without setting Handled. For BWA, Handled is
        /// always set, so a GliederungNr of 0 or an unknown number yields an empty culture list.
        /// </summary>
        private void BaseReportControl_GetDisplayableCultures(object sender, DisplayableCulturesEventArgs e)
        {
        	var reportSettings = ReportSettings;
        	// If ReportSettings is null, the ?. yields null, which is not BWA, so the handler
        	// returns.
        	if(reportSettings?.TypeFibu != ReportFibuTypes.BWA) return;
        	if(culturesGliederungenByNr != null
        	   && reportSettings.ListeBwa.GliederungNr != 0
        	   && culturesGliederungenByNr.TryGetValue(reportSettings.ListeBwa.GliederungNr, out List<DisplayableCulture> list)
        	   )
        	{
        		e.Cultures.AddRange(list);
        	}
        	e.Handled = true;
        }

        private void ListeBwa_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        	// Only a change of GliederungNr makes the additional checks run again.
        	switch(e.PropertyName)
        	{
        		case "GliederungNr" : baseReportControl.CheckZusatz(); break;
        	}
        }

        private void ErfListeSearchDateCb_SelectedIndexChanged(object sender, EventArgs e)
		{
			string tip = string.Empty;
			// The finally block always updates the icon. An empty tip hides the icon and clears
			// the tooltip, so any selection other than OnlyLeistungsdatum removes a tip left from
			// an earlier selection.
			try
			{
				if(erfListeSearchDateCb.SelectedItem is BuchungSearchDates val)
				{
					if(val == BuchungSearchDates.OnlyLeistungsdatum)
					{
						tip = "Liefert die Buchungen unter Beachtung des Leistungsdatum.\r\nIst das Leistungsdatum gesetzt wird dieses für die Datumsprüfung herangezogen, nur wenn Leistungsdatum nicht gesetzt ist wird das Belegdatum herangezogen.";
					}
				}
			}
			finally
			{
				erfListeSearchDateInfoPic.Visible = !string.IsNullOrEmpty(tip);
				toolTip.SetToolTip(erfListeSearchDateInfoPic, tip);
			}
		}

        /// <summary>
        /// Same pattern as the search date combo, but with texts for both Leistungsdatum and
        /// Belegdatum.
        /// </summary>
        private void KtoListeWertLautCb_SelectedIndexChanged(object sender, EventArgs e)
		{
			string tip = string.Empty;
			try
			{
				if(ktoListeWertLautCb.SelectedItem is ReportSettingsFibu.KtoListeWerteLaut val)
				{
					if(val == ReportSettingsFibu.KtoListeWerteLaut.Leistungsdatum)
					{
						tip = "Liefert die Kontenwerte unter Beachtung des Leistungsdatum.\r\nIst das Leistungsdatum bei der Buchung gesetzt wird dieses für die Datumsprüfung und als Kontenwert herangezogen, nur wenn Leistungsdatum nicht gesetzt ist wird das Belegdatum herangezogen.";
					}
					else if(val == ReportSettingsFibu.KtoListeWerteLaut.Belegdatum)
					{
						tip = "Liefert die Kontenwerte rein unter Beachtung des Belegdatums";
					}
				}
			}
			finally
			{
				ktoListeWertLautInfoPic.Visible = !string.IsNullOrEmpty(tip);
				toolTip.SetToolTip(ktoListeWertLautInfoPic, tip);
			}
		}

        /// <summary>
        /// All three binding sources call the same check, so changing any settings item
        /// re-evaluates read-only state and visibility.
        /// </summary>
        private void BwaBindingSource_CurrentItemChanged(object sender, EventArgs e)
		{
        	CheckReadOnlyOrVisibility();
		}

        private void ErfassungslisteBindingSource_CurrentItemChanged(object sender, EventArgs e)
		{
        	CheckReadOnlyOrVisibility();
		}

        private void KontenlisteBindingSource_CurrentItemChanged(object sender, EventArgs e)
		{
        	CheckReadOnlyOrVisibility();
		}

		private void NummernBinding_Parse(object sender, ConvertEventArgs e)
		{
			// kann beim aufrufen vom Designer vorkommen
			if(ReportSettings == null) return;

			// Only an empty string bound to an int or long target becomes 0. Non-string values,
			// and empty strings for other target types, pass through unchanged.
			if(!(e.Value is string val)) return;
			if(string.IsNullOrEmpty(val))
			{
				if(e.DesiredType == typeof(int) || e.DesiredType == typeof(long))
				{
					e.Value = 0;
				}
			}
		}

		private void DatumBinding_Format(object sender, ConvertEventArgs e)
		{
			if(!(e.Value is DateTime dt)) return;
			// DateTime.MinValue means "no date" and is shown as a blank field. DatumBinding_Parse
			// produces this value for blank or invalid input.
			if(dt == DateTime.MinValue)
			{
				e.Value = string.Empty;
				return;
			}
			e.Value = dt.ToString("dd.MM.yyyy");
		}

        private void DatumBinding_Parse(object sender, ConvertEventArgs e)
		{
			if(!(e.Value is string val)) return;
			// Input without separators is accepted, so "010224" parses as 01.02.2024 via "ddMMyy".
			// A null provider means the current culture is used. Any blank or unparsable text
			// becomes MinValue instead of raising an error.
			if(string.IsNullOrEmpty(val)
			   ||
			   !DateTime.TryParseExact(
			   	val,
			   	new string[]{ "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" },
			   	null,
			   	System.Globalization.DateTimeStyles.None,
			   	out DateTime result)
			   )
			{
				e.Value = DateTime.MinValue;
				return;
			}
			e.Value = result;
		}

		private void BindingKontenklasseKontenliste_Format(object sender, ConvertEventArgs e)
		{
			var reportSettings = ReportSettings;
			if(reportSettings == null) return;
			if(!(sender is Binding binding)) return;
			// The account class a checkbox stands for is taken from its Tag. Controls without a
			// Kontenklassen Tag keep their original value.
			if(!(binding.Control.Tag is Kontenklassen kontenklasse)) return;
			e.Value = reportSettings.ListeKto.ContaisKontenklasse(kontenklasse);
		}

		private void BindingKontenklasseKontenliste_Parse(object sender, ConvertEventArgs e)
		{
			var reportSettings = ReportSettings;
			if(reportSettings == null) return;
			if(!(sender is Binding binding)) return;
			if(!(binding.Control.Tag is Kontenklassen kontenklasse)) return;
			if(!(e.Value is bool val)) return;
			// The settings are changed directly. The whole collection is then returned as the
			// parsed value, so the binding writes the complete set back to its data property and
			// not a bool.
			reportSettings.ListeKto.SetKontenklasse(kontenklasse, val);
			e.Value = reportSettings.ListeKto.Kontenklassen;
		}

		private void BindingExtraColumnsBwaListe_Format(object sender, ConvertEventArgs e)
		{
			var reportSettings = ReportSettings;
			if(reportSettings == null) return;
			if(!(sender is Binding binding)) return;
			if(!(binding.Control.Tag is ReportSettingsFibu.BwaListeExtraColumns excol)) return;
			// Example: ExtraColumns = A|B and the Tag is B. A|B & B is not None, so the checkbox
			// shows true.
			e.Value = (reportSettings.ListeBwa.ExtraColumns & excol) != ReportSettingsFibu.BwaListeExtraColumns.None;
		}

		private void BindingExtraColumnsBwaList_Parse(object sender, ConvertEventArgs e)
		{
			var reportSettings = ReportSettings;
			if(reportSettings == null) return;
			if(!(sender is Binding binding)) return;
			if(!(binding.Control.Tag is ReportSettingsFibu.BwaListeExtraColumns excol)) return;
			if(!(e.Value is bool val)) return;
			if(val)
			{
				// Checking the box adds the flag; unchecking it removes only that flag and leaves
				// the others set.
				reportSettings.ListeBwa.ExtraColumns |= excol;
			}
			else
			{
				reportSettings.ListeBwa.ExtraColumns &= ~excol;
			}
			// Returns the combined flags so the bound property gets the full value.
			e.Value = reportSettings.ListeBwa.ExtraColumns;
		}

		private void BindingKontenklasseSaldenbilanzListe_Format(object sender, ConvertEventArgs e)
		{
			var reportSettings = ReportSettings;
			if(reportSettings == null) return;
			if(!(sender is Binding binding)) return;
			if(!(binding.Control.Tag is Kontenklassen kontenklasse)) return;
			e.Value = reportSettings.ListeSaldenbilanz.ContaisKontenklasse(kontenklasse);
		}

		private void BindingKontenklasseSaldenbilanzListe_Parse(object sender, ConvertEventArgs e)
		{
			var reportSettings = ReportSettings;
			if(reportSettings == null) return;
			if(!(sender is Binding binding)) return;
			if(!(binding.Control.Tag is Kontenklassen kontenklasse)) return;
			if(!(e.Value is bool val)) return;
			reportSettings.ListeSaldenbilanz.SetKontenklasse(kontenklasse, val);
			e.Value = reportSettings.ListeSaldenbilanz.Kontenklassen;
		}

		#endregion event-handler

        /// <summary>
        /// The bindings are removed first, before the report, the settings and the dialog check
        /// delegate they may refer to are cleared.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
            	RemoveBindings();
				Report = null;
				ReportSettings = null;
            	DokNameInvokeCheckShowDialog = null;
            } 
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
	}
}
