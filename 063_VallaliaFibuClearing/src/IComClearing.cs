using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using C1.C1Preview;
using C1.Win.C1FlexGrid;

using Vallalia.General.COM.Utils;

using DrariRia;
using DrariRia.Security;

using Vallalia.Connector.ADO;
using Vallalia.Connector.Common;

using Vallalia.Rechnungswesen.Buchen;

using Vallalia.Portal;

namespace Vallalia.Fibu.Clearing
{
    #region IClearingSchnittstelle
    /// <summary>
    /// The GUID identifies the interface to registered COM clients; changing it breaks those
    /// clients.
    /// </summary>
    [Guid("BEA1E1ED-2DC4-4D7B-98E7-0DDFCE6E9AA8")]
    // This attribute is needed so that this interface is visible from COM clients.
    [InterfaceType(ComInterfaceType.InterfaceIsDual), ComVisible(true),EditorBrowsable(EditorBrowsableState.Never)]
    // Eine Schnittstelle wird im COM deklariert. Alle Eigenschaften und Methoden, die über
    // die COM-Schnittstelle angezeigt werden sollen, müssen hier deklariert werden.
    // DispIdAttributes werden für jede Eigenschaft und Methode benötigt, damit die entsprechenden
    // COM-IDs (Dispatch IDs) festgelegt werden können. 
    public interface IComClearing
    {
        /// <summary>
        /// Dispatch ids must stay stable for late-bound callers; id 4 is not used here and should
        /// not be reused for a different meaning.
        /// </summary>
        [DispId(1)]
        bool CheckIban(string Iban);

        [DispId(2)]
        string CalculateIban( string Bankleitzahl, string ibanRegel, string Kontonummer, string Landeskuerzel);

        [DispId(3)]
        bool CheckCreditorIdentifier(string CreditorIdentifier);

        /// <summary>
        /// Clients call InitializeClearing with the program drive before the checks and
        /// FreeClearing when done.
        /// </summary>
        [DispId(5)]
        bool InitializeClearing(string ProgramDrive);

        [DispId(6)]
        void FreeClearing();
    }
    #endregion IClearingSchnittstelle
}
