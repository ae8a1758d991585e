/*
 * Declares a COM-visible interface with a fixed GUID and dispatch ids, through which COM clients
 * reach this assembly's address handling. The attribute also hides the interface from editor
 * browsing.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Vallalia.Stamm
{ 
    /// <summary>
       /// Wird für den COM-Zugriff auf die .NET-Assembly des Adressenabgleichs benötigt.
       /// </summary>
    [Guid("583D1E9C-170C-44F0-812A-7E31FB4606AD")] 
    [ComVisible(true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IAdressenSynchronizer
    {
        [DispId(1)]
        bool Synchronize(string laufwerk, string adresscode, int mandantennummer);

        [DispId(2)]
        bool PruefeIdNummer(string idNummer);

        /// <summary>
        /// Dispatch id 20 is not next to 1 and 2, and COM callers bind by these ids, so none may
        /// change. PersonId is marshalled as COM Currency, and Selektionen is passed by reference
        /// as input only.
        /// </summary>
        [DispId(20)]
        [Description("Erstellt eine neue Adresse aus einer Person.")]
        void CreateAdresse(
            string Laufwerk,
            string Firmenkennung,
            [MarshalAs(UnmanagedType.Currency)] decimal PersonId,
            string Adresscode,
            [In()] ref int[] Selektionen);

    }
}
