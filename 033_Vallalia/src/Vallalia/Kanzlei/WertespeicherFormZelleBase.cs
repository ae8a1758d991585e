/*
 * Describes one cell of a Wertespeicher form, placed by a row and a column and optionally linked
 * to a Wertespeicher. It also carries display settings: label and text visibility, font style and
 * size, row and column spans, and a border. Each of the three links is held as an object plus a
 * bare id, and every pair follows one protocol. The object setter writes the id through the id
 * property, the id setter drops a loaded object whose Id no longer matches, and the Set methods
 * assign both without marking the cell changed. BaseObjectEquals compares twelve values: the three
 * link ids and nine settings.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Design;
using System.Security.Principal;
using System.Xml.Serialization;
using BaseObject = Vallalia.BaseObject;
using Vallalia.Kanzlei.BusinessObjects;
using Vallalia.Utility;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	[Serializable()]
	public class WertespeicherFormZelleBase: BaseObject
	{
		#region Member

		#region Backvariables

		private WertespeicherFormZeileBase _formularZeile;

		private WertespeicherFormSpalteBase _formularSpalte;

		private WertespeicherBase _wertespeicher;

		private bool _wertespeicherBezeichnung;

		private bool _wertespeicherText;

		private bool _fontBold;

		private bool _fontItalic;

		private bool _fontUnderline;

		private decimal _fontSize;

		private int _spanCols;

		private int _spanRows;

		private bool _border;

		/// <summary>
		/// The three Loaded flags are plain markers. Setting them neither sets Changed nor raises
		/// an event, and the id setters reset them to false when they drop a mismatched object.
		/// </summary>
		private bool _formularZeileLoaded = false;

		/// <summary>
		/// The link ids stay meaningful while the matching object field is null. The id getters
		/// prefer the object's Id whenever one is loaded.
		/// </summary>
		private long _formularZeileId = 0;

		private bool _formularSpalteLoaded = false;

		private long _formularSpalteId = 0;

		private bool _wertespeicherLoaded = false;

		private long _wertespeicherId = 0;

		#endregion

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="WertespeicherFormZelleBase"/> class.
		/// </summary>
		public WertespeicherFormZelleBase()
		{
			
		}

		#endregion

		#region Properties

		#region Public Properties

		/// <summary>
		/// Die Zeile zu der die Zelle gehört
		/// </summary>
		[DisplayName("Zeile")]
		[Description("Die Zeile zu der die Zelle gehört")]
		[RequiredAttribute(true)]
		[DefaultValue(null)]
		public virtual WertespeicherFormZeileBase FormularZeile
		{
			get
			{
				return _formularZeile;
			}
			set
			{				
				// Reference comparison: a different instance with the same Id is still stored and
				// marks the cell changed.
				if(!object.ReferenceEquals(this._formularZeile,value))
				{					
					// The field is assigned before FormularZeileId so that setter sees a matching
					// Id and keeps this row instead of nulling it.
					this._formularZeile = value;
					Changed = true;
					this.FormularZeileId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("FormularZeile"));
				}				
			}
		}
		
		/// <summary>
		/// Die Spalte zu der die Zelle gehört.
		/// </summary>
		[DisplayName("Spalte")]
		[Description("Die Spalte zu der die Zelle gehört.")]
		[RequiredAttribute(true)]
		[DefaultValue(null)]
		public virtual WertespeicherFormSpalteBase FormularSpalte
		{
			get
			{
				return _formularSpalte;
			}
			set
			{				
				// Follows the same order as FormularZeile: reference test, field first, then the
				// id through FormularSpalteId. As a result, the id event is raised before the
				// FormularSpalte event.
				if(!object.ReferenceEquals(this._formularSpalte,value))
				{					
					this._formularSpalte = value;
					Changed = true;
					this.FormularSpalteId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("FormularSpalte"));
				}				
			}
		}
		
		[DefaultValue(null)]
		public virtual WertespeicherBase Wertespeicher
		{
			get
			{
				return _wertespeicher;
			}
			set
			{				
				if(!object.ReferenceEquals(this._wertespeicher,value))
				{					
					// Assigning null over a loaded store clears WertespeicherId to 0 through the
					// id setter. Assigning null when the object is already null changes nothing,
					// so a bare id survives.
					this._wertespeicher = value;
					Changed = true;
					this.WertespeicherId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Wertespeicher"));
				}				
			}
		}

		/// <summary>
		/// Ob die Bezeichnung des Wertespeichers angezeigt werden soll.
		/// </summary>
		[DisplayName("Wertespeicherbezeichnung")]
		[Description("Ob die Bezeichnung des Wertespeichers angezeigt werden soll.")]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool WertespeicherBezeichnung
		{
			get
			{
				return _wertespeicherBezeichnung;
			}
			set
			{
				if(_wertespeicherBezeichnung != value)
				{
					_wertespeicherBezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WertespeicherBezeichnung"));
				}				
			}
		}
		
		/// <summary>
		/// Ob der Text des Wertespeichers angezeigt werden soll.
		/// </summary>
		[DisplayName("Wertespeichertext")]
		[Description("Ob der Text des Wertespeichers angezeigt werden soll.")]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool WertespeicherText
		{
			get
			{
				return _wertespeicherText;
			}
			set
			{
				if(_wertespeicherText != value)
				{
					_wertespeicherText = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WertespeicherText"));
				}				
			}
		}
		
		/// <summary>
		/// Ob der Ausgabewert fett gedruckt dargestellt werden soll.
		/// </summary>
		[DisplayName("Ausgabe Fett")]
		[Description("Ob der Ausgabewert fett gedruckt dargestellt werden soll.")]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool FontBold
		{
			get
			{
				return _fontBold;
			}
			set
			{
				if(_fontBold != value)
				{
					_fontBold = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FontBold"));
				}				
			}
		}
		
		/// <summary>
		/// Ob der Ausgabewert kursiv dargestellt werden soll.
		/// </summary>
		[DisplayName("Ausgabe Kursiv")]
		[Description("Ob der Ausgabewert kursiv dargestellt werden soll.")]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool FontItalic
		{
			get
			{
				return _fontItalic;
			}
			set
			{
				if(_fontItalic != value)
				{
					_fontItalic = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FontItalic"));
				}				
			}
		}
		
		/// <summary>
		/// Ob der Ausgabewert unterstrichen dargestellt werden soll.
		/// </summary>
		[DisplayName("Ausgabe Unterstrichen")]
		[Description("Ob der Ausgabewert unterstrichen dargestellt werden soll.")]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool FontUnderline
		{
			get
			{
				return _fontUnderline;
			}
			set
			{
				if(_fontUnderline != value)
				{
					_fontUnderline = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FontUnderline"));
				}				
			}
		}

		/// <summary>
		/// Schriftgröße der Ausgabe
		/// </summary>
		[DisplayName("Ausgabe Schriftgröße")]
		[Description("Schriftgröße der Ausgabe")]
		[DisplayFormat("0.00")]
		public virtual decimal FontSize
		{
			get
			{
				return _fontSize;
			}
			set
			{
				// Decimal equality ignores scale, so assigning 12.00m over a stored 12m counts as
				// no change, keeps the stored value and raises no event.
				if(_fontSize != value)
				{
					_fontSize = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FontSize"));
				}				
			}
		}

		/// <summary>
		/// Anzahl mit wieviel Spalten sich die Zelle verbinden soll
		/// </summary>
		[DisplayName("Spaltenverbund")]
		[Description("Anzahl mit wieviel Spalten sich die Zelle verbinden soll")]
		[DisplayFormat("0.")]
		public virtual int SpanCols
		{
			get
			{
				return _spanCols;
			}
			set
			{
				// No range check is made; 0 or negative spans are stored as given.
				if(_spanCols != value)
				{
					_spanCols = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SpanCols"));
				}				
			}
		}

		[DisplayName("Zeilenverbund")]
		[DisplayFormat("0.")]
		public virtual int SpanRows
		{
			get
			{
				return _spanRows;
			}
			set
			{
				if(_spanRows != value)
				{
					_spanRows = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SpanRows"));
				}				
			}
		}
		
		/// <summary>
		/// Ob ein Zellenrahmen angezeigt werden soll.
		/// </summary>
		[DisplayName("Zellenrahmen")]
		[Description("Ob ein Zellenrahmen angezeigt werden soll.")]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Border
		{
			get
			{
				return _border;
			}
			set
			{
				if(_border != value)
				{
					_border = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Border"));
				}				
			}
		}

		[Browsable(false)]
		public bool FormularZeileLoaded
		{
			get
			{
				return _formularZeileLoaded;
			}
			set
			{
				this._formularZeileLoaded = value;
			}
		}
		
		public virtual long FormularZeileId
		{
			get
			{
				// A loaded row takes precedence over the stored id.
				return FormularZeile?.Id ?? _formularZeileId;
			}
			set
			{
				if (_formularZeileId == value) return;
				
				_formularZeileId = value;
				OnPropertyChanged("FormularZeileId");
				Changed = true;
				
				if (_formularZeile == null) return;
				
				// Example: row 4 is loaded and the id is set to 6. FormularZeile = null re-enters
				// this setter with 0 and zeroes the field, so the field is set back to 6 and the
				// row is marked not loaded. The id event fires for 6, 0 and 6 again.
				if (_formularZeile.Id != value) {
				    FormularZeile = null;
				    _formularZeileLoaded = false;
				    _formularZeileId = value;
				    OnPropertyChanged("FormularZeileId");
				}
			}
		}
		

		/// <summary>
		/// Assigns row and id without Changed or an id event; only the FormularZeile event is
		/// optional. FormularZeileLoaded is left untouched, and null resets the id to 0.
		/// </summary>
		protected internal void SetFormularZeile(WertespeicherFormZeileBase value, bool raisePropertyChanged)
		{
			_formularZeile = value;
			if (value == null) _formularZeileId = 0;
			else _formularZeileId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("FormularZeile");
		}
		
		[Browsable(false)]
		public bool FormularSpalteLoaded
		{
			get
			{
				return _formularSpalteLoaded;
			}
			set
			{
				this._formularSpalteLoaded = value;
			}
		}
		
		public virtual long FormularSpalteId
		{
			get
			{
				// A loaded column takes precedence over the stored id.
				return FormularSpalte?.Id ?? _formularSpalteId;
			}
			set
			{
				if (_formularSpalteId == value) return;
				
				_formularSpalteId = value;
				OnPropertyChanged("FormularSpalteId");
				Changed = true;
				
				if (_formularSpalte == null) return;
				
				// This is the same recovery as for the row: the nested FormularSpalte = null
				// zeroes _formularSpalteId, hence the rewrite to value and the reset of
				// FormularSpalteLoaded.
				if (_formularSpalte.Id != value) {
				    FormularSpalte = null;
				    _formularSpalteLoaded = false;
				    _formularSpalteId = value;
				    OnPropertyChanged("FormularSpalteId");
				}
			}
		}
		

		/// <summary>
		/// Sets column and id without touching Changed or raising FormularSpalteId. Null resets the
		/// id to 0.
		/// </summary>
		protected internal void SetFormularSpalte(WertespeicherFormSpalteBase value, bool raisePropertyChanged)
		{
			_formularSpalte = value;
			if (value == null) _formularSpalteId = 0;
			else _formularSpalteId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("FormularSpalte");
		}
		
		[Browsable(false)]
		public bool WertespeicherLoaded
		{
			get
			{
				return _wertespeicherLoaded;
			}
			set
			{
				this._wertespeicherLoaded = value;
			}
		}
		
		public virtual long WertespeicherId
		{
			get
			{
				// A loaded Wertespeicher takes precedence over the stored id.
				return Wertespeicher?.Id ?? _wertespeicherId;
			}
			set
			{
				if (_wertespeicherId == value) return;
				
				_wertespeicherId = value;
				OnPropertyChanged("WertespeicherId");
				Changed = true;
				
				if (_wertespeicher == null) return;
				
				// A store whose Id differs is dropped. The nested clear zeroes the id, so it is
				// rewritten to value and WertespeicherLoaded is set to false.
				if (_wertespeicher.Id != value) {
				    Wertespeicher = null;
				    _wertespeicherLoaded = false;
				    _wertespeicherId = value;
				    OnPropertyChanged("WertespeicherId");
				}
			}
		}
		

		/// <summary>
		/// Direct assignment of store and id, skipping Changed and the WertespeicherId event.
		/// </summary>
		protected internal void SetWertespeicher(WertespeicherBase value, bool raisePropertyChanged)
		{
			_wertespeicher = value;
			if (value == null) _wertespeicherId = 0;
			else _wertespeicherId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Wertespeicher");
		}
		
		#endregion

		#endregion

		#region methods

		/// <summary>
		/// Compares every field, with no property ignored.
		/// </summary>
		public static bool BaseObjectEquals(WertespeicherFormZelleBase x, WertespeicherFormZelleBase y)
        {
            return WertespeicherFormZelleBase.BaseObjectEquals(x, y, true, null);
        }
        /// <summary>
        /// The same instance or two nulls give true, and a single null gives false. The checks run
        /// in declaration order and stop at the first mismatch, and a field is skipped when
        /// ignoreProperty returns true for its name. Link ids are read through the getters, so a
        /// loaded object and a bare id of equal value match. FontSize uses decimal equality, so 10m
        /// and 10.0m are equal.
        /// </summary>
        public static bool BaseObjectEquals(WertespeicherFormZelleBase x, WertespeicherFormZelleBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            if ((ignoreProperty?.Invoke("FormularZeileId") ?? false) || (x.FormularZeileId == y.FormularZeileId))
            {
                if ((ignoreProperty?.Invoke("FormularSpalteId") ?? false) || (x.FormularSpalteId == y.FormularSpalteId))
                {
                    if ((ignoreProperty?.Invoke("WertespeicherId") ?? false) || (x.WertespeicherId == y.WertespeicherId))
                    {
                        if ((ignoreProperty?.Invoke("WertespeicherBezeichnung") ?? false) || (x.WertespeicherBezeichnung == y.WertespeicherBezeichnung))
                        {
                            if ((ignoreProperty?.Invoke("WertespeicherText") ?? false) || (x.WertespeicherText == y.WertespeicherText))
                            {
                                if ((ignoreProperty?.Invoke("FontBold") ?? false) || (x.FontBold == y.FontBold))
                                {
                                    if ((ignoreProperty?.Invoke("FontItalic") ?? false) || (x.FontItalic == y.FontItalic))
                                    {
                                        if ((ignoreProperty?.Invoke("FontUnderline") ?? false) || (x.FontUnderline == y.FontUnderline))
                                        {
                                            if ((ignoreProperty?.Invoke("FontSize") ?? false) || (x.FontSize == y.FontSize))
                                            {
                                                if ((ignoreProperty?.Invoke("SpanCols") ?? false) || (x.SpanCols == y.SpanCols))
                                                {
                                                    if ((ignoreProperty?.Invoke("SpanRows") ?? false) || (x.SpanRows == y.SpanRows))
                                                    {
                                                        if ((ignoreProperty?.Invoke("Border") ?? false) || (x.Border == y.Border))
                                                        {

                                                            return true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }
        #endregion
    }
}
