using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.Specialized;
using System.Net.Mime;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Vallalia.Net.Mime;

namespace Vallalia.Net.Mail
{
	/// <summary>
	/// Represents mail body parts or attachments. The parts tree can be enumerated
	/// over its <see cref="Children"/> property.
	/// </summary>
	[DebuggerDisplay("Type: {ContentType} Id: {ContentId}")]
	public class MimeEntity : IMimeEntity, IDisposable
	{
		#region fields
		List<MimeEntity> children;
		TransferEncoding transferEncoding;
		Stream contentStream;
		string text;
		string tempFileName;
		#endregion

		#region constuctor()
		/// <summary>
		/// Initializes a new instance of the <see cref="MimeEntity"/> class.
		/// </summary>
		/// <param name="parent">The parent.</param>
		public MimeEntity(MimeEntity parent)
		{
			this.Headers = new NameValueCollection();
			this.Parent = parent;
			if (parent != null)
			{
				// A child starts with its parent's encodings, which its own headers may later
				// override.
				this.TransferEncoding = parent.TransferEncoding;
				this.Encoding = parent.Encoding;
			}
			else
			{
				this.TransferEncoding = TransferEncoding.SevenBit;
				this.Encoding = MimeMailLoader.StandardEncoding;
			}
		}
		#endregion

