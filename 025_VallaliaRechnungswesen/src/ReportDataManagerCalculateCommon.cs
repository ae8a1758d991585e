/*
 * Declares the ReportProgramme enum and CalculateReportEventArgs, a cancelable event argument that
 * carries the extended data manager of a report calculation.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using Vallalia.Rechnungswesen.Design;

namespace Vallalia.Rechnungswesen
{
	public enum ReportProgramme
	{
		Default = 0,
		Bericht = 1,
	}
}

namespace Vallalia.Rechnungswesen.Data
{
	public sealed class CalculateReportEventArgs : CancelEventArgs
	{
		/// <inheritdoc/>
		public CalculateReportEventArgs(ReportDataManager.ExtendedDataManager extendedManager) : base(false)
		{
			// The event starts uncancelled, and a null manager throws.
			this.ExtendedManager = extendedManager ?? throw new ArgumentNullException(nameof(extendedManager));
		}

		/// <summary>
		/// Der Datenmanager
		/// </summary>
		public ReportDataManager.ExtendedDataManager ExtendedManager
		{
			get;
		}
	}
}
