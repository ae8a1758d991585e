/*
 * Serves comment operations for one KontoDisplayModel by implementing IKommentareManagement.
 * Comments themselves are read from the display model. Permission checks, history, settings,
 * saving and object lookup are passed to the data model at
 * _model.Kontoblatt.SystemModel.DataModel. Saving first updates the matching Buchung objects held
 * by the display model and then persists the comments. The fiscal year and key date are stored
 * here, and changing either one raises KommentareSettingsChanged.
 */
using Vallalia.Rechnungswesen.Kommentare;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Common.OsTools.Annotations;
    using Common.OsTools.Collections;

	internal sealed class KommentareManagement : IKommentareManagement
	{
		private readonly KontoDisplayModel _model;
		private Stammdaten.Wirtschaftsjahr _wirtschaftsjahr;
		private DateTime _stichtag;

		public KommentareManagement(KontoDisplayModel model)
		{
			_model = model;
		}

		#region Implementation of IKommentareManagement

		/// <summary>
		/// Editing is decided by the data model, which also supplies deniedMessage; viewing needs
		/// only HasKommentarePrivilege, with a fixed German message when that privilege is missing.
		/// </summary>
		public bool CheckKommentarePermission(bool edit, out string deniedMessage)
		{
			if (edit)
			{
				return _model.Kontoblatt.SystemModel.DataModel.CheckKommentarEditPermission(out deniedMessage);
			}

			if (_model.Kontoblatt.SystemModel.DataModel.HasKommentarePrivilege)
			{
				deniedMessage = null;
				return true;
			}

			deniedMessage = "Sie dürfen Kommentare in vallalia.rewe nicht verwenden.";
			return false;
		}

		public bool IsLoadedKommentare(long wirtschaftsjahrId, BuchungSearchDates buchungSearchDate, GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, params long[] zuordnungObjektIds)
		{
			return true;
		}

		public GliederungKontoKommentarCollection GetKommentare(Stammdaten.Wirtschaftsjahr wirtschaftsjahr, BuchungSearchDates buchungSearchDate, GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, params long[] zuordnungObjektIds)
		{
			// Only the search dates and object ids are passed on, and KontoDisplayModel.Kommentare
			// returns the matching comments.
			return _model.Kommentare(buchungSearchDate, zuordnungObjektIds);
		}

		public List<GliederungKontoKommentar> LoadKommentarHistory(long kommentarId)
		{
			return _model.Kontoblatt.SystemModel.DataModel.LoadKommentarHistory(kommentarId);
		}

		public void SaveKommentare(params GliederungKontoKommentar[] kommentare)
		{
			// Each Buchung in BuchungenRaw whose Id equals some comment's BuchungId is handed with
			// the kommentare array to UpdateKommentare through the Do helper, before the data
			// model persists the comments.
			_model.BuchungenRaw.OfType<Buchung>().Where(b => kommentare.Select(k => k.BuchungId).Contains(b.Id)).Do((b, k) => b.UpdateKommentare(k), kommentare);

			_model.Kontoblatt.SystemModel.DataModel.SaveKommentare(kommentare);
		}

		public void ClearKommentareCache(long wirtschaftsjahrId, GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId)
		{

		}

		public long MandantId
		{
			// Requires KommentareWirtschaftsjahr to be set first; while it is null, reading
			// MandantId throws a NullReferenceException.
			get
			{
				return this.KommentareWirtschaftsjahr.MandantId;
			}
		}

		public Stammdaten.Wirtschaftsjahr KommentareWirtschaftsjahr
		{
			get
			{
				return _wirtschaftsjahr;
			}
			set
			{
				// A change is detected by reference, so assigning an equal but distinct instance
				// still raises the event, which carries the name "Wirtschaftsjahr" rather than the
				// property's own name.
				if (ReferenceEquals(_wirtschaftsjahr, value))
				{
					return;
				}

				_wirtschaftsjahr = value;

				this.KommentareSettingsChanged?.Invoke(this, new PropertyChangedEventArgs("Wirtschaftsjahr"));
			}
		}

		public DateTime KommentareStichtag
		{
			get
			{
				return _stichtag;
			}
			set
			{
				// Compared by value here, and the event carries the property's own name.
				if (_stichtag == value)
				{
					return;
				}

				_stichtag = value;

				this.KommentareSettingsChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.KommentareStichtag)));
			}
		}

	    public IEnumerable<Stammdaten.Wirtschaftsjahr> KommentareWirtschaftsjahrAuswahl
	    {
		    get
		    {
			    return null;
		    }
	    }

	    [PublicAPI]
        public event PropertyChangedEventHandler KommentareSettingsChanged;


		public Dictionary<GliederungKontoKommentar.ReweKommentarConfigKey, object> LoadKommentareSettings()
		{
			return _model.Kontoblatt.SystemModel.DataModel.LoadKommentareSettings();
		}

		public void SaveKommentareSettings(params KeyValuePair<GliederungKontoKommentar.ReweKommentarConfigKey, object>[] settings)
		{
			_model.Kontoblatt.SystemModel.DataModel.SaveKommentareSettings(settings);
		}

		public object GetKommentarObject(GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId)
		{
			return _model.Kontoblatt.SystemModel.DataModel.GetKommentarObject(zuordnung, zuordnungObjektId);
		}
		#endregion
	}
}
