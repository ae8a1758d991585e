/*
 * Describes one table column by its table, sort position and width, and raises StyleChanged only
 * when the width actually changes. Columns compare by Reihenfolge, the same value TableCell uses
 * as its second sort key.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Vallalia.Data
{
    [Serializable]
    public class TableColumn : TableColumnBase, ITableColumn, IComparable, IComparable<TableColumn>
    {
        /// <summary>
        /// Each column gets a new Guid, and Changed is then set false so a new column starts
        /// unchanged.
        /// </summary>
        public TableColumn()
        {
            ColumnId = Guid.NewGuid();
            Changed = false;
        }


        #region -- Properties --
        [Browsable(false)]
        public override TableBase Tabelle
        {
            get { return base.Tabelle; }
            set { base.Tabelle = value; }
        }

        /// <summary>
        /// This is the sort position, and changing it raises no StyleChanged.
        /// </summary>
        [Browsable(false)]
        public override int Reihenfolge
        {
            get { return base.Reihenfolge; }
            set { base.Reihenfolge = value; }
        }

        [DisplayName("Breite")]
        public override int Width
        {
            get { return base.Width; }
            set
            {
                if (base.Width != value)
                {
                    base.Width = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        [Browsable(false)]
        public virtual int DefaultWidth
        {
            get { return 100; }
        }

        /// <summary>
        /// A width of 0 or less means unset and falls back to DefaultWidth: a Width of 0 or -5
        /// gives 100, while a Width of 80 gives 80. Overriding DefaultWidth changes the fallback.
        /// </summary>
        [Browsable(false)]
        public virtual int DisplayWidth
        {
            get { return Width <= 0 ? DefaultWidth : Width; }
        }
        #endregion


        // -- Ereignisse --
        [field: NonSerialized]
        public event EventHandler StyleChanged;


        #region ITableColumn Member
        ITable ITableColumn.Tabelle
        {
            get { return (ITable)Tabelle; }
        }
        #endregion


        #region IComparable Member
        /// <summary>
        /// Null or any non-column returns -1, and the typed overload needs a non-null other.
        /// </summary>
        public int CompareTo(object obj)
        {
            TableColumn other = obj as TableColumn;
            if (other == null)
                return -1;
            return CompareTo(other);
        }

        public int CompareTo(TableColumn other)
        {
            return Reihenfolge.CompareTo(other.Reihenfolge);
        }
        #endregion


        #region Ereignismethoden
        /// <summary>
        /// Wird ausgelöst, wenn der Stil der Spalte geändert wurde.
        /// </summary>
        /// <param name="e">Ein EventArgs-Objekt mit Daten des Ereignisses.</param>
        protected virtual void OnStyleChanged(EventArgs e)
        {
            StyleChanged?.Invoke(this, e);
        }
        #endregion
    }
}
