using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// Stellt einen ToolTip bereit, der für Spaltenüberschriften von datengebundenen C1FlexGrids ToolTips anzeigt.
    /// </summary>
    [DefaultProperty("UseDisplayNames")]
    [ToolboxBitmapAttribute(typeof(BoundGridColumnToolTip), "ToolTip.bmp")]
    [Description("Zeigt ToolTips für Spaltenüberschriften von datengebundenen C1FlexGrids an.")]
    public class BoundGridColumnToolTip : ToolTip
    {
        /// <summary>
        /// Maps each registered grid to its cached item properties. A null value means "not yet
        /// read"; FindProperty fills it on the first header hover, and the data-binding handlers
        /// reset the entry to null to force a fresh lookup.
        /// </summary>
        Dictionary<C1FlexGridBase, PropertyDescriptorCollection> pdcs;
        bool useDisplayName;

        /// <summary>
        /// Erstellt und initialisiert ein neues <see cref="BoundGridColumnToolTip"/>-Objekt.
        /// </summary>
        public BoundGridColumnToolTip()
        {
            // Set in both constructors so the runtime value matches the DefaultValue(true)
            // attribute, because an auto-property would otherwise start as false.
            ClearOnNonFixedRows = true;
        }

        /// <summary>
        /// Erstellt und initialisiert ein neues <see cref="BoundGridColumnToolTip"/>-Objekt.
        /// </summary>
        /// <param name="cont">Ein <see cref="IContainer"/>, das dem Steuerelement mitteilt, dass
        /// es der Container des Steuerelementes ist.</param>
        public BoundGridColumnToolTip(IContainer cont) : base(cont)
        {
            ClearOnNonFixedRows = true;
        }

        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob <see cref="PropertyDescriptor.DisplayName"/> verwendet
        /// werden soll, wenn <see cref="MemberDescriptor.Description"/> von PropertyDescriptor leer ist.
        /// oder legt diesen fest.
        /// </summary>
        [DefaultValue(false)]
        [Description("Gibt an, ob DisplayName verwendet werden soll, wenn Description leer ist.")]
        public bool UseDisplayNames
        {
            get { return useDisplayName; }
            set { useDisplayName = value; }
        }

        /// <summary>
        /// Fügt das angegebene <see cref="C1FlexGrid"/> dieser <b>BoundGridColumnToolTip</b> hinzu.
        /// </summary>
        /// <param name="grid">Das <see cref="C1FlexGrid"/>, das hinzugefügt werden soll.</param>
        /// <exception cref="ArgumentNullException">In <paramref name="grid"/> wurde ein null-Verweis übergeben.</exception>
        /// <exception cref="ArgumentException">Das angegebene <see cref="C1FlexGrid"/> befindet sich bereits in dieser
        /// <b>BoundGridColumnToolTip</b>.</exception>
        public void AddGrid(C1FlexGridBase grid)
        {
            if ( grid == null )
            {
                throw new ArgumentNullException("grid");
            }

            // The dictionary is created lazily, so a tooltip with no grids holds no map. That
            // means every reader must check it for null.
            if ( pdcs == null )
            {
                pdcs = new Dictionary<C1FlexGridBase, PropertyDescriptorCollection>();
            }
            else if ( pdcs.ContainsKey(grid) )
            {
                throw new ArgumentException(
                    string.Format("Das Grid {0} wurde bereits hinzugefügt.", grid.Name), "grid");
            }

            // The handlers are attached before the entry is stored. A null entry defers the
            // property lookup until the first hover over a header.
            WireGrid(grid);
            pdcs[grid] = null;
        }

        /// <summary>
        /// Entfernt das angegebene <see cref="C1FlexGrid"/> aus dieser <b>BoundGridColumnToolTip</b>.
        /// </summary>
        /// <param name="grid">Das <see cref="C1FlexGrid"/>, das entfernt werden soll.</param>
        /// <returns><b>true</b>, wenn <paramref name="grid"/> entfernt wurde, andernfalls <b>false</b>.</returns>
        /// <exception cref="ArgumentNullException">In <paramref name="grid"/> wurde ein null-Verweis übergeben.</exception>
        public bool RemoveGrid(C1FlexGridBase grid)
        {
            if ( grid == null )
            {
                throw new ArgumentNullException("grid");
            }

            // When no grid was ever added, there is nothing to unwire, so the method returns false
            // without touching the grid's events.
            if ( pdcs == null )
            {
                return false;
            }

            // Unwiring runs even for a grid that was never added. Removing a handler that is not
            // attached has no effect.
            UnWireGrid(grid);
            return pdcs.Remove(grid);
        }

        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob der ToolTip gelöscht werden soll, wenn der Mauszeiger
        /// sich auf einer non-fixed Row befindet, oder legt diesen fest.
        /// </summary>
        [DefaultValue(true)]
        [Description("Gibt an, ob der ToolTip gelöscht werden soll, wenn der Mauszeiger sich auf einer non-fixed Row befindet.")]
        public bool ClearOnNonFixedRows { get; set; }

        /// <summary>
        /// Löscht alle zugrundeliegenden Ressourcen dieser Instanz.
        /// </summary>
        /// <param name="disposing">Gibt an, ob die verwalteten Ressourcen freigegeben werden sollen.</param>
        protected override void Dispose(bool disposing)
        {
            // Handlers must be detached here, because each grid's events hold a reference to this
            // tooltip and would keep it alive after disposal.
            if ( disposing )
            {
                UnWireGrids();
                pdcs = null;
            }

            base.Dispose(disposing);
        }

        PropertyDescriptor FindProperty(C1FlexGrid grid, string name)
        {
            if ( pdcs == null )
            {
                return null;
            }

            PropertyDescriptorCollection pdc;
            // A missing key and a cached null both leave pdc null. Both cases fall through to a
            // fresh lookup and store the result.
            pdcs.TryGetValue(grid, out pdc);
            if( pdc == null )
            {
                // Reads the item properties of the bound list, resolving DataMember the same way
                // Windows Forms binding does, so column names match the property names.
                pdc = ListBindingHelper.GetListItemProperties(grid.DataSource, grid.DataMember, null);
                pdcs[grid] = pdc;
            }

            return pdc.Find(name, false);
        }

        void WireGrid(C1FlexGridBase grid)
        {
            grid.DataBindings.CollectionChanged += OnDataBindingsCollectionChanged;
            grid.GridChanged += OnGridChanged;
            grid.MouseHoverCell += OnMouseHoverCell;
        }

        void UnWireGrid(C1FlexGridBase grid)
        {
            grid.DataBindings.CollectionChanged -= OnDataBindingsCollectionChanged;
            grid.GridChanged -= OnGridChanged;
            grid.MouseHoverCell -= OnMouseHoverCell;
        }

        void UnWireGrids()
        {
            if ( pdcs != null )
            {
                // The grids are iterated as C1FlexGrid, so every key must be that type. Adding a
                // different C1FlexGridBase subtype would make this cast throw during Dispose.
                foreach ( C1FlexGrid grid in pdcs.Keys )
                {
                    UnWireGrid(grid);
                }
            }
        }

        /// <summary>
        /// Only hovers over fixed (header) rows produce text. Hovering elsewhere clears the tooltip
        /// only when ClearOnNonFixedRows is true, and otherwise keeps the last header text.
        /// </summary>
        void OnMouseHoverCell(object sender, EventArgs e)
        {
            C1FlexGrid grid = sender as C1FlexGrid;
            if ( grid == null || grid.DataSource == null )
            {
                return;
            }

            int mouseRow = grid.MouseRow;
            if ( mouseRow >= 0 && mouseRow < grid.Rows.Fixed )
            {
                string toolTip = string.Empty;
                int mouseCol = grid.MouseCol;
                // A DataIndex of -1 marks an unbound column, which has no property to describe, so
                // its tooltip is set to empty.
                if ( mouseCol >= 0 && grid.Cols[mouseCol].DataIndex > -1 )
                {
                    PropertyDescriptor pd = FindProperty(grid, grid.Cols[mouseCol].Name);
                    if ( pd != null )
                    {
                        toolTip = pd.Description;
                        // When UseDisplayNames is true, an empty or null Description falls back to
                        // DisplayName. With the default of false, such columns show no tooltip.
                        if ( string.IsNullOrEmpty(toolTip) && useDisplayName )
                        {
                            toolTip = pd.DisplayName;
                        }
                    }
                }

                SetToolTip(grid, toolTip);
            }
            else if ( ClearOnNonFixedRows )
            {
                SetToolTip(grid, string.Empty);
            }
        }

        void OnDataBindingsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            if ( pdcs != null )
            {
                ControlBindingsCollection col = sender as ControlBindingsCollection;
                if ( col != null )
                {
                    C1FlexGrid grid = col.Control as C1FlexGrid;
                    if ( grid != null )
                    {
                        // A changed binding collection can change what the grid displays, so the
                        // cached properties are dropped and read again on the next hover.
                        if ( pdcs.ContainsKey(grid) )
                        {
                            pdcs[grid] = null;
                        }
                    }
                }
            }
        }

        void OnGridChanged(object sender, GridChangedEventArgs e)
        {
            GridChangedTypeEnum t = e.GridChangedType;
            // Only a change of DataSource or DataMember invalidates the cached properties. Other
            // grid changes keep the cache as it is.
            if ( (t == GridChangedTypeEnum.DataSource || t == GridChangedTypeEnum.DataMember) &&
                pdcs != null )
            {
                // This is a direct cast, so the handler expects to be attached only to C1FlexGrid
                // instances.
                C1FlexGrid changed = (C1FlexGrid)sender;
                if ( pdcs.ContainsKey(changed) )
                {
                    pdcs[changed] = null;
                }
            }
        }
    }
}
