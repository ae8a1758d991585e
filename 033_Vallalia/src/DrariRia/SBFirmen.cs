using System;
using Vallalia.ComponentModel;
using System.ComponentModel;
using System.Diagnostics;
using Vallalia.Rechnungswesen;
using Vallalia.Security;
using Vallalia;

namespace DrariRia
{
   /// <summary>
   /// Berechtigungen eines Sachbearbeiters für eine Firma
   /// </summary>
   [Serializable, DebuggerDisplay("{FirmenNr} {FirmenName} Aktiv: {Aktiv}, Admin: {IsAdmin}, Changed: {Changed}, Id: {Id}")]
   public class SBFirmen : BaseObject, IFirmaDaten, IDeletableObject, IAdmin
   {
      #region ParentChildLinks
      /// <summary>
      /// <see cref="SbBase"/> auf den die Berechtigungen verweisen.
      /// </summary>
      private SbBase _sachbearbeiter;
      /// <summary>
      /// Firma auf die die Berechtigungen verweisen.
      /// </summary>
      private Firma _firma;
      #endregion

      /// <summary>
      /// Initialisiert eine neue Instanz der <see cref="SBFirmen"/> Klasse.
      /// </summary>
      public SBFirmen() { }

      #region Properties

      /// <summary>
      /// Sachbearbeiter der die Berechtigungen berechtigt sind
      /// </summary>
      /// <propertyDescription>
      /// Sachbearbeiter der die Berechtigungen berechtigt sind
      /// Parent des 1:n Link SbNrFirmenSachbearbeiterFirmenLink
      /// </propertyDescription>
      /// <value>Gültige Instanz von <see cref="SbBase"/></value>
      [Required(true)]
      [OnReferredDeleted(DeleteReferrerAction.Cascade)]
      [DefaultValue(null)]
      public virtual SbBase Sachbearbeiter
      {
         get { return _sachbearbeiter; }
         set
         {
            if (_sachbearbeiter != value)
            {
               // The field is assigned before SachbearbeiterId so the id setter finds a matching
               // Id and keeps the new reference. Reversing the two lines would let the id setter
               // clear the object just assigned.
               _sachbearbeiter = value;
               Changed = true;
               SachbearbeiterId = value == null ? 0 : value.Id;
               OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
            }
         }
      }

      /// <summary>
      /// Die Firma auf dies sich die Berechtigungen beziehen.
      /// </summary>
      /// <propertyDescription>
      /// Die Firma auf dies sich die Berechtigungen beziehen.
      /// Parent des 1:n Links FirmaSbNrFirmenLink
      /// </propertyDescription>
      /// <value>Gültige Instanz von <see cref="Firma"/></value>
      [Required(true)]
      [OnReferredDeleted(DeleteReferrerAction.Cascade)]
      [DefaultValue(null)]
      public virtual Firma Firma
      {
         get { return _firma; }
         set
         {
            if (_firma != value)
            {
               _firma = value;
               Changed = true;
               FirmaId = value == null ? 0 : value.Id;
               OnPropertyChanged(new PropertyChangedEventArgs("Firma"));
            }
         }
      }

      int _sbNrFirma;
      /// <summary>
      /// Der firmenspezifische Nummer des <see cref="Sachbearbeiter"/>.
      /// </summary>
      /// <propertyDescription>
      /// Die firmenspezifische Nummer des <see cref="Sachbearbeiter"/>.
      /// </propertyDescription>
      /// <value>Nummer des <see cref="Sachbearbeiter"/>.</value>
      [DisplayFormat(@"0.")]
      [Description("Die firmenspezifische Nummer des Sachbearbeiter für die Anmeldung.")]
      public virtual int SbNrFirma
      {
         get { return _sbNrFirma; }
         set
         {
            if (_sbNrFirma != value)
            {
               _sbNrFirma = value;
               Changed = true;
               OnPropertyChanged(new PropertyChangedEventArgs("SbNrFirma"));
            }
         }
      }

