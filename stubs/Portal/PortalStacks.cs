// Part of the portal stand-in (PortalServer.cs): the document stacks the portal keeps for a firm portal's clients
// with the processing states each went through, answered to the stack-status script getBMStatus.php and removed
// through deleteStapel.php, and the session keep-alive alive.php.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml;

namespace Vallalia.Stubs.Portal
{
    /// <summary>A document stack of a client on the portal and the processing states it reached (state number, time).</summary>
    public sealed class PortalStack
    {
        public string Portal { get; set; }
        public string Mandant { get; set; }
        public uint Number { get; set; }
        public List<KeyValuePair<byte, DateTime>> States { get; } = new List<KeyValuePair<byte, DateTime>>();
    }

    public sealed partial class PortalServer
    {
        private readonly List<PortalStack> _stacks = new List<PortalStack>();

        public PortalStack AddStack(PortalStack stack)
        {
            lock (_stacks) _stacks.Add(stack);
            return stack;
        }

        /// <summary>The answer to the stack and keep-alive scripts; null for another script.</summary>
        private string AnswerStacks(string script, NameValueCollection query)
        {
            if (Array.IndexOf(new[] { "getBMStatus.php", "deleteStapel.php", "alive.php" }, script) < 0)
                return null;
            var account = Session(query["sessID"]);
            if (account == null)
                return "FEHLER: session";
            if (script == "alive.php")
                return string.Empty;
            lock (_stacks)
            {
                var own = _stacks.FindAll(s => string.Equals(s.Portal, account.Portal, StringComparison.OrdinalIgnoreCase) && s.Mandant == account.Mandant);
                if (script == "deleteStapel.php")
                {
                    var stack = own.Find(s => s.Number.ToString() == query["stapel"]);
                    if (stack == null)
                        return "FEHLER: Stapel " + query["stapel"];
                    _stacks.Remove(stack);
                    return string.Empty;
                }
                var doc = new XmlDocument();
                var root = doc.AppendChild(doc.CreateElement("BMStatus"));
                foreach (var stack in own)
                {
                    var node = Add(root, "Stapel");
                    Add(Add(node, "Header"), "Nummer", stack.Number.ToString());
                    var states = Add(node, "Statuse");
                    foreach (var state in stack.States)
                    {
                        var status = Add(states, "Status");
                        Add(status, "ID", state.Key.ToString());
                        Add(status, "Timestamp", ((long)(state.Value.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds).ToString());
                    }
                }
                return doc.OuterXml;
            }
        }
    }
}
