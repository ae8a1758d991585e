using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Vallalia;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;

namespace DrariRia.UI.ViewModels
{
	/// <summary>
	/// Legt ein Personenkonto (Debitor bzw. Kreditor) eines Mandanten an bzw. bearbeitet es.
	/// </summary>
	internal sealed class PersonenkontoEditViewModel : DialogEditViewModelBase
	{
		private readonly long _mandantId;
		private Personenkonto _konto;
		private string _nummer;
		private string _bezeichnung;

		/// <summary>
		/// Neues Personenkonto.
		/// </summary>
		/// <param name="mandantId">MandantId</param>
		/// <param name="isDebitor"><c>True</c> für einen Debitor, <c>false</c> für einen Kreditor</param>
		/// <param name="nummer">Vorgegebene Kontonummer; ohne Vorgabe wird sie beim Speichern vergeben.</param>
		public PersonenkontoEditViewModel(long mandantId, bool isDebitor, string nummer = null)
		{
			if (mandantId <= 0) throw new ArgumentException("Die Mandanten-Id muss größer als 0 sein.", nameof(mandantId));
			_mandantId = mandantId;
			IsNew = true;
			using (var repository = ResolveRepository<IKontoRepository>())
				_konto = isDebitor ? (Personenkonto)repository.CreateDebitor(mandantId) : repository.CreateKreditor(mandantId);
			if (!string.IsNullOrEmpty(nummer)) _konto.Nummer = nummer;
			Initialize();
		}

		/// <summary>
		/// Vorhandenes Personenkonto.
		/// </summary>
		/// <param name="mandantId">MandantId</param>
		/// <param name="kontoId">Id des Personenkontos</param>
		public PersonenkontoEditViewModel(long mandantId, long kontoId)
		{
			if (mandantId <= 0) throw new ArgumentException("Die Mandanten-Id muss größer als 0 sein.", nameof(mandantId));
			_mandantId = mandantId;
			using (var repository = ResolveRepository<IKontoRepository>())
				_konto = repository.GetPersonenkonto(kontoId);
			if (_konto == null) throw new Exception("Es existiert kein Personenkonto mit der Id " + kontoId);
			Initialize();
		}

		/// <summary>
		/// Id des Kontos; nach dem Speichern eines neuen Kontos die vergebene Id.
		/// </summary>
		public long Id => _konto.Id;

		public bool IsDebitor => _konto.Typ == KontenTypen.Debitor;

		public string Nummer
		{
			get => _nummer;
			set
			{
				if (_nummer == value) return;
				_nummer = value;
				OnPropertyChanged(nameof(Nummer));
			}
		}

		public string Bezeichnung
		{
			get => _bezeichnung;
			set
			{
				if (_bezeichnung == value) return;
				_bezeichnung = value;
				SetValidationError(nameof(Bezeichnung), string.IsNullOrWhiteSpace(value) ? "Bitte eine Bezeichnung angeben." : null);
				OnPropertyChanged(nameof(Bezeichnung));
			}
		}

		public override string this[string columnName] => ValidationErrors.TryGetValue(columnName, out var text) ? text : null;

		/// <summary>
		/// Gleicht die Stammdaten nach dem Schließen mit SkyMaster ab. Dieser Build hat keine
		/// SkyMaster-Anbindung; es wird nichts übertragen.
		/// </summary>
		public void UpdateSkyMasterStammdaten()
		{
			if (_konto?.Mandant?.TeilnahmeSkyMaster == true)
				Trace.TraceInformation("PersonenkontoEditViewModel: keine SkyMaster-Anbindung, Konto " + _konto.Nummer + " nicht übertragen.");
		}

		private void Initialize()
		{
			_nummer = _konto.Nummer;
			_bezeichnung = _konto.BezeichnungFibu;
			SetTitle();
		}

		protected override void SetTitle()
		{
			var art = IsDebitor ? "Debitor" : "Kreditor";
			Title = IsNew ? art + " anlegen" : art + " " + _konto.Nummer + " bearbeiten";
		}

		protected override Task<bool> Applying(bool wantsToClose)
		{
			return Task.Run(() =>
			{
				try
				{
					IsBusy = true;
					_konto.Nummer = string.IsNullOrWhiteSpace(Nummer) ? null : Nummer.Trim();
					if (_konto.CurrentDaten != null) _konto.CurrentDaten.BezeichnungFibu = Bezeichnung;
					bool saved;
					using (var repository = ResolveRepository<IKontoRepository>())
						saved = repository.SavePersonenkonto(_konto, string.IsNullOrEmpty(_konto.Nummer));
					if (!saved) return false;
					HasSavedChanges = true;
					IsNew = false;
					Nummer = _konto.Nummer;
					SetTitle();
					return true;
				}
				catch (Exception e)
				{
					Trace.TraceError("PersonenkontoEditViewModel.Applying: " + e.Formatted());
					ShowMessageBox(e);
					return false;
				}
				finally
				{
					IsBusy = false;
				}
			});
		}
	}
}
