/*
 * Declares the internal three-valued UpdateStatus; None is the first member and therefore the
 * default zero value, distinct from the explicit Error and Ok outcomes.
 */
namespace DrariRia.Update
{
    using System.Data;
    using System.Windows.Forms;
    using C1.Win.C1FlexGrid;
    using C1.C1Preview;
    using System.Drawing.Printing;

    using Vallalia.Framework;
    using Vallalia.Framework.Hilfsmittel;
    using Vallalia.Framework.LayoutDesigner.Layoutbausteine;

    using Vallalia.Security;
    using Vallalia.ComponentModel;
    using DrariRia.Update.Abgleich;
    using DrariRia.Update.Abgleich.Objects;

    #region UpdateStatus

    internal enum UpdateStatus
    {
        None,
        Error,
        Ok
    }

    #endregion
}
