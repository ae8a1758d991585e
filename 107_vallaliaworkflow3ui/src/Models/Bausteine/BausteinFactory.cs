/*
 * Builds the catalogue of text bricks once, in the static constructor. AllBricks is a flat list of
 * the insertable constants and variable templates, while BrickTree holds root group nodes whose
 * Nodes lists form the browsable hierarchy. A fixed root of user values is created first, and then
 * the group and field attributes declared on WorkflowItemModel and WorkflowModel are read by
 * reflection. AddToFieldsList attaches groups under parents found with FindNode and places each
 * child with AddSorted, so siblings end up in case-insensitive name order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace vallalia.workflow3.ui.Models.Bausteine
{
    internal static class BausteinFactory
    {
        #region Public Properties

        /// <summary>
        /// Only leaves are added here; group nodes live solely in BrickTree.
        /// </summary>
        public static List<ITextbaustein> AllBricks { get; }

        public static List<ITextbaustein> BrickTree { get; }

        #endregion

        #region Public Methods and Operators

        static BausteinFactory()
        {
            AllBricks = new List<ITextbaustein>();
            BrickTree = new List<ITextbaustein>();

            // FindNode can find id 3 like any other group, so an attributed group or field whose
            // parent or group id is 3 lands under this node.
            var root = new AttributeNode(3, "Benutzerwerte","Konstanten und Variablen","8B0000", isGlobal: true);


            var txt = new ConstantTemplate(301, "Freitext", "Ein Text beliebigen Inhalts", VariableFieldTypes.Text, "C0C0C0", false, null);
            root.Nodes.Add(txt);
            AllBricks.Add(txt);

            
            txt = new ConstantTemplate(303, "Platzhalter", "Ein Textfeld, dass erst beim Buchen erfragt wird",
                VariableFieldTypes.Text,
                "8B0000", true, null);

            root.Nodes.Add(txt);
            AllBricks.Add(txt);

            txt = new Constant(304, "Leerzeichen", "Das Leerzeichen", VariableFieldTypes.Text, "C0C0C0", " ", 0xF141);
            root.Nodes.Add(txt);
            AllBricks.Add(txt);

            txt = new Constant(305, "Umbruch", "Der Zeilenumbruch", VariableFieldTypes.Text, "C0C0C0", "\r\n", 0xF142);
            root.Nodes.Add(txt);
            AllBricks.Add(txt);


            // Added before the reflected roots, so it stays first in BrickTree.
            BrickTree.Add(root);

            // Document attributes are processed before workflow attributes; a group from the
            // second call can attach to a node created by the first, because FindNode searches the
            // whole tree.
            AddToFieldsList(typeof (WorkflowItemModel), BrickOrigin.Document);
            AddToFieldsList(typeof(WorkflowModel), BrickOrigin.Workflow);
            
        }

        private static void AddToFieldsList(Type x, BrickOrigin origin)
        {
            // Groups are pre-sorted by lower-cased name, so roots are appended in that order and
            // children reach AddSorted in that order too.
            var groups = x.GetCustomAttributes(typeof (VariableGroupAttribute), false)
                .OfType<VariableGroupAttribute>()
                .OrderBy(a => a.Name.ToLowerInvariant()).ToList();

            if (groups.Count == 0)
            {
                // Either exception escapes the static constructor, so any later use of the factory
                // fails with a TypeInitializationException.
                throw new InvalidOperationException("Object muss VariableAttribute attributiert sein");
            }

            var roots = groups.Where(n => n.ParentId == 0).ToList();
            if (roots.Count == 0)
            {
                throw new InvalidOperationException("Object muss Root-DocumentFieldGroup attributiert sein");
            }


            //=> apply root nodes
            foreach (var rootDfg in roots)
            {
                BrickTree.Add(new AttributeNode(rootDfg));
            }

            // Roots are removed by id, so a non-root group that shares an id with a root is
            // dropped as well.
            groups.RemoveAll(i => roots.Any(r => r.Id == i.Id));

            //=> apply nodes
            var pending = groups;
            bool attached;
            // Because of the name ordering, a child can come before its parent. Each pass attaches
            // what it can and retries the rest, stopping when a pass attaches nothing. For
            // example, with A (parent 7) and B (id 7, parent 1), pass one defers A and attaches B,
            // and pass two attaches A.
            do
            {
                attached = false;
                var remaining = new List<VariableGroupAttribute>();
                foreach (var dfg in pending)
                {
                    // A child whose parent is not attached yet is retried in a later pass; groups
                    // that never find their parent end up orphaned and are only traced.
                    var node = FindNode(BrickTree, dfg.ParentId);

                    if (node != null)
                    {
                        AddSorted(node, new AttributeNode(dfg));
                        attached = true;
                    }
                    else
                    {
                        remaining.Add(dfg);
                    }
                }
                pending = remaining;
            } while (attached && pending.Count > 0);

            foreach (var dfg in pending)
            {
                Trace.TraceWarning(dfg.Name + " is orphaned node");
            }

            // Only public properties are scanned; a property may carry several field attributes,
            // and each becomes its own VariableTemplate.
            foreach (var propertyInfo in x.GetProperties())
            {
                var fields = propertyInfo.GetCustomAttributes(typeof(VariableFieldAttribute), false)
                    .OfType<VariableFieldAttribute>().ToList();

                if (fields.Count == 0) continue;

                foreach (var field in fields.OrderBy(a=>a.Name.ToLowerInvariant()))
                {
                    var node = FindNode(BrickTree, field.GroupId);
                    if (node != null)
                    {
                        // The template takes its Typ from the group it is placed in, not from the
                        // field attribute.
                        var v = new VariableTemplate(field, origin,node.Typ,field.IsGlobal);
                        AllBricks.Add(v);
                        AddSorted(node, v);
                    }
                    else
                    {
                        Trace.TraceWarning(field.Name + " is orphaned leaf");
                    }
                }
            }
        }

        /// <summary>
        /// Inserts before the first sibling whose name compares greater, ignoring case, so equal
        /// names keep their arrival order. For siblings [Alpha, Gamma], a child named beta goes to
        /// index 1, and one named Zeta is appended.
        /// </summary>
        private static void AddSorted(AttributeNode parent,ITextbaustein child)
        {
            for (var f = 0; f < parent.Nodes.Count; f++)
            {
                if (string.Compare(parent.Nodes[f].Name, child.Name,StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    parent.Nodes.Insert(f, child);
                    return;
                }
            }

            parent.Nodes.Add(child);
        }
        
        /// <summary>
        /// Searches group nodes depth-first, checking each node before its children. With duplicate
        /// ids, the first match in BrickTree order wins; null means no group has the id.
        /// </summary>
        private static AttributeNode FindNode(IEnumerable<ITextbaustein> nodes, int id)
        {
            foreach (var node in nodes.OfType<AttributeNode>())
            {
                if (id == node.Id)
                { 
                    return node;
                }

                var found = FindNode(node.Nodes, id);
                if (found != null)
                {
                    return found;
                }

            }
            return null;
        }
        #endregion
    }
}
