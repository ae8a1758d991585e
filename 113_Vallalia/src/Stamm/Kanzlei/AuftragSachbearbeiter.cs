using System;
using System.Diagnostics;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Beschreibt die einem <see cref="MandantenAuftrag"/> zugeordnete Sachbearbeiter
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{Nummer}: {Planstunden} Stunden ab {PlanBeginn}")]
    public class AuftragSachbearbeiter
    {
        /// <summary>
        /// Readonly and checked for null in the constructor, so every assignment belongs to exactly
        /// one order for its whole lifetime.
        /// </summary>
        private readonly MandantenAuftrag parent;
        private uint nummer;
        private decimal planstunden;
        private DateTime planBeginn;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuftragSachbearbeiter"/> class.
        /// </summary>
        /// <param name="parent">The parent auftrag.</param>
        /// <exception cref="ArgumentNullException">Kein Auftrag für den zugeordneten Sachbearbeiter angegeben.</exception>
        public AuftragSachbearbeiter (MandantenAuftrag parent)
        {
            if (parent == null)
                throw new ArgumentNullException ("parent", "Kein Auftrag für den zugeordneten Sachbearbeiter angegeben.");

            this.parent = parent;

        }

        #region public properties

        /// <summary>
        /// Gets or sets the nummer.
        /// </summary>
        /// <value>The nummer.</value>
        [CLSCompliant(false)]
        public uint Nummer
        {
            get { return this.nummer; }
            set { this.nummer = value; }
        }

        /// <summary>
        /// Gets or sets the planstunden.
        /// </summary>
        /// <value>The planstunden.</value>
        public decimal Planstunden
        {
            get { return this.planstunden; }
            set 
            {
                // The parent's calculated flag is reset only on a real change. Assigning the same
                // value leaves a cached total valid.
                if (this.planstunden != value)
                {
                    this.planstunden = value;
                    // Parent can never be null after the constructor. This check is defensive
                    // only.
                    if (parent != null)
                        parent.PlanstundenCalculated = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the plan beginn.
        /// </summary>
        /// <value>The plan beginn.</value>
        public DateTime PlanBeginn
        {
            get { return this.planBeginn; }
            set { this.planBeginn = value; }
        }

        /// <summary>
        /// Ruft den Auftrag ab, dem der Sachbearbeiter zugeordnet ist.
        /// </summary>
        public MandantenAuftrag Auftrag
        {
            get {
                return this.parent;
            }
        }

        #endregion
    }
}