      bool _isAdmin;
      /// <summary>
      /// Gibt an, ob der <see cref="Sachbearbeiter"/> alle Rechte auf die <see cref="Firma"/> hat.
      /// </summary>
      /// <propertyDescription>
      /// Gibt an, ob der <see cref="Sachbearbeiter"/> alle Rechte auf die <see cref="Firma"/> hat.
      /// </propertyDescription>
      /// <value>True wenn der <see cref="Sachbearbeiter"/> alle Rechte auf die <see cref="Firma"/> hat, anderenfalls false.</value>
      [TypeConverter(typeof(JaNeinConverter))]
      public virtual bool IsAdmin
      {
         get { return _isAdmin; }
         // Setting IsAdmin directly leaves the employee's Privileges alone; only HasAdminRights
         // and Aktiv call SyncPrivileges.
         set
         {
            if (_isAdmin != value)
            {
               _isAdmin = value;
               Changed = true;
               OnPropertyChanged(new PropertyChangedEventArgs("IsAdmin"));
            }
         }
      }

      private AbteilungBase _abteilung;
      /// <summary>
      /// Unlike Sachbearbeiter and Firma, which cascade, deleting the referenced department only
      /// clears this link.
      /// </summary>
      [OnReferredDeleted(DeleteReferrerAction.SetNull)]
      [DefaultValue(null)]
      public virtual AbteilungBase Abteilung
      {
         get { return _abteilung; }
         set
         {
            if (_abteilung != value)
            {
               _abteilung = value;
               Changed = true;
               AbteilungId = value == null ? 0 : value.Id;
               OnPropertyChanged(new PropertyChangedEventArgs("Abteilung"));
            }
         }
      }

      decimal _stdSatzIntern;
      [DisplayFormat("N0")]
      public virtual decimal StdSatzIntern
      {
         get { return _stdSatzIntern; }
         set
         {
            if (_stdSatzIntern != value)
            {
               _stdSatzIntern = value;
               Changed = true;
               OnPropertyChanged(new PropertyChangedEventArgs("StdSatzIntern"));
            }
         }
      }

      decimal _stdSatzExtern;
      [DisplayFormat("N0")]
      public virtual decimal StdSatzExtern
      {
         get { return _stdSatzExtern; }
         set
         {
            if (_stdSatzExtern != value)
            {
               _stdSatzExtern = value;
               Changed = true;
               OnPropertyChanged(new PropertyChangedEventArgs("StdSatzExtern"));
            }
         }
      }

      Kostenstelle _solmeRex;
      [DisplayName("Kostenstelle")]
      [OnReferredDeleted(DeleteReferrerAction.SetNull)]
      [DefaultValue(null)]
      public virtual Kostenstelle SolmeRex
      {
         get { return _solmeRex; }
         set
         {
            if (_solmeRex != value)
            {
               _solmeRex = value;
               Changed = true;
               SolmeRexId = value == null ? 0 : value.Id;
               OnPropertyChanged(new PropertyChangedEventArgs("SolmeRex"));
            }
         }
      }

      Kostenstelle _kTr;
      [DisplayName("Kostenträger")]
      [OnReferredDeleted(DeleteReferrerAction.SetNull)]
      [DefaultValue(null)]
      public virtual Kostenstelle KTr
      {
         get { return _kTr; }
         set
         {
            if (_kTr != value)
            {
               _kTr = value;
               Changed = true;
               KTrId = value == null ? 0 : value.Id;
               OnPropertyChanged(new PropertyChangedEventArgs("KTr"));
            }
         }
      }

       #endregion

      bool _sachbearbeiterLoaded;
      [Browsable(false)]
      public bool SachbearbeiterLoaded
      {
         get { return _sachbearbeiterLoaded; }
         set { _sachbearbeiterLoaded = value; }
      }

