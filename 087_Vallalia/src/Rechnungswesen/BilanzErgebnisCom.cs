/*
 * Exposes the balance result to COM without a generated class interface, so COM callers reach it
 * only through IComBilanzErgebnis.
 */
using System;
using System.Runtime.InteropServices;
using Vallalia.Fibu;
using Vallalia.Interop;

namespace Vallalia.Rechnungswesen
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("9087DA8F-30F9-49E9-89AE-C50FF463755D")]
    [Serializable]
    public class BilanzErgebnisCom : Bilanzergebnis, IComBilanzErgebnis
    {
        public BilanzErgebnisCom()
        {
        }

        public decimal HbSAfa => 0;
    }
}
