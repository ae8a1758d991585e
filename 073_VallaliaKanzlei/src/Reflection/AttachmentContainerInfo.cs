/*
 * Defines a fixed set of attachment document containers, each a named instance that hands its
 * label, container area, optional license key and ASP usage to the DokumentContainerInfo base, and
 * lists all three in ImplementedReferences; these containers cannot be activated.
 */
using Vallalia.Common;
using Vallalia.Windows.Forms;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Reflection
{
    public class AttachmentContainerInfo : DokumentContainerInfo
    {
        /// <summary>
        /// Reports false so callers can tell before calling Activate that these containers cannot
        /// be opened; Activate throws NotSupportedException.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool CanActivate => false;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Activate(string laufwerk, IWin32Window parent, long containerId)
        {
            throw new NotSupportedException();
        }

        public static readonly AttachmentContainerInfo Vorgangsverwaltung = new AttachmentContainerInfo(
            "Vorgangsverwaltung",
            DokumentContainer.Vorgangsverwaltung,
            VallaliaLizenzKey.Vorgangsverwaltung,
            ASPUsage.Disabled);

        public static readonly AttachmentContainerInfo Postbuch = new AttachmentContainerInfo(
            "Postbuch",
            DokumentContainer.Postbuch,
            VallaliaLizenzKey.Postbuch,
            ASPUsage.Disabled);

        /// <summary>
        /// Unlike the two containers above, this one passes a null license key and allows
        /// ASPUsage.Any instead of ASPUsage.Disabled.
        /// </summary>
        public static readonly AttachmentContainerInfo Mandantendatenbank = new AttachmentContainerInfo(
            "Mandantendatenbank",
            DokumentContainer.Mandantendatenbank,
            null,
            ASPUsage.Any);


        /// <summary>
        /// Holds the three static instances in declaration order; it must be declared after them,
        /// because static fields initialize in textual order and entries above would otherwise be
        /// null.
        /// </summary>
        public static readonly AttachmentContainerInfo[] ImplementedReferences =
            new[]
            {
                Vorgangsverwaltung,
                Postbuch,
                Mandantendatenbank
            };


        /// <summary>
        /// Private, so the static fields of this class are the only instances.
        /// </summary>
        private AttachmentContainerInfo(string bezeichnung, DokumentContainer bereich, Vallalia.Common.VallaliaLizenzKey lizenzKey, ASPUsage aspUsage)
            : base(bezeichnung, bereich, lizenzKey, aspUsage)
        {
        }
    }
}
