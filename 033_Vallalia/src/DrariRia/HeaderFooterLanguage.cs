/*
 * Holds one culture-specific variant of a header or footer. It points to a HeaderFooterBase record
 * and carries a culture name and its own three box strings. The reference is kept both as an
 * attached object and as the HeaderFooterId key, synchronised by the two setters, and
 * SetHeaderFooter assigns both without marking the record changed. Each box string combines an RTF
 * part with an image part. The Rtf properties and the image methods split a box with
 * HeaderFooter.ParseBoxText, replace one part and rebuild the string with
 * HeaderFooter.CreateBoxText, so editing text keeps the images and editing images keeps the text.
 */
using System;
using System.Collections.Generic;

using System.Security.Permissions;
using System.Xml.Serialization;

using System.ComponentModel;
using System.Collections.ObjectModel;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// CultureName and HeaderFooter carry RequiredAttribute, but no setter here rejects null or
	/// empty values.
	/// </summary>
	[Serializable()]
	[Vallalia.ComponentModel.ArchivStammsatz()]
	public class HeaderFooterLanguage : BaseObject, IHeaderFooter
	{
		private HeaderFooterBase _headerFooter;
		private string _cultureName;
		private string _boxLeft;
		private string _boxMiddle;
		private string _boxRight;
		
		public HeaderFooterLanguage() : base()
		{
		}
		
		#region Properties

		[Vallalia.ComponentModel.RequiredAttribute(true)]
		[Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.HeaderFooterBase HeaderFooter
		{
			get {return _headerFooter;}
			set
			{
				if(_headerFooter != value)
				{
					_headerFooter = value;
					this.Changed = true;
					
					// Sets the key after the field, so the key setter sees a matching attached Id
					// and keeps the object; null yields key 0.
					HeaderFooterId = (value != null) ? value.Id : 0;

					OnPropertyChanged("HeaderFooter");
				}
			}
		}
		
		[Vallalia.ComponentModel.RequiredAttribute(true)]
		public virtual string CultureName
		{
			get {return _cultureName;}
			set
			{
				if(_cultureName != value)
				{
					_cultureName = value;
					this.Changed = true;
					
					OnPropertyChanged("CultureName");
				}
			}
		}
		
		public virtual string BoxLeft
		{
			get {return _boxLeft;}
			set
			{
				if(_boxLeft != value)
				{
					_boxLeft = value;
					this.Changed = true;
					
					OnPropertyChanged("BoxLeft");
				}
			}
		}
		
		public virtual string BoxMiddle
		{
			get {return _boxMiddle;}
			set
			{
				if(_boxMiddle != value)
				{
					_boxMiddle = value;
					this.Changed = true;
					
					OnPropertyChanged("BoxMiddle");
				}
			}
		}
		
		public virtual string BoxRight
		{
			get {return _boxRight;}
			set
			{
				if(_boxRight != value)
				{
					_boxRight = value;
					this.Changed = true;
					
					OnPropertyChanged("BoxRight");
				}
			}
		}
		
		#endregion Properties

	#region LazyReferrers

		///<summary>
		/// A true/false indicator of whether the object State is actually attached to the associated field or just a
		///  concept. Needed for our recursive read and write capabilities.
		///</summary>
		[System.ComponentModel.Browsable(false)]
		public bool HeaderFooterLoaded
		{
			get {return _headerFooterLoaded;}
			set
			{
				_headerFooterLoaded = value;
			}
		}
		
		private bool _headerFooterLoaded;
		
		/// <summary>
		/// ForeignKeyProperty
		/// </summary>
		public virtual long HeaderFooterId
		{
			get {
				// The attached object's Id takes precedence over the stored key.
				if(_headerFooter != null)
				{
					return _headerFooter.Id;
				}
				else
				{
					return _headerFooterId;
				}
			}
			set {
				if(_headerFooterId == value)
				{
					return;
				}
				
				_headerFooterId = value;
				OnPropertyChanged("HeaderFooterId");
				this.Changed = true;
				
				// Example: the attached HeaderFooter has Id 3 and the key is set to 9. Setting
				// HeaderFooter to null writes key 0 through this setter, so the key is restored to
				// 9, the Loaded flag cleared and the change raised again.
				if(_headerFooter != null && _headerFooter.Id != value)
				{
                    HeaderFooter = null;

					_headerFooterLoaded = false;
					_headerFooterId = value;
					OnPropertyChanged("HeaderFooterId");
				}
			}
		}
		
		private long _headerFooterId;
		
		/// <summary>
		/// ReadOnly, Internal setter for _headerFooter
		/// </summary>
		protected internal void SetHeaderFooter(DrariRia.HeaderFooterBase value, bool raisePropertyChanged)
		{
			// No equality check and no Changed flag, and HeaderFooterLoaded is left alone; the
			// event is raised only when raisePropertyChanged is true.
			_headerFooter = value;

			if(value == null)
			{
				_headerFooterId = 0;
			}
			else
			{
				_headerFooterId = value.Id;
			}
	
			if(raisePropertyChanged)
			{
				OnPropertyChanged("HeaderFooter");
			}
		}

	#endregion LazyReferrers

	#region StaticEqualsMethod

		/// <summary>
		/// Equals-Methdoe für diesen Stammsatz
		/// </summary>
		public new static bool BaseObjectEquals(HeaderFooterLanguage x, HeaderFooterLanguage y)
		{
			return BaseObjectEquals(x, y, true);
		}
		
		/// <summary>
		/// Equals logic for this object
		/// </summary>
		public new static bool BaseObjectEquals(HeaderFooterLanguage x, HeaderFooterLanguage y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (Object.ReferenceEquals(x, y))
			{	
				return true;
			}
			if (((object)x == null) || ((object)y == null))
			{
				return false;
			}
			
			// Compares by HeaderFooterId rather than by the referenced object, then by culture
			// name and the three raw box strings.
			return (((ignoreProperty != null) && ignoreProperty("HeaderFooterId")) || (x.HeaderFooterId == y.HeaderFooterId)) 
				&& (((ignoreProperty != null) && ignoreProperty("CultureName")) || (x.CultureName == y.CultureName)) 
				&& (((ignoreProperty != null) && ignoreProperty("BoxLeft")) || (x.BoxLeft == y.BoxLeft)) 
				&& (((ignoreProperty != null) && ignoreProperty("BoxMiddle")) || (x.BoxMiddle == y.BoxMiddle)) 
				&& (((ignoreProperty != null) && ignoreProperty("BoxRight")) || (x.BoxRight == y.BoxRight)) 
			;
		}
	#endregion StaticEqualsMethod

	#region BoxContent

		public string RtfLeft
		{
			get
			{
				string rtf, imageText;
				// Only the RTF part is returned; the image part from the same parse is discarded.
				DrariRia.HeaderFooter.ParseBoxText(BoxLeft, out rtf, out imageText);
				return rtf;
			}
			set
			{
				string rtf, imageText;
				// Parses first to keep the current image part, which is then combined with the new
				// RTF. Because the result is assigned through BoxLeft, the change is announced as
				// "BoxLeft", not "RtfLeft", and Changed is set only if the rebuilt string differs.
				DrariRia.HeaderFooter.ParseBoxText(BoxLeft, out rtf, out imageText);
				BoxLeft = DrariRia.HeaderFooter.CreateBoxText(value, imageText);
			}
		}
		
		public string RtfMiddle
		{
			get
			{
				string rtf, imageText;
				DrariRia.HeaderFooter.ParseBoxText(BoxMiddle, out rtf, out imageText);
				return rtf;
			}
			set
			{
				string rtf, imageText;
				// Same parse-and-rebuild as RtfLeft, applied to the middle box.
				DrariRia.HeaderFooter.ParseBoxText(BoxMiddle, out rtf, out imageText);
				BoxMiddle = DrariRia.HeaderFooter.CreateBoxText(value, imageText);
			}
		}
		
		public string RtfRight
		{
			get
			{
				string rtf, imageText;
				DrariRia.HeaderFooter.ParseBoxText(BoxRight, out rtf, out imageText);
				return rtf;
			}
			set
			{
				string rtf, imageText;
				// Same parse-and-rebuild as RtfLeft, applied to the right box.
				DrariRia.HeaderFooter.ParseBoxText(BoxRight, out rtf, out imageText);
				BoxRight = DrariRia.HeaderFooter.CreateBoxText(value, imageText);
			}
		}
		
		public ReadOnlyCollection<HeaderFooterImage> GetImagesLeft()
		{
			string rtf, imageText;
			DrariRia.HeaderFooter.ParseBoxText(BoxLeft, out rtf, out imageText);
			// Images come from the image part alone; the parsed RTF is ignored.
			return DrariRia.HeaderFooter.GetBoxImages(imageText);
		}
		
		public ReadOnlyCollection<HeaderFooterImage> GetImagesMiddle()
		{
			string rtf, imageText;
			DrariRia.HeaderFooter.ParseBoxText(BoxMiddle, out rtf, out imageText);
			return DrariRia.HeaderFooter.GetBoxImages(imageText);
		}
		
		public ReadOnlyCollection<HeaderFooterImage> GetImagesRight()
		{
			string rtf, imageText;
			DrariRia.HeaderFooter.ParseBoxText(BoxRight, out rtf, out imageText);
			return DrariRia.HeaderFooter.GetBoxImages(imageText);
		}
		
		public void SetImagesLeft(IEnumerable<HeaderFooterImage> images)
		{
			string rtf, imageText;
			DrariRia.HeaderFooter.ParseBoxText(BoxLeft, out rtf, out imageText);
			// Mirror of the RtfLeft setter: the current RTF part is kept and the image part is
			// rebuilt from images with CreateBoxImageText.
			BoxLeft = DrariRia.HeaderFooter.CreateBoxText(rtf, DrariRia.HeaderFooter.CreateBoxImageText(images));
		}
		
		public void SetImagesMiddle(IEnumerable<HeaderFooterImage> images)
		{
			string rtf, imageText;
			DrariRia.HeaderFooter.ParseBoxText(BoxMiddle, out rtf, out imageText);
			// Same as SetImagesLeft for the middle box; existing RTF text stays.
			BoxMiddle = DrariRia.HeaderFooter.CreateBoxText(rtf, DrariRia.HeaderFooter.CreateBoxImageText(images));
		}
		
		public void SetImagesRight(IEnumerable<HeaderFooterImage> images)
		{
			string rtf, imageText;
			DrariRia.HeaderFooter.ParseBoxText(BoxRight, out rtf, out imageText);
			// Same as SetImagesLeft for the right box; existing RTF text stays.
			BoxRight = DrariRia.HeaderFooter.CreateBoxText(rtf, DrariRia.HeaderFooter.CreateBoxImageText(images));
		}

	#endregion BoxContent

	}
}
