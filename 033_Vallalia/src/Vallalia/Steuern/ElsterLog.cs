/*
 * A serializable record of one electronic filing. It holds a calculation, four document or result
 * links, a client link, and scalar values such as numbers, flags, texts and a date. Every public
 * setter acts only when the value really changes: it sets the inherited Changed flag and raises
 * PropertyChanged. Each of the six object references is paired with a numeric id that stays in
 * step with it, so the id can be known while the object itself is null. The Set* methods assign a
 * reference and its id without marking the record changed. BaseObjectEquals compares two records
 * value by value, using those ids.
 */
using System;
using System.ComponentModel;
using Vallalia.Interfaces;
using Vallalia.ComponentModel;

namespace Vallalia.Steuern
{
	/// <summary>
	/// The activator type is named by an assembly-qualified string that the compiler never checks,
	/// so it must be updated by hand if that class's name or assembly changes.
	/// </summary>
	[Serializable]
	[DokumentActivatorAttribute("Vallalia.Kanzlei.ElsterLogDokumentActivator, Vallalia.KanzleiLib, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
	public class ElsterLog : BaseObject
	{
		/// <summary>
		/// Each of the reference fields _berechnung, _xmldatei, _pdf, _bescheid, _kontenNachweis
		/// and _mandant has a matching Int64 id field and Loaded flag declared further down; the
		/// reference may be null while that id still holds a non-zero key.
		/// </summary>
		private SteuerBerechnung _berechnung;
		private Vallalia.Kanzlei.DokBase _xmldatei;
		private Vallalia.Kanzlei.DokBase _pdf;
		private Int32 _steuerArt;
		private ElsterVersandArten _versandart;
		private ElsterVeranlagungsArt _veranlagungsart;
		private ElsterSteuerpflichtiger _steuerpflichtiger;
		private String _nameStpfl;
		private String _lizenzVersender;
		private Int16 _finanzamtNummer;
		private String _steuerNummer;
		private DateTime _versandDatum;
		private Boolean _bescheidAbholung;
		private Boolean _authentifiziert;
		private String _schluesselBerater;
		private Int16 _spalteEuer;
		private Int32 _euerId;
		private ElsterBescheid _bescheid;
		private String _teleNummer;
		private String _transferticket;
		private String _identifikationsnummer;
		private String _identifikationsnummerZwo;
		private Boolean _pdfPending;
		private Vallalia.Kanzlei.DokBase _kontenNachweis;
		private DrariRia.Mandant _mandant;
		private Int32 _jahr;

		/// <summary>
		/// Leaves every field at its default: references and strings null, numbers 0, flags false,
		/// and VersandDatum DateTime.MinValue.
		/// </summary>
		public ElsterLog()
		{}

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual SteuerBerechnung Berechnung
		{
			get
			{
				return _berechnung;
			}
			set
			{
				// Compares by reference, so assigning another instance with the same Id still
				// counts as a change: Changed is set and both events are raised.
				if (!Object.ReferenceEquals(_berechnung, value))
				{
					// The field must be written before BerechnungId. If the old object (Id 3) were
					// still in place, setting BerechnungId to 5 would fail the id setter's
					// mismatch check and clear the new reference again.
					_berechnung = value;
					Changed = true;
					// A null reference maps to id 0. A new object with Id 5 leads to BerechnungId
					// = 5; the id setter sees _berechnung.Id == 5 and keeps the reference.
					BerechnungId = ( value == null ? 0 : value.Id );
                    OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));
				}
			}
		}
		/// <summary>
		/// Follows the same reference-plus-id pattern as Berechnung, including the rule that the
		/// field is assigned before the id property.
		/// </summary>
		[FullDisplayName("Elster Übertragungsdatei")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Kanzlei.DokBase Xmldatei
		{
			get
			{
				return _xmldatei;
			}
			set
			{
				if (!Object.ReferenceEquals(_xmldatei, value))
				{
					_xmldatei = value;
					Changed = true;
					XmldateiId = ( value == null ? 0 : value.Id );
                    OnPropertyChanged(new PropertyChangedEventArgs("Xmldatei"));
				}
			}
		}
		[FullDisplayName("Elsterprotokoll")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Kanzlei.DokBase Pdf
		{
			get
			{
				return _pdf;
			}
			set
			{
				if (!Object.ReferenceEquals(_pdf, value))
				{
					_pdf = value;
					Changed = true;
					PdfId = ( value == null ? 0 : value.Id );
                    OnPropertyChanged(new PropertyChangedEventArgs("Pdf"));
				}
			}
		}
		[DisplayFormat("0.")]
		public virtual Int32 SteuerArt
		{
			get
			{
				return _steuerArt;
			}
			set
			{
				// The value setters share one pattern: assigning the current value is a no-op, and
				// any other value is stored, sets Changed and raises PropertyChanged with the
				// property name.
				if (_steuerArt != value)
				{
					_steuerArt = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SteuerArt"));
				}
			}
		}
		/// <summary>
		/// Enum values are compared by their underlying number, so any cast integer, even one
		/// without a named member, is accepted and stored.
		/// </summary>
		public virtual ElsterVersandArten Versandart
		{
			get
			{
				return _versandart;
			}
			set
			{
				if (_versandart != value)
				{
					_versandart = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Versandart"));
				}
			}
		}
		public virtual ElsterVeranlagungsArt Veranlagungsart
		{
			get
			{
				return _veranlagungsart;
			}
			set
			{
				if (_veranlagungsart != value)
				{
					_veranlagungsart = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Veranlagungsart"));
				}
			}
		}
		public virtual ElsterSteuerpflichtiger Steuerpflichtiger
		{
			get
			{
				return _steuerpflichtiger;
			}
			set
			{
				if (_steuerpflichtiger != value)
				{
					_steuerpflichtiger = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Steuerpflichtiger"));
				}
			}
		}
		public virtual String NameStpfl
		{
			get
			{
				return _nameStpfl;
			}
			set
			{
				// String != compares contents ordinally, so null and "" are different values, and
				// switching between them marks the record changed.
				if (_nameStpfl != value)
				{
					_nameStpfl = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("NameStpfl"));
				}
			}
		}
		public virtual String LizenzVersender
		{
			get
			{
				return _lizenzVersender;
			}
			set
			{
				if (_lizenzVersender != value)
				{
					_lizenzVersender = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("LizenzVersender"));
				}
			}
		}
		[DisplayFormat("0.")]
		public virtual Int16 FinanzamtNummer
		{
			get
			{
				return _finanzamtNummer;
			}
			set
			{
				if (_finanzamtNummer != value)
				{
					_finanzamtNummer = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FinanzamtNummer"));
				}
			}
		}
		public virtual String SteuerNummer
		{
			get
			{
				return _steuerNummer;
			}
			set
			{
				if (_steuerNummer != value)
				{
					_steuerNummer = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SteuerNummer"));
				}
			}
		}
		public virtual DateTime VersandDatum
		{
			get
			{
				return _versandDatum;
			}
			set
			{
				// DateTime != compares ticks only, so a value that differs only in Kind does not
				// count as a change.
				if (_versandDatum != value)
				{
					_versandDatum = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VersandDatum"));
				}
			}
		}
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean BescheidAbholung
		{
			get
			{
				return _bescheidAbholung;
			}
			set
			{
				if (_bescheidAbholung != value)
				{
					_bescheidAbholung = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BescheidAbholung"));
				}
			}
		}
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean Authentifiziert
		{
			get
			{
				return _authentifiziert;
			}
			set
			{
				if (_authentifiziert != value)
				{
					_authentifiziert = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Authentifiziert"));
				}
			}
		}
		public virtual String SchluesselBerater
		{
			get
			{
				return _schluesselBerater;
			}
			set
			{
				if (_schluesselBerater != value)
				{
					_schluesselBerater = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SchluesselBerater"));
				}
			}
		}
		[DisplayFormat("0.")]
		public virtual Int16 SpalteEuer
		{
			get
			{
				return _spalteEuer;
			}
			set
			{
				if (_spalteEuer != value)
				{
					_spalteEuer = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SpalteEuer"));
				}
			}
		}
		[DisplayFormat("0.")]
		public virtual Int32 EuerId
		{
			get
			{
				return _euerId;
			}
			set
			{
				if (_euerId != value)
				{
					_euerId = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("EuerId"));
				}
			}
		}
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual ElsterBescheid Bescheid
		{
			get
			{
				return _bescheid;
			}
			set
			{
				// Same pattern as Berechnung: the field is written first, then BescheidId is
				// synced to value.Id, or to 0 for null.
				if (!Object.ReferenceEquals(_bescheid, value))
				{
					_bescheid = value;
					Changed = true;
					BescheidId = ( value == null ? 0 : value.Id );
                    OnPropertyChanged(new PropertyChangedEventArgs("Bescheid"));
				}
			}
		}
		public virtual String TeleNummer
		{
			get
			{
				return _teleNummer;
			}
			set
			{
				if (_teleNummer != value)
				{
					_teleNummer = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("TeleNummer"));
				}
			}
		}
		public virtual String Transferticket
		{
			get
			{
				return _transferticket;
			}
			set
			{
				if (_transferticket != value)
				{
					_transferticket = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Transferticket"));
				}
			}
		}
		public virtual String Identifikationsnummer
		{
			get
			{
				return _identifikationsnummer;
			}
			set
			{
				if (_identifikationsnummer != value)
				{
					_identifikationsnummer = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Identifikationsnummer"));
				}
			}
		}
		public virtual String IdentifikationsnummerZwo
		{
			get
			{
				return _identifikationsnummerZwo;
			}
			set
			{
				if (_identifikationsnummerZwo != value)
				{
					_identifikationsnummerZwo = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IdentifikationsnummerZwo"));
				}
			}
		}
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean PdfPending
		{
			get
			{
				return _pdfPending;
			}
			set
			{
				if (_pdfPending != value)
				{
					_pdfPending = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PdfPending"));
				}
			}
		}
		[FullDisplayName("Elster Kontennachweis")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		[DefaultValue(null)]
		public virtual Vallalia.Kanzlei.DokBase KontenNachweis
		{
			get
			{
				return _kontenNachweis;
			}
			set
			{
				// Same reference-plus-id pattern; the id is synced through KontenNachweisId after
				// the field is replaced.
				if (!Object.ReferenceEquals(_kontenNachweis, value))
				{
					_kontenNachweis = value;
					Changed = true;
					KontenNachweisId = ( value == null ? 0 : value.Id );
                    OnPropertyChanged(new PropertyChangedEventArgs("KontenNachweis"));
				}
			}
		}
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.Mandant Mandant
		{
			get
			{
				return _mandant;
			}
			set
			{
				// Same pattern; MandantId follows the new reference, or becomes 0 when it is
				// cleared.
				if (!Object.ReferenceEquals(_mandant, value))
				{
					_mandant = value;
					Changed = true;
					MandantId = ( value == null ? 0 : value.Id );
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}
		[DisplayFormat("0.")]
		public virtual Int32 Jahr
		{
			get
			{
				return _jahr;
			}
			set
			{
				if (_jahr != value)
				{
					_jahr = value;
					Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Jahr"));
				}
			}
		}

		/// <summary>
		/// The class itself never sets this flag to true; only outside callers do. The BerechnungId
		/// setter resets it to false when it drops a reference that no longer matches the id.
		/// </summary>
		private Boolean _berechnungLoaded;
		private Int64 _berechnungId;

		/// <summary>
		/// Browsable(false) hides the flag from property grids and other TypeDescriptor-based
		/// editors.
		/// </summary>
		[Browsable(false)]
		public
		Boolean BerechnungLoaded
		{
			get
			{
				return _berechnungLoaded;
			}
			set
			{
				_berechnungLoaded = value;
			}
		}

		public
		virtual Int64 BerechnungId
		{
			get
			{
				// Prefers the loaded object's Id and falls back to the stored id when no object is
				// loaded, so a reference assigned straight to the field still decides the result.
				return Berechnung?.Id ?? _berechnungId;
			}
			set
			{
				// Setting the id it already holds raises no event and leaves Changed untouched.
				if (_berechnungId == value)
				{
					return;
				}

				_berechnungId = value;
				OnPropertyChanged("BerechnungId");
				Changed = true;

				// After the new id is stored, a loaded object with a different Id is stale and has
				// to be dropped.
				if (_berechnung != null && _berechnung.Id != value)
				{
					// Clearing through the property setter sets BerechnungId to 0 by recursion.
					// Example: with value 7 and a loaded Id 5, the recursive call changes
					// _berechnungId from 7 to 0, and the next lines put 7 back.
					Berechnung = null;
					_berechnungLoaded = false;
					// Restores the requested id that the recursive clear overwrote with 0, and
					// announces it again so listeners end up seeing the final value.
					_berechnungId = value;
					OnPropertyChanged("BerechnungId");
				}
			}
		}
		protected internal
		void SetBerechnung(SteuerBerechnung value, Boolean raisePropertyChanged)
		{
			// Skips the equality check, the Changed flag and the BerechnungId event. It raises
			// "Berechnung" only when asked, and leaves BerechnungLoaded as it is.
			_berechnung = value;

			if (value == null)
			{
				_berechnungId = 0;
			}
			else
			{
				_berechnungId = value.Id;
			}
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Berechnung");
            }
		}
		/// <summary>
		/// Same Loaded-flag and id pair as for Berechnung, here for Xmldatei.
		/// </summary>
		private Boolean _xmldateiLoaded;
		private Int64 _xmldateiId;

		[Browsable(false)]
		public
		Boolean XmldateiLoaded
		{
			get
			{
				return _xmldateiLoaded;
			}
			set
			{
				_xmldateiLoaded = value;
			}
		}

		public
		virtual Int64 XmldateiId
		{
			get
			{
				// Returns the loaded document's Id when there is one, otherwise the stored key.
				return Xmldatei?.Id ?? _xmldateiId;
			}
			set
			{
				if (_xmldateiId == value)
				{
					return;
				}

				_xmldateiId = value;
				OnPropertyChanged("XmldateiId");
				Changed = true;

				if (_xmldatei != null && _xmldatei.Id != value)
				{
					// Clearing through Xmldatei zeroes _xmldateiId by recursion, so the next line
					// restores the requested value.
					Xmldatei = null;
					_xmldateiLoaded = false;
					_xmldateiId = value;
					OnPropertyChanged("XmldateiId");
				}
			}
		}
		protected internal
		void SetXmldatei(Vallalia.Kanzlei.DokBase value, Boolean raisePropertyChanged)
		{
			// Silent assignment: Changed is not set, and an event is raised only on request.
			_xmldatei = value;

			if (value == null)
			{
				_xmldateiId = 0;
			}
			else
			{
				_xmldateiId = value.Id;
			}
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Xmldatei");
            }
		}
		private Boolean _pdfLoaded;
		private Int64 _pdfId;

		[Browsable(false)]
		public
		Boolean PdfLoaded
		{
			get
			{
				return _pdfLoaded;
			}
			set
			{
				_pdfLoaded = value;
			}
		}

		public
		virtual Int64 PdfId
		{
			get
			{
				// Same fallback as BerechnungId: the loaded document's Id if present, otherwise
				// the stored key.
				return Pdf?.Id ?? _pdfId;
			}
			set
			{
				if (_pdfId == value)
				{
					return;
				}

				_pdfId = value;
				OnPropertyChanged("PdfId");
				Changed = true;

				if (_pdf != null && _pdf.Id != value)
				{
					// Dropping the stale document also resets PdfLoaded, and the id is restored
					// after the recursive zeroing.
					Pdf = null;
					_pdfLoaded = false;
					_pdfId = value;
					OnPropertyChanged("PdfId");
				}
			}
		}
		protected internal
		void SetPdf(Vallalia.Kanzlei.DokBase value, Boolean raisePropertyChanged)
		{
			// Sets the reference and the id together without marking the record changed.
			_pdf = value;

			if (value == null)
			{
				_pdfId = 0;
			}
			else
			{
				_pdfId = value.Id;
			}
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Pdf");
            }
		}
		private Boolean _bescheidLoaded;
		private Int64 _bescheidId;

		[Browsable(false)]
		public
		Boolean BescheidLoaded
		{
			get
			{
				return _bescheidLoaded;
			}
			set
			{
				_bescheidLoaded = value;
			}
		}

		public
		virtual Int64 BescheidId
		{
			get
			{
				// Returns the loaded result object's Id when there is one, otherwise the stored
				// key.
				return Bescheid?.Id ?? _bescheidId;
			}
			set
			{
				if (_bescheidId == value)
				{
					return;
				}

				_bescheidId = value;
				OnPropertyChanged("BescheidId");
				Changed = true;

				if (_bescheid != null && _bescheid.Id != value)
				{
					// A mismatching loaded Bescheid is released; _bescheidId gets the requested
					// value back after the recursive setter has set it to 0.
					Bescheid = null;
					_bescheidLoaded = false;
					_bescheidId = value;
					OnPropertyChanged("BescheidId");
				}
			}
		}
		protected internal
		void SetBescheid(ElsterBescheid value, Boolean raisePropertyChanged)
		{
			// Same silent assignment as SetBerechnung.
			_bescheid = value;

			if (value == null)
			{
				_bescheidId = 0;
			}
			else
			{
				_bescheidId = value.Id;
			}
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Bescheid");
            }
		}
		private Boolean _kontenNachweisLoaded;
		private Int64 _kontenNachweisId;

		[Browsable(false)]
		public
		Boolean KontenNachweisLoaded
		{
			get
			{
				return _kontenNachweisLoaded;
			}
			set
			{
				_kontenNachweisLoaded = value;
			}
		}

		public
		virtual Int64 KontenNachweisId
		{
			get
			{
				// Returns the loaded document's Id when there is one, otherwise the stored key.
				return KontenNachweis?.Id ?? _kontenNachweisId;
			}
			set
			{
				if (_kontenNachweisId == value)
				{
					return;
				}

				_kontenNachweisId = value;
				OnPropertyChanged("KontenNachweisId");
				Changed = true;

				if (_kontenNachweis != null && _kontenNachweis.Id != value)
				{
					// Same stale-reference handling: clear, mark not loaded, restore the id, and
					// raise the event once more.
					KontenNachweis = null;
					_kontenNachweisLoaded = false;
					_kontenNachweisId = value;
					OnPropertyChanged("KontenNachweisId");
				}
			}
		}
		protected internal
		void SetKontenNachweis(Vallalia.Kanzlei.DokBase value, Boolean raisePropertyChanged)
		{
			// Same silent assignment; a null value stores id 0.
			_kontenNachweis = value;

			if (value == null)
			{
				_kontenNachweisId = 0;
			}
			else
			{
				_kontenNachweisId = value.Id;
			}
            if (raisePropertyChanged)
            {
                OnPropertyChanged("KontenNachweis");
            }
		}
		private Boolean _mandantLoaded;
		private Int64 _mandantId;

		[Browsable(false)]
		public
		Boolean MandantLoaded
		{
			get
			{
				return _mandantLoaded;
			}
			set
			{
				_mandantLoaded = value;
			}
		}

		public
		virtual Int64 MandantId
		{
			get
			{
				// Returns the loaded client's Id when there is one, otherwise the stored key.
				return Mandant?.Id ?? _mandantId;
			}
			set
			{
				if (_mandantId == value)
				{
					return;
				}

				_mandantId = value;
				OnPropertyChanged("MandantId");
				Changed = true;

				if (_mandant != null && _mandant.Id != value)
				{
					// Clearing Mandant zeroes _mandantId by recursion, so the requested id is
					// written back next.
					Mandant = null;
					_mandantLoaded = false;
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}
		protected internal
		void SetMandant(DrariRia.Mandant value, Boolean raisePropertyChanged)
		{
			// Same silent assignment; a null value stores id 0.
			_mandant = value;

			if (value == null)
			{
				_mandantId = 0;
			}
			else
			{
				_mandantId = value.Id;
			}
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Mandant");
            }
		}

        /// <summary>
        /// Compares with every property taken into account, since no ignore predicate is passed.
        /// </summary>
        public static bool BaseObjectEquals(ElsterLog x, ElsterLog y)
        {
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Checks the properties in declaration order and returns false at the first one that
        /// differs. Linked objects are compared through their id properties, so two records that
        /// point to different instances with equal Ids compare equal.
        /// </summary>
        public static bool BaseObjectEquals(ElsterLog x, ElsterLog y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Returns true for the same instance, and also when both arguments are null.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            // Exactly one null argument never matches.
            if (x == null || y == null)
            {
                return false;
            }

	        // The predicate receives the property name and can exclude it. For example, n => n ==
	        // "VersandDatum" makes two records that differ only in their send date compare equal.
	        if (!( ( ignoreProperty != null && ignoreProperty("BerechnungId") ) || x.BerechnungId == y.BerechnungId ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("XmldateiId") ) || x.XmldateiId == y.XmldateiId ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("PdfId") ) || x.PdfId == y.PdfId ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("SteuerArt") ) || x.SteuerArt == y.SteuerArt ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("Versandart") ) || x.Versandart == y.Versandart ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("Veranlagungsart") ) || x.Veranlagungsart == y.Veranlagungsart ))
	        {
	            return false;
	        }
	        // The enum values are compared by their underlying numbers.
	        if (!( ( ignoreProperty != null && ignoreProperty("Steuerpflichtiger") ) || x.Steuerpflichtiger == y.Steuerpflichtiger ))
	        {
	            return false;
	        }
	        // String == is ordinal and case-sensitive, so null and "" are treated as different.
	        if (!( ( ignoreProperty != null && ignoreProperty("NameStpfl") ) || x.NameStpfl == y.NameStpfl ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("LizenzVersender") ) || x.LizenzVersender == y.LizenzVersender ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("FinanzamtNummer") ) || x.FinanzamtNummer == y.FinanzamtNummer ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("SteuerNummer") ) || x.SteuerNummer == y.SteuerNummer ))
	        {
	            return false;
	        }
	        // Only the ticks are compared; the DateTime Kind is ignored.
	        if (!( ( ignoreProperty != null && ignoreProperty("VersandDatum") ) || x.VersandDatum == y.VersandDatum ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("BescheidAbholung") ) || x.BescheidAbholung == y.BescheidAbholung ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("Authentifiziert") ) || x.Authentifiziert == y.Authentifiziert ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("SchluesselBerater") ) || x.SchluesselBerater == y.SchluesselBerater ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("SpalteEuer") ) || x.SpalteEuer == y.SpalteEuer ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("EuerId") ) || x.EuerId == y.EuerId ))
	        {
	            return false;
	        }
	        // Uses the BescheidId getter, so a loaded object's Id takes precedence over the stored
	        // key.
	        if (!( ( ignoreProperty != null && ignoreProperty("BescheidId") ) || x.BescheidId == y.BescheidId ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("TeleNummer") ) || x.TeleNummer == y.TeleNummer ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("Transferticket") ) || x.Transferticket == y.Transferticket ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("Identifikationsnummer") ) || x.Identifikationsnummer == y.Identifikationsnummer ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("IdentifikationsnummerZwo") ) || x.IdentifikationsnummerZwo == y.IdentifikationsnummerZwo ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("PdfPending") ) || x.PdfPending == y.PdfPending ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("KontenNachweisId") ) || x.KontenNachweisId == y.KontenNachweisId ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("MandantId") ) || x.MandantId == y.MandantId ))
	        {
	            return false;
	        }
	        if (!( ( ignoreProperty != null && ignoreProperty("Jahr") ) || x.Jahr == y.Jahr ))
	        {
	            return false;
	        }

            // Reached only when no compared property differed.
            return true;
        }
	}
}
