/*
 * Workflow object that owns text lines, positions and review entries, and derives its overall
 * review status. Each child placed in it is bound back to this item by the same steps: BeginInit,
 * set WorkflowObjekt and WorkflowObjektLoaded, then EndInit. Each text line gets a running number
 * per line type, one above the highest present. GetPruefungStatus checks in a fixed order (any
 * rejection, too few assigned reviewers, open mandatory reviewers, then enough approvals against
 * PrueferAnzahl) and returns a German explanation with each result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Rechnungswesen;

namespace Vallalia.Workflow
{
    [Serializable]
    public class WorkflowItem : WorkflowObjekt
    {
        private readonly List<WorkflowTextzeile> textzeilen = new List<WorkflowTextzeile>();

        private readonly List<WorkflowPosition> positionen = new List<WorkflowPosition>();

        private readonly PruefungCollection pruefungen = new PruefungCollection();

        public WorkflowItem()
        {
        }

        public IReadOnlyList<WorkflowTextzeile> Textzeilen => this.textzeilen;

        /// <summary>
        /// Clears first, so if an element is null the list is left empty, and elements before it
        /// are already bound to this item.
        /// </summary>
        public void SetTextzeilen(IEnumerable<WorkflowTextzeile> items)
        {
            this.textzeilen.Clear();
            foreach (var x in items ?? throw new ArgumentNullException(nameof(items)))
            {
                if (x == null)
                    throw new ArgumentException("Die Auflistung der Textzeilen darf kein null-Element enthalten.",
                        nameof(items));
                x.BeginInit();
                x.WorkflowObjekt = this;
                x.WorkflowObjektLoaded = true;
                x.EndInit();
            }

            this.textzeilen.AddRange(items);
        }

        /// <summary>
        /// Builds an already bound line, numbered by GetNextLaufendeNummer before it is added, with
        /// both dates set to now; without an author, ErstelltVon and AnwenderName stay null.
        /// </summary>
        public WorkflowTextzeile AddTextzeile(WorkflowTextzeilenTyp typ, string text, IWorkflowUser author = null)
        {
            var line = new WorkflowTextzeile
            {
                WorkflowObjekt = this,
                WorkflowObjektLoaded = true,
                TextzeilenTyp = typ,
                Text = text,
                LaufendeNummer = this.GetNextLaufendeNummer(typ),
                DokumentationsDatum = DateTime.Now,
                ErstelltAm = DateTime.Now,
                ErstelltVon = author?.DbKennung,
                AnwenderName = author?.NameVorname
            };
            this.textzeilen.Add(line);
            return line;
        }

        /// <summary>
        /// Binds the given line but keeps its own LaufendeNummer; nothing here renumbers it.
        /// </summary>
        public void AddTextzeile(WorkflowTextzeile item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            item.BeginInit();
            item.WorkflowObjekt = this;
            item.WorkflowObjektLoaded = true;
            item.EndInit();
            this.textzeilen.Add(item);
        }

        /// <summary>
        /// Gaps are not reused: lines of this type numbered 1 and 3 give 4, and no lines of the
        /// type give 1.
        /// </summary>
        public int GetNextLaufendeNummer(WorkflowTextzeilenTyp typ)
        {
            var max = 0;
            foreach (var x in this.textzeilen)
            {
                if (x.TextzeilenTyp == typ && x.LaufendeNummer > max)
                    max = x.LaufendeNummer;
            }

            return max + 1;
        }

        /// <summary>
        /// Returned directly, so callers add and remove reviews on this collection; reviews added
        /// this way are bound only by SetOwnerObjekt.
        /// </summary>
        public PruefungCollection Pruefungen => this.pruefungen;

        public IReadOnlyList<WorkflowPosition> Positionen => this.positionen;

        public void SetPositionen(IEnumerable<WorkflowPosition> items)
        {
            this.positionen.Clear();
            foreach (var x in items ?? throw new ArgumentNullException(nameof(items)))
            {
                if (x == null)
                    throw new ArgumentException("Die Auflistung der Positionen darf kein null-Element enthalten.",
                        nameof(items));
                x.BeginInit();
                x.WorkflowObjekt = this;
                x.WorkflowObjektLoaded = true;
                x.EndInit();
            }

            this.positionen.AddRange(items);
        }

        /// <summary>
        /// Explicit cast: a group of another WorkflowPrueferGruppe type held in the base throws
        /// InvalidCastException on read.
        /// </summary>
        public new PrueferGruppe PrueferGruppe
        {
            get => (PrueferGruppe)base.PrueferGruppe;
            set
            {
                base.PrueferGruppe = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void SetOwnerObjekt()
        {
            foreach (var text in this.Textzeilen)
            {
                text.BeginInit();
                text.WorkflowObjekt = this;
                text.WorkflowObjektLoaded = true;
                text.EndInit();
            }

            foreach (var position in this.Positionen)
            {
                position.BeginInit();
                position.WorkflowObjekt = this;
                position.WorkflowObjektLoaded = true;
                position.EndInit();
            }

            foreach (var pruef in this.Pruefungen)
            {
                pruef.BeginInit();
                pruef.WorkflowObjekt = this;
                pruef.WorkflowObjektLoaded = true;
                pruef.EndInit();
            }
        }

        public WorkflowPruefStatus GetPruefungStatus()
        {
            return this.GetPruefungStatus(out _);
        }

        public WorkflowPruefStatus GetPruefungStatus(out string explanation)
        {
            // A single rejection decides the result, whatever the other entries say.
            var abgelehntUser = this.Pruefungen.FirstOrDefault(x => x.PruefStatus == WorkflowPruefStatus.Abgelehnt);
            if (abgelehntUser != null)
            {
                explanation = abgelehntUser.PrueferName + " hat abgelehnt.";
                return WorkflowPruefStatus.Abgelehnt;
            }
            // Fewer entries than PrueferAnzahl means the review is still in progress; the
            // explanation tells a missing group apart from too few assigned reviewers.
            if (this.PrueferAnzahl > this.Pruefungen.Count)
            {
                explanation = this.PrueferGruppe == null ? "Es ist keine Prüfergruppe zugeordnet" : "Nicht genügend Prüfer zugewiesen.";
                return WorkflowPruefStatus.InBearbeitung;
            }
            // Mandatory reviewers with no Status yet block approval even when enough others have
            // agreed.
            var notOkPruefer = this.Pruefungen.Where(x => x.PflichtPruefer && !x.Status.HasValue).ToList();
            switch (notOkPruefer.Count)
            {
                case 0:
                    break;
                case 1:
                    explanation = "Pflichtprüfer " + notOkPruefer[0].User.NummerNameVorname + " hat noch nicht zugestimmt.";
                    return WorkflowPruefStatus.InBearbeitung;
                default:
                    explanation = $"{notOkPruefer.Count} Pflichtprüfer haben noch nicht zugestimmt.";
                    return WorkflowPruefStatus.InBearbeitung;
            }

            var acceptedCount = this.Pruefungen.Count(x => x.PruefStatus == WorkflowPruefStatus.Bestätigt);
            // With PrueferAnzahl 0 this check always passes, giving Bestätigt once no rejection
            // and no open mandatory reviewer remain.
            if (acceptedCount >= this.PrueferAnzahl)
            {
                explanation =  this.PrueferAnzahl switch
                {
                    0 => "Es wird kein Prüfer benötigt, die Prüfung ist erfolgreich.",
                    1 => "Der benötigte Prüfer hat zugestimmt.",
                    _ => $"Die benötigten {this.PrueferAnzahl} Prüfer haben zugestimmt."
                };
                return WorkflowPruefStatus.Bestätigt;
            }

            // Example: PrueferAnzahl 3 with two Bestätigt entries returns InBearbeitung with "Erst
            // 2 der benötigten 3 Prüfer haben bisher zugestimmt."
            explanation = acceptedCount switch
            {
                0 => this.PrueferAnzahl == 1
                        ? "Der eine benötigte Prüfer hat noch nicht zugestimmt."
                        : $"Keiner der benötigten {this.PrueferAnzahl} Prüfer hat bisher zugestimmt.",
                1 => $"Erst einer der benötigten {this.PrueferAnzahl} Prüfer hat bisher zugestimmt.",
                _ => $"Erst {acceptedCount} der benötigten {this.PrueferAnzahl} Prüfer haben bisher zugestimmt."
            };
            return WorkflowPruefStatus.InBearbeitung;
        }
    }
}
