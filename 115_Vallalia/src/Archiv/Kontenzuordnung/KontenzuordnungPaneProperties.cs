/*
 * Holds six independent on/off settings as plain read-write boolean properties, each starting as
 * true, with no validation or coupling between them.
 */
namespace Vallalia.Archiv.Kontenzuordnung
{
    /// <summary>
    /// Klasse mit den Einstellungen des KontenzuordnungPane.
    /// </summary>
    public class KontenzuordnungPaneProperties
    {
        /// <summary>
        /// Every field is initialised to true and the empty constructor leaves them as they are, so
        /// a new instance reports true for each property until a caller sets it to false.
        /// </summary>
        private bool bShowCheckBox   = true;
        private bool bEditRunden     = true;
        private bool bEditAnteilKonto = true;
        private bool bEditAnteilGesamt = true;
        private bool bEditVorzeichen = true;
        private bool bEditNurSaldo = true;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public KontenzuordnungPaneProperties()
        {

        }

        /// <summary>
        /// Each property only reads or writes its own backing field, so setting one never changes
        /// another and callers may set them in any order.
        /// </summary>
        public bool ShowCheckBox
        {
            get { return bShowCheckBox; }
            set { bShowCheckBox = value; }
        }

        public bool EditRunden
        {
            get { return bEditRunden; }
            set { bEditRunden = value; }
        }

        public bool EditAnteilKonto
        {
            get { return bEditAnteilKonto; }
            set { bEditAnteilKonto = value; }
        }

        public bool EditAnteilGesamt
        {
            get { return bEditAnteilGesamt; }
            set { bEditAnteilGesamt = value; }
        }

        public bool EditVorzeichen
        {
            get { return bEditVorzeichen; }
            set { bEditVorzeichen = value; }
        }

        /// <summary>
        /// Like the other setters, this one accepts either value and only stores it.
        /// </summary>
        public bool EditNurSaldo
        {
            get { return bEditNurSaldo; }
            set { bEditNurSaldo = value; }
        }
    }
}
