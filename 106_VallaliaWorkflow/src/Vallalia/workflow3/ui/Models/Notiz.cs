/*
 * Presents one WorkflowTextzeile as an editable note for the UI, exposing it through IPostIt and
 * writing edits straight into that row. Every edit path goes through CheckChangesAllowed, which
 * combines the fixed read-only flag with an optional caller callback. Setters skip unchanged
 * values, then write to the row and raise PropertyChanged.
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
	internal sealed class Notiz : PropertyChangedNotifierObject, IPostIt, IHasHelp
	{
		private readonly Func<bool>? checkChangesAllowed;
		private readonly IWorkflowUser? author;
		private readonly WorkflowTextzeile textzeile;

		/// <summary>
		/// Wraps an existing row and defaults to editable; the row's Changed flag is left as it is.
		/// </summary>
		public Notiz(WorkflowTextzeile workflowTextzeile, IWorkflowUser? author, Func<bool>? checkChangesAllowed = null, bool isReadOnly = false)
		{
			textzeile = workflowTextzeile;
			this.author = author;
			this.checkChangesAllowed = checkChangesAllowed;
			IsReadOnly = isReadOnly;
		}

		/// <summary>
		/// Creates a new row marked Changed, stamped with the current local time and the author's
		/// name. Unlike the other constructor, it defaults to read-only.
		/// </summary>
		public Notiz(string text, IWorkflowUser? author, WorkflowTextzeilenTyp typ, int laufendeNummer, Func<bool>? checkChangesAllowed = null, bool isReadonly = true)
		{
			textzeile = new WorkflowTextzeile
			{
				Text = text,
				TextzeilenTyp = typ,
				Changed = true,
				LaufendeNummer = laufendeNummer,
				DokumentationsDatum = DateTime.Now,
				AnwenderName = author?.NameVorname
			};
			this.author = author;
			this.checkChangesAllowed = checkChangesAllowed;
			IsReadOnly = isReadonly;
		}

		internal WorkflowTextzeile Textzeile => textzeile;

		#region IHasHelp Members

		public string HelpTopic => "PostIts";

		#endregion

		#region IPostIt Members

		/// <summary>
		/// Prefers the live author's name, then the name stored on the row; the null-forgiving
		/// operator lets the result still be null when both are missing.
		/// </summary>
		public string Author => author?.NameVorname ?? textzeile.AnwenderName ?? null!;
		/// <summary>
		/// Returns 0 when the note was built without an author object.
		/// </summary>
		public long AuthorNo => author?.Nummer ?? 0;
		public DateTime Creation => textzeile.DokumentationsDatum;
		public int LaufendeNummer => textzeile.LaufendeNummer;
		public bool IsReadOnly { get; }
		public bool IsChanged => textzeile.Changed;

		object IPostIt.DbObject => textzeile;

		public bool IsDeleted
		{
			get => textzeile.Geloescht;
			set
			{
				if (value == textzeile.Geloescht)
				{
					return;
				}

				if (!CheckChangesAllowed())
				{
					return;
				}

				textzeile.Geloescht = value;
				OnPropertyChanged(nameof(IsDeleted));
			}
		}

		public bool CheckChangesAllowed()
		{
			// Example: IsReadOnly false with no callback gives true, while IsReadOnly true gives
			// false without the callback ever being called.
			return !IsReadOnly && (checkChangesAllowed == null || checkChangesAllowed());
		}

		public string Message
		{
			get => textzeile.Text;
			set
			{
				if (value == textzeile.Text)
				{
					return;
				}

				if (!CheckChangesAllowed())
				{
					return;
				}

				textzeile.Text = value;
				OnPropertyChanged(nameof(Message));
			}
		}

		#endregion
	}
}
