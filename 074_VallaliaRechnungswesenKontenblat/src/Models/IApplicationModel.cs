/*
 * Disposable application-level contract through which callers open an account sheet for a period,
 * date range, account and entry, bring a window forward, persist settings, read the client id and
 * record feature usage counts.
 */
using System;
using Annotations = Vallalia.Common.OsTools.Annotations;
using System.Windows;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
	public interface IApplicationModel : IDisposable
    {
        void ShowKonto(long zeitraumId, DateTime? stichtag, DateTime? startDatum, DateTime? endeDatum,
			long buchungsArt, long kontoId, long kontoNummer, long erfassungsId, long erfassungsNummer);
	    /// <summary>
	    /// window defaults to null, so callers may omit it.
	    /// </summary>
	    void Activate(Window window = null);

		[Annotations.PublicAPI]
	    void SaveSettings();
		[Annotations.PublicAPI]
		long MandantId { get; }

		void CollectStatistics(int feature, int count);
    }
}
