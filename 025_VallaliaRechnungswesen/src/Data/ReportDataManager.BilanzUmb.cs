/*
 * Holds the data manager for the BilanzUmb report part, keeping the report and its settings
 * alongside the base ExtendedDataManager state.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Security.Cryptography;
using C1.C1Preview;
using C1.C1Zip;
using Vallalia.ComponentModel;
using Vallalia.Language;
using Vallalia.Languages;
using Vallalia.Rechnungswesen.Design;
using System.Windows.Forms;
using System.Drawing.Printing;
using Vallalia.Anlag.Lib;
using Vallalia.Interfaces;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.AnlagBewegungstypenOrParam;
using Size=System.Drawing.Size;
using Vallalia.Rechnungswesen.SteuerlicheEinstellungen;
using Vallalia.Connector;
using Vallalia.DALCconstants;
using Vallalia.DALCconstants.Enums;
using C1.C1Preview.RenderingSystems;
using Vallalia.Korrespondenz;
using Vallalia.Korrespondenz.Bausteine;
using Vallalia.Rechnungswesen.Declarations;
using Vallalia.Rechnungswesen.RoleManagement;
using SpreadsheetGear;

namespace Vallalia.Rechnungswesen.Data
{
	public partial class ReportDataManager : IDisposable ,  INotifyStatusChanged
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed partial class BilanzUmb:ExtendedDataManager
		{
			private ReportBilanz reportBilanz;
			private ReportSettingsBilanz settingsBilanz;
			/// <summary>
			/// Stores the passed report and settings as given. Unlike BilanzTKonten, it does not
			/// clone the report, so changes made through these fields reach the caller's objects.
			/// </summary>
			internal BilanzUmb(ReportDataManager dataManager, ReportTableList tableList, ReportBilanz reportBilanz, ReportSettingsBilanz settingsBilanz)
				:base(dataManager, tableList)
			{
				this.reportBilanz = reportBilanz;
				this.settingsBilanz = settingsBilanz;
			}
		}
	}
}
