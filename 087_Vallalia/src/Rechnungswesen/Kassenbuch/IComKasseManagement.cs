/*
 * Dual COM interface for loading a client's cash registers and cash entries over a date range, and
 * for marking entries as exported by their string ids.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    
    [ComVisible(true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("672C0A63-719D-4D67-8C3B-DE2FBB6B921B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IComKasseManagement
    {
        [DispId(1)]
        IComKasse[] LoadKassen(string laufwerk, int mandant, DateTime von, DateTime bis);     

        [DispId(2)]
        IComKasseBuchung[] LoadKasseBuchungen(string laufwerk, int mandant, string kassenkonto, DateTime von, DateTime bis);

        [DispId(3)]
        void SetKasseBuchungenExportiert(string laufwerk, string[] kasseBuchungIds);
        
        /// <summary>
        /// This is the single-id counterpart of SetKasseBuchungenExportiert, so a caller need not
        /// build an array for one entry.
        /// </summary>
        [DispId(4)]
        void SetKasseBuchungenExportiertEinzel(string laufwerk, string kasseBuchungId);
        
    }
}
