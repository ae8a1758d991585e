using System;
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Kumulierter Bereich, der zum Ausweis von Wirtschaftsgütern in der EStB genutzt wird.
	/// </summary>
	[Serializable()]
	public class WgEstBereich : BaseObject
	{
		/// <summary>
		/// Readonly and created in the constructor, so the list is never null and is only ever
		/// changed in place.
		/// </summary>
		private readonly StichtagZuordnungCollection<Wirtschaftsgut> _wgEstListe;
		private string _bereichsBezeichnung;
		private Guid _eStPosGuid;
		
		private bool _wgEstListeLoaded;
		
		/// <summary>
		/// Konstruktor.
		/// </summary>
		public WgEstBereich()
		{
			_wgEstListe = new StichtagZuordnungCollection<Wirtschaftsgut>();
		}
		
		
		/// <summary>
		/// Eine Liste der einbezogenen Anlagegüter.
		/// </summary>
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		public virtual StichtagZuordnungCollection<Wirtschaftsgut> WgEstListe
		{
			get { return _wgEstListe; }
		}
		
		/// <summary>
		/// Gibt die Bezeichung des Anlagenbereichs für die EStB an.
		/// </summary>
		public virtual string BereichsBezeichnung
		{
			get { return _bereichsBezeichnung; }
			set
			{
				if (_bereichsBezeichnung != value)
				{
					_bereichsBezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BereichsBezeichnung"));
				}
			}
		}
		
		/// <summary>
		/// Gibt die Positions-Guid für die EStB an.
		/// </summary>
		public virtual Guid EStPosGuid
		{
			get { return _eStPosGuid; }
			set
			{
				if (_eStPosGuid != value)
				{
					_eStPosGuid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("EStPosGuid"));
				}
			}
		}
		
		
		/// <summary>
		/// Gibt an, ob bereits die Liste der Anlagegüter geladen wurden.
		/// </summary>
		[Browsable(false)]
		public bool WgEstListeLoaded
		{
			get { return _wgEstListeLoaded; }
			set { _wgEstListeLoaded = value; }
		}

		
		/// <summary>
		/// Fügt einen Anlagegut der Liste der einbezogenen Anlagegüter hinzu.
		/// </summary>
		protected internal void AddWgEstListe(StichtagZuordnung<Wirtschaftsgut> item)
		{
			// No check for duplicates or overlapping date ranges is made here.
			_wgEstListe.Add(item);
		}
		
		/// <summary>
		/// Fügt einen Anlagegut der Liste der einbezogenen Anlagegüter hinzu.
		/// </summary>
		public StichtagZuordnung<Wirtschaftsgut> AddWgEstListe(Wirtschaftsgut item, DateTime gueltigAb, DateTime gueltigBis)
		{
			// Wraps the asset with its validity range and returns the wrapper so the caller can
			// adjust it.
			var result = new StichtagZuordnung<Wirtschaftsgut>(item, gueltigAb, gueltigBis);
			AddWgEstListe(result);
			return result;
		}
		
		
		
		/// <summary>
		/// Handler für das BeginInit-Event des Aufrufers
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void BeginInitialize()
		{
			((ISupportInitialize)_wgEstListe).BeginInit();
			// The list enters init mode before the base object, and in EndInitialize it leaves
			// before the base object does. As a result, the list is already consistent when the
			// base finishes initialising.
			base.BeginInitialize();
		}
		
		/// <summary>
		/// Handler für das EndInit-Event des Aufrufers
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void EndInitialize()
		{
			((ISupportInitialize)_wgEstListe).EndInit();
			base.EndInitialize();
		}


		public static bool BaseObjectEquals(WgEstBereich x, WgEstBereich y)
		{
			return WgEstBereich.BaseObjectEquals(x, y, true);
		}
		
		/// <summary>
		/// Only the description and the position Guid are compared; the assigned assets are
		/// ignored.
		/// </summary>
		public static bool BaseObjectEquals(WgEstBereich x, WgEstBereich y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if ((object) x == (object) y)
				return true;
			if (x == null || y == null)
				return false;
			
			// Jede Eigenschaft prüfen
			if ((ignoreProperty == null || ignoreProperty("BereichsBezeichnung") == false) && x.BereichsBezeichnung != y.BereichsBezeichnung) return false;
			if ((ignoreProperty == null || ignoreProperty("EStPosGuid") == false) && x.EStPosGuid != y.EStPosGuid) return false;
			
			return true;
		}
	}
}
