using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Media;
using Vallalia.Rechnungswesen;
using Vallalia.Security;

namespace Vallalia.Workflow
{
    /// <summary>
    /// Repräsentiert den Status einer Prüfung
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{User} {Status}")]
    public sealed class PruefungModel : WorkflowPruefung, IWorkflowPruefung
    {
        private IWorkflowUser user;

        /// <summary>
        /// Initialisiert eine neue Instanz der PruefungModel-Klasse. 
        /// Parameter-loser Konstruktor für die Serialisierung.
        /// </summary>
        [Obsolete("Nur interne Verwendung. Überladung mit IWorkflowUser verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PruefungModel()
        {
            // Even objects created by a serializer get a placeholder user, so User is never null.
            // The setter rejects null.
            this.User = WorkflowUser.Unknown;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der PruefungModel-Klasse. 
        /// </summary>
        /// <param name="user">Der Anwender, der mit diesem Modell arbeitet.</param>
        /// <param name="pflicht">Gibt an, ob die Prüfung verpflichtend ist.</param>
        public PruefungModel(IWorkflowUser user, bool pflicht)
        {
            this.User = user ?? throw new ArgumentNullException(nameof(user));
            // The name is copied at construction and does not follow later changes to User.
            this.PrueferName = user.NameVorname;
            this.PflichtPruefer = pflicht;
        }

        /// <summary>
        /// Der <seealso cref="IWorkflowUser">IWorkflowUser</seealso>.
        /// </summary>
        public IWorkflowUser User { get => user; set => user = value ?? throw new ArgumentNullException(nameof(value)); }

        /// <summary>
        /// Gibt an, wie die Prüfung dieser Workflow-Stufe (durch <see cref="User"/>) abgelaufen ist, wenn bereits bearbeitet, ansonsten <c>null</c>.
        /// </summary>
        public bool? Status
        {
            get
            {
                // Any state other than OK or Abgelehnt, including NichtBearbeitet, counts as still
                // open and gives null.
                switch (this.PruefStatus)
                {
                    case WorkflowPruefStatus.OK:
                        return true;

                    case WorkflowPruefStatus.Abgelehnt:
                        return false;
                }
                return null;
            }
            set
            {
                // Mapping: true sets OK, false sets Abgelehnt, null sets NichtBearbeitet. Reading
                // Status back gives the same value.
                this.PruefStatus = value.HasValue ? (value.GetValueOrDefault() ? 
                    WorkflowPruefStatus.OK : WorkflowPruefStatus.Abgelehnt) : WorkflowPruefStatus.NichtBearbeitet;
                // Only Status is announced. StatusText, BackgroundBrush and PruefDatum are derived
                // values, and bindings to them are not refreshed by this call.
                this.OnPropertyChanged(nameof(this.Status));
            }
        }

        /// <summary>
        /// Die Beschreibung der Prüfung
        /// </summary>
        public string StatusText
        {
            get
            {
                switch (this.PruefStatus)
                {
                    case WorkflowPruefStatus.OK:
                        // The decision date is the last save time in short date format, for
                        // example "Meier, Anna hat am 03.05.2021 zugestimmt".
                        return string.Format("{0} hat am {1:d} zugestimmt", User.NameVorname, LastSaveTime);

                    case WorkflowPruefStatus.Abgelehnt:
                        return string.Format("{0} hat am {1:d} abgelehnt", User.NameVorname, LastSaveTime);
                }
                return "Prüfung durch " + User.NameVorname + " steht aus";
            }
        }

        /// <summary>
        /// Die Hintergrund-Farbe, die für diese Prüfung anzuzeigen ist.
        /// </summary>
        public Brush BackgroundBrush
        {
            get
            {
                var st = Status;
                // Green means approved, salmon means rejected, and white means still open.
                if (st != null) return st.GetValueOrDefault() ? Brushes.LightGreen : Brushes.Salmon;
                return Brushes.White;
            }
        }

        bool IWorkflowPruefung.HasStatus => true;

        /// <summary>
        /// Das Datum der Prüfung.
        /// </summary>
        public DateTime? PruefDatum => !this.Status.HasValue ? null : (DateTime?)LastSaveTime;

        /// <summary>
        /// Web accounts fall back to the stored base value instead of the user's own ids.
        /// </summary>
        [ReadOnly(true)]
        public override long SachbearbeiterId => this.User != null && user.Type != AccountType.WebUser
            ? this.User.SbId : base.SachbearbeiterId;

        [ReadOnly(true)]
        public override long WebAnwenderId => this.User != null && user.Type != AccountType.WebUser
            ? this.User.WebId : base.WebAnwenderId;

        [ReadOnly(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override long AspAnwenderId => 0L;
    }
}
