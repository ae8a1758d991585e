using System;
using Vallalia.ComponentModel;
using Vallalia.Steuern;
using Vallalia.Steuern.Buha;

namespace Vallalia.Steuern
{
	/// <summary>
	/// Stellt die Basis für die Geschäftsobjektklasse <c>GstKuerzungen</c> dar. 
	/// </summary>
	[Serializable]
	public class GstKuerzungenBase
		: BaseObject
	{
		
		#region Private Member
		
		private decimal _kuerzErweitert;
		
		private decimal _kuerzAnteilGewinnPersG;
		
		private decimal _kuerzDividende;
		
		private decimal _kuerzAnteilKompl;
		
		private decimal _kuerzAuslBetrieb;
		
		private decimal _kuerzAuslKapGes;
		
		private GstBerechnungBase _berechnung;
		
		private decimal _summeUmsatz;
		
		private decimal _summeLoehne;
		
		private decimal _vortragStiftung2008;
		
		private decimal _vortragUebrige2008;
		
		private decimal _zuwendungsvortrag;
		
		private decimal _zuwendungenlfdJahr;
		
		private decimal _abspaltVortragHinzu;
		
		private decimal _abspaltAnteilVortrag;
		
		private decimal _zuwendungKJ;
		
		private decimal _zuwendungVJ;
		
		private decimal _abzugZuwendungen;
		
		private bool _ansatzEinheitswertDetail;
		
		private decimal _ansatzEinheitwerteEinzel;
		
		private bool _weitereAbrechnungDetail;
		
		private decimal _weitereAbrechnungEinzel;
		
		private bool _abzugSpendenDetail;
		
		private decimal _abzugSpendenEinzel;
		
		private bool _landForstDetail;
		
		private decimal _landForstEinzel;
		
		private bool _westDetail;
		
		private decimal _westEinzel;
		
		private bool _nBLMietWohnDetail;
		
		private decimal _nBLMietWohnEinzel;
		
		private bool _nBLGeschaeftDetail;
		
		private decimal _nBLGeschaeftEinzel;
		
		private bool _nBLGemischtDetail;
		
		private decimal _nBLGemischtEinzel;
		
		private bool _unbebautDetail;
		
		private decimal _unbebautEinzel;
		
		private GstGrundbesitzArt _currentGrundbesitzart;
		
		private bool _berechnungLoaded;
		
		private long _berechnungId;
		
		#endregion
		
		#region Constructors

		/// <summary>
		/// Erzeugt einen neue Instanz von <c>GstKuerzungenBase</c>.
		/// </summary>
		public GstKuerzungenBase(){}
		
		#endregion
		
		#region Public Properties

		/// <summary>
		/// Ruft die Eigenschaft <c>KuerzErweitert</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal KuerzErweitert
		{
			get {
				return _kuerzErweitert;
			}
			set {
				// Decimal equality ignores scale, so setting 1.00 over 1.0 counts as no change:
				// neither Changed is set nor an event raised.
				if (_kuerzErweitert != value)
				{
					_kuerzErweitert = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KuerzErweitert"));
				}
			}
		}

		/// <summary>
		/// Ruft die Eigenschaft <c>KuerzAnteilGewinnPersG</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal KuerzAnteilGewinnPersG
		{
			get {
				return _kuerzAnteilGewinnPersG;
			}
			set {
				if (_kuerzAnteilGewinnPersG != value)
				{
					_kuerzAnteilGewinnPersG = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KuerzAnteilGewinnPersG"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>KuerzDividende</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal KuerzDividende
		{
			get {
				return _kuerzDividende;
			}
			set {
				if (_kuerzDividende != value)
				{
					_kuerzDividende = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KuerzDividende"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>KuerzAnteilKompl</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal KuerzAnteilKompl
		{
			get {
				return _kuerzAnteilKompl;
			}
			set {
				if (_kuerzAnteilKompl != value)
				{
					_kuerzAnteilKompl = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KuerzAnteilKompl"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>KuerzAuslBetrieb</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal KuerzAuslBetrieb
		{
			get {
				return _kuerzAuslBetrieb;
			}
			set {
				if (_kuerzAuslBetrieb != value)
				{
					_kuerzAuslBetrieb = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KuerzAuslBetrieb"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>KuerzAuslKapGes</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal KuerzAuslKapGes
		{
			get {
				return _kuerzAuslKapGes;
			}
			set {
				if (_kuerzAuslKapGes != value)
				{
					_kuerzAuslKapGes = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KuerzAuslKapGes"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>Berechnung</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[Required(true)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual GstBerechnungBase Berechnung
		{
			get {
				return _berechnung;
			}
			set {
				// Comparison is by reference, so assigning another instance with the same Id still
				// counts as a change and marks the object as changed.
				if (!object.ReferenceEquals(_berechnung, value))
				{
					// The field must be assigned before BerechnungId below; the Id setter drops
					// the reference when its Id does not match, so with the old object still in
					// place it would clear the new assignment.
					_berechnung = value;
					Changed = true;
					// A null reference stores Id 0. Because the new object is already in the
					// field, the Id setter finds matching Ids and does not reset the reference.
					BerechnungId = value != null ? value.Id : 0L;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Berechnung"));
				}
			}
		}

		/// <summary>
		/// Ruft die Eigenschaft <c>SummeUmsatz</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal SummeUmsatz
		{
			get {
				return _summeUmsatz;
			}
			set {
				if (_summeUmsatz != value)
				{
					_summeUmsatz = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SummeUmsatz"));
				}
			}
		}

		/// <summary>
		/// Ruft die Eigenschaft <c>SummeLoehne</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal SummeLoehne
		{
			get {
				return _summeLoehne;
			}
			set {
				if (_summeLoehne != value)
				{
					_summeLoehne = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SummeLoehne"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>VortragStiftung2008</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal VortragStiftung2008
		{
			get {
				return _vortragStiftung2008;
			}
			set {
				if (_vortragStiftung2008 != value)
				{
					_vortragStiftung2008 = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VortragStiftung2008"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>VortragUebrige2008</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal VortragUebrige2008
		{
			get {
				return _vortragUebrige2008;
			}
			set {
				if (_vortragUebrige2008 != value)
				{
					_vortragUebrige2008 = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VortragUebrige2008"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>Zuwendungsvortrag</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal Zuwendungsvortrag
		{
			get {
				return _zuwendungsvortrag;
			}
			set {
				if (_zuwendungsvortrag != value)
				{
					_zuwendungsvortrag = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Zuwendungsvortrag"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>ZuwendungenlfdJahr</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal ZuwendungenlfdJahr
		{
			get {
				return _zuwendungenlfdJahr;
			}
			set {
				if (_zuwendungenlfdJahr != value)
				{
					_zuwendungenlfdJahr = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ZuwendungenlfdJahr"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>AbspaltVortragHinzu</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal AbspaltVortragHinzu
		{
			get {
				return _abspaltVortragHinzu;
			}
			set {
				if (_abspaltVortragHinzu != value)
				{
					_abspaltVortragHinzu = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AbspaltVortragHinzu"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>AbspaltAnteilVortrag</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal AbspaltAnteilVortrag
		{
			get {
				return _abspaltAnteilVortrag;
			}
			set {
				if (_abspaltAnteilVortrag != value)
				{
					_abspaltAnteilVortrag = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AbspaltAnteilVortrag"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>ZuwendungKJ</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal ZuwendungKJ
		{
			get {
				return _zuwendungKJ;
			}
			set {
				if (_zuwendungKJ != value)
				{
					_zuwendungKJ = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ZuwendungKJ"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>ZuwendungVJ</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal ZuwendungVJ
		{
			get {
				return _zuwendungVJ;
			}
			set {
				if (_zuwendungVJ != value)
				{
					_zuwendungVJ = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ZuwendungVJ"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>AbzugZuwendungen</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal AbzugZuwendungen
		{
			get {
				return _abzugZuwendungen;
			}
			set {
				if (_abzugZuwendungen != value)
				{
					_abzugZuwendungen = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AbzugZuwendungen"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>AnsatzEinheitswertDetail</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool AnsatzEinheitswertDetail
		{
			get {
				return _ansatzEinheitswertDetail;
			}
			set {
				if (_ansatzEinheitswertDetail != value)
				{
					_ansatzEinheitswertDetail = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnsatzEinheitswertDetail"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>AnsatzEinheitwerteEinzel</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal AnsatzEinheitwerteEinzel
		{
			get {
				return _ansatzEinheitwerteEinzel;
			}
			set {
				if (_ansatzEinheitwerteEinzel != value)
				{
					_ansatzEinheitwerteEinzel = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnsatzEinheitwerteEinzel"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>WeitereAbrechnungDetail</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool WeitereAbrechnungDetail
		{
			get {
				return _weitereAbrechnungDetail;
			}
			set {
				if (_weitereAbrechnungDetail != value)
				{
					_weitereAbrechnungDetail = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("WeitereAbrechnungDetail"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>WeitereAbrechnungEinzel</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal WeitereAbrechnungEinzel
		{
			get {
				return _weitereAbrechnungEinzel;
			}
			set {
				if (_weitereAbrechnungEinzel != value)
				{
					_weitereAbrechnungEinzel = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("WeitereAbrechnungEinzel"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>AbzugSpendenDetail</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool AbzugSpendenDetail
		{
			get {
				return _abzugSpendenDetail;
			}
			set {
				if (_abzugSpendenDetail != value)
				{
					_abzugSpendenDetail = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AbzugSpendenDetail"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>AbzugSpendenEinzel</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal AbzugSpendenEinzel
		{
			get {
				return _abzugSpendenEinzel;
			}
			set {
				if (_abzugSpendenEinzel != value)
				{
					_abzugSpendenEinzel = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AbzugSpendenEinzel"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>LandForstDetail</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool LandForstDetail
		{
			get {
				return _landForstDetail;
			}
			set {
				if (_landForstDetail != value)
				{
					_landForstDetail = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LandForstDetail"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>LandForstEinzel</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal LandForstEinzel
		{
			get {
				return _landForstEinzel;
			}
			set {
				if (_landForstEinzel != value)
				{
					_landForstEinzel = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LandForstEinzel"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>WestDetail</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool WestDetail
		{
			get {
				return _westDetail;
			}
			set {
				if (_westDetail != value)
				{
					_westDetail = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("WestDetail"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>WestEinzel</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal WestEinzel
		{
			get {
				return _westEinzel;
			}
			set {
				if (_westEinzel != value)
				{
					_westEinzel = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("WestEinzel"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>NBLMietWohnDetail</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool NBLMietWohnDetail
		{
			get {
				return _nBLMietWohnDetail;
			}
			set {
				if (_nBLMietWohnDetail != value)
				{
					_nBLMietWohnDetail = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NBLMietWohnDetail"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>NBLMietWohnEinzel</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal NBLMietWohnEinzel
		{
			get {
				return _nBLMietWohnEinzel;
			}
			set {
				if (_nBLMietWohnEinzel != value)
				{
					_nBLMietWohnEinzel = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NBLMietWohnEinzel"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>NBLGeschaeftDetail</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool NBLGeschaeftDetail
		{
			get {
				return _nBLGeschaeftDetail;
			}
			set {
				if (_nBLGeschaeftDetail != value)
				{
					_nBLGeschaeftDetail = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NBLGeschaeftDetail"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>NBLGeschaeftEinzel</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal NBLGeschaeftEinzel
		{
			get {
				return _nBLGeschaeftEinzel;
			}
			set {
				if (_nBLGeschaeftEinzel != value)
				{
					_nBLGeschaeftEinzel = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NBLGeschaeftEinzel"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>NBLGemischtDetail</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool NBLGemischtDetail
		{
			get {
				return _nBLGemischtDetail;
			}
			set {
				if (_nBLGemischtDetail != value)
				{
					_nBLGemischtDetail = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NBLGemischtDetail"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>NBLGemischtEinzel</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal NBLGemischtEinzel
		{
			get {
				return _nBLGemischtEinzel;
			}
			set {
				if (_nBLGemischtEinzel != value)
				{
					_nBLGemischtEinzel = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NBLGemischtEinzel"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>UnbebautDetail</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool UnbebautDetail
		{
			get {
				return _unbebautDetail;
			}
			set {
				if (_unbebautDetail != value)
				{
					_unbebautDetail = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UnbebautDetail"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>UnbebautEinzel</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal UnbebautEinzel
		{
			get {
				return _unbebautEinzel;
			}
			set {
				if (_unbebautEinzel != value)
				{
					_unbebautEinzel = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UnbebautEinzel"));
				}
			}
		}
		
		/// <summary>
		/// Ruft die Eigenschaft <c>CurrentGrundbesitzart</c> des Geschäftsobjektes 
		/// <c>GstKuerzungen</c> ab oder legt diese fest.
		/// </summary>
		public virtual GstGrundbesitzArt CurrentGrundbesitzart
		{
			get {
				return _currentGrundbesitzart;
			}
			set {
				if (_currentGrundbesitzart != value)
				{
					_currentGrundbesitzart = value;
					Changed = true;
					// Hier können Eigenschaftsänderungs-Ereignisse ausgelöst werden.
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CurrentGrundbesitzart"));
				}
			}
		}
		
		#endregion
		
		#region Public Methods
		
		#region "Berechnung"

		/// <summary>
		/// Ruft ab oder legt fest, ob das zugehörige Objekt <c>GstBerechnung</c> 
		/// bereits geladen wurde.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool BerechnungLoaded
		{
			get {
				return _berechnungLoaded;
			}
			// Only code inside the assembly or derived classes may mark the calculation as loaded;
			// the Id setter resets it when the loaded object no longer matches.
			protected internal set {
				_berechnungLoaded = value;
			}
		}

		/// <summary>
		/// Ruft den Wert des Feldes <c>BerechnungId</c> 
		/// des Geschäftsobjektes <c>GstKuerzungen</c> ab oder legt diesen fest.
		/// </summary>
		public long BerechnungId
		{
			get {
				// While no object is loaded, the stored Id is the only source; once one is loaded
				// its own Id wins, even if the stored field holds another value.
				if (Berechnung == null)
				{
					return _berechnungId;
				}
				return Berechnung.Id;
			}
			set {
				// No PropertyChanged is raised for BerechnungId itself; listeners only see the
				// Berechnung event when the loaded object is dropped.
				if (_berechnungId != value)
				{
					_berechnungId = value;
					Changed = true;
					// A loaded object whose Id differs from the new value is dropped so reference
					// and Id cannot disagree, and the object counts as not loaded so it is fetched
					// again.
					if (_berechnung != null && _berechnung.Id != value)
					{
						// Clearing the reference runs through the Berechnung setter, which in turn
						// sets BerechnungId to 0 and overwrites the value just stored.
						Berechnung = null;
						_berechnungLoaded = false;
						// Restores the wanted Id after the reset to 0. Example: stored and loaded
						// Id 5, set to 7: field becomes 7, the loaded Id 5 differs, clearing sets
						// the field to 0, this line puts back 7.
						_berechnungId = value;
					}
				}
			}
		}
		
		/// <summary>
		/// Weist das zugehörige Objekt <c>GstBerechnung</c> zu.
		/// </summary>
		/// <param name="GstBerechnung">Instanz von <c>GstBerechnung</c>,
		/// die zugewiesen werden soll.</param>
		/// <param name="raisePropertyChanged">True - Event auslösen.<br/>
		/// False - Event nicht auslösen.</param>
		protected internal void SetBerechnung(GstBerechnungBase GstBerechnung, bool raisePropertyChanged)
		{
			// Unlike the property setter this neither compares references nor sets Changed, so
			// assigning here leaves the change state untouched.
			_berechnung = GstBerechnung;
			// A null assignment keeps the Id in step with the reference by storing 0.
			if (GstBerechnung == null)
			{
				_berechnungId = 0L;
			}
			else
			{
				_berechnungId = GstBerechnung.Id;
			}
			// The event is optional so callers can assign without notifying listeners.
			if (raisePropertyChanged)
			{
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Berechnung"));
			}
		}
		
		#endregion

		#endregion

		#region Static Methods

		/// <summary>
		/// Vergleich zweier Geschäftsobjekte, um Gleichheit festzustellen Eigenschaften mit dem Datentyp <i>Object</i> und 
		/// Eigenschaften, deren Name auf <i>Guid</i> oder <i>ByteArray</i> enden, werden nicht mit einbezogen.
		/// </summary>
		/// <param name="x">Erstes Geschäftsobjekt mit den zu vergleichenden Werten.</param>
		/// <param name="y">Zweites Geschäftsobjekt mit den zu vergleichenden Werten.</param>
		/// <returns>True - Geschäftsobjekte sind gleich<br/>
		/// False - Geschäftsobjekte sind ungleich</returns>
		public static bool BaseObjectEquals(GstKuerzungenBase x, GstKuerzungenBase y)
		{
			// Both arguments are required; a null on either side throws instead of counting as
			// unequal, so callers must check for null before comparing.
			if (x == null)
				throw new ArgumentNullException("x");
			if (y == null)
				throw new ArgumentNullException("y");
			// The comparison runs with short-circuit, so once one field differs the remaining
			// properties are still read but no longer change the result.
			bool result = true;
			result = result && (x.KuerzErweitert == y.KuerzErweitert);
			result = result && (x.KuerzAnteilGewinnPersG == y.KuerzAnteilGewinnPersG);
			result = result && (x.KuerzDividende == y.KuerzDividende);
			result = result && (x.KuerzAnteilKompl == y.KuerzAnteilKompl);
			result = result && (x.KuerzAuslBetrieb == y.KuerzAuslBetrieb);
			result = result && (x.KuerzAuslKapGes == y.KuerzAuslKapGes);
			// The related calculation is compared by its Id, not by reference, so two objects
			// pointing at different loaded instances with the same Id count as equal, and an
			// unloaded reference with a stored Id equals a loaded one with that Id.
			result = result && (x.BerechnungId == y.BerechnungId);
			result = result && (x.SummeUmsatz == y.SummeUmsatz);
			result = result && (x.SummeLoehne == y.SummeLoehne);
			result = result && (x.VortragStiftung2008 == y.VortragStiftung2008);
			result = result && (x.VortragUebrige2008 == y.VortragUebrige2008);
			result = result && (x.Zuwendungsvortrag == y.Zuwendungsvortrag);
			result = result && (x.ZuwendungenlfdJahr == y.ZuwendungenlfdJahr);
			result = result && (x.AbspaltVortragHinzu == y.AbspaltVortragHinzu);
			result = result && (x.AbspaltAnteilVortrag == y.AbspaltAnteilVortrag);
			result = result && (x.ZuwendungKJ == y.ZuwendungKJ);
			result = result && (x.ZuwendungVJ == y.ZuwendungVJ);
			result = result && (x.AbzugZuwendungen == y.AbzugZuwendungen);
			// Each Detail flag and its Einzel amount are compared separately, so two objects with
			// the same amount but a different flag are unequal.
			result = result && (x.AnsatzEinheitswertDetail == y.AnsatzEinheitswertDetail);
			result = result && (x.AnsatzEinheitwerteEinzel == y.AnsatzEinheitwerteEinzel);
			result = result && (x.WeitereAbrechnungDetail == y.WeitereAbrechnungDetail);
			result = result && (x.WeitereAbrechnungEinzel == y.WeitereAbrechnungEinzel);
			result = result && (x.AbzugSpendenDetail == y.AbzugSpendenDetail);
			result = result && (x.AbzugSpendenEinzel == y.AbzugSpendenEinzel);
			result = result && (x.LandForstDetail == y.LandForstDetail);
			result = result && (x.LandForstEinzel == y.LandForstEinzel);
			result = result && (x.WestDetail == y.WestDetail);
			result = result && (x.WestEinzel == y.WestEinzel);
			result = result && (x.NBLMietWohnDetail == y.NBLMietWohnDetail);
			result = result && (x.NBLMietWohnEinzel == y.NBLMietWohnEinzel);
			result = result && (x.NBLGeschaeftDetail == y.NBLGeschaeftDetail);
			result = result && (x.NBLGeschaeftEinzel == y.NBLGeschaeftEinzel);
			result = result && (x.NBLGemischtDetail == y.NBLGemischtDetail);
			result = result && (x.NBLGemischtEinzel == y.NBLGemischtEinzel);
			result = result && (x.UnbebautDetail == y.UnbebautDetail);
			result = result && (x.UnbebautEinzel == y.UnbebautEinzel);
			// The current land-holding type takes part in the comparison, so changing it alone
			// makes two otherwise matching objects unequal.
			result = result && (x.CurrentGrundbesitzart == y.CurrentGrundbesitzart);
			return result;
		}
		#endregion
	}
	
}
