/*
 * Describes one new or reply mail, collects temporary attachments, hands everything to a mail
 * module in Start and cleans up when that module reports completion. Start may succeed once; it
 * subscribes to the module's Done event and passes the job as user state, so OnMailDone can pick
 * out its own completion, update attachments, raise Completed and dispose the job.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Interop.Kanzleiorganisation
{
	public sealed class MailJob : MarshalByRefObject, IDisposable
	{
		private List<Kanzlei.TempAttachment> attachments;
		private IMailModul htmlMail;
		private bool started;

		/// <summary>
		/// Shared by both public constructors: one builds a new mail with a subject, the other a
		/// reply based on OrigMailFile.
		/// </summary>
		private MailJob(int bereichNr, string adresscode, string to, string cc, string bcc, object userState)
		{
			this.BereichNr = bereichNr;
			this.To = to;
			this.Cc = cc;
			this.Bcc = bcc;
			this.Adresscode = adresscode;
			this.UserState = userState;
		}

		public MailJob(int bereichNr, string adresscode, string to, string cc, string bcc, string subject, object userState) : this(bereichNr, adresscode, to, cc, bcc, userState)
		{
			Subject = subject;
		}

		public MailJob(int bereichNr, string adresscode, string to, string cc, string bcc, string origMailFile, bool deleteOrigMailFile, bool replyToAll, object userState) : this(bereichNr, adresscode, to, cc, bcc, userState)
		{
			this.OrigMailFile = origMailFile;
			this.DeleteOrigMailFile = deleteOrigMailFile;
			this.ReplyToAll = replyToAll;
		}

		public string Subject
		{
			get;
			private set;
		}

		public int BereichNr
		{
			get;
			private set;
		}

		public string To
		{
			get;
			private set;
		}

		public string Cc
		{
			get;
			private set;
		}

		public string Bcc
		{
			get;
			private set;
		}

		public string Adresscode
		{
			get;
			private set;
		}

		/// <summary>
		/// Yields nothing until an attachment is added; it walks the live list, so adding during
		/// enumeration throws InvalidOperationException.
		/// </summary>
		public IEnumerable<Kanzlei.TempAttachment> Attachments
		{
			get
			{
				if (attachments == null)
				{
					yield break;
				}
				else
				{
					foreach (var attachment in attachments)
					{
						yield return attachment;
					}
				}
			}
		}

		public bool Closed
		{
			get { return false; }
		}

		public Kanzlei.IAttachment HtmlSource
		{
			get;
			set;
		}

		public string OrigMailFile
		{
			get;
			private set;
		}

		public bool DeleteOrigMailFile
		{
			get;
			private set;
		}

		public bool ReplyToAll { get; }

		public object UserState
		{
			get;
			private set;
		}

		public void AttAttachment(Kanzlei.TempAttachment attachment)
		{
			if (attachment == null) throw new ArgumentNullException("attachment");

			if (attachments == null)
			{
				attachments = new List<Kanzlei.TempAttachment>();
			}
			attachments.Add(attachment);
		}

		public void BringToFront()
		{
			if (MailModul != null)
			{
				MailModul.BringToFront(this);
			}
		}

		public void Start(HTMLMail mail)
		{
			Start(mail, (string)null, false, false);
		}

		public void Start(HTMLMail mail, string body, bool bodyIsHtml, bool insertBody)
		{
			if (started)
			{
				throw new System.InvalidOperationException("Der MailJob wurde bereits gestartet.");
			}

			// Assigning MailModul subscribes OnMailDone before CreateMail runs, so a completion
			// raised during that call is still handled; started is set only after CreateMail
			// returns.
			MailModul = mail ?? throw new ArgumentNullException("mail");

			mail.CreateMail(
				To,
				Cc,
				Bcc,
				Adresscode,
				Subject,
				body,
				bodyIsHtml,
				insertBody,
				GetAttachmentNames(),
				BereichNr,
				0, 0,
				markImportant: false,
				disableSigning: false,
				userState: this);

			started = true;
		}

		public void Start(Kanzlei.Mailversand mail)
		{
			if (started)
			{
				throw new System.InvalidOperationException("Der MailJob wurde bereits gestartet.");
			}

			MailModul = mail ?? throw new ArgumentNullException("mail");

			mail.CreateMail(
				BereichNr,
				Adresscode,
				templateFile: null,
				to: To,
				cc: Cc,
				bcc: Bcc,
				from: null,
				originalMailFile: OrigMailFile,
				deleteOriginalMailFile: DeleteOrigMailFile,
				replyToAll: ReplyToAll,
				subject: Subject,
				body: null,
				bodyIsHtml: false,
				fileNames: GetAttachmentNames(),
				associatedFiles: null,
				associatedFilesPrinted: null,
				MarkFileAsImportant: false,
				EN3SType: 0,
				IPMImportance: 0,
				Delay: 5000,
				userState: this);

			started = true;
		}

		[Browsable(false)]
		internal IMailModul MailModul
		{
			get { return htmlMail; }
			// Moves the Done subscription from the previous module to the new one, so the job
			// never listens twice.
			set
			{
				if (htmlMail != null)
				{
					htmlMail.Done -= this.OnMailDone;
				}

				htmlMail = value;

				if (htmlMail != null)
				{
					htmlMail.Done += this.OnMailDone;
				}
			}
		}

		/// <summary>
		/// Attachments that the completion no longer lists by temp file name are removed and
		/// disposed; the rest stay for Dispose.
		/// </summary>
		private void UpdateAttachments(MailCompletedEventArgs e)
		{
			if (attachments == null) return;
			if (attachments.Count == 0) return;

			List<Kanzlei.TempAttachment> gesendet = new List<Kanzlei.TempAttachment>(attachments.Count);
			foreach (var att in attachments)
			{
				if (!e.ContainsAttachment(att.TempFileName))
				{
					gesendet.Add(att);
				}
			}
			foreach (var att in gesendet)
			{
				attachments.Remove(att);
				att.Dispose();
			}
		}

		/// <summary>
		/// Returns an empty array rather than null, as both Start overloads pass it straight to
		/// CreateMail.
		/// </summary>
		private string[] GetAttachmentNames()
		{
			if (attachments == null)
			{
				return new string[0];
			}

			string[] names = new string[attachments.Count];
			for (int i = 0; i < attachments.Count; i++)
			{
				names[i] = attachments[i].TempFileName;
			}
			return names;
		}

		/// <summary>
		/// Wird ausgelöst, wenn die Mail versendet wurde oder wenn das Versenden fehlgeschlagen ist.
		/// </summary>
		/// <remarks>
		/// Der EventHandler kann auf verschiedenen Threads ausgeführt werden.
		/// </remarks>
		public event EventHandler<MailCompletedEventArgs> Completed;

		private void RaiseCompleted(MailCompletedEventArgs e)
		{
			Completed?.Invoke(this, e);
		}

		private void OnMailDone(object sender, MailCompletedEventArgs e)
		{
			// A module may finish several jobs, so only events whose UserState is this exact
			// instance are handled, after which the job disposes itself.
			if (e.UserState == this)
			{
				UpdateAttachments(e);
				RaiseCompleted(e);
				((IDisposable)this).Dispose();
			}
		}

		/// <summary>
		/// Disposes every remaining attachment and drops the Done subscription; htmlMail itself
		/// stays set.
		/// </summary>
		void IDisposable.Dispose()
		{
			if (this.attachments != null)
			{
				this.attachments.ForEach(delegate (Kanzlei.TempAttachment ta) { ta.Dispose(); });
			}
			if (htmlMail != null)
			{
				htmlMail.Done -= this.OnMailDone;
			}
		}
	}
}
