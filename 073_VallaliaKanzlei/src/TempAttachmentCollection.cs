using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Remoting.Lifetime;
using Vallalia.ApplicationServices;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Eine Auflistung für kurzlebige Anhänge.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface", Justification = "Nur IEnumerable<TempAttachment> ist nötig.")]
	[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Aufruf des Enumerator OK.")]
	[DebuggerDisplay("Count: {attachments.Count}")]
	public sealed class TempAttachmentCollection : IEnumerable<TempAttachment>, IDisposable
	{
		/// <summary>
		/// Shared by all collections. 300 s keeps a copy for five minutes per renewal.
		/// </summary>
		private static TimeSpan defaultLifeTime = TimeSpan.FromSeconds(300);

		/// <summary>
		/// Weak references mean the collection does not keep a TempAttachment alive. Entries whose
		/// target was collected are skipped when enumerating and removed on lookup.
		/// </summary>
		private readonly Dictionary<IAttachment, WeakReference> attachments;

		/// <summary>Erzeugt eine leere Auflistung.</summary>
		public TempAttachmentCollection()
		{
			// Keys are matched by AttachmentKeyEqualityComparer, not by reference.
			attachments = new Dictionary<IAttachment, WeakReference>(new AttachmentKeyEqualityComparer());
		}

		/// <summary>
		/// Versucht einen im Speicher gehaltenen Anhang zurückzuerhalten.
		/// </summary>
		/// <param name="attachment">Der angeforderte Anhang.</param>
		/// <param name="tempAttachment">Der Anhang, der im Speicher gehalten wird.</param>
		/// <returns><see langword="true" /> wenn der Anhang  im Speicher gehalten wird, ansonsten <see langword="false" />.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="attachment" /> ist <see langword="null" />.</exception>
		public bool TryGetAttachment(AttachmentBase attachment, out TempAttachment tempAttachment)
		{
			if (attachment is null) {
				throw new ArgumentNullException("attachment");
			}
			return InternalGetAttachment(attachment, out tempAttachment);
		}

		/// <summary>
		/// Versucht einen im Speicher gehaltenen Anhang zurückzuerhalten.
		/// </summary>
		/// <param name="attachment">Der angeforderte Anhang.</param>
		/// <param name="tempAttachment">Der Anhang, der im Speicher gehalten wird.</param>
		/// <returns><see langword="true" /> wenn der Anhang  im Speicher gehalten wird, ansonsten <see langword="false" />.</returns>
		public bool TryGetAttachment(IAttachment attachment, out TempAttachment tempAttachment)
		{
			if (attachment is null) {
				throw new ArgumentNullException("attachment");
			}
			return InternalGetAttachment(attachment, out tempAttachment);
		}

		/// <summary>
		/// Entfernt einen Anhang aus der Liste der gehaltenen Anhänge.
		/// </summary>
		/// <param name="attachment">Der zu entfernende Anhang.</param>
		public void Remove(AttachmentBase attachment)
		{
			if (attachment is null) {
				throw new ArgumentNullException("attachment");
			}
			attachments.Remove(attachment);
		}

		/// <summary>
		/// Entfernt einen Anhang aus der Liste der gehaltenen Anhänge.
		/// </summary>
		/// <param name="attachment">Der zu entfernende Anhang.</param>
		public void Remove(IAttachment attachment)
		{
			if (attachment is null) {
				throw new ArgumentNullException("attachment");
			}
			attachments.Remove(attachment);
		}

		/// <summary>
		/// Fügt einen neuen Anhang der Liste der gehaltenen Anhänge hinzu.
		/// </summary>
		/// <param name="attachment">Der neue Anhang.</param>
		public void Add(TempAttachment attachment)
		{
			InternalAdd(attachment);
		}

		/// <summary>
		/// Die Gültigkeitsperiode der im Speicher gehaltenen Anhänge.
		/// </summary>
		public static TimeSpan DefaultLifeTime
		{
			get
			{
				return defaultLifeTime;
			}
			set
			{
				// For example, 19 s throws and 20 s is accepted.
				if (value < TimeSpan.FromSeconds(20)) {
					throw new ArgumentOutOfRangeException("value", value, "Die Lifetime der Anhänge muss mindestens 20 Sekunden betragen.");

				}
				defaultLifeTime = value;
			}
		}

		private void InternalAdd(TempAttachment attachment)
		{
			var weak = new WeakReference(attachment, false);
			RenewLease(attachment);

			// An entry with an equal key is replaced.
			attachments[attachment.Attachment] = weak;
		}

		private bool InternalGetAttachment(IAttachment attachment, out TempAttachment att)
		{
			if (attachments.TryGetValue(attachment, out WeakReference weak)) {
				att = weak.Target as TempAttachment;

				// A collected or disposed object or a missing file drops the entry.
				bool exists;
				try {
					exists = !(att is null) && att.Exists;
				}
				catch (ObjectDisposedException) {
					exists = false;
				}
				if (!exists) {
					attachments.Remove(attachment);
					return false;
				}

				// With the same Datum the copy is current and its lease is extended. Otherwise it
				// is removed and disposed, which deletes its file.
				if (att.TimeStamp == attachment.Datum) {
					RenewLease(att);
					return true;
				}

				attachments.Remove(attachment);
				att.Dispose();
			}
			att = null;
			return false;
		}

		internal static void RenewLease(TempAttachment attachment)
		{
			// Internal so that TempAttachment.Dispose can keep an undeletable copy alive. Renew
			// extends the lease to at least defaultLifeTime from now.
			var lease = (ILease)attachment.GetLifetimeService();
			if (lease is null)
				lease = (ILease)attachment.InitializeLifetimeService();
			lease.Renew(defaultLifeTime);
		}

		#region IEnumerable<TempAttachment> Members

		/// <summary>Gets an enumerator for the attachments hold in memory.</summary>
		/// <returns>Returns the enumerator instance.</returns>
		public IEnumerator<TempAttachment> GetEnumerator()
		{
			// Add, Remove and TryGetAttachment change the dictionary, so calling them while this
			// enumeration runs throws InvalidOperationException.
			foreach (WeakReference weak in attachments.Values) {
				if (weak.Target is TempAttachment attachment) {
					yield return attachment;
				}
			}
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Gibt die von dieser Instanz belegten Ressourcen wieder frei (einschließlich aller temporären Dateien).
		/// </summary>
		public void Dispose()
		{
			// Only live entries are disposed. The files of collected ones are left to their
			// finalizers.
			foreach (TempAttachment attachment in this) {
				attachment.Dispose();
			}
			attachments.Clear();
		}

		#endregion
	}
}