      /// <summary><b>Generated</b></summary>
      long _sachbearbeiterId;
      /// <summary>
      /// Gets or sets the Id of the <see cref="SbBase"/>.
      /// </summary>
      /// <value>Id of the <see cref="SbBase"/>.</value>
      public virtual long SachbearbeiterId
      {
         // The referenced object's Id wins over the stored field, so the id follows the object
         // even if its Id changes after assignment. The field only counts while no object is set.
         get { return (Sachbearbeiter == null ? _sachbearbeiterId : Sachbearbeiter.Id); }
         set
         {
            if (_sachbearbeiterId == value) return;
            _sachbearbeiterId = value;
            OnPropertyChanged("SachbearbeiterId");
            Changed = true;
            // If the loaded Sachbearbeiter has a different Id, the reference is dropped and must
            // be read again. Assigning null runs the object setter, which pushes the id to 0
            // through this setter, so the next lines restore it. Example: setting 7 while the
            // object has Id 5 moves the id 7, 0, 7 and raises "SachbearbeiterId" three times.
            if (_sachbearbeiter != null && _sachbearbeiter.Id != value)
            {
               Sachbearbeiter = null;
               _sachbearbeiterLoaded = false;
							_sachbearbeiterId = value;
							OnPropertyChanged("SachbearbeiterId");
						}
         }
      }

      /// <summary>
      /// Sets the <see cref="Sachbearbeiter"/> for internal use.
      /// </summary>
      /// <param name="value"><see cref="SbBase"/></param>
      /// <param name="raisePropertyChanged">Specifies whether to raise the "Changed" property changed event.</param>
      /// <remarks>Allows manipulation of the parent child relation. Use with care!!!</remarks>
      protected internal void SetSachbearbeiter(SbBase value, bool raisePropertyChanged)
      {
         // This skips Changed, SachbearbeiterLoaded and the mismatch check, and keeps only field
         // and id consistent. It raises "Sachbearbeiter" only, never "SachbearbeiterId".
         _sachbearbeiter = value;
         if (value == null) _sachbearbeiterId = 0;
         else _sachbearbeiterId = value.Id;
         if (raisePropertyChanged) { OnPropertyChanged("Sachbearbeiter"); }
      }

      bool _firmaLoaded;
      [Browsable(false)]
      public bool FirmaLoaded
      {
         get { return _firmaLoaded; }
         set { _firmaLoaded = value; }
      }

      /// <summary><b>Generated</b></summary>
      long _firmaId;
      /// <summary>
      /// Gets or sets the Id of the <see cref="Firma"/>.
      /// </summary>
      /// <value>Id of the <see cref="Firma"/>.</value>
      public virtual long FirmaId
      {
         get { return (Firma == null ? _firmaId : Firma.Id); }
         set
         {
            if (_firmaId == value) return;
            _firmaId = value;
            OnPropertyChanged("FirmaId");
            Changed = true;
            // This uses the same reset as SachbearbeiterId: the Firma reference is dropped,
            // FirmaId passes through 0 and is restored.
            if (_firma != null && _firma.Id != value)
            {
               Firma = null;
               _firmaLoaded = false;
							_firmaId = value;
							OnPropertyChanged("FirmaId");
						}
         }
      }

      /// <summary>
      /// Sets the <see cref="Firma"/> for internal use.
      /// </summary>
      /// <param name="value"><see cref="Firma"/></param>
      /// <param name="raisePropertyChanged">Specifies whether to raise the "Changed" property changed event.</param>
      /// <remarks>Allows manipulation of the parent child relation. Use with care!!!</remarks>
      protected internal void SetFirma(Firma value, bool raisePropertyChanged)
      {
         _firma = value;
         if (value == null) _firmaId = 0;
         else _firmaId = value.Id;
         if (raisePropertyChanged) { OnPropertyChanged("Firma"); }
      }

      bool _abteilungLoaded;
      [Browsable(false)]
      public bool AbteilungLoaded
      {
         get { return _abteilungLoaded; }
         set { _abteilungLoaded = value; }
      }

