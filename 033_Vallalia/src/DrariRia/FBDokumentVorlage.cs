/*
 * Serializable business object that ties a file, given by the folder in Pfad and the file name in
 * Name, to an FBVorlagenGruppe. Each setter stores only a differing value, then sets Changed and
 * raises PropertyChanged. The group is held as a reference plus a numeric Id that GruppeId keeps
 * in step. Pfad may begin with the "[Lw]" placeholder: ConvertToFile replaces it with a root
 * string from the caller, ConvertFromFile puts it back, and GetFile joins the resolved folder with
 * Name.
 */
using System;
using Vallalia.Utils;
using System.ComponentModel;
using System.Data.Common;
using IBase.ComponentModel;
using IBase.BusinessObjects;
using Vallalia.DataDictionary;
using Vallalia.ComponentModel;
using Vallalia.Framework.BusinessObjects.DataDictionary;
using IBase.BusinessObjects.Acl;
using Vallalia.BusinessObjects;
using Vallalia.Framework.BusinessObjects;
using Vallalia.Kanzlei;
using Vallalia;

namespace DrariRia
{	
	[Serializable()]
	[ArchivStammsatz()]
	public class FBDokumentVorlage : Vallalia.BaseObject
	{	
		
		#region Members
		
		private DrariRia.FBVorlagenGruppe _gruppe;
		private string _name ;
		private string _pfad ;

		private bool _gruppeLoaded;
		private long _gruppeId;

		#endregion //Members
		#region Constructor
		
		public FBDokumentVorlage() : base()
		{
		}
		
	
		#endregion //Constructor

		#region Declarations
		[RequiredAttribute(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.FBVorlagenGruppe Gruppe
		{
			get { return _gruppe; }
			set 
			{
				if(! Object.ReferenceEquals(_gruppe , value))
				{
					_gruppe = value;

					this.Changed = true;
					this.GruppeId = (value == null) ? 0 : value.Id;

					this.OnPropertyChanged(new PropertyChangedEventArgs("Gruppe"));
				}
			}
		}

		public virtual string Name
		{
			get { return this._name; }
			set
			{
				if (this._name != value)
				{
					this._name= value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Name"));
				}
			}
		}

		public virtual string Pfad
		{
			get { return this._pfad; }
			set
			{
				if (this._pfad != value)
				{
					this._pfad= value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Pfad"));
				}
			}
		}

		[BrowsableAttribute(false)]
		public bool GruppeLoaded
		{
			get { return _gruppeLoaded; }
			set { _gruppeLoaded = value; }
		}

		public virtual long GruppeId
		{
			// A held reference wins here. If the group object gets its Id after it was linked,
			// that Id shows here, while _gruppeId still holds the value from linking time.
			get { return ( this.Gruppe != null) ? this.Gruppe.Id : _gruppeId; }
			set {
				if (_gruppeId != value)
				{
					_gruppeId = value;
					this.OnPropertyChanged("GruppeId");
					this.Changed = true;
					// An Id that differs from the held group drops the reference. Example: Gruppe
					// has Id 5 and GruppeId is set to 7. The call Gruppe = null runs that setter,
					// which calls GruppeId = 0 and zeroes _gruppeId, so 7 is written back below.
					// Result: no reference, GruppeId 7, GruppeLoaded false.
					if(_gruppe!=null && _gruppe.Id != value)
					{
						Gruppe = null;
						_gruppeLoaded = false;
						_gruppeId = value;
						this.OnPropertyChanged("GruppeId");
					}
				}
			}
		}

		/// <summary>
		/// Links a group without setting Changed, without the mismatch check and without touching
		/// GruppeLoaded. A null group stores Id 0, and "Gruppe" is raised only on request.
		/// </summary>
		protected internal void SetGruppe(DrariRia.FBVorlagenGruppe value, bool raisePropertyChanged)
		{
			_gruppe = value;
			if(value==null)
				_gruppeId = 0;
			else
				_gruppeId = value.Id;

			if(raisePropertyChanged)
				this.OnPropertyChanged("Gruppe");

		}
		#endregion //Declarations

		#region Eigene Methoden

		public  static  bool BaseObjectEquals(FBDokumentVorlage x, FBDokumentVorlage y) 
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// The same instance or two nulls give true; exactly one null gives false. GruppeId, Name
		/// and Pfad are then compared in that order, and the first difference returns false. A name
		/// for which ignoreProperty returns true is skipped. Strings use ordinal value equality, so
		/// two null values match.
		/// </summary>
		public static bool BaseObjectEquals(FBDokumentVorlage x, FBDokumentVorlage y, bool treatNullAndEmptyArrayAsEqual,
            System.Predicate<string> ignoreProperty = null)
		{
			if(Object.ReferenceEquals(x, y)) 
				return true;
			if((x == null) || (y == null)) 
				return false;
			if((ignoreProperty != null && ignoreProperty("GruppeId")) || (x.GruppeId == y.GruppeId))
			{
				if((ignoreProperty != null && ignoreProperty("Name")) || (x.Name == y.Name))
				{
					return ((ignoreProperty != null && ignoreProperty("Pfad")) || (x.Pfad == y.Pfad));
				}
			}			
			return false;
		}

        private const string LwPlatzhalter = "[Lw]";
        public bool IsZentralDokument
        {
            get
            {
                if (string.IsNullOrEmpty(Pfad))
                    return false;
                // Case is ignored, so "[lw]" also counts; a null or empty Pfad gives false instead
                // of throwing.
                return Pfad.StartsWith(LwPlatzhalter, StringComparison.OrdinalIgnoreCase);
            }
        }

        public static string ConvertToFile(string laufwerk, string vorlage)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");

            if (string.IsNullOrEmpty(vorlage))
                throw new ArgumentException("Keine Vorlage angegeben.", "vorlage");

            if (vorlage.StartsWith(LwPlatzhalter, StringComparison.OrdinalIgnoreCase))
                return laufwerk + vorlage.Substring(LwPlatzhalter.Length);

            return vorlage;
        }

        public static string ConvertFromFile(string laufwerk, string vorlage)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");

            if (string.IsNullOrEmpty(vorlage))
                throw new ArgumentException("Keine Vorlage angegeben.", "vorlage");

            // Reverse of ConvertToFile by a case-insensitive prefix test: "x:\vorlagen\Briefe"
            // with root "X:\Vorlagen" gives "[Lw]\Briefe".
            if (vorlage.StartsWith(laufwerk, StringComparison.OrdinalIgnoreCase))
                return LwPlatzhalter + vorlage.Substring(laufwerk.Length);

            return vorlage;
        }

        public string GetFile(string laufwerk)
        {
            // Throws ArgumentException through ConvertToFile if Pfad or laufwerk is null or empty.
            // Example: Pfad "[Lw]\Briefe", Name "Brief.dotx" and root "X:\Vorlagen" give
            // "X:\Vorlagen\Briefe\Brief.dotx".
            return System.IO.Path.Combine(ConvertToFile(laufwerk, Pfad), Name);
        }
        #endregion // Eigene Methoden

	}
}
