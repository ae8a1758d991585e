/*
 * Adapts TX Text Control field objects to the library's ITx* interfaces. Each wrapper keeps the
 * component object it was built with in a readonly field and forwards its members to it, so
 * changes made through the wrapper land directly in the document. Subclasses pass their specific
 * field to the base constructor, so the shared ITxTextField members work on the same object. The
 * link wrapper also caches a wrapper for its current target.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20 {

	#region internal classes
	internal class InternalTextField : ITxTextField {
		private readonly TextField internalField;

		/// <summary>
		/// The null check also covers every subclass, because each one passes its argument here
		/// before storing it.
		/// </summary>
		internal InternalTextField(TextField internalField) {
			if (internalField == null) {
				throw new ArgumentNullException("internalField");
			}
			this.internalField = internalField;
		}

		internal TextField InternalField {
			get {
				return this.internalField;
			}
		}

		#region ITxTextField Members

		public int ID {
			get {
				return this.internalField.ID;
			}
			set {
				this.internalField.ID = value;
			}
		}

		[Browsable(false)]
		public string Name {
			get {
				return this.internalField.Name;
			}
			set {
				this.internalField.Name = value;
			}
		}

		[Browsable(false)]
		public string Text {
			get {
				return this.internalField.Text;
			}
			set {
				this.internalField.Text = value;
			}
		}

		[Browsable(false)]
		public int Start {
			get {
				return this.internalField.Start;
			}
		}

		[Browsable(false)]
		public int Length {
			get {
				return this.internalField.Length;
			}
		}

		public Rectangle Bounds {
			get {
				return this.internalField.Bounds;
			}
		}

		/// <summary>
		/// Returns the component's own result unchanged.
		/// </summary>
		public bool ScrollTo() {
			return this.internalField.ScrollTo();
		}

		#endregion
	}

	internal class InternalDocumentTarget : InternalTextField, ITxDocumentTarget {
		private readonly DocumentTarget internalTarget;

		/// <summary>
		/// A null target is rejected by the base constructor with an ArgumentNullException before
		/// this field is set.
		/// </summary>
		internal InternalDocumentTarget(DocumentTarget internalTarget) : base(internalTarget) {
			this.internalTarget = internalTarget;
		}

		internal DocumentTarget InternalTarget {
			get {
				return this.internalTarget;
			}
		}

		#region ITxDocumentTarget Members
		public string TargetName {
			get {
				return this.internalTarget.TargetName;
			}
			set {
				this.internalTarget.TargetName = value;
			}
		}

		#endregion
	}

	internal class InternalDocumentLink : InternalTextField, ITxDocumentLink {
		private readonly DocumentLink internalLink;
		/// <summary>
		/// Cached wrapper for the link's current target. It is compared by reference against the
		/// component's target before it is reused.
		/// </summary>
		private InternalDocumentTarget documentTarget;

		internal InternalDocumentLink(DocumentLink internalLink)
			: base(internalLink) {
			this.internalLink = internalLink;
		}

		internal DocumentLink InternalLink {
			get {
				return this.internalLink;
			}
		}

		ITxDocumentTarget ITxDocumentLink.DocumentTarget {
			get {
				return this.DocumentTarget;
			}
			set {
				// A value that is neither null nor an InternalDocumentTarget is ignored, and the
				// link keeps its current target.
				if (value == null || value is InternalDocumentTarget) {
					this.DocumentTarget = value as InternalDocumentTarget;
				}
			}
		}

		#region ITxDocumentLink Members
		/// <summary>
		/// Gets or sets the document target of this ITxDocumentLink.
		/// </summary>
		public InternalDocumentTarget DocumentTarget {
			// Wraps the component's target lazily and caches the wrapper, so repeated reads return
			// the same object while the link keeps its target. The cache is replaced when the
			// component's target changes by other means.
			get {
				if (this.internalLink.DocumentTarget != null) {
					// A new wrapper is built when no wrapper is cached yet, or when the cached one
					// wraps a different DocumentTarget than the one the component now holds.
					if (this.documentTarget == null || !object.ReferenceEquals(this.documentTarget.InternalTarget, this.internalLink.DocumentTarget)) {
						this.documentTarget = new InternalDocumentTarget(this.internalLink.DocumentTarget);
					}
					return this.documentTarget;
				}
				return null;
			}
			set {
				if (value == null) {
					this.documentTarget = null;
					this.internalLink.DocumentTarget = null;
					return;
				}

				// The cache is cleared before the component is changed. If the assignment below
				// throws, the getter then rebuilds the wrapper from whatever target the component
				// still holds.
				this.documentTarget = null;
				this.internalLink.DocumentTarget = value.InternalTarget;
				// The caller's own wrapper is cached. The next read returns that same instance for
				// as long as the component's target is its InternalTarget.
				this.documentTarget = value;
			}
		}

		#endregion
	}

	internal class InternalPageNumberField : InternalTextField, ITxPageNumberField {
		private readonly PageNumberField internalPageNumber;

		internal InternalPageNumberField(PageNumberField internalPageNumber)
			: base(internalPageNumber) {
			this.internalPageNumber = internalPageNumber;
		}

		internal PageNumberField InternalPageNumber {
			get {
				return this.internalPageNumber;
			}
		}
		#region ITxPageNumberField Members

		public bool ShowNumberOfPages {
			get {
				return this.internalPageNumber.ShowNumberOfPages;
			}
			set {
				this.internalPageNumber.ShowNumberOfPages = value;
			}
		}

		public int StartNumber {
			get {
				return this.internalPageNumber.StartNumber;
			}
			set {
				this.internalPageNumber.StartNumber = value;
			}
		}

		public bool? PageNumberDialog() {
			// The component's dialog result becomes a nullable bool: OK gives true, Cancelled
			// gives false, and any other result gives null.
			switch (this.internalPageNumber.PageNumberDialog()) {
				case TXTextControl.Selection.DialogResult.Cancelled: return false;
				case TXTextControl.Selection.DialogResult.OK: return true;
				default: return null;
			}
		}

		#endregion
	}

	#endregion
}
