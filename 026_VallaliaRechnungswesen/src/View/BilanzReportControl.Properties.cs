/*
 * Exposes the balance report control's settings and layout switches as properties, most of them
 * forwarding to the inner baseReportControl. Assigning settings moves the PropertyChanged handlers
 * from the old three lists to the new ones and rebinds in between. Visibility setters show or hide
 * panels and add or remove the header/footer tab. The disabled-fields flag property enables or
 * disables mapped controls.
 */
using Vallalia.ComponentModel.Design;
using Vallalia.Rechnungswesen.Design;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.View
{
	public partial class BilanzReportControl : UserControl, DynamicLoaderReportControl.IDynamicControlLoader
	{
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ReportSettingsBilanz ReportSettings
		{
			get
			{
				// The `as` cast yields null when the base control holds settings of another type,
				// which the setter's null checks allow for.
				return baseReportControl.ReportSettings as ReportSettingsBilanz;
			}
			set
			{
				// Read before assignment, this is still the old settings, so handlers come off the
				// outgoing lists and old lists stop notifying this control.
				if (ReportSettings != null)
				{
					ReportSettings.ListeGlied.PropertyChanged -= ListeGlied_PropertyChanged;
					ReportSettings.ListeAnlSpiegel.PropertyChanged -= ListeAnlSpiegel_PropertyChanged;
					ReportSettings.ListeUeberleitung.PropertyChanged -= ListeUeberleitung_PropertyChanged;
				}
				baseReportControl.ReportSettings = value;
				SetBindings();
				// Read again after assignment, this now returns the new settings, which may be
				// null.
				if (ReportSettings != null)
				{
					ReportSettings.ListeGlied.PropertyChanged += ListeGlied_PropertyChanged;
					ReportSettings.ListeAnlSpiegel.PropertyChanged += ListeAnlSpiegel_PropertyChanged;
					ReportSettings.ListeUeberleitung.PropertyChanged += ListeUeberleitung_PropertyChanged;
				}
			}
		}

		/// <summary>
		/// A report that is not a ReportBilanz becomes null through the `as` cast.
		/// </summary>
		ReportBaseEx DynamicLoaderReportControl.IDynamicControlLoader.Report { set => Report = value as ReportBilanz; get => Report; }
		ReportSettingsBase DynamicLoaderReportControl.IDynamicControlLoader.ReportSettings { set => ReportSettings = value as ReportSettingsBilanz; get => ReportSettings; }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime PreviewStichtag
		{
			get
			{
				return baseReportControl.PreviewStichtag;
			}
			set
			{
				baseReportControl.PreviewStichtag = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool VisibleBaseSettings
		{
			get
			{
				return baseReportControl.VisibleBaseSettings;
			}
			set
			{
				baseReportControl.VisibleBaseSettings = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool VisibleHeaderFooterBil
		{
			get
			{
				// Reports visible when either panel is, although the setter keeps both in step.
				return gliedListeHeaderFooterBilanzPanel.Visible || gliedListeHeaderFooterGuvPanel.Visible;
			}
			set
			{
				gliedListeHeaderFooterBilanzPanel.Visible = value;
				gliedListeHeaderFooterGuvPanel.Visible = value;

				// The Contains checks keep the tab page from being added twice or removed when
				// absent.
				if (value && !gliedListeTabControl.TabPages.Contains(gliedListeKopfFussPage))
					gliedListeTabControl.TabPages.Add(gliedListeKopfFussPage);
				else if (!value && gliedListeTabControl.TabPages.Contains(gliedListeKopfFussPage))
					gliedListeTabControl.TabPages.Remove(gliedListeKopfFussPage);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool VisibleExtendedSettings
		{
			get
			{
				return ktoListeExtendedPanel.Visible;
			}
			set
			{
				ktoListeExtendedPanel.Visible = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsActiveAtRuntimeViewType
		{
			get
			{
				// Always false, and the setter discards the value.
				return false;
			}
			set
			{
			}
		}

		[Description("Bilanz / GuV deaktivierte Felder")]
		[Editor(typeof(FlagsEnumEditor), typeof(UITypeEditor))]
		[DefaultValue(ListeGliedFields.Default)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ListeGliedFields DisabledFieldsListeGlied
		{
			get => disabledListeGLied;
			set
			{
				disabledListeGLied = value;
				foreach (var control in disabledGlieds.Keys)
				{
					// A control is disabled only when all of its own flags are in value; otherwise
					// it gets its stored state back. With flags A|B and value A, (A|B)&A is A, not
					// A|B, so it is restored; with value A|B|C it is disabled.
					if ((value == ListeGliedFields.Default) || ((disabledGlieds[control].Item1 & value) != disabledGlieds[control].Item1))
					{
						control.Enabled = disabledGlieds[control].Item2;
					}
					else
					{
						control.Enabled = false;
					}
				}
			}
		}
	}
}
