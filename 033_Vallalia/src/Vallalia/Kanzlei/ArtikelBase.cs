/*
 * Holds one sales article as a change-tracked entity. Each property setter stores a new value only
 * when it differs from the current one, sets the inherited Changed flag and raises a
 * PropertyChanged notification. Seven references to other objects (group, follow-up article,
 * Fachbereich, three Sachkonto accounts and archive) each pair the object field with a cached long
 * Id and a Loaded flag. These stay in step both ways: assigning the object copies its Id, and
 * assigning a different Id drops a held object whose Id no longer matches. The protected internal
 * SetX methods assign a reference and its Id without marking the object changed. BaseObjectEquals
 * compares two articles property by property, comparing references by Id, and can skip named
 * properties through a predicate.
 */
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using System.Collections.Generic;
using System;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Kassenartikel
	/// </summary>
	[Serializable()]
	public class ArtikelBase:Vallalia.BaseObject
	{
		#region Members

		/// <summary>
		/// Held object of the group reference; its number is cached separately in _gruppeId, and
		/// the two are kept in step by the Gruppe and GruppeId setters and by SetGruppe.
		/// </summary>
		private ArtikelGruppe _gruppe;
		private string _bezeichnung;
		private string _beschreibung;
		private string _positionsbezeichnung;
		private Vallalia.ArtikelArt _art;
		private ArtikelBase _folgeartikelVon;
		private bool _folgeartikelOptional;
		/// <summary>
		/// Decimal, so the setter's inequality test compares by value and ignores scale: changing
		/// 2.5m to 2.50m counts as no change and keeps the old scale.
		/// </summary>
		private decimal _einkaufspreis;
		/// <summary>
		/// Both dates start as DateTime.MinValue until a value is assigned.
		/// </summary>
		private System.DateTime _beginnDatum;
		private System.DateTime _endeDatum;
		private int _unterlizenz;
		private DrariRia.Fachbereiche _fachbereich;
		/// <summary>
		/// Plain account numbers, kept apart from the Sachkonto references below; setting one never
		/// touches the matching Psql reference or its Id.
		/// </summary>
		private long _erloeskontoInland;
		private long _erloeskontoEGAusland;
		private long _erloeskontoAusland;
		private Vallalia.Rechnungswesen.Sachkonto _erloeskontoInlandPsql;
		private Vallalia.Rechnungswesen.Sachkonto _erloeskontoEGAuslandPsql;
		private Vallalia.Rechnungswesen.Sachkonto _erloeskontoAuslandPsql;
		private Vallalia.ArtikelRechengrundlage _rechengrundlage;
		private bool _zeitspanne;
		private Vallalia.ArtikelKundengruppe _kundengruppe;
		private Vallalia.ArtikelLeistungsart _leistungsart;
		private string _nummer;
		private string _produktgruppe;
		/// <summary>
		/// Points to another ArtikelBase, so an article can refer to another instance of its own
		/// type.
		/// </summary>
		private ArtikelBase _archiv;
		private short _mengeNachkomma;
		private bool _bestandAktiv;
		private int _mindestbestand;
		private Vallalia.WaKriRabattGruppe _wawiRabattgruppe;
		private Vallalia.WaKriProvisionsGruppe _wawiProvisionsgruppe;
		private bool _keinRabatt;
		#endregion

		#region Base Objects Propertys

		/// <summary>
		/// Only changed through its public property and cleared by the GruppeId setter when it
		/// discards a mismatching object; nothing in this class sets it to true.
		/// </summary>
		private bool _gruppeLoaded;

		/// <summary>
		/// Cached Id used when no Gruppe object is held; 0 means no group.
		/// </summary>
		private long _gruppeId;

		private bool _folgeartikelVonLoaded;

		private long _folgeartikelVonId;

		private bool _fachbereichLoaded;

		private long _fachbereichId;

		private bool _erloeskontoInlandPsqlLoaded;

		private long _erloeskontoInlandPsqlId;

		private bool _erloeskontoEGAuslandPsqlLoaded;

		private long _erloeskontoEGAuslandPsqlId;

		private bool _erloeskontoAuslandPsqlLoaded;

		private long _erloeskontoAuslandPsqlId;

		private bool _archivLoaded;

		private long _archivId;

		#endregion

		#region Constructors

		/// <summary>
		/// All fields keep their defaults: null references, Id 0, false flags, empty numbers and
		/// MinValue dates.
		/// </summary>
		public ArtikelBase()
		{
		}

		#endregion

		#region Properties

		#region Gruppe

		/// <summary>
		/// Gruppe is the only reference here marked Cascade; FolgeartikelVon, Fachbereich and
		/// Archiv are marked SetNull, and the three Psql accounts carry no such attribute.
		/// </summary>
		[RequiredAttribute(true)]
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual ArtikelGruppe Gruppe
		{
			get
			{
				return _gruppe;
			}
			set
			{
				if (_gruppe != value)
				{
					_gruppe = value;
					Changed = true;
					// Goes through the GruppeId setter rather than the field. Because _gruppe
					// already holds value, the mismatch check there sees equal Ids and keeps the
					// object; null stores 0. A GruppeId notification is raised before the Gruppe
					// one.
					GruppeId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Gruppe"));
				}
			}
		}

		#endregion

		#region Bezeichnung

		[RequiredAttribute(true)]
		public virtual string Bezeichnung
		{
			get
			{
				return _bezeichnung;
			}
			set
			{
				// String inequality compares contents ordinally, so assigning an equal string is
				// ignored, while null and the empty string count as different values.
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		#endregion

		#region Beschreibung

		public virtual string Beschreibung
		{
			get
			{
				return _beschreibung;
			}
			set
			{
				if (_beschreibung != value)
				{
					_beschreibung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Beschreibung"));
				}
			}
		}

		#endregion

		#region Positionsbezeichnung

		public virtual string Positionsbezeichnung
		{
			get
			{
				return _positionsbezeichnung;
			}
			set
			{
				if (_positionsbezeichnung != value)
				{
					_positionsbezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Positionsbezeichnung"));
				}
			}
		}

		#endregion

		#region Art

		[RequiredAttribute(true)]
		public virtual Vallalia.ArtikelArt Art
		{
			get
			{
				return _art;
			}
			set
			{
				if (_art != value)
				{
					_art = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Art"));
				}
			}
		}

		#endregion

		#region FolgeartikelVon

		/// <summary>
		/// SetNull while Gruppe is Cascade; the Id is synced the same way as for Gruppe.
		/// </summary>
		[OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual ArtikelBase FolgeartikelVon
		{
			get
			{
				return _folgeartikelVon;
			}
			set
			{
				if (_folgeartikelVon != value)
				{
					_folgeartikelVon = value;
					Changed = true;
					// Same path as for Gruppe: the FolgeartikelVonId setter stores value.Id or 0,
					// keeps the object because its Id matches, and raises its own notification
					// first.
					FolgeartikelVonId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("FolgeartikelVon"));
				}
			}
		}

		#endregion

		#region FolgeartikelOptional

		[RequiredAttribute(true)]
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool FolgeartikelOptional
		{
			get
			{
				return _folgeartikelOptional;
			}
			set
			{
				if (_folgeartikelOptional != value)
				{
					_folgeartikelOptional = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FolgeartikelOptional"));
				}
			}
		}

		#endregion

		#region Einkaufspreis

		[DisplayFormat ("N2")]
		public virtual decimal Einkaufspreis
		{
			get
			{
				return _einkaufspreis;
			}
			set
			{
				if (_einkaufspreis != value)
				{
					_einkaufspreis = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Einkaufspreis"));
				}
			}
		}

		#endregion

		#region BeginnDatum

		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[DisplayFormat ("dd.MM.yyyy")]
		public virtual System.DateTime BeginnDatum
		{
			get
			{
				return _beginnDatum;
			}
			set
			{
				// DateTime inequality compares only Ticks, so a value with the same instant but a
				// different Kind is treated as unchanged and the stored Kind stays.
				if (_beginnDatum != value)
				{
					_beginnDatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BeginnDatum"));
				}
			}
		}

		#endregion

		#region EndeDatum

		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[DisplayFormat ("dd.MM.yyyy")]
		public virtual System.DateTime EndeDatum
		{
			get
			{
				return _endeDatum;
			}
			set
			{
				if (_endeDatum != value)
				{
					_endeDatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("EndeDatum"));
				}
			}
		}

		#endregion

		#region Unterlizenz

		/// <summary>
		/// Required int shown with the "0." display format; the setter itself accepts any int,
		/// including zero and negatives.
		/// </summary>
		[RequiredAttribute(true)]
		[DisplayFormat ("0.")]
		public virtual int Unterlizenz
		{
			get
			{
				return _unterlizenz;
			}
			set
			{
				if (_unterlizenz != value)
				{
					_unterlizenz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Unterlizenz"));
				}
			}
		}

		#endregion

		#region Fachbereich

		[OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.Fachbereiche Fachbereich
		{
			get
			{
				return _fachbereich;
			}
			set
			{
				if (_fachbereich != value)
				{
					_fachbereich = value;
					Changed = true;
					// Stores 0 for null; otherwise the Fachbereiche Id, checked against the object
					// just stored, so it stays attached.
					FachbereichId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Fachbereich"));
				}
			}
		}

		#endregion

		#region ErloeskontoInland

		/// <summary>
		/// Independent of ErloeskontoInlandPsql; both may hold differing accounts without any check
		/// here.
		/// </summary>
		[DisplayFormat ("0.")]
		public virtual long ErloeskontoInland
		{
			get
			{
				return _erloeskontoInland;
			}
			set
			{
				if (_erloeskontoInland != value)
				{
					_erloeskontoInland = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ErloeskontoInland"));
				}
			}
		}

		#endregion

		#region ErloeskontoEGAusland

		[DisplayFormat ("0.")]
		public virtual long ErloeskontoEGAusland
		{
			get
			{
				return _erloeskontoEGAusland;
			}
			set
			{
				if (_erloeskontoEGAusland != value)
				{
					_erloeskontoEGAusland = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ErloeskontoEGAusland"));
				}
			}
		}

		#endregion

		#region ErloeskontoAusland

		[DisplayFormat ("0.")]
		public virtual long ErloeskontoAusland
		{
			get
			{
				return _erloeskontoAusland;
			}
			set
			{
				if (_erloeskontoAusland != value)
				{
					_erloeskontoAusland = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ErloeskontoAusland"));
				}
			}
		}

		#endregion

		#region ErloeskontoInlandPsql

		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Sachkonto ErloeskontoInlandPsql
		{
			get
			{
				return _erloeskontoInlandPsql;
			}
			set
			{
				if (_erloeskontoInlandPsql != value)
				{
					_erloeskontoInlandPsql = value;
					Changed = true;
					// Syncs the cached Sachkonto Id; the long ErloeskontoInland above is left
					// untouched.
					ErloeskontoInlandPsqlId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("ErloeskontoInlandPsql"));
				}
			}
		}

		#endregion

		#region ErloeskontoEGAuslandPsql

		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Sachkonto ErloeskontoEGAuslandPsql
		{
			get
			{
				return _erloeskontoEGAuslandPsql;
			}
			set
			{
				if (_erloeskontoEGAuslandPsql != value)
				{
					_erloeskontoEGAuslandPsql = value;
					Changed = true;
					ErloeskontoEGAuslandPsqlId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("ErloeskontoEGAuslandPsql"));
				}
			}
		}

		#endregion

		#region ErloeskontoAuslandPsql

		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Sachkonto ErloeskontoAuslandPsql
		{
			get
			{
				return _erloeskontoAuslandPsql;
			}
			set
			{
				if (_erloeskontoAuslandPsql != value)
				{
					_erloeskontoAuslandPsql = value;
					Changed = true;
					ErloeskontoAuslandPsqlId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("ErloeskontoAuslandPsql"));
				}
			}
		}

		#endregion

		#region Rechengrundlage

		[RequiredAttribute(true)]
		public virtual Vallalia.ArtikelRechengrundlage Rechengrundlage
		{
			get
			{
				return _rechengrundlage;
			}
			set
			{
				if (_rechengrundlage != value)
				{
					_rechengrundlage = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Rechengrundlage"));
				}
			}
		}

		#endregion

		#region Zeitspanne

		[RequiredAttribute(true)]
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Zeitspanne
		{
			get
			{
				return _zeitspanne;
			}
			set
			{
				if (_zeitspanne != value)
				{
					_zeitspanne = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zeitspanne"));
				}
			}
		}

		#endregion

		#region Kundengruppe

		[RequiredAttribute(true)]
		public virtual Vallalia.ArtikelKundengruppe Kundengruppe
		{
			get
			{
				return _kundengruppe;
			}
			set
			{
				if (_kundengruppe != value)
				{
					_kundengruppe = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kundengruppe"));
				}
			}
		}

		#endregion

		#region Leistungsart

		[RequiredAttribute(true)]
		public virtual Vallalia.ArtikelLeistungsart Leistungsart
		{
			get
			{
				return _leistungsart;
			}
			set
			{
				if (_leistungsart != value)
				{
					_leistungsart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Leistungsart"));
				}
			}
		}

		#endregion

		#region Nummer

		[RequiredAttribute(true)]
		public virtual string Nummer
		{
			get
			{
				return _nummer;
			}
			set
			{
				if (_nummer != value)
				{
					_nummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}

		#endregion

		#region Produktgruppe

		public virtual string Produktgruppe
		{
			get
			{
				return _produktgruppe;
			}
			set
			{
				if (_produktgruppe != value)
				{
					_produktgruppe = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Produktgruppe"));
				}
			}
		}

		#endregion

		#region Archiv

		[OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual ArtikelBase Archiv
		{
			get
			{
				return _archiv;
			}
			set
			{
				if (_archiv != value)
				{
					_archiv = value;
					Changed = true;
					// An article assigned as its own Archiv is accepted; the setter does no check
					// on the value.
					ArchivId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Archiv"));
				}
			}
		}

		#endregion

		#region MengeNachkomma

		/// <summary>
		/// Short, so values are limited to the short range; the setter does no further range check.
		/// </summary>
		[DisplayFormat ("0.")]
		public virtual short MengeNachkomma
		{
			get
			{
				return _mengeNachkomma;
			}
			set
			{
				if (_mengeNachkomma != value)
				{
					_mengeNachkomma = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("MengeNachkomma"));
				}
			}
		}

		#endregion

		#region BestandAktiv

		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool BestandAktiv
		{
			get
			{
				return _bestandAktiv;
			}
			set
			{
				if (_bestandAktiv != value)
				{
					_bestandAktiv = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BestandAktiv"));
				}
			}
		}

		#endregion

		#region Mindestbestand

		[DisplayFormat ("0.")]
		public virtual int Mindestbestand
		{
			get
			{
				return _mindestbestand;
			}
			set
			{
				if (_mindestbestand != value)
				{
					_mindestbestand = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Mindestbestand"));
				}
			}
		}

		#endregion

		#region WawiRabattgruppe

		/// <summary>
		/// Not paired with an Id or Loaded flag, unlike the references that are; BaseObjectEquals
		/// compares it with == directly.
		/// </summary>
		public virtual Vallalia.WaKriRabattGruppe WawiRabattgruppe
		{
			get
			{
				return _wawiRabattgruppe;
			}
			set
			{
				if (_wawiRabattgruppe != value)
				{
					_wawiRabattgruppe = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WawiRabattgruppe"));
				}
			}
		}

		#endregion

		#region WawiProvisionsgruppe

		public virtual Vallalia.WaKriProvisionsGruppe WawiProvisionsgruppe
		{
			get
			{
				return _wawiProvisionsgruppe;
			}
			set
			{
				if (_wawiProvisionsgruppe != value)
				{
					_wawiProvisionsgruppe = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WawiProvisionsgruppe"));
				}
			}
		}

		#endregion

		#region KeinRabatt

		/// <summary>
		/// Plain flag; neither the setters nor BaseObjectEquals tie it to WawiRabattgruppe.
		/// </summary>
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool KeinRabatt
		{
			get
			{
				return _keinRabatt;
			}
			set
			{
				if (_keinRabatt != value)
				{
					_keinRabatt = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("KeinRabatt"));
				}
			}
		}

		#endregion

		#endregion

		#region Base Objects Propertys

		/// <summary>
		/// Hidden from property grids through Browsable(false); setting it has no side effect on
		/// Gruppe or GruppeId.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool GruppeLoaded
		{
			get { return _gruppeLoaded; }
			set { _gruppeLoaded = value; }
		}

		/// <summary>
		/// Lets callers point the article at a group by number alone, without loading the
		/// ArtikelGruppe object.
		/// </summary>
		public virtual long GruppeId
		{
			get
			{
				// Reads through the virtual Gruppe property, so a held object's Id wins over the
				// cached _gruppeId, and the cached number comes back only when no object is held.
				// If the held object's Id changes after assignment, this getter reports the new Id
				// while _gruppeId keeps the old one.
				return Gruppe?.Id ?? _gruppeId;
			}
			set
			{
				// Compares against the cached field, not the getter, so it is the cached number
				// that decides whether anything happens.
				if (_gruppeId != value)
				{
					_gruppeId = value;
					OnPropertyChanged("GruppeId");
					Changed = true;
					// A held object whose Id differs from the new number is discarded; an object
					// with the same Id is kept.
					if (_gruppe != null && _gruppe.Id != value)
					{
					    // Assigning null runs the Gruppe setter, which in turn sets GruppeId to 0.
					    // For example, with Gruppe holding Id 5 and value 9, _gruppeId goes to 9,
					    // then to 0 in the nested call, and listeners briefly see GruppeId as 0
					    // and Gruppe as null.
					    Gruppe = null;
					    _gruppeLoaded = false;
                        // Restores the requested number overwritten by the nested call above (0
                        // back to 9 in that example), then announces it again.
                        _gruppeId = value;
					    OnPropertyChanged("GruppeId");
					}
				}
			}
		}

		/// <summary>
		/// Assigns reference and Id directly, bypassing both public setters. Changed is not
		/// touched, no GruppeId notification is raised, and _gruppeLoaded keeps its value; null
		/// leaves Id 0.
		/// </summary>
		protected internal void SetGruppe(ArtikelGruppe value, bool raisePropertyChanged)
		{
			_gruppe = value;
			if (value == null)
			{
				_gruppeId = 0;
			}
			else
			{
				_gruppeId = value.Id;
			}
			// Only the Gruppe name is announced, and only on request.
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Gruppe");
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool FolgeartikelVonLoaded
		{
			get { return _folgeartikelVonLoaded; }
			set { _folgeartikelVonLoaded = value; }
		}

		/// <summary>
		/// Same rules as GruppeId: the getter prefers the held article's Id, and a different number
		/// discards a mismatching FolgeartikelVon and clears its Loaded flag.
		/// </summary>
		public virtual long FolgeartikelVonId
		{
			get
			{
				return FolgeartikelVon?.Id ?? _folgeartikelVonId;
			}
			set
			{
				if (_folgeartikelVonId != value)
				{
					_folgeartikelVonId = value;
					OnPropertyChanged("FolgeartikelVonId");
					Changed = true;
					if (_folgeartikelVon != null && _folgeartikelVon.Id != value)
					{
					    FolgeartikelVon = null;
					    _folgeartikelVonLoaded = false;
                        // Undoes the 0 written by the nested FolgeartikelVon = null call.
                        _folgeartikelVonId = value;
					    OnPropertyChanged("FolgeartikelVonId");
					}
				}
			}
		}

		/// <summary>
		/// Direct assignment for the follow-up article; Changed stays as it is and no
		/// FolgeartikelVonId notification is raised.
		/// </summary>
		protected internal void SetFolgeartikelVon(ArtikelBase value, bool raisePropertyChanged)
		{
			_folgeartikelVon = value;
			if (value == null)
			{
				_folgeartikelVonId = 0;
			}
			else
			{
				_folgeartikelVonId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("FolgeartikelVon");
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool FachbereichLoaded
		{
			get { return _fachbereichLoaded; }
			set { _fachbereichLoaded = value; }
		}

		/// <summary>
		/// Same pattern for Fachbereich: the held object's Id first, then the cached number; 0 when
		/// neither is set.
		/// </summary>
		public virtual long FachbereichId
		{
			get
			{
				return Fachbereich?.Id ?? _fachbereichId;
			}
			set
			{
				if (_fachbereichId != value)
				{
					_fachbereichId = value;
					OnPropertyChanged("FachbereichId");
					Changed = true;
					if (_fachbereich != null && _fachbereich.Id != value)
					{
					    Fachbereich = null;
					    _fachbereichLoaded = false;
                        // Restores the requested number after the nested setter reset it to 0.
                        _fachbereichId = value;
					    OnPropertyChanged("FachbereichId");
					}
				}
			}
		}

		/// <summary>
		/// Sets Fachbereich and its Id without marking the article changed.
		/// </summary>
		protected internal void SetFachbereich(DrariRia.Fachbereiche value, bool raisePropertyChanged)
		{
			_fachbereich = value;
			if (value == null)
			{
				_fachbereichId = 0;
			}
			else
			{
				_fachbereichId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Fachbereich");
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool ErloeskontoInlandPsqlLoaded
		{
			get { return _erloeskontoInlandPsqlLoaded; }
			set { _erloeskontoInlandPsqlLoaded = value; }
		}

		/// <summary>
		/// Same Id pattern for the domestic Sachkonto; the long ErloeskontoInland is not consulted.
		/// </summary>
		public virtual long ErloeskontoInlandPsqlId
		{
			get
			{
				return ErloeskontoInlandPsql?.Id ?? _erloeskontoInlandPsqlId;
			}
			set
			{
				if (_erloeskontoInlandPsqlId != value)
				{
					_erloeskontoInlandPsqlId = value;
					OnPropertyChanged("ErloeskontoInlandPsqlId");
					Changed = true;
					if (_erloeskontoInlandPsql != null && _erloeskontoInlandPsql.Id != value)
					{
					    ErloeskontoInlandPsql = null;
					    _erloeskontoInlandPsqlLoaded = false;
                        // Restores the requested number after the nested setter reset it to 0.
                        _erloeskontoInlandPsqlId = value;
					    OnPropertyChanged("ErloeskontoInlandPsqlId");
					}
				}
			}
		}

		/// <summary>
		/// Sets the domestic Sachkonto and its Id without marking the article changed.
		/// </summary>
		protected internal void SetErloeskontoInlandPsql(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
		{
			_erloeskontoInlandPsql = value;
			if (value == null)
			{
				_erloeskontoInlandPsqlId = 0;
			}
			else
			{
				_erloeskontoInlandPsqlId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("ErloeskontoInlandPsql");
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool ErloeskontoEGAuslandPsqlLoaded
		{
			get { return _erloeskontoEGAuslandPsqlLoaded; }
			set { _erloeskontoEGAuslandPsqlLoaded = value; }
		}

		/// <summary>
		/// Same Id pattern for the EG Sachkonto reference.
		/// </summary>
		public virtual long ErloeskontoEGAuslandPsqlId
		{
			get
			{
				return ErloeskontoEGAuslandPsql?.Id ?? _erloeskontoEGAuslandPsqlId;
			}
			set
			{
				if (_erloeskontoEGAuslandPsqlId != value)
				{
					_erloeskontoEGAuslandPsqlId = value;
					OnPropertyChanged("ErloeskontoEGAuslandPsqlId");
					Changed = true;
					if (_erloeskontoEGAuslandPsql != null && _erloeskontoEGAuslandPsql.Id != value)
					{
					    ErloeskontoEGAuslandPsql = null;
					    _erloeskontoEGAuslandPsqlLoaded = false;
                        // Restores the requested number after the nested setter reset it to 0.
                        _erloeskontoEGAuslandPsqlId = value;
					    OnPropertyChanged("ErloeskontoEGAuslandPsqlId");
					}
				}
			}
		}

		/// <summary>
		/// Direct assignment for the EG account; only the reference name is announced, and only on
		/// request.
		/// </summary>
		protected internal void SetErloeskontoEGAuslandPsql(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
		{
			_erloeskontoEGAuslandPsql = value;
			if (value == null)
			{
				_erloeskontoEGAuslandPsqlId = 0;
			}
			else
			{
				_erloeskontoEGAuslandPsqlId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("ErloeskontoEGAuslandPsql");
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool ErloeskontoAuslandPsqlLoaded
		{
			get { return _erloeskontoAuslandPsqlLoaded; }
			set { _erloeskontoAuslandPsqlLoaded = value; }
		}

		/// <summary>
		/// Same Id pattern for the foreign Sachkonto reference.
		/// </summary>
		public virtual long ErloeskontoAuslandPsqlId
		{
			get
			{
				return ErloeskontoAuslandPsql?.Id ?? _erloeskontoAuslandPsqlId;
			}
			set
			{
				if (_erloeskontoAuslandPsqlId != value)
				{
					_erloeskontoAuslandPsqlId = value;
					OnPropertyChanged("ErloeskontoAuslandPsqlId");
					Changed = true;
					if (_erloeskontoAuslandPsql != null && _erloeskontoAuslandPsql.Id != value)
					{
					    ErloeskontoAuslandPsql = null;
					    _erloeskontoAuslandPsqlLoaded = false;
                        // Restores the requested number after the nested setter reset it to 0.
                        _erloeskontoAuslandPsqlId = value;
					    OnPropertyChanged("ErloeskontoAuslandPsqlId");
					}
				}
			}
		}

		/// <summary>
		/// Direct assignment for the foreign account without marking the article changed.
		/// </summary>
		protected internal void SetErloeskontoAuslandPsql(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
		{
			_erloeskontoAuslandPsql = value;
			if (value == null)
			{
				_erloeskontoAuslandPsqlId = 0;
			}
			else
			{
				_erloeskontoAuslandPsqlId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("ErloeskontoAuslandPsql");
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool ArchivLoaded
		{
			get { return _archivLoaded; }
			set { _archivLoaded = value; }
		}

		/// <summary>
		/// Same Id pattern for the archive article; the getter returns the held Archiv's Id when
		/// one is present.
		/// </summary>
		public virtual long ArchivId
		{
			get
			{
				return Archiv?.Id ?? _archivId;
			}
			set
			{
				if (_archivId != value)
				{
					_archivId = value;
					OnPropertyChanged("ArchivId");
					Changed = true;
					if (_archiv != null && _archiv.Id != value)
					{
					    Archiv = null;
					    _archivLoaded = false;
                        // Restores the requested number after the nested setter reset it to 0.
                        _archivId = value;
					    OnPropertyChanged("ArchivId");
					}
				}
			}
		}

		/// <summary>
		/// Sets Archiv and ArchivId directly; ArchivLoaded and Changed are left as they are.
		/// </summary>
		protected internal void SetArchiv(ArtikelBase value, bool raisePropertyChanged)
		{
			_archiv = value;
			if (value == null)
			{
				_archivId = 0;
			}
			else
			{
				_archivId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Archiv");
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Der ToString-Wert dieses Objekts.
		/// </summary>
		public override string ToString()
		{
			// Interpolation turns a null Bezeichnung into an empty string, so this never returns
			// null.
			return $"{Bezeichnung}";
		}

		/// <summary>
		/// Vergleicht zwei ArtikelBase-Objekte miteinander und gibt zurück, ob die Werte der Properties übereinstimmen.
		/// </summary>
		/// <param name="x">Das erste der zu vergleichenden Objekte.</param>
		/// <param name="y">Das zweite der zu vergleichenden Objekte.</param>
		public static bool BaseObjectEquals(ArtikelBase x, ArtikelBase y)
		{
			// Passes true for the flag and no predicate, so every listed property is compared.
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Vergleicht zwei ArtikelBase-Objekte miteinander und gibt zurück, ob die Werte der Properties übereinstimmen.
		/// </summary>
		/// <param name="x">Das erste der zu vergleichenden Objekte.</param>
		/// <param name="y">Das zweite der zu vergleichenden Objekte.</param>
		/// <param name="ignoreProperty">Name der Properties, die ignoriert und damit nicht mit verglichen werden sollen.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Angabe, ob Null- und leer Arrays als gleich betrachtet werden sollen.</param>
		public static bool BaseObjectEquals(ArtikelBase x, ArtikelBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Covers both arguments being null as well as the same instance passed twice.
			if (ReferenceEquals(x, y))
			{
				return true;
			}
			// Reached only when the two differ, so here exactly one side being null means not
			// equal.
			if (x == null || y == null)
			{
				return false;
			}
			// Each test passes when the predicate returns true for that name or when the values
			// match. A null predicate makes ?.Invoke yield null, which GetValueOrDefault turns
			// into false, so the values are compared. The first mismatch skips every inner test
			// and ends at return false.
			if ((ignoreProperty?.Invoke("GruppeId")).GetValueOrDefault() || (x.GruppeId == y.GruppeId))
			{
				// String == compares contents, so a null Bezeichnung and an empty one make the
				// articles unequal.
				if ((ignoreProperty?.Invoke("Bezeichnung")).GetValueOrDefault() || (x.Bezeichnung == y.Bezeichnung))
				{
					if ((ignoreProperty?.Invoke("Beschreibung")).GetValueOrDefault() || (x.Beschreibung == y.Beschreibung))
					{
						if ((ignoreProperty?.Invoke("Positionsbezeichnung")).GetValueOrDefault() || (x.Positionsbezeichnung == y.Positionsbezeichnung))
						{
							if ((ignoreProperty?.Invoke("Art")).GetValueOrDefault() || (x.Art == y.Art))
							{
								// References are compared only by Id through the Id getters. An
								// article holding a loaded FolgeartikelVon with Id 7 equals one
								// holding just the cached number 7.
								if ((ignoreProperty?.Invoke("FolgeartikelVonId")).GetValueOrDefault() || (x.FolgeartikelVonId == y.FolgeartikelVonId))
								{
									if ((ignoreProperty?.Invoke("FolgeartikelOptional")).GetValueOrDefault() || (x.FolgeartikelOptional == y.FolgeartikelOptional))
									{
										// Decimal equality ignores scale, so 2.5 and 2.50 purchase
										// prices match.
										if ((ignoreProperty?.Invoke("Einkaufspreis")).GetValueOrDefault() || (x.Einkaufspreis == y.Einkaufspreis))
										{
											// DateTime == compares Ticks only, so equal instants
											// with different Kind still match.
											if ((ignoreProperty?.Invoke("BeginnDatum")).GetValueOrDefault() || (x.BeginnDatum == y.BeginnDatum))
											{
												if ((ignoreProperty?.Invoke("EndeDatum")).GetValueOrDefault() || (x.EndeDatum == y.EndeDatum))
												{
													if ((ignoreProperty?.Invoke("Unterlizenz")).GetValueOrDefault() || (x.Unterlizenz == y.Unterlizenz))
													{
														if ((ignoreProperty?.Invoke("FachbereichId")).GetValueOrDefault() || (x.FachbereichId == y.FachbereichId))
														{
															if ((ignoreProperty?.Invoke("ErloeskontoInland")).GetValueOrDefault() || (x.ErloeskontoInland == y.ErloeskontoInland))
															{
																if ((ignoreProperty?.Invoke("ErloeskontoEGAusland")).GetValueOrDefault() || (x.ErloeskontoEGAusland == y.ErloeskontoEGAusland))
																{
																	if ((ignoreProperty?.Invoke("ErloeskontoAusland")).GetValueOrDefault() || (x.ErloeskontoAusland == y.ErloeskontoAusland))
																	{
																		if ((ignoreProperty?.Invoke("ErloeskontoInlandPsqlId")).GetValueOrDefault() || (x.ErloeskontoInlandPsqlId == y.ErloeskontoInlandPsqlId))
																		{
																			if ((ignoreProperty?.Invoke("ErloeskontoEGAuslandPsqlId")).GetValueOrDefault() || (x.ErloeskontoEGAuslandPsqlId == y.ErloeskontoEGAuslandPsqlId))
																			{
																				if ((ignoreProperty?.Invoke("ErloeskontoAuslandPsqlId")).GetValueOrDefault() || (x.ErloeskontoAuslandPsqlId == y.ErloeskontoAuslandPsqlId))
																				{
																					// For these four properties the result depends on
																					// how their types define ==.
																					if ((ignoreProperty?.Invoke("Rechengrundlage")).GetValueOrDefault() || (x.Rechengrundlage == y.Rechengrundlage))
																					{
																						if ((ignoreProperty?.Invoke("Zeitspanne")).GetValueOrDefault() || (x.Zeitspanne == y.Zeitspanne))
																						{
																							if ((ignoreProperty?.Invoke("Kundengruppe")).GetValueOrDefault() || (x.Kundengruppe == y.Kundengruppe))
																							{
																								if ((ignoreProperty?.Invoke("Leistungsart")).GetValueOrDefault() || (x.Leistungsart == y.Leistungsart))
																								{
																									if ((ignoreProperty?.Invoke("Nummer")).GetValueOrDefault() || (x.Nummer == y.Nummer))
																									{
																										if ((ignoreProperty?.Invoke("Produktgruppe")).GetValueOrDefault() || (x.Produktgruppe == y.Produktgruppe))
																										{
																											// A mismatching archive number fails the comparison
																											// even when every other property matches.
																											if ((ignoreProperty?.Invoke("ArchivId")).GetValueOrDefault() || (x.ArchivId == y.ArchivId))
																											{
																												if ((ignoreProperty?.Invoke("MengeNachkomma")).GetValueOrDefault() || (x.MengeNachkomma == y.MengeNachkomma))
																												{
																													if ((ignoreProperty?.Invoke("BestandAktiv")).GetValueOrDefault() || (x.BestandAktiv == y.BestandAktiv))
																													{
																														if ((ignoreProperty?.Invoke("Mindestbestand")).GetValueOrDefault() || (x.Mindestbestand == y.Mindestbestand))
																														{
																															if ((ignoreProperty?.Invoke("WawiRabattgruppe")).GetValueOrDefault() || (x.WawiRabattgruppe == y.WawiRabattgruppe))
																															{
																																if ((ignoreProperty?.Invoke("WawiProvisionsgruppe")).GetValueOrDefault() || (x.WawiProvisionsgruppe == y.WawiProvisionsgruppe))
																																{
																																	if ((ignoreProperty?.Invoke("KeinRabatt")).GetValueOrDefault() || (x.KeinRabatt == y.KeinRabatt))
																																	{
																																		// Reached only when all 31 checks pass. The
																																		// inherited Id, the Loaded flags and the Changed
																																		// flag are not among them, so two distinct records
																																		// with equal data compare equal.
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
									}
								}
							}
						}
					}
				}
			}
			// Reached by any mismatch not ignored by the predicate, at whichever level it occurs.
			return false;
		}

		#endregion

	}

}