      /// <summary><b>Generated</b></summary>
      long _abteilungId;
      /// <summary>
      /// Gets or sets the Id of the <see cref="AbteilungBase"/>.
      /// </summary>
      /// <value>Id of the <see cref="AbteilungBase"/>.</value>
      public virtual long AbteilungId
      {
         get { return (Abteilung == null ? _abteilungId : Abteilung.Id); }
         set
         {
            if (_abteilungId == value) return;
            _abteilungId = value;
            OnPropertyChanged("AbteilungId");
            Changed = true;
            // This uses the same reset as SachbearbeiterId for the Abteilung reference.
            if (_abteilung != null && _abteilung.Id != value)
            {
               Abteilung = null;
               _abteilungLoaded = false;
							_abteilungId = value;
							OnPropertyChanged("AbteilungId");
						}
         }
      }

      /// <summary>
      /// Sets the <see cref="Abteilung"/> for internal use.
      /// </summary>
      /// <param name="value"><see cref="AbteilungBase"/></param>
      /// <param name="raisePropertyChanged">Specifies whether to raise the "Changed" property changed event.</param>
      /// <remarks>Allows manipulation of the parent child relation. Use with care!!!</remarks>
      protected internal void SetAbteilung(AbteilungBase value, bool raisePropertyChanged)
      {
         _abteilung = value;
         if (value == null) _abteilungId = 0;
         else _abteilungId = value.Id;
         if (raisePropertyChanged) { OnPropertyChanged("Abteilung"); }
      }

      bool _solmeRexLoaded;
      [Browsable(false)]
      public bool SolmeRexLoaded
      {
         get { return _solmeRexLoaded; }
         set { _solmeRexLoaded = value; }
      }

      /// <summary><b>Generated</b></summary>
      long _solmeRexId;
      /// <summary>
      /// Gets or sets the Id of the <see cref="Kostenstelle"/>.
      /// </summary>
      /// <value>Id of the <see cref="Kostenstelle"/>.</value>
      public virtual long SolmeRexId
      {
         get { return (SolmeRex == null ? _solmeRexId : SolmeRex.Id); }
         set
         {
            if (_solmeRexId == value) return;
            _solmeRexId = value;
            OnPropertyChanged("SolmeRexId");
            Changed = true;
            // This uses the same reset as SachbearbeiterId for the SolmeRex reference.
            if (_solmeRex != null && _solmeRex.Id != value)
            {
               SolmeRex = null;
               _solmeRexLoaded = false;
							_solmeRexId = value;
							OnPropertyChanged("SolmeRexId");
						}
         }
      }

      /// <summary>
      /// Sets the <see cref="SolmeRex"/> for internal use.
      /// </summary>
      /// <param name="value"><see cref="Kostenstelle"/></param>
      /// <param name="raisePropertyChanged">Specifies whether to raise the "Changed" property changed event.</param>
      /// <remarks>Allows manipulation of the parent child relation. Use with care!!!</remarks>
      protected internal void SetSolmeRex(Kostenstelle value, bool raisePropertyChanged)
      {
         _solmeRex = value;
         if (value == null) _solmeRexId = 0;
         else _solmeRexId = value.Id;
         if (raisePropertyChanged) { OnPropertyChanged("SolmeRex"); }
      }

      bool _kTrLoaded;
      [Browsable(false)]
      public bool KTrLoaded
      {
         get { return _kTrLoaded; }
         set { _kTrLoaded = value; }
      }

      /// <summary><b>Generated</b></summary>
      long _kTrId;
      /// <summary>
      /// Gets or sets the Id of the <see cref="Kostenstelle"/>.
      /// </summary>
      /// <value>Id of the <see cref="Kostenstelle"/>.</value>
      public virtual long KTrId
      {
         get { return (KTr == null ? _kTrId : KTr.Id); }
         set
         {
            if (_kTrId == value) return;
            _kTrId = value;
            OnPropertyChanged("KTrId");
            Changed = true;
            // This uses the same reset as SachbearbeiterId for the KTr reference.
            if (_kTr != null && _kTr.Id != value)
            {
               KTr = null;
               _kTrLoaded = false;
							_kTrId = value;
							OnPropertyChanged("KTrId");
						}
         }
      }

