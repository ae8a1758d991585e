/*
 * Declares a serializable enum of four position states; None is the first member and so the
 * default zero value, which any unset field of this type holds.
 */
using System;

using Vallalia.BusinessObjects;
using Vallalia.Framework;
using Vallalia.Framework.LayoutDesigner.Layoutbausteine;

using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.LayoutDesigner.Layoutbausteine;
using Vallalia.Framework.Util.LayoutDesigner.Layoutbausteine;
using Vallalia.Rechnungswesen.LayoutDesigner.Layoutbausteine.Sonstige;

namespace DrariRia.Update.Abgleich.Objects
{
    #region PackageGliederung

    [Serializable]
    enum PackageGliederungPositionStates
    {
        None,
        New,
        WithoutArchiv,
        NewFormerlyDeleted
    }
    #endregion
}
