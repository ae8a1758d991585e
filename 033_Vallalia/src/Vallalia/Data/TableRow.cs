using System;
using System.ComponentModel;

namespace Vallalia.Data
{
    /// <summary>
    /// A serializable table row that is ordered by Reihenfolge. Height changes raise StyleChanged.
    /// </summary>
    [Serializable]
    public class TableRow : TableRowBase, ITableRow, IComparable, IComparable<TableRow>
    {
        public TableRow()
        {
            RowId = Guid.NewGuid();
            // Reset after the id is assigned, so a new row starts as unchanged.
            Changed = false;
        }


        #region -- Properties --
        [Browsable(false)]
        public override TableBase Tabelle
        {
            get { return base.Tabelle; }
            set { base.Tabelle = value; }
        }

        [Browsable(false)]
        public override int Reihenfolge
        {
            get { return base.Reihenfolge; }
            set { base.Reihenfolge = value; }
        }

        [DisplayName("Höhe")]
        public override int Height
        {
            get { return base.Height; }
            set
            {
                // StyleChanged is raised only when the height actually differs.
                if (base.Height != value)
                {
                    base.Height = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        [DisplayName("Ebene")]
        public override int Ebene
        {
            get { return base.Ebene; }
            set { base.Ebene = value; }
        }

        [Browsable(false)]
        public virtual int DefaultHeight
        {
            // The fallback used by DisplayHeight. Subclasses may override it.
            get { return 20; }
        }

        [Browsable(false)]
        public virtual int DisplayHeight
        {
            // A height of zero or less means unset.
            get { return Height <= 0 ? DefaultHeight : Height; }
        }
        #endregion


        // -- Ereignisse --
        [field: NonSerialized]
        public event EventHandler StyleChanged;


        #region ITableRow Member
        ITable ITableRow.Tabelle
        {
            get { return (ITable)Tabelle; }
        }
        #endregion


        #region IComparable Member
        public int CompareTo(object obj)
        {
            TableRow other = obj as TableRow;
            // Null and non-rows compare as -1, so this row sorts before them.
            if (other == null)
                return -1;
            return CompareTo(other);
        }

        public int CompareTo(TableRow other)
        {
            return Reihenfolge.CompareTo(other.Reihenfolge);
        }
        #endregion


        #region Ereignismethoden
        /// <summary>
        /// Wird ausgelöst, wenn der Stil der Zeile geändert wurde.
        /// </summary>
        /// <param name="e">Ein EventArgs-Objekt mit Daten des Ereignisses.</param>
        protected virtual void OnStyleChanged(EventArgs e)
        {
            StyleChanged?.Invoke(this, e);
        }
        #endregion
    }
}