      /// <summary>
      /// Sets the <see cref="KTr"/> for internal use.
      /// </summary>
      /// <param name="value"><see cref="Kostenstelle"/></param>
      /// <param name="raisePropertyChanged">Specifies whether to raise the "Changed" property changed event.</param>
      /// <remarks>Allows manipulation of the parent child relation. Use with care!!!</remarks>
      protected internal void SetKTr(Kostenstelle value, bool raisePropertyChanged)
      {
         _kTr = value;
         if (value == null) _kTrId = 0;
         else _kTrId = value.Id;
         if (raisePropertyChanged) { OnPropertyChanged("KTr"); }
      }


      /// <summary>
      /// Führt einen Vergleich zwischen zwei <see cref="SBFirmen"/> Objekten durch.
      /// </summary>
      /// <param name="x"><see cref="SBFirmen"/>, erstes zu vergleichendes Objekt</param>
      /// <param name="y"><see cref="SBFirmen"/>, zweites zu vergleichendes Objekt</param>
      /// <returns>True wenn die zu vergleichenden Objekte gleichen Inhalt haben, anderenfalls false.</returns>
      public static bool BaseObjectEquals(SBFirmen x, SBFirmen y)
      {
        return BaseObjectEquals(x, y, true);
      }

      /// <summary>
      /// Führt einen Vergleich zwischen zwei <see cref="SBFirmen"/> Objekten durch.
      /// </summary>
      /// <param name="x"><see cref="SBFirmen"/>, erstes zu vergleichendes Objekt</param>
      /// <param name="y"><see cref="SBFirmen"/>, zweites zu vergleichendes Objekt</param>
      /// <param name="treatNullAndEmptyArrayAsEqual">Wenn gesetzt, wird bei Array-Eigenschaften
      /// nicht null und leeres Array als gleich behandelt.</param>
      /// <param name="ignoreProperty">Eigenschaften die ignoriert werden sollen.</param>
      /// <returns>True wenn die zu vergleichenden Objekte gleichen Inhalt haben, anderenfalls false.</returns>
      public static bool BaseObjectEquals(SBFirmen x, SBFirmen y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
      {
         if (object.ReferenceEquals(x, y)) return true;
         if (x == null || y == null) return false;
        // Links are compared by id, not by reference, so rows pointing at the same records match
        // even if only one has them loaded. Aktiv and the Loaded flags are not compared.
        if ((ignoreProperty == null || !ignoreProperty("SachbearbeiterId")) && x.SachbearbeiterId != y.SachbearbeiterId) return false;
        if ((ignoreProperty == null || !ignoreProperty("FirmaId")) && x.FirmaId != y.FirmaId) return false;
        if ((ignoreProperty == null || !ignoreProperty("SbNrFirma")) && x.SbNrFirma != y.SbNrFirma) return false;
        if ((ignoreProperty == null || !ignoreProperty("IsAdmin")) && x.IsAdmin != y.IsAdmin) return false;
        if ((ignoreProperty == null || !ignoreProperty("AbteilungId")) && x.AbteilungId != y.AbteilungId) return false;
        if ((ignoreProperty == null || !ignoreProperty("StdSatzIntern")) && x.StdSatzIntern != y.StdSatzIntern) return false;
        if ((ignoreProperty == null || !ignoreProperty("StdSatzExtern")) && x.StdSatzExtern != y.StdSatzExtern) return false;
        if ((ignoreProperty == null || !ignoreProperty("SolmeRexId")) && x.SolmeRexId != y.SolmeRexId) return false;
        if ((ignoreProperty == null || !ignoreProperty("KTrId")) && x.KTrId != y.KTrId) return false;
        return true;
      }

      /// <summary>
      /// Initialisiert eine neue Instanz der <see cref="SBFirmen"/> Klasse.
      /// </summary>
      /// <param name="sachbearbeiter">Der berechtigte <see cref="Sachbearbeiter"/>.</param>
      /// <param name="firma">Die <see cref="Firma"/> auf dies sich die Berechtigungen beziehen.</param>
      public SBFirmen(SbBase sachbearbeiter, Firma firma) : this()
      {
        ((ISupportInitialize)this).BeginInit();
         // These assignments run inside BeginInit and EndInit, but the setters set Changed without
         // checking Initializing, unlike Aktiv.
         Sachbearbeiter = sachbearbeiter;
         Firma = firma;
         ((ISupportInitialize)this).EndInit();
      }

      #region IFirmaDaten implementation
      /// <summary>
      /// Nummer der Firma
      /// </summary>
      [Description("Nummer der Firma")]
      public short FirmenNr
      {
         // This is 0 without a company, and FirmenName is null then.
         get { return (Firma == null ? (short) 0 : Firma.Nummer); }
      }

      /// <summary>
      /// Die Bezeichnung der Firma
      /// </summary>
      [Description("Die Bezeichnung der Firma")]
      public string FirmenName
      {
         get { return (Firma == null ? null : Firma.Bezeichnung); }
      }

      bool aktiv;
      [Description("Gibt an, ob der Sachbearbeiter Zugriff auf die Daten der Firma hat")]
      [TypeConverter(typeof(JaNeinConverter))]
      public bool Aktiv
      {
         // The company admin flag or the employee's own admin flag makes the row active whatever
         // the stored value is. Aktiv = false therefore cannot deactivate an employee whose
         // Sachbearbeiter.IsAdmin is set.
         get { return (IsAdmin || this.Sachbearbeiter != null && this.Sachbearbeiter.IsAdmin) || aktiv; }
         set
         {
            // There is no equality check, so every assignment re-syncs privileges and raises
            // notifications, even with an unchanged value.
            this.aktiv = value;
            // During initialization Changed is left as it is.
            if (!Initializing) this.Changed = true;
            // Deactivating also drops the company admin flag. It is written to the field, so no
            // IsAdmin notification is raised here.
            if (!this.aktiv && _isAdmin) this._isAdmin = false;
            this.SyncPrivileges();
            OnPropertyChanged("Aktiv");
            // An empty property name signals that all properties may have changed. This covers
            // IsAdmin and HasAdminRights, which changed without their own events.
            OnPropertyChanged(string.Empty);
         }
      }

      [Description("Firmen-Administrator")]
      public bool HasAdminRights
      {
         get
         {
            if (this.Sachbearbeiter != null && this.Sachbearbeiter.IsAdmin)
               return true;
            return IsAdmin;
         }
         set
         {
            // Employees with the global admin flag keep full rights, and assignments are ignored
            // for them.
            if (this.Sachbearbeiter != null && this.Sachbearbeiter.IsAdmin) return;
            IsAdmin = value;
            // Granting company admin also activates the row. Revoking it leaves Aktiv at its
            // stored value.
            if (value) Aktiv = true;
            SyncPrivileges();
         }
      }

      public string SolmeRexNummerBezeichnung
      {
         get 
         {
            if (SolmeRex == null)
            {
               // The company is checked before the id, so a set SolmeRexId still shows the Fibu-Mandant
               // message when the company has none. With an id but no object the text is
               // "<ungültig>" once loading ran and "<nicht eingelesen>" before that. An empty
               // string means no cost centre is assigned.
               if (Firma == null || Firma.FibuMandant == null)
                  return "<kein Fibu-Mandant in der Firma>";
               if (SolmeRexId > 0)
                  return SolmeRexLoaded ? "<ungültig>" : "<nicht eingelesen>"; 
               return string.Empty;
            }
            return SolmeRex.Nummer + " - " + SolmeRex.Bezeichnung;
         }
      }

      public string KTrNummerBezeichnung
      {
         get 
         {
            if (KTr == null)
            {
               // The checks run in the same order as in SolmeRexNummerBezeichnung.
               if (Firma == null || Firma.FibuMandant == null)
                  return "<kein Fibu-Mandant in der Firma>";
               if (KTrId > 0)
                  return KTrLoaded ? "<ungültig>" : "<nicht eingelesen>";
               return string.Empty;
            }
            return KTr.Nummer + " - " + KTr.Bezeichnung;
         }
      }

      /// <summary>
      /// The interface number maps to the employee's per-company number SbNrFirma, not to the
      /// company's FirmenNr.
      /// </summary>
      int IFirmaDaten.Nummer
      {
         get { return SbNrFirma; }
         set { SbNrFirma = value; }
      }

     #endregion

      public void SetAbteilung(Abteilung abteilung)
      {
        this.Abteilung = abteilung;
        // This also covers the case where the setter skipped because the reference was unchanged.
        // Example: null with a leftover AbteilungId of 4 resets the id to 0 here. Loaded is then
        // set so the reference counts as read.
        this.AbteilungId = abteilung == null ? 0 : abteilung.Id;
        this.AbteilungLoaded = true;
      }

      bool IDeletableObject.Geloescht
      {
         // A row counts as deleted when its company is; without a company it does not.
         get { return Firma != null && Firma.Geloescht; }
      }

      public override string Error 
      { 
         get
         {
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            // Only the two hourly rates are validated. Messages are joined one per line and the
            // trailing line break is trimmed, so the result is an empty string when both pass.
            string[] columns = new string[] { "StdSatzIntern", "StdSatzExtern" };
            foreach (var column in columns)
            {
               string error = this.GetColumnError(column);
               if (!string.IsNullOrEmpty(error))
                 result.AppendLine(error);
            }
            if (result.Length > 0)
               return result.ToString().Trim();
            return string.Empty;
         }
      }

      protected override string GetColumnError(string columnName)
      { 
         switch (columnName) 
         {   
            case "StdSatzIntern":
               if (this.StdSatzIntern < 0)
                  return "Der interne Stundensatz darf nicht negative sein.";
               // The upper bound is 16777215 * 0.01 = 167772.15. That value passes and 167772.16
               // fails; negative rates fail before this check.
               if (this.StdSatzIntern > 16777215 * 0.01m)
                  return "Der interne Stundensatz ist zu hoch.";
               break;
            case "StdSatzExtern":
               if (this.StdSatzExtern < 0)
                  return "Der externe Stundensatz darf nicht negative sein.";
               // The bounds are the same as for the internal rate.
               if (this.StdSatzExtern > 16777215 * 0.01m)
                  return "Der externe Stundensatz ist zu hoch.";
               break;
         }
         return string.Empty;
      }

      /// <summary>
      /// This mirrors Aktiv and IsAdmin into the employee's Privileges, keyed by FirmaId, so
      /// FirmaId must be set first; without a company the keys use 0. It does nothing unless
      /// Sachbearbeiter is a Sachbearbeiter instance.
      /// </summary>
      void SyncPrivileges()
      {
         var sb = this.Sachbearbeiter as Sachbearbeiter;
         if (sb == null) return;
         // This reads the computed Aktiv, so a global admin counts as active even when the stored
         // flag is false.
         if (this.Aktiv)
         {
            if (sb.IsAdmin)
            {
               // RemoveAll is given only the privilege id and no FirmaId, unlike every other call
               // in this method.
               sb.Privileges.RemoveAll(PrivilegeId.FibuFirmenInfoCRUD);
               sb.Privileges.RemoveAll(PrivilegeId.FirmenRegCRUD);
            }
            else
            {
               var key = new PrivilegeKey(PrivilegeId.FibuFirmenInfoCRUD, FirmaId);
               // A company admin gets FirmenRegCRUD in full and loses the per-company
               // FibuFirmenInfoCRUD entry. A plain active user gets FibuFirmenInfoCRUD in full.
               if (this.IsAdmin)
               {
                  sb.Privileges.Remove(key);
                  sb.Privileges[new PrivilegeKey(PrivilegeId.FirmenRegCRUD, FirmaId)] = AccessState.Full; 
               }
               else 
               {
                  sb.Privileges.Remove(new PrivilegeKey(PrivilegeId.FirmenRegCRUD, FirmaId));
                  sb.Privileges[key] = AccessState.Full;
               }
            }
         }
         else
         {
            // Inactive rows lose both per-company entries.
            sb.Privileges.Remove(new PrivilegeKey(PrivilegeId.FirmenRegCRUD, FirmaId));
            sb.Privileges.Remove(new PrivilegeKey(PrivilegeId.FibuFirmenInfoCRUD, FirmaId));
         }
      }
   }
}
