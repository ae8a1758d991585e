// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): the outline tree. A node is a row marked IsNode with a level;
// the rows below it up to the next node of the same or a lower level are its children.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.C1FlexGrid
{
    public class Node
    {
        bool collapsed;

        readonly bool leaf;

        internal Node(Row row) { Row = row; }
        internal Node(Row row, bool leaf) { Row = row; this.leaf = leaf; }

        public Row Row { get; }
        public int Level { get; set; }
        public object Key { get; set; }
        public object Data { get => Row[Row.grid.Tree.Column < 0 ? 0 : Row.grid.Tree.Column]; set => Row[Row.grid.Tree.Column < 0 ? 0 : Row.grid.Tree.Column] = value; }
        public Image Image { get; set; }
        public CheckEnum Checked { get; set; }

        /// <summary>The rows from the one after this node up to the next node of this or a lower level.</summary>
        internal List<Row> SubRows()
        {
            var rows = Row.grid.Rows;
            var list = new List<Row>();
            if (leaf) return list;
            for (int i = Row.Index + 1; i < rows.Count; i++)
            {
                var n = rows[i].OwnNode;
                if (n != null && n.Level <= Level) break;
                list.Add(rows[i]);
            }
            return list;
        }

        public int Children
        {
            get
            {
                // direct children: the subnodes whose parent this is, and the plain rows before the first subnode
                int c = 0;
                bool underSubnode = false;
                foreach (var r in SubRows())
                {
                    var n = r.OwnNode;
                    if (n == null) { if (!underSubnode) c++; continue; }
                    underSubnode = true;
                    if (n.GetNode(NodeTypeEnum.Parent) == this) c++;
                }
                return c;
            }
        }

        public bool Collapsed
        {
            get => collapsed;
            set
            {
                // a change of a node row raises BeforeCollapse (which may cancel it) and, once done, AfterCollapse
                bool change = value != collapsed && !leaf && Row.Index >= 0;
                if (change && !Row.grid.RaiseBeforeCollapse(this)) return;
                collapsed = value;
                Apply();
                if (change) Row.grid.RaiseAfterCollapse(this);
            }
        }

        public bool Expanded { get => !Collapsed; set => Collapsed = !value; }

        /// <summary>Shows or hides the rows below, keeping collapsed subnodes closed.</summary>
        void Apply()
        {
            var rows = SubRows();
            int hideBelow = int.MaxValue;
            foreach (var r in rows)
            {
                var n = r.OwnNode;
                int level = n != null ? n.Level : int.MaxValue;
                if (level <= hideBelow) hideBelow = int.MaxValue;
                r.Visible = !collapsed && hideBelow == int.MaxValue;
                if (n != null && n.collapsed && hideBelow == int.MaxValue) hideBelow = n.Level;
            }
            Row.grid.Invalidate();
        }

        public Node GetNode(NodeTypeEnum type)
        {
            var rows = Row.grid.Rows;
            switch (type)
            {
                case NodeTypeEnum.Parent:
                    for (int i = Row.Index - 1; i >= rows.Fixed; i--)
                    {
                        var n = rows[i].OwnNode;
                        if (n != null && n.Level < Level) return n;
                    }
                    return null;
                case NodeTypeEnum.Root:
                    var p = this;
                    while (p.GetNode(NodeTypeEnum.Parent) != null) p = p.GetNode(NodeTypeEnum.Parent);
                    return p;
                case NodeTypeEnum.FirstChild:
                case NodeTypeEnum.LastChild:
                    Node found = null;
                    foreach (var r in SubRows())
                    {
                        var n = r.OwnNode;
                        if (n != null && n.Level == Level + 1)
                        {
                            found = n;
                            if (type == NodeTypeEnum.FirstChild) break;
                        }
                    }
                    return found;
                case NodeTypeEnum.NextSibling:
                    for (int i = Row.Index + 1; i < rows.Count; i++)
                    {
                        var n = rows[i].OwnNode;
                        if (n != null && n.Level <= Level) return n.Level == Level ? n : null;
                    }
                    return null;
                case NodeTypeEnum.PreviousSibling:
                    for (int i = Row.Index - 1; i >= rows.Fixed; i--)
                    {
                        var n = rows[i].OwnNode;
                        if (n != null && n.Level <= Level) return n.Level == Level ? n : null;
                    }
                    return null;
                default:
                    var parent = GetNode(NodeTypeEnum.Parent);
                    if (parent != null)
                        return parent.GetNode(type == NodeTypeEnum.FirstSibling ? NodeTypeEnum.FirstChild : NodeTypeEnum.LastChild);
                    Node sib = this;
                    var step = type == NodeTypeEnum.FirstSibling ? NodeTypeEnum.PreviousSibling : NodeTypeEnum.NextSibling;
                    while (sib.GetNode(step) != null) sib = sib.GetNode(step);
                    return sib;
            }
        }

        /// <summary>Expands the parent nodes so the row is shown.</summary>
        public void EnsureVisible()
        {
            for (var p = GetNode(NodeTypeEnum.Parent); p != null; p = p.GetNode(NodeTypeEnum.Parent))
                if (p.Collapsed) p.Collapsed = false;
            Row.grid.ShowCell(Row.Index, Row.grid.Col < 0 ? 0 : Row.grid.Col);
        }

        public void Select() => Row.grid.Select(Row.Index, Row.grid.Col < 0 ? Row.grid.Cols.Fixed : Row.grid.Col);

        public void RemoveNode()
        {
            var rows = Row.grid.Rows;
            foreach (var r in SubRows()) rows.Remove(r);
            rows.Remove(Row);
        }
    }

    public class GridTree
    {
        readonly C1FlexGridBase grid;

        internal GridTree(C1FlexGridBase grid) { this.grid = grid; }

        public int Column { get; set; } = -1;
        public TreeStyleFlags Style { get; set; } = TreeStyleFlags.Complete;
        public int Indent { get; set; } = 16;
        public DashStyle LineStyle { get; set; } = DashStyle.Dot;
        public Color LineColor { get; set; } = SystemColors.GrayText;
        public Image NodeImageCollapsed { get; set; }
        public Image NodeImageExpanded { get; set; }

        public int MaximumLevel
        {
            get
            {
                int max = -1;
                foreach (var r in grid.Rows)
                    if (r.OwnNode != null && r.OwnNode.Level > max) max = r.OwnNode.Level;
                return max;
            }
        }

        /// <summary>Expands the nodes up to the level and collapses those below.</summary>
        public void Show(int level)
        {
            // over a copy: the collapse events' handlers may add or remove rows
            foreach (var r in grid.Rows.items.ToArray())
                if (r.OwnNode != null && r.Index >= 0) r.OwnNode.Collapsed = r.OwnNode.Level >= level;
            foreach (var r in grid.Rows.items.ToArray())
                if (r.OwnNode != null && r.Index >= 0 && r.OwnNode.Level < level) r.OwnNode.Collapsed = false;
        }
    }
}
