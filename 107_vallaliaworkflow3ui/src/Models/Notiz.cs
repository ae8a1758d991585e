/*
 * Wraps a WorkflowTextzeile as a note view model that exposes its text, author, creation time and
 * deletion flag to the UI. One constructor wraps an existing line. The other builds a new line
 * that is already flagged as changed, is stamped with the current time and is read-only by
 * default. Edits to Message and IsDeleted both go through CheckChangesAllowed. A rejected edit is
 * dropped silently, with no exception and no change notification.
 */
using System;
using Vallalia;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using Vallalia.Workflow;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// ViewModel für eine Notiz
    /// </summary>
    internal sealed class Notiz : PropertyChangedNotifierObject, IPostIt, IHasHelp
    {
        /// <summary>
        /// Optional extra permission check; when null, only IsReadOnly decides whether edits are
        /// allowed.
        /// </summary>
        private readonly Func<bool> checkChangesAllowed;
        private readonly IWorkflowUser author;
        private readonly WorkflowTextzeile textzeile;

        /// <summary>
        /// Erstellt eine Notiz zu einer vorhandenen Textzeile
        /// </summary>
        /// <param name="workflowTextzeile">Workflowtextzeile</param>
        /// <param name="author">Bearbeiter</param>
        /// <param name="checkChangesAllowed">Überprüfungs Delegate</param>
        /// <param name="isReadOnly">Bearbeiten möglich oder nicht</param>
        public Notiz(WorkflowTextzeile workflowTextzeile, IWorkflowUser author, Func<bool> checkChangesAllowed = null, bool isReadOnly = false)
        {
            textzeile = workflowTextzeile;
            this.author = author;
            this.checkChangesAllowed = checkChangesAllowed;
            IsReadOnly = isReadOnly;
        }

        /// <summary>
        /// Notiz für eine Dokumentation erstellen
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="author">Author der Änderung</param>
        /// <param name="typ">Typ der Textzeile</param>
        /// <param name="laufendeNummer">Laufende Nummer der Textzeile</param>
        /// <param name="checkChangesAllowed">Prüfungsdelegate</param>
        /// <param name="isReadonly">Bearbeiten möglich oder nicht</param>
        public Notiz(string text, IWorkflowUser author, WorkflowTextzeilenTyp typ, int laufendeNummer, Func<bool> checkChangesAllowed = null, bool isReadonly = true)
        {
            // The new line starts with Changed = true, so IsChanged is true right away;
            // AnwenderName stays null when author is null.
            textzeile = new WorkflowTextzeile
            { Text = text, TextzeilenTyp = typ, Changed = true, LaufendeNummer = laufendeNummer, DokumentationsDatum = DateTime.Now, AnwenderName = author?.NameVorname };
            this.author = author;
            this.checkChangesAllowed = checkChangesAllowed;
            IsReadOnly = isReadonly;
        }

        public string HelpTopic => "PostIts";

        internal WorkflowTextzeile Textzeile => textzeile;
        /// <summary>
        /// Prefers the live user's name and falls back to the name stored on the line, for example
        /// when an existing line is wrapped without an author object.
        /// </summary>
        public string Author => author?.NameVorname ?? textzeile.AnwenderName;
        /// <summary>
        /// Yields 0 when no author object was given.
        /// </summary>
        public long AuthorNo => author?.Nummer ?? 0;
        public DateTime Creation => textzeile.DokumentationsDatum;
        public int LaufendeNummer => textzeile.LaufendeNummer;
        public bool IsReadOnly { get; }
        public bool IsChanged => textzeile.Changed;
        /// <summary>
        /// Returns the wrapped line itself, so IPostIt callers see the same instance that Message
        /// and IsDeleted modify.
        /// </summary>
        object IPostIt.DbObject => textzeile;

        public bool IsDeleted
        {
            get => textzeile.Geloescht;
            set
            {
                // Comparing first means assigning the current value neither runs the permission
                // delegate nor raises PropertyChanged.
                if (value == textzeile.Geloescht) return;
                if (!CheckChangesAllowed()) return;
                textzeile.Geloescht = value;
                OnPropertyChanged(nameof(IsDeleted));
            }
        }

        /// <summary>
        /// Überprüft, ob Änderungen zugelässig sind
        /// </summary>
        /// <returns>true, wenn Änderungen erlaubt sind</returns>
        public bool CheckChangesAllowed()
        {
            // Short-circuits: a read-only note returns false without calling the delegate. With
            // IsReadOnly false and no delegate the result is true; a delegate returning false
            // vetoes the edit.
            return !IsReadOnly && (checkChangesAllowed == null || checkChangesAllowed());
        }

        public string Message
        {
            get => textzeile.Text;
            set
            {
                if (value == textzeile.Text) return;
                if (!CheckChangesAllowed()) return;
                textzeile.Text = value;
                OnPropertyChanged(nameof(Message));
            }
        }
    }
}
