/*
 * Describes one reference from a container object to a document id and lets a caller open that
 * reference in an activator. Deletion state combines a flag fixed at construction with the
 * container's own Geloescht flag.
 */
using System;
using System.Diagnostics;

namespace Vallalia.Kanzlei.Reflection
{
    [Serializable]
    [DebuggerDisplay("{DokumentId} {Container.GetType()} {Description}")]
    public class DokumentReferrer
    {
        private readonly bool chainDeleted;
        private readonly DokumentContainerInfo referenceInfo;

        /// <summary>
        /// Container and referenceInfo are required and throw ArgumentNullException when null,
        /// while description may be null.
        /// </summary>
        internal DokumentReferrer(BaseObject container, DokumentContainerInfo referenceInfo, long dokumentId, bool chaindDeleted, String description)
        {
            this.Container = container ?? throw new ArgumentNullException(nameof(container));
            this.Description = description;
            this.DokumentId = dokumentId;
            this.referenceInfo = referenceInfo ?? throw new ArgumentNullException(nameof(referenceInfo));
            this.chainDeleted = chaindDeleted;
        }

        public String Description { get; private set; }

        public BaseObject Container { get; private set; }

        public long DokumentId { get; private set; }

        /// <summary>
        /// A false construction flag with a container marked Geloescht still yields true.
        /// </summary>
        public bool IsDeleted { get { return this.chainDeleted || this.Container.Geloescht; } }

        public bool CanActivate { get { return this.referenceInfo.CanActivate; } }

        public void Activate(string laufwerk, System.Windows.Forms.IWin32Window parent)
        {
            var activator = this.referenceInfo.CreateActivator(laufwerk, parent);
            // Non-modal display is preferred, and if the activator supports neither mode, nothing
            // is shown.
            if (activator.NonModalSupported)
            {
                activator.Show(this.Container, this.referenceInfo.PropertyName);
            }
            else if (activator.ModalSupported)
            {
                activator.ShowDialog(this.Container, this.referenceInfo.PropertyName);
            }
        }
    }
}
