using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia
{
   /// <summary>
   /// Eine aussstellende Urkunde
   /// </summary>
   [Serializable]
   public abstract class Urkunde : BaseObject
   {
      /// <summary>
      /// Konstruktor für Unterklassen
      /// </summary>
      protected Urkunde() { }

      string _nummer;
      /// <summary>
      /// Amtliche Nummer der Urkunde
      /// </summary>
      /// <propertyDescription>
      /// Amtliche Nummer der Urkunde
      /// </propertyDescription>
      [DisplayName("Nummer")]
      [Required(true)]
      public virtual string Nummer
      {
         get { return _nummer; }
         set
         {
            if (_nummer != value)
            {
               _nummer = value;
               this.Changed = true;
               OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
            }
         }
      }

      Gemeinde _behoerde;
      /// <summary>
      /// Ausstellende Behörde
      /// </summary>
      /// <propertyDescription>
      /// Ausstellende Behörde
      /// Parent des 1:n Link BGemeindeUrkundenLink
      /// </propertyDescription>
      /// <value>Ausstellende Behörde</value>
      [Required(true)]
      [DisplayName("Ausstellende Behörde")]
      [OnReferredDeleted(DeleteReferrerAction.Cascade)]
      [DefaultValue(null)]
      [ListBrowsable(false)]
      public virtual Gemeinde Behoerde
      {
         get { return _behoerde; }
         set
         {
            if (_behoerde != value)
            {
               // The field is set first, then BehoerdeId, so the id setter sees a matching Id and
               // keeps the new reference.
               _behoerde = value;
               Changed = true;
               BehoerdeId = value == null ? 0 : value.Id;
               OnPropertyChanged(new PropertyChangedEventArgs("Behoerde"));
            }
         }
      }

      DateTime _ausstellungsdatum;
      /// <summary>
      /// Datum der Ausstellung der Urkunde
      /// </summary>
      /// <propertyDescription>
      /// Datum der Ausstellung der Urkunde
      /// </propertyDescription>
      [DisplayName("Ausstellungsdatum")]
      [Required(true)]
      [TypeConverter(typeof(DateConverter))]
      [DisplayFormat("dd.MM.yyyy")]
      public virtual DateTime Ausstellungsdatum
      {
         get { return _ausstellungsdatum; }
         set
         {
            if (_ausstellungsdatum != value)
            {
               _ausstellungsdatum = value;
               this.Changed = true;
               OnPropertyChanged(new PropertyChangedEventArgs("Ausstellungsdatum"));
            }
         }
      }

      /// <summary>
      /// This is not required; if never assigned it holds default(DateTime), 01.01.0001.
      /// </summary>
      DateTime _gueltigBis;
      /// <summary>
      /// Datum bis zu dem die Urkunde gültig ist
      /// </summary>
      /// <propertyDescription>
      /// Datum bis zu dem die Urkunde gültig ist
      /// </propertyDescription>
      [DisplayName("Gültig bis")]
      [TypeConverter(typeof(DateConverter))]
      [DisplayFormat("dd.MM.yyyy")]
      public virtual DateTime GueltigBis
      {
         get { return _gueltigBis; }
         set
         {
            if (_gueltigBis != value)
            {
               _gueltigBis = value;
               this.Changed = true;
               OnPropertyChanged(new PropertyChangedEventArgs("GueltigBis"));
            }
         }
      }

      bool _behoerdeLoaded;
      /// <summary>
      /// Gibt an ob die <see cref="Behoerde"/> eingelesen ist (und somit les- und schreibbar ist).
      /// </summary>
      /// <value>True wenn die <see cref="Behoerde"/> eingelesen ist, anderenfalls false.</value>
      [Browsable(false)]
	   public bool BehoerdeLoaded
      {
         get { return _behoerdeLoaded; }
         set { _behoerdeLoaded = value; }
      }

      /// <summary><b>Generated</b></summary>
      long _behoerdeId;
      /// <summary>
      /// Gets or sets the Id of the <see cref="Behoerde"/>.
      /// </summary>
      /// <value>Id of the <see cref="Behoerde"/>.</value>
      public virtual long BehoerdeId
      {
         // The loaded Behoerde's Id takes precedence over the stored field.
         get { return (Behoerde == null ? _behoerdeId : Behoerde.Id); }
         set
         {
            if (_behoerdeId == value) return;
            _behoerdeId = value;
            OnPropertyChanged("BehoerdeId");
            Changed = true;
            // A loaded Behoerde with another Id is dropped. Behoerde = null pushes BehoerdeId to 0
            // through this setter, and the following lines restore the requested value. Example: 9
            // over an object with Id 3 gives 9, 0, 9.
            if (_behoerde != null && _behoerde.Id != value)
            {
               Behoerde = null;
               _behoerdeLoaded = false;
							_behoerdeId = value;
							OnPropertyChanged("BehoerdeId");
						}
         }
      }

      /// <summary>
      /// Sets the <see cref="Behoerde"/> for internal use.
      /// </summary>
      /// <param name="value">The <see cref="Behoerde"/>.</param>
      /// <param name="raisePropertyChanged">Specifies whether to raise the "Changed" property changed event.</param>
      /// <remarks>Allows manipulation of the parent child relation. Use with care!!!</remarks>
      protected internal void SetBehoerde(Gemeinde value, bool raisePropertyChanged)
      {
         // This skips Changed, BehoerdeLoaded and the mismatch check, and raises only "Behoerde".
         _behoerde = value;
         if (value == null) _behoerdeId = 0;
         else _behoerdeId = value.Id;
         if (raisePropertyChanged) { OnPropertyChanged("Behoerde"); }
      }


      /// <summary>
      /// A private subclass lets the abstract Urkunde be created as a placeholder. Callers only see
      /// an Urkunde with IsInvalid set.
      /// </summary>
      [Serializable]
      class InvalidUrkunde : Urkunde
      {
         internal InvalidUrkunde()
         {
	         this.IsInvalid = true;
         }
         public override string ToString()
         {
            // The constructor sets no Id, so this shows whatever Id is assigned after creation.
            return GetType() + " Id " + Id + " nicht gefunden.";
         }
      }

      public static Urkunde GetInvalid() { return new InvalidUrkunde(); }

      /// <summary>
      /// Führt einen Vergleich zwischen zwei <see cref="Urkunde"/> Objekten durch.
      /// </summary>
      /// <param name="x">Eine der <see cref="Urkunde"/> Objekten</param>
      /// <param name="y">Eine der <see cref="Urkunde"/> Objekten</param>
      /// <returns>True wenn die zu vergleichenden Objekte gleichen Inhalt haben, anderenfalls false.</returns>
      public static bool BaseObjectEquals(Urkunde x, Urkunde y)
      {
        return BaseObjectEquals(x, y, true);
      }

      /// <summary>
      /// Führt einen Vergleich zwischen zwei <see cref="Urkunde"/> Objekten durch.
      /// </summary>
      /// <param name="x"><see cref="Urkunde"/>, erstes zu vergleichendes Objekt</param>
      /// <param name="y"><see cref="Urkunde"/>, zweites zu vergleichendes Objekt</param>
      /// <param name="treatNullAndEmptyArrayAsEqual">Wenn gesetzt, wird bei Array-Eigenschaften
      /// nicht null und leeres Array als gleich behandelt.</param>
      /// <param name="ignoreProperty">Eigenschaften die ignoriert werden sollen.</param>
      /// <returns>True wenn die zu vergleichenden Objekte gleichen Inhalt haben, anderenfalls false.</returns>
      public static bool BaseObjectEquals(Urkunde x, Urkunde y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
      {
         if (object.ReferenceEquals(x, y)) return true;
         if (x == null || y == null) return false;
        // Strings compare by value and case, so a null and an empty Nummer differ. GueltigBis is
        // compared too, including an unset default value.
        if ((ignoreProperty == null || !ignoreProperty("Nummer")) && x.Nummer != y.Nummer) return false;
        if ((ignoreProperty == null || !ignoreProperty("BehoerdeId")) && x.BehoerdeId != y.BehoerdeId) return false;
        if ((ignoreProperty == null || !ignoreProperty("Ausstellungsdatum")) && x.Ausstellungsdatum != y.Ausstellungsdatum) return false;
        if ((ignoreProperty == null || !ignoreProperty("GueltigBis")) && x.GueltigBis != y.GueltigBis) return false;
        return true;
      }
   }
}
