/*
 * Stores the layout data of one header or footer: a description, a Guid marker, an archive marker,
 * a footer flag, a box type, widths for the left and right boxes, the text of three boxes, a
 * separating line with width and colour, and a HeaderFooterProgramms value. Every property setter
 * follows one pattern. It compares the new value with the stored one, and only on a difference it
 * stores the value, sets Changed and raises PropertyChanged with the property's name. The static
 * BaseObjectEquals compares all fourteen properties one by one and lets a caller skip any of them
 * by name.
 */
using System;

using System.Security.Permissions;
using System.Xml.Serialization;

using System.ComponentModel;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// Kopf/Fuß gilt für gewisse Programme (Auswahl + "Kopf/Fuß" und Archiv)
	/// Archivierungskennzeichen
	/// </summary>
	[Serializable()]
	[Vallalia.ComponentModel.ArchivStammsatz()]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class HeaderFooterBase : BaseObject
	{
		private string _bezeichnung;
		private Guid _kenner;
		private ArchivKennzeichnen _archivKz;
		private bool _isFooter;
		private HeaderFooterBoxes _boxTyp;
		/// <summary>
		/// Box widths are decimals shown with four decimal places by the DisplayFormat attribute;
		/// the setters do no range check, so any value is stored as given.
		/// </summary>
		private decimal _widthBoxLeft;
		private decimal _widthBoxRight;
		/// <summary>
		/// Raw box contents, stored and compared as plain strings.
		/// </summary>
		private string _boxLeft;
		private string _boxMiddle;
		private string _boxRight;
		private bool _blackLine;
		/// <summary>
		/// Width and colour are plain ints shown with format "0." and are stored independently of
		/// _blackLine, so they keep their values while the line is switched off.
		/// </summary>
		private int _blackLineWidth;
		private int _blackLineColor;
		private HeaderFooterProgramms _programms;

		public HeaderFooterBase() : base()
		{
		}
		
		#region Properties

		/// <summary>
		/// RequiredAttribute marks the description as mandatory, but the setter itself stores null
		/// or empty strings without complaint.
		/// </summary>
		[Vallalia.ComponentModel.RequiredAttribute(true)]
		public virtual string Bezeichnung
		{
			get {return _bezeichnung;}
			set
			{
				// String inequality compares by value, so assigning an equal but separate string
				// instance leaves Changed untouched and raises no event.
				if(_bezeichnung != value)
				{
					_bezeichnung = value;
					this.Changed = true;
					
					OnPropertyChanged("Bezeichnung");
				}
			}
		}
		
		[Vallalia.ComponentModel.RequiredAttribute(true)]
		public virtual System.Guid Kenner
		{
			get {return _kenner;}
			set
			{
				// Guid compares by value, so reassigning the same Guid changes nothing.
				if(_kenner != value)
				{
					_kenner = value;
					this.Changed = true;
					
					OnPropertyChanged("Kenner");
				}
			}
		}
		
		[Vallalia.ComponentModel.RequiredAttribute(true)]
		public virtual Vallalia.ArchivKennzeichnen ArchivKz
		{
			get {return _archivKz;}
			set
			{
				if(_archivKz != value)
				{
					_archivKz = value;
					this.Changed = true;
					
					OnPropertyChanged("ArchivKz");
				}
			}
		}
		
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool IsFooter
		{
			get {return _isFooter;}
			set
			{
				// A bool setter like this only fires on a real flip; setting true twice raises one
				// event.
				if(_isFooter != value)
				{
					_isFooter = value;
					this.Changed = true;
					
					OnPropertyChanged("IsFooter");
				}
			}
		}
		
		public virtual Vallalia.HeaderFooterBoxes BoxTyp
		{
			get {return _boxTyp;}
			set
			{
				if(_boxTyp != value)
				{
					_boxTyp = value;
					this.Changed = true;
					
					OnPropertyChanged("BoxTyp");
				}
			}
		}
		
		[Vallalia.ComponentModel.DisplayFormatAttribute("0.0000")]
		public virtual decimal WidthBoxLeft
		{
			get {return _widthBoxLeft;}
			set
			{
				// Decimal equality is numeric, so assigning 1.50 over 1.5 counts as no change and
				// keeps the stored scale.
				if(_widthBoxLeft != value)
				{
					_widthBoxLeft = value;
					this.Changed = true;
					
					OnPropertyChanged("WidthBoxLeft");
				}
			}
		}
		
		[Vallalia.ComponentModel.DisplayFormatAttribute("0.0000")]
		public virtual decimal WidthBoxRight
		{
			get {return _widthBoxRight;}
			set
			{
				if(_widthBoxRight != value)
				{
					_widthBoxRight = value;
					this.Changed = true;
					
					OnPropertyChanged("WidthBoxRight");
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
		
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool BlackLine
		{
			get {return _blackLine;}
			set
			{
				if(_blackLine != value)
				{
					_blackLine = value;
					this.Changed = true;
					
					OnPropertyChanged("BlackLine");
				}
			}
		}
		
		[Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
		public virtual int BlackLineWidth
		{
			get {return _blackLineWidth;}
			set
			{
				if(_blackLineWidth != value)
				{
					_blackLineWidth = value;
					this.Changed = true;
					
					OnPropertyChanged("BlackLineWidth");
				}
			}
		}
		
		[Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
		public virtual int BlackLineColor
		{
			get {return _blackLineColor;}
			set
			{
				if(_blackLineColor != value)
				{
					_blackLineColor = value;
					this.Changed = true;
					
					OnPropertyChanged("BlackLineColor");
				}
			}
		}
		
		public virtual Vallalia.HeaderFooterProgramms Programms
		{
			get {return _programms;}
			set
			{
				// Enum values compare by their underlying number, so only a different value marks
				// the record changed.
				if(_programms != value)
				{
					_programms = value;
					this.Changed = true;
					
					OnPropertyChanged("Programms");
				}
			}
		}
		
		#endregion Properties

	#region StaticEqualsMethod

		/// <summary>
		/// Equals-Methdoe für diesen Stammsatz
		/// </summary>
		public new static bool BaseObjectEquals(HeaderFooterBase x, HeaderFooterBase y)
		{
			// Passes true and no predicate, so every listed property takes part in the comparison.
			return BaseObjectEquals(x, y, true);
		}
		
		/// <summary>
		/// Equals logic for this object
		/// </summary>
		public new static bool BaseObjectEquals(HeaderFooterBase x, HeaderFooterBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Covers the same instance and two nulls; after this, one null side means unequal.
			if (Object.ReferenceEquals(x, y))
			{	
				return true;
			}
			if (((object)x == null) || ((object)y == null))
			{
				return false;
			}
			
			// Example: two records that differ only in Kenner are unequal unless
			// ignoreProperty("Kenner") returns true. Strings compare by value with null equal only
			// to null, and the record's own Id is not among the compared values.
			return (((ignoreProperty != null) && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung)) 
				&& (((ignoreProperty != null) && ignoreProperty("Kenner")) || (x.Kenner == y.Kenner)) 
				&& (((ignoreProperty != null) && ignoreProperty("ArchivKz")) || (x.ArchivKz == y.ArchivKz)) 
				&& (((ignoreProperty != null) && ignoreProperty("IsFooter")) || (x.IsFooter == y.IsFooter)) 
				&& (((ignoreProperty != null) && ignoreProperty("BoxTyp")) || (x.BoxTyp == y.BoxTyp)) 
				&& (((ignoreProperty != null) && ignoreProperty("WidthBoxLeft")) || (x.WidthBoxLeft == y.WidthBoxLeft)) 
				&& (((ignoreProperty != null) && ignoreProperty("WidthBoxRight")) || (x.WidthBoxRight == y.WidthBoxRight)) 
				&& (((ignoreProperty != null) && ignoreProperty("BoxLeft")) || (x.BoxLeft == y.BoxLeft)) 
				&& (((ignoreProperty != null) && ignoreProperty("BoxMiddle")) || (x.BoxMiddle == y.BoxMiddle)) 
				&& (((ignoreProperty != null) && ignoreProperty("BoxRight")) || (x.BoxRight == y.BoxRight)) 
				&& (((ignoreProperty != null) && ignoreProperty("BlackLine")) || (x.BlackLine == y.BlackLine)) 
				&& (((ignoreProperty != null) && ignoreProperty("BlackLineWidth")) || (x.BlackLineWidth == y.BlackLineWidth)) 
				&& (((ignoreProperty != null) && ignoreProperty("BlackLineColor")) || (x.BlackLineColor == y.BlackLineColor)) 
				&& (((ignoreProperty != null) && ignoreProperty("Programms")) || (x.Programms == y.Programms)) 
			;
		}
	#endregion StaticEqualsMethod

	}
}
