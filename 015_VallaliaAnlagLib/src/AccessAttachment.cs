/*
 * Wraps a MandantAttachment together with a Buchungsart and presents it through IAttachment as a
 * read-only attachment. Id, name, size and creation date come from the wrapped object. The setters
 * throw NotSupportedException, rename and delete are reported as not allowed, and the local file
 * name is empty. The object serves as its own attachment container, and its transaction methods do
 * nothing.
 */
using System;

using Vallalia.ApplicationServices;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
	[Serializable]
	public class AccessAttachment : IAttachment, IAttachmentContainer, ITransactableObject
	{
		private MandantAttachment mandantAttachment;
		private int buchungsart;

		public AccessAttachment(MandantAttachment mandantAttachment, int buchungsart)
		{
			// Rejecting null here is what lets every property dereference mandantAttachment
			// without further checks.
			if (mandantAttachment == null)
				throw new ArgumentNullException("mandantAttachment");

			this.mandantAttachment = mandantAttachment;
			this.buchungsart = buchungsart;
		}

		public int MandAttachmentId
		{
			get { return mandantAttachment.Id; }
		}

		public int Buchungsart
		{
			get {return buchungsart; }
		}

		public MandantAttachment MandantAttachment
		{
			get { return mandantAttachment; }
		}

		DateTime IAttachment.Datum
		{
			get { return mandantAttachment.ErstelltAm; }
		}

		/// <summary>
		/// Returns the same id as MandAttachmentId, widened to Int64 for the interface.
		/// </summary>
		Int64 IAttachment.Id
		{
			get { return mandantAttachment.Id; }
		}

		string IAttachment.FileName
		{
			get { return mandantAttachment.Name; }
			set { throw new NotSupportedException(); }
		}

		Int32 IAttachment.Size
		{
			get { return mandantAttachment.Size; }
		}

		string IAttachment.LocalFileName
		{
			get { return string.Empty; }
		}

		bool IAttachment.IsDeleted
		{
			get { return false; }
			set { throw new NotSupportedException(); }
		}

		bool IAttachment.RenameAllowed
		{
			get { return false; }
		}

		bool IAttachment.DeleteAllowed
		{
			get { return false; }
		}

		IAttachment IAttachmentContainer.Attachment
		{
			get { return this; }
		}

		void ITransactableObject.Begin()
		{
		}

		void ITransactableObject.Commit()
		{
		}

		void ITransactableObject.Rollback()
		{
		}
	}
}
