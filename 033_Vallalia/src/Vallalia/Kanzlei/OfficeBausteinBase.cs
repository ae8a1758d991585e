/*
 * Stores one text or image block as raw bytes in Content, tagged by Format and identified by the
 * Guid Kennung, with an optional owner kept both as object and as id. AltContent holds a second
 * form whose encoding depends on Format: UTF-8 plain text next to RTF, and ASCII RTF next to HTML.
 * The string properties decode or encode these arrays and return null whenever Format does not
 * match, and setting RtfText or PlainText also switches Format. GetFieldName and TryParseFieldName
 * convert between Kennung and a 36-character token of the form |BS, 32 hex digits, |.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Text;
using Vallalia.ComponentModel;
using Vallalia.Common;
using DrariRia;

namespace Vallalia.Kanzlei
{
	[Serializable()]
	[Firmenbezogen]
	public class OfficeBausteinBase : BaseObject
	{
		private Guid _kennung;
		private OfficeBausteinFormat _format;
		private string _name;
		private string _beschreibung;
		private bool _isArchiv;
		private byte[] _content;
		/// <summary>
		/// The second form of the block is read as UTF-8 plain text when Format is Rtf and as ASCII
		/// RTF when Format is Html. Size counts it together with Content.
		/// </summary>
		private byte[] _altContent;
		private bool _isSimplifiedRtf;
		private SbBase _ownerSB;
		private bool _containsMergeFields;
		private bool _ownerSBLoaded;
		private long _ownerSBId;

		public OfficeBausteinBase()
		{
		}

		[Required(true)]
		public virtual Guid Kennung {
			get {
				return _kennung;
			}
			set {
				if (_kennung != value) {
					_kennung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kennung"));
				}
			}
		}

		[Required(true)]
		public virtual OfficeBausteinFormat Format {
			get {
				return _format;
			}
			set {
				if (_format != value) {
					_format = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Format"));
				}
			}
		}

		[Required(true)]
		public virtual string Name {
			get {
				return _name;
			}
			set {
				if (_name != value) {
					_name = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Name"));
				}
			}
		}

		public virtual string Beschreibung {
			get {
				return _beschreibung;
			}
			set {
				if (_beschreibung != value) {
					_beschreibung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Beschreibung"));
				}
			}
		}

		[DisplayName("Archivbaustein")]
		[Description("Gibt an, ob es sich um einen Archivbaustein handelt. Archivbausteine dürfen nicht bearbeitet werden.")]
		[Required(true)]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool IsArchiv {
			get {
				return _isArchiv;
			}
			set {
				if (_isArchiv != value) {
					_isArchiv = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IsArchiv"));
				}
			}
		}

		[Required(true)]
		public virtual byte[] Content {
			get {
				return _content;
			}
			set {
				// Arrays are compared by reference, so assigning a new array with the same bytes
				// still marks Changed and raises PropertyChanged.
				if (_content != value) {
					_content = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Content"));
				}
			}
		}

		public virtual byte[] AltContent {
			get {
				return _altContent;
			}
			set {
				if (_altContent != value) {
					_altContent = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AltContent"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool IsSimplifiedRtf {
			get {
				return _isSimplifiedRtf;
			}
			set {
				if (_isSimplifiedRtf != value) {
					_isSimplifiedRtf = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IsSimplifiedRtf"));
				}
			}
		}

		[DefaultValue((string)null)]
		public virtual SbBase OwnerSB {
			get {
				return _ownerSB;
			}
			set {
				if (_ownerSB != value) {
					_ownerSB = value;
					Changed = true;
					OwnerSBId = (value != null) ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("OwnerSB"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool ContainsMergeFields {
			get {
				return _containsMergeFields;
			}
			set {
				if (_containsMergeFields != value) {
					_containsMergeFields = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ContainsMergeFields"));
				}
			}
		}

		[Browsable(false)]
		public bool OwnerSBLoaded {
			get { return _ownerSBLoaded; }
			set { _ownerSBLoaded = value; }
		}

		public virtual long OwnerSBId {
			get {
				return (OwnerSB != null) ? OwnerSB.Id : _ownerSBId;
			}
			set {
				if (_ownerSBId != value) {
					_ownerSBId = value;
					OnPropertyChanged("OwnerSBId");
					Changed = true;
					if ((_ownerSB != null) && (_ownerSB.Id != value)) {
						OwnerSB = null;
						_ownerSBLoaded = false;
						_ownerSBId = value;
						OnPropertyChanged("OwnerSBId");
					}
				}
			}
		}

		protected internal void SetOwnerSB(SbBase value, bool raisePropertyChanged)
		{
			_ownerSB = value;
			if (value == null) {
				_ownerSBId = 0;
			} else {
				_ownerSBId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("OwnerSB");
			}
		}
		public static bool BaseObjectEquals(OfficeBausteinBase x, OfficeBausteinBase y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(OfficeBausteinBase x, OfficeBausteinBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(x, y)) {
				return true;
			}
			if ((x ==null) || (y == null)) {
				return false;
			}
			// all properties
			if ((((ignoreProperty != null) && ignoreProperty("Kennung")) || (x.Kennung == y.Kennung))
				&& (((ignoreProperty != null) && ignoreProperty("Format")) || (x.Format == y.Format))
				&& (((ignoreProperty != null) && ignoreProperty("Name")) || (x.Name == y.Name))
				&& (((ignoreProperty != null) && ignoreProperty("Beschreibung")) || (x.Beschreibung == y.Beschreibung))
				&& (((ignoreProperty != null) && ignoreProperty("IsArchiv")) || (x.IsArchiv == y.IsArchiv))
				&& (((ignoreProperty != null) && ignoreProperty("Content")) || ArrayHelper.Equals(x.Content, y.Content, treatNullAndEmptyArrayAsEqual))
				&& (((ignoreProperty != null) && ignoreProperty("AltContent")) || ArrayHelper.Equals(x.AltContent, y.AltContent, treatNullAndEmptyArrayAsEqual))
				&& (((ignoreProperty != null) && ignoreProperty("IsSimplifiedRtf")) || (x.IsSimplifiedRtf == y.IsSimplifiedRtf))
				&& (((ignoreProperty != null) && ignoreProperty("OwnerSBId")) || (x.OwnerSBId == y.OwnerSBId))
				&& (((ignoreProperty != null) && ignoreProperty("ContainsMergeFields")) || (x.ContainsMergeFields == y.ContainsMergeFields)))
			{
				return true;
			}
			return false;
		}

		public bool IsImage
		{
			// Both Image and Gvml count as images.
			get { return (Format == OfficeBausteinFormat.Image) || (Format == OfficeBausteinFormat.Gvml); }
		}

		public bool IsRtfText
		{
			get { return (Format == OfficeBausteinFormat.Rtf); }
		}

		public bool IsPlainText
		{
			get { return (Format == OfficeBausteinFormat.Text); }
		}

		public bool IsHtml
		{
			get { return (Format == OfficeBausteinFormat.Html); }
		}

		public virtual string RtfText
		{
			// Blocks that are not RTF read as null even when Content holds bytes.
			get {
				if ((Format == OfficeBausteinFormat.Rtf) && (Content != null)) {
					return System.Text.Encoding.ASCII.GetString(Content);
				}
				return null;
			}
			set {
				// This compares against the current decoded text. Null on a block that isn't RTF,
				// or on an RTF block without Content, therefore returns here, so the null branch
				// below is reached only for RTF with Content.
				if (value == RtfText) {
					// nothing has changed
					return;
				}
				// we have a real change
				if (value != null) {
					// Content is replaced before Format switches to Rtf, and Encoding.ASCII turns
					// every character above 127 into '?'. For example, a Text block given an RTF
					// string becomes an Rtf block holding that string's ASCII bytes; AltContent is
					// not touched.
					Content = System.Text.Encoding.ASCII.GetBytes(value);
					Format = OfficeBausteinFormat.Rtf;
				} else if (Format == OfficeBausteinFormat.Rtf) {
					// if we used to have text in RTF we reset the content if we set it to null now
					Content = null;
				}
				OnPropertyChanged("RtfText");
			}
		}

		public virtual string RtfAsPlainText
		{
			get {
				if ((Format == OfficeBausteinFormat.Rtf) && (AltContent != null)) {
					return System.Text.Encoding.UTF8.GetString(AltContent);
				}
				return null;
			}
			set {
				// Only RTF blocks keep a plain-text twin; for any other Format the value is
				// dropped without change.
				if (Format != OfficeBausteinFormat.Rtf) {
					return;
				}
				if (value == RtfAsPlainText) {
					// nothing has changed
					return;
				}
				// Null and empty both clear AltContent, so reading back after an empty string
				// yields null.
				if (string.IsNullOrEmpty(value)) {
					AltContent = null;
					return;
				}
				AltContent = System.Text.Encoding.UTF8.GetBytes(value);
				// there is no need to set notify NPC Events since Content has not changed at all
			}
		}

		public string PlainText
		{
			get {
				if ((Format == OfficeBausteinFormat.Text) && (Content != null)) {
					return System.Text.Encoding.UTF8.GetString(Content);
				}
				return null;
			}
			set {
				// Unlike RtfText, every non-null assignment builds a new UTF-8 array, which the
				// Content setter treats as a change because it compares references. Null clears
				// Content only for Text blocks, and PlainText is raised in every case.
				if (value != null) {
					Content = System.Text.Encoding.UTF8.GetBytes(value);
					Format = OfficeBausteinFormat.Text;
				} else if (Format == OfficeBausteinFormat.Text) {
					// if we used to have text in plain text we reset the content if we set it to null now
					Content = null;
				}
				OnPropertyChanged("PlainText");
			}
		}

		public virtual string HtmlText
		{
			get {
				// Liefert Inhalt des Bausteines nur wenn es sich um einen HTML-Baustein handelt
				if ((Format == OfficeBausteinFormat.Html) && (Content != null)) {
					return Encoding.UTF8.GetString(Content);
				}
				return null;
			}
		}

		public virtual string HtmlAsRtf
		{
			get {
				// Liefert Inhalt des alternativen Rtf-Inhalte eines Bausteines nur wenn es sich um einen HTML-Baustein handelt
				if ((Format == OfficeBausteinFormat.Html) && (AltContent != null)) {
					return System.Text.Encoding.ASCII.GetString(AltContent);
				}
				return null;
			}
		}

		public int Size
		{
			get {
				// Gives the total stored bytes of both arrays, with null counting as 0. For
				// example, 1200 bytes of RTF plus 300 of plain text give 1500.
				int n = 0;
				if (Content != null) {
					n += Content.Length;
				}
				if (AltContent != null) {
					n += AltContent.Length;
				}
				return n;
			}
		}

		public string GetFieldName()
		{
			return GetFieldName(Kennung);
		}

		/// <summary>
		/// Convert the content to plain text.
		/// If the original format is RTF the formatting is lost.
		/// </summary>
		public void ConvertToPlainText()
		{
			// For RTF, the UTF-8 plain-text twin in AltContent becomes the new Content and the RTF
			// bytes are dropped. AltContent must be read before it is cleared, and a null twin
			// leaves Content null. Text blocks stay as they are.
			switch (Format) {
				case OfficeBausteinFormat.Rtf:
					Content = AltContent;
					AltContent = null;

					Format = OfficeBausteinFormat.Text;
					OnPropertyChanged("PlainText");
					break;
				case OfficeBausteinFormat.Text:
					// do nothing
					return;
				default:
					// Every Format other than Rtf and Text ends here, for example Html or Image.
					throw new InvalidOperationException(string.Format("Aus {0} kann kein Text erstellt", Format));
			}
		}

		public static string GetFieldName(Guid kennung)
		{
			// Format "N" gives the 32 hex digits without hyphens or braces, upper-cased here, so
			// the token is always 36 characters: 3 for |BS, 32 digits, and 1 for the closing |.
			return "|BS" + kennung.ToString("N").ToUpperInvariant() + "|";
		}

		/// <summary>
		/// Accepts only strings of exactly 36 characters that start with |BS and end with |, then
		/// parses the 32 characters from index 3 as a Guid. Guid.TryParse ignores case, so
		/// lower-case hex is accepted as well, and GetFieldName output round-trips.
		/// </summary>
		public static bool TryParseFieldName(string fieldName, out Guid kennung)
		{
			// |BS74D7008DEEC14C03B5BE0C2340C461B1|
			if ((fieldName != null) && (fieldName.Length == 36) && (fieldName.StartsWith("|BS", StringComparison.Ordinal))
				&& (fieldName.EndsWith("|", StringComparison.Ordinal)) && Guid.TryParse(fieldName.Substring(3, 32), out kennung)) {
				return true;
			}
			// Every rejected input, including null, leaves kennung as Guid.Empty.
			kennung = Guid.Empty;
			return false;
		}
	}
}
