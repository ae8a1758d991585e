using System;
using System.Diagnostics.CodeAnalysis;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Struktur für die Zuordnungstabelle zwischen neuem Processing
	/// und dem alten Auftragsverwaltung.
	/// </summary>
	[Serializable]
	public class AuftragProzessZuordnung
	{
        /// <summary>
        /// Plain mapping record with no validation, so any combination of values can be set.
        /// </summary>
        private bool useArchivForNewZr;
        private int id;
        private bool isPM2;
	
        /// <summary>
        /// Initializes a new instance of the <see cref="AuftragProzessZuordnung"/> class.
        /// </summary>
        public AuftragProzessZuordnung ()
        {
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use archiv for new zr].
        /// </summary>
        /// <value>
        /// 	<c>true</c> wenn in der Registerkarte Aufträge das Archivkästchen für
        /// neue Zeitrollen angekreuzt werden soll.
        /// </value>
        public bool UseArchivForNewZr
        {
            get { return this.useArchivForNewZr; }
            set { this.useArchivForNewZr  = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="AuftragProzessZuordnung"/> is PM2.
        /// </summary>
        /// <value><c>true</c> if PM2; otherwise, <c>false</c>.</value>
        public bool IsPM2
        {
            get { return this.isPM2; }
            set { this.isPM2 = value; }
        }
    }
}
