using System;
using Vallalia.Steuern;
using Vallalia.ComponentModel;
using System.ComponentModel;
using Vallalia;

namespace DrariRia
{
   /// <summary>
   /// Stellt eine Gemeinde dar
   /// </summary>
   [PropertyDisplayOrder("Nummer|Name|Finanzamt|Hebesaetze|Kirchensteuer|StrAnschrift|Postfach|Bundesland|Bankverbindungen|Aussenstellen")]
   [Serializable]
   public class Gemeinde : OeffEinrichtung
   {
      /// <summary>
      /// Initialisiert eine neue Instanz der <see cref="Gemeinde" /> Klasse.
      /// </summary>
      public Gemeinde()
      {
         // Both collections are created here and are readonly, so Hebesaetze and Kirchensteuer are
         // never null. Entries get added, but the collections are never replaced.
         _hebesaetze = new StichtagZuordnungCollection<Hebesatz>();
         _kirchensteuer = new StichtagZuordnungCollection<Kirchensteuer>();
      }

      /// <summary>
      /// The Nummer converter is named by string and resolved at runtime, so this assembly needs no
      /// reference to the design assembly. Repaint makes a property grid redraw all properties when
      /// Nummer changes.
      /// </summary>
      int _nummer;
      /// <summary>
      /// Amtlicher gemeindeschluessel der Gemeinde
      /// </summary>
      /// <propertyDescription>
      /// Amtlicher gemeindeschluessel der Gemeinde
      /// </propertyDescription>
      /// <value>amtlicher gemeindeschluessel der Gemeinde</value>
      [DisplayName("Nummer")]
      [Description("Amtlicher Gemeindeschlüssel.")]
      [Required(true)]
      [TypeConverter("Vallalia.ComponentModel.GemeindeNummerAnschriftConverter, DrariRia.Design, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
      [RefreshProperties(RefreshProperties.Repaint)]
      public virtual int Nummer
      {
         get { return _nummer; }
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

      string _anrede;
      /// <summary>
      /// Anrede die der Gemeinde statt der Anschrift verwendet wird
      /// </summary>
      /// <propertyDescription>
      /// Anrede die der Gemeinde statt der Anschrift verwendet wird
      /// </propertyDescription>
      public virtual string Anrede
      {
         get { return _anrede; }
         set
         {
            if (_anrede != value)
            {
               _anrede = value;
               Changed = true;
               OnPropertyChanged(new PropertyChangedEventArgs("Anrede"));
            }
         }
      }

      Finanzamt _finanzamt;
      /// <summary>
      /// Gibt das Finanzamt an, das für diese <see cref="Gemeinde" /> Zuständig ist.
      /// </summary>
      /// <propertyDescription>
      /// Gibt das Finanzamt an, das für diese <see cref="Gemeinde" /> Zuständig ist.
      /// </propertyDescription>
      /// <value>Instance of <see cref="Finanzamt"/>.</value>
      [DisplayName("Finanzamt")]
      [Required(true)]
      [ListBrowsable(false)]
      [DefaultValue(null)]
      public virtual Finanzamt Finanzamt
      {
         get { return _finanzamt; }
         set
         {
            if (_finanzamt != value)
            {
               // The field is set first so the FinanzamtId setter sees a matching Id and keeps the
               // new reference.
               _finanzamt = value;
               Changed = true;
               FinanzamtId = value == null ? 0 : value.Id;
               OnPropertyChanged(new PropertyChangedEventArgs("Finanzamt"));
            }
         }
      }

      readonly StichtagZuordnungCollection<Hebesatz> _hebesaetze;
      /// <summary>
      /// Gibt diesen <see cref="Collection" /> der <see cref="Hebesatz">Hebesätze</see> zurück, die für diese <see cref="Gemeinde" /> gelten.
      /// </summary>
      /// <propertydescriptiom>
      /// Gibt diesen <see cref="Collection" /> der <see cref="Hebesatz">Hebesätze</see> zurück, die für diese <see cref="Gemeinde" /> gelten.
      /// </propertydescriptiom>
      /// <value><see cref="Collection" /> of <see cref="Hebesatz"/>.</value>
      [DisplayName("Hebesätze")]
      [ListBrowsable(false)]
      public virtual StichtagZuordnungCollection<Hebesatz> Hebesaetze
      {
         get { return _hebesaetze; }
      }

      /// <summary>
      /// Gibt den für die angegebene Stichtag gültigen <see cref="Hebesatz"/> Satz zurück.
      /// </summary>
      /// <param name="stichtag">Der Stichtag für den der <see cref="Hebesatz"/> Satz ermittelt werden soll.</param>
      /// <returns>Den für die <paramref name="stichtag"/> gültigen <see cref="Hebesatz"/> Satz-</returns>
      public Hebesatz GetHebesatz(DateTime stichtag)
      {
         // The first entry valid on the Stichtag wins in collection order, so with overlapping
         // periods an earlier entry hides a later one. It returns null when no entry matches.
         foreach (StichtagZuordnung<Hebesatz> item in this.Hebesaetze)
         {
            if (item.IsGueltig(stichtag)) return item.Eigenschaft;
         }
         return null;
      }

      readonly StichtagZuordnungCollection<Kirchensteuer> _kirchensteuer;
      /// <summary>
      /// Gibt diesen <see cref="Collection" /> der <see cref="Kirchensteuer">Kirchensteuer Prozentsätze</see> zurück, die für diese <see cref="Gemeinde" /> gelten.
      /// </summary>
      /// <propertydescriptiom>
      /// Gibt diesen <see cref="Collection" /> der <see cref="Kirchensteuer">Kirchensteuer Prozentsätze</see> zurück, die für diese <see cref="Gemeinde" /> gelten.
      /// </propertydescriptiom>
      /// <value><see cref="Aggregate" /> of <see cref="Kirchensteuer"/>.</value>
      [DisplayName("Kirchensteuer")]
      [ListBrowsable(false)]
      public virtual StichtagZuordnungCollection<Kirchensteuer> Kirchensteuer
      {
         get { return _kirchensteuer; }
      }

      bool _finanzamtLoaded;
      /// <summary>
      /// Gibt an ob das zugehörige <see cref="Finanzamt"/> eingelesen ist.
      /// </summary>
      /// <value>True wenn das zugehörige <see cref="Finanzamt"/> eingelesen ist, anderenfalls false.</value>
      [Browsable(false)]
      public bool FinanzamtLoaded
      {
         get { return _finanzamtLoaded; }
         protected internal set { _finanzamtLoaded = value; }
      }

      long _finanzamtId;
      /// <summary>
      /// Gibt die Id des zugehörigen <see cref="Finanzamt"/> an.
      /// </summary>
      /// <value><see cref="Finanzamt"/>id.</value>
      [Browsable(false)]
      public long FinanzamtId
      {
         get { return (Finanzamt == null ? _finanzamtId : Finanzamt.Id); }
         // This uses the same reset as the other id setters: Finanzamt = null drops the id to 0
         // before it is restored. Unlike them, no PropertyChanged is raised for FinanzamtId,
         // neither here nor in SetFinanzamt.
         set { if (_finanzamtId != value) {_finanzamtId = value; Changed = true; if (_finanzamt != null && _finanzamt.Id != value) {Finanzamt = null; _finanzamtLoaded = false; _finanzamtId = value;}} }
      }

      /// <summary>
      /// Sets the <see cref="Finanzamt"/> property without further checks.
      /// </summary>
      /// <param name="value">Reference to the <see cref="Finanzamt"/>.</param>
      /// <param name="raisePropertyChanged">Gits an value indicating wether the <see cref="FinanzamtId"/> property should be rissed if true.</param>
      /// <remarks>Attention!!! Do not call this method externally.</remarks>
      protected internal void SetFinanzamt(Finanzamt value, bool raisePropertyChanged)
      {
         // This skips Changed, FinanzamtLoaded and the mismatch check, and raises only
         // "Finanzamt".
         _finanzamt = value;
         _finanzamtId = value == null ? 0 : value.Id;
         if (raisePropertyChanged)
            OnPropertyChanged(new PropertyChangedEventArgs("Finanzamt"));
      }

      bool _hebesaetzeLoaded;
      /// <summary>
      /// Gibt an ob die <see cref="Hebesaetze"/> bereits eingelesen sind.
      /// </summary>
      /// <value>True wenn die <see cref="Hebesaetze"/> bereits eingelesen sind, anderenfalls false.</value>
      [Browsable(false)]
      public bool HebesaetzeLoaded
      {
         get { return this._hebesaetzeLoaded; }
         protected internal set { this._hebesaetzeLoaded = value; }
      }

      bool _kirchensteuerLoaded;
      /// <summary>
      /// Gibt an ob die <see cref="Kirchensteuer">Kirchensteuersätze</see> eingelesen sind.
      /// </summary>
      /// <value>True wenn die <see cref="Kirchensteuer">Kirchensteuersätze</see> eingelesen sind, anderenfalls false.</value>
      [Browsable(false)]
      public bool KirchensteuerLoaded
      {
         get { return _kirchensteuerLoaded; }
         protected internal set { _kirchensteuerLoaded = value; }
      }

      /// <summary>
      /// Fügt der <see cref="Hebesaetze"/> einen <see cref="StichtagZuordnung{T}"/> hinzu.
      /// </summary>
      /// <param name="item"><see cref="StichtagZuordnung{T}"/> der hinzugefügt wird.</param>
      protected internal void AddHebesaetze(StichtagZuordnung<Hebesatz> item) { _hebesaetze.Add(item); }

    /// <summary>
    /// This wraps the rate in a StichtagZuordnung with its validity period and returns that entry,
    /// so the caller can keep it.
    /// </summary>
    public StichtagZuordnung<Hebesatz> AddHebesaetze(Hebesatz item, DateTime gueltigAb, DateTime gueltigBis)
    {
      var s = new StichtagZuordnung<Hebesatz>(item, gueltigAb, gueltigBis);
      AddHebesaetze(s);
      return s;
    }

      /// <summary>
      /// Fügt der <see cref="Kirchensteuer">Kirchensteuersätze</see> einen <see cref="StichtagZuordnung{T}"/> hinzu.
      /// </summary>
      /// <param name="item"><see cref="StichtagZuordnung{T}"/> der hinzugefügt wird.</param>
      protected internal void AddKirchensteuer(StichtagZuordnung<Kirchensteuer> item) { _kirchensteuer.Add(item); }

    /// <summary>
    /// This wraps the rate the same way as AddHebesaetze and returns the new entry.
    /// </summary>
    public StichtagZuordnung<Kirchensteuer> AddKirchensteuer(Kirchensteuer item, DateTime gueltigAb, DateTime gueltigBis)
    {
      var s = new StichtagZuordnung<Kirchensteuer>(item, gueltigAb, gueltigBis);
      AddKirchensteuer(s);
      return s;
    }

      /// <exclude />
      [EditorBrowsable(EditorBrowsableState.Advanced)]
      protected override void BeginInitialize()
      {
         ((ISupportInitialize)_hebesaetze).BeginInit();
         ((ISupportInitialize)_kirchensteuer).BeginInit();
         // Both collections enter init mode before the base does and, in EndInitialize, leave it
         // before the base does. They stay in init mode for the whole of the base's
         // initialization.
         base.BeginInitialize();
      }

      /// <exclude />
      [EditorBrowsable(EditorBrowsableState.Advanced)]
      protected override void EndInitialize()
      {
         ((ISupportInitialize)_hebesaetze).EndInit();
         ((ISupportInitialize)_kirchensteuer).EndInit();
         // The collections end their initialization first, so the base finishes with both already
         // complete.
         base.EndInitialize();
      }

      public override string ToString()
      {
         // The number is formatted by GemeindeNummerConverter and followed by Name.
         return GemeindeNummerConverter.ConvertToString(this.Nummer) + " " + this.Name;
      }

      [Browsable(false)]
      public int BundeslandNr
      {
        get
        {
          int gkz, ags, sonder;
          // This is split from Nummer on every read and nothing is cached. Only the first out
          // value is returned.
          GemeindeNummerConverter.SplitSchluessel(Nummer, out gkz, out ags, out sonder, false);
          return gkz;
        }
      }
    }
}