		#region destructor ~MimeEntity()
		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the
		/// <see cref="MimeEntity"/> is reclaimed by garbage collection.
		/// </summary>
		~MimeEntity()
		{
			Dispose(false);
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets the headers.
		/// </summary>
		/// <value>The headers.</value>
		public NameValueCollection Headers { get; private set; }

		/// <summary>
		/// Gets or sets the type of the content.
		/// </summary>
		/// <value>The type of the content.</value>
		public ContentType ContentType { get; set; }

		/// <summary>
		/// Gets the boundary.
		/// </summary>
		/// <value>The boundary.</value>
		public string Boundary
		{
			get
			{
				if (this.ContentType == null)
				{
					return null;
				}

				return this.ContentType.Boundary;
			}
		}

		/// <summary>
		/// Gets or sets the content transfer encoding.
		/// </summary>
		/// <value>The transfer encoding.</value>
		[DefaultValue(TransferEncoding.SevenBit)]
		public TransferEncoding TransferEncoding
		{
			get
			{
				// Unknown defers to the parent chain. At the root it falls back to SevenBit.
				if (transferEncoding == TransferEncoding.Unknown)
				{
					if (this.Parent == null)
					{
						return TransferEncoding.SevenBit;
					}

					return this.Parent.TransferEncoding;
				}

				return transferEncoding;
			}
			set { transferEncoding = value; }
		}

		/// <summary>
		/// Gets the parent of this entity.
		/// </summary>
		public virtual MimeEntity Parent { get; private set; }

		/// <summary>
		/// Gets the direct children.
		/// </summary>
		public IEnumerable<MimeEntity> Children
		{
			get
			{
				if (this.children != null)
				{
					foreach (MimeEntity part in this.children)
					{
						yield return part;
					}
				}
			}
		}

		/// <summary>
		/// Gets AlternateViews in a recursive behaviour.
		/// </summary>
		public IEnumerable<MimeEntity> AlternateViews
		{
			get
			{
				if (this.children != null)
				{
					foreach (MimeEntity part in this.children)
					{
						if (part.IsMultiPart)
						{
							foreach (MimeEntity entity in part.AlternateViews)
							{
								yield return entity;
							}
						}
						else
						{
							// A leaf counts as a view when it has no disposition, or when it is an
							// inline text/plain or text/html part.
							if (part.ContentDisposition == null || (part.ContentDisposition.Inline && (part.IsText || part.IsHtml)))
							{
								yield return part;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets all attachments in a recursive behaviour.
		/// </summary>
		public IEnumerable<MimeEntity> Attachments
		{
			get
			{
				if (children != null)
				{
					foreach (MimeEntity part in this.children)
					{
						// part stored as temporary file
						if (part.ContentDisposition != null && !String.IsNullOrEmpty(part.tempFileName))
						{
							yield return part;
						}

						// ask children
						foreach (MimeEntity entity in part.Attachments)
						{
							yield return entity;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the number of children.
		/// </summary>
		public int ChildCount
		{
			get
			{
				if (this.children == null)
				{
					return 0;
				}

				return this.children.Count;
			}
		}

		/// <summary>
		/// Gets or sets the content description.
		/// </summary>
		/// <value>The content description.</value>
		public string ContentDescription { get; set; }

		/// <summary>
		/// Gets or sets the content disposition.
		/// </summary>
		/// <value>The content disposition.</value>
		public ContentDisposition ContentDisposition { get; set; }

		/// <summary>
		/// Gets or sets the content id.
		/// </summary>
		/// <value>The content id.</value>
		public string ContentId { get; set; }

		/// <summary>
		/// Gets or sets the primary media type.
		/// </summary>
		/// <value>The type of the media main.</value>
		public string MediaMainType { get; set; }

		/// <summary>
		/// Gets or sets the sub media type.
		/// </summary>
		/// <value>The type of the media sub.</value>
		public string MediaSubType { get; set; }

		/// <summary>
		/// Gets or sets the content’s encoding which is used to decode a text.
		/// </summary>
		/// <value>The encoding.</value>
		public virtual Encoding Encoding { get; set; }

		/// <summary>
		/// Gets a value indicating whether this part is a multi-part.
		/// </summary>
		public bool IsMultiPart
		{
			get
			{
				// A multipart without a boundary is treated as a leaf part.
				return this.ContentType != null && MediaMainType == "multipart" &&
					!String.IsNullOrEmpty(this.ContentType.Boundary);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this entity is HTML.
		/// </summary>
		public bool IsHtml
		{
			get
			{
				return this.ContentType != null && String.Equals(this.ContentType.MediaType, "text/html",
						StringComparison.InvariantCultureIgnoreCase);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this entity is plain text.
		/// </summary>
		public bool IsText
		{
			get { return this.ContentType != null && String.Equals(this.ContentType.MediaType, "text/plain", StringComparison.InvariantCultureIgnoreCase); }
		}

		/// <summary>
		/// Gets a value indicating whether this entity is IsEmpty.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				// Any header makes a part non-empty, so only parts with no headers, content or
				// children are pruned.
				return this.contentStream == null && String.IsNullOrEmpty(this.text) &&
					(this.children == null || this.children.Count == 0) &&
					this.Headers.Count == 0;
			}
		}

		/// <summary>
		/// Gets the content stream contains all reads.
		/// </summary>
		/// <value>The content stream.</value>
		protected internal Stream ContentStream
		{
			get { return this.contentStream; }
		}
		#endregion

		#region parsing()
		/// <summary>
		/// Clears the content streams.
		/// </summary>
		protected internal void CloseContentStream()
		{
			// iterate recusive
			if (this.children != null)
			{
				foreach (MimeEntity entity in this.children)
				{
					// Children are finished before this part, so a later GetText on a child finds
					// its text already set.
					entity.CloseContentStream();
				}
			}

			// adjust my own part
			if (contentStream != null)
			{
				this.AdjustStream();

				// save string
				if (IsText || IsHtml || (!IsMultiPart && !IsAttachment))
				{
					contentStream.Position = 0;
					int length = (int)contentStream.Length;
					if (length > 0)
					{
						// convert into string
						var buffer = new byte[length];
						contentStream.Read(buffer, 0, length);
						var encoding = Encoding;
						if (encoding == null)
						{
							encoding = MimeMailLoader.StandardEncoding;
						}

						this.text = encoding.GetString(buffer);
					}
					else
					{
						this.text = String.Empty;
					}
				}

				// close underlying stream
				contentStream.Dispose();
				// Setting the field to null makes this method and AdjustStream run once per part,
				// so the 2-byte cut is never applied twice.
				contentStream = null;
			}
		}

		/// <summary>
		/// Gets the text.
		/// </summary>
		/// <returns></returns>
		internal string GetText()
		{
			if (contentStream != null)
			{
				// Closing also converts and closes the streams of all child parts.
				CloseContentStream();
			}

			return this.text;
		}

		/// <summary>
		/// Creates the attachment from the temporary mail.
		/// </summary>
		/// <returns></returns>
		internal TempMailAttachment CreateAttachment()
		{
			if (String.IsNullOrEmpty(tempFileName))
			{
				throw new InvalidOperationException("Der Anhang hat kein Dateinamen oder wurde bereits verworfen.");
			}

			var attachment = new TempMailAttachment(tempFileName, ContentType, ContentId, ContentDisposition);
			// Clearing the name hands the file over to the attachment. Dispose will then not
			// delete it, Attachments skips this part, and a second call throws.
			this.tempFileName = null;
			return attachment;
		}

		/// <summary>
		/// Adjusts the stream.
		/// </summary>
		private void AdjustStream()
		{
			if (contentStream != null)
			{
				// Only content longer than 2 bytes is shortened, so a 1- or 2-byte
				// quoted-printable body stays as it is. Because this runs before the text is read
				// and before Size is set, both see the shortened length.
				if (this.TransferEncoding == TransferEncoding.QuotedPrintable && contentStream.Length > 2)
				{
					// Um 2 Byte kürzen
					contentStream.SetLength(contentStream.Length - 2);
				}
				if (ContentDisposition != null)
				{
					ContentDisposition.Size = contentStream.Length;
				}
			}
		}

		/// <summary>
		/// Adds a new child entity.
		/// </summary>
		/// <returns>The new child.</returns>
		internal MimeEntity AddChild()
		{
			if (this.children == null)
			{
				this.children = new List<MimeEntity>();
			}

			var entity = new MimeEntity(this);
			this.children.Add(entity);
			return entity;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is attachment.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is attachment; otherwise, <c>false</c>.
		/// </value>
		public bool IsAttachment
		{
			get
			{
				if (ContentDisposition == null)
				{
					return false;
				}
				if (!String.IsNullOrEmpty(ContentDisposition.FileName))
				{
					return true;
				}
				if ("attachment".Equals(ContentDisposition.DispositionType,
					StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Gets the temp stream where the content can be read.
		/// </summary>
		/// <returns></returns>
		internal Stream GetContentStream()
		{
			// Repeated calls return the same stream, so further writes append to the existing
			// content.
			if (contentStream != null)
			{
				return contentStream;
			}
			if (!IsAttachment)
			{
				this.contentStream = new MemoryStream();
			}
			else
			{
				// get (known) file name
				string fileName;
				if (ContentDisposition != null)
				{
					fileName = Vallalia.IO.Path.FilterFileName(ContentDisposition.FileName);
				}
				else
				{
					fileName = null;
				}
				string baseFileName, extension;
				// generate temp file name
				if (!String.IsNullOrEmpty(fileName))
				{
					baseFileName = Path.GetFileNameWithoutExtension(fileName);
					extension = Path.GetExtension(fileName);
					if (String.IsNullOrEmpty(extension))
					{
						// choose an default for given media type
						extension = MimeHelper.GetExtension(ContentType != null ? ContentType.MediaType : MediaTypeNames.Application.Octet);
					}
					else
					{
						// The leading dot is dropped because the dot is added separately below.
						// For example, "report.pdf" gives base "report" and extension "pdf", and
						// Name becomes "report.pdf".
						extension = extension.Substring(1);

					}
				}
				else
				{
					// cannot guess a filename
					baseFileName = "att";
					extension = MimeHelper.GetExtension(ContentType != null ? ContentType.MediaType : MediaTypeNames.Application.Octet);
				}

				if (ContentType != null)
				{
					// The content type name is set from the base name and extension, not from the
					// raw disposition file name.
					ContentType.Name = baseFileName + "." + extension;
				}

				// prepare temporary file
				this.tempFileName = Vallalia.IO.Path.CreateTempFileName(Path.GetTempPath(), baseFileName, extension);
				// FileShare.Read lets the file be opened for reading while it is still being
				// written.
				this.contentStream = new FileStream(tempFileName, FileMode.Create,
					FileAccess.ReadWrite, FileShare.Read, 16384);
			}

			return contentStream;
		}

		/// <summary>
		/// Removes the empty entities.
		/// </summary>
		internal void RemoveEmptyEntities()
		{
			if (this.children == null)
			{
				return;
			}

			var removes = new List<MimeEntity>();
			// Each child is pruned bottom-up first, so a part whose children were all removed can
			// itself count as empty. Removals are collected and applied afterwards because the
			// list cannot change during the foreach.
			foreach (MimeEntity entity in this.children)
			{
				entity.RemoveEmptyEntities();
				if (entity.IsEmpty)
				{
					removes.Add(entity);
				}
			}
			foreach (MimeEntity entity in removes)
			{
				this.children.Remove(entity);
			}
		}
		#endregion

		#region IDisposable Members
		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// Streams are closed only on an explicit Dispose. The temporary file is deleted on
			// both paths, including from the finalizer.
			if (disposing)
			{
				// clean
				CloseContentStream();
				if (this.children != null)
				{
					foreach (MimeEntity entity in this.children)
					{
						entity.Dispose();
					}
				}
			}
			if (!String.IsNullOrEmpty(tempFileName))
			{
				Vallalia.IO.Path.TryDeleteFile(tempFileName, true);
				this.tempFileName = null;
			}
		}
		#endregion
	}
}
