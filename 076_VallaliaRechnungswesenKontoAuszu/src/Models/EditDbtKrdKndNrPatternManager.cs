/*
 * Lets a dialog edit four pattern lists, either in the shared AllModel or in an optional
 * MandantModel, by wrapping each list in an EditDbtKrdKndNrPatternModel and exposing the active
 * set as NummernKreise. The constructor uses the Mandant set when a MandantModel is passed, and
 * otherwise shows the shared set with editing locked. Commands confirmed through Dialog.MsgBox
 * create a MandantModel as a copy of the shared one, drop it again, unlock shared editing or reset
 * the shared settings, and each keeps the selected list by matching PatternName. Item edits reach
 * IsChanged through OnChanged. Dialog must be set before a command runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Utils;
using Vallalia.Interfaces;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
	public sealed class EditDbtKrdKndNrPatternManager : System.ComponentModel.INotifyPropertyChanged, IAmChanged
	{
		/// <summary>
		/// The model currently on screen; the shown code only ever assigns AllModel or
		/// MandantModel.
		/// </summary>
		private DbtKrdKndNrPatternsModel _current;

		private bool _alleMandanten;

		private bool _showHelp;

		private bool _canEdit;

		/// <summary>
		/// Busy counter rather than a flag: each true adds one and each false subtracts one, so
		/// nested busy phases stack.
		/// </summary>
		private int _isBusy;

		/// <summary>
		/// The active list, which is always the same instance as _mandantNummernKreise or
		/// _allNummernKreise.
		/// </summary>
		private List<IMasterItem> _nummernKreise;

		private IMasterItem _currentNummernKreis;

		private List<IMasterItem> _mandantNummernKreise;

		private List<IMasterItem> _allNummernKreise;

		[PublicAPI]
		public ApplicationModel AppModel { get; }
		[UsedImplicitly]
		public bool IsChanged
		{
			// Follows MandantModel whenever one exists, even while the shared AllModel is being
			// viewed; AllModel is used only when no Mandant model exists.
			get => MandantModel?.IsChanged ?? AllModel.IsChanged;
			set
			{
				if (MandantModel != null)
					MandantModel.IsChanged = value;
				else AllModel.IsChanged = value;
				OnPropertyChanged(nameof(IsChanged));
			}
		}

		public WindowBase Dialog { get; set; }

		public DbtKrdKndNrPatternsModel AllModel { get; private set; }
		public DbtKrdKndNrPatternsModel MandantModel { get; private set; }

		public EditDbtKrdKndNrPatternManager(ApplicationModel appModel, DbtKrdKndNrPatternsModel allModel, DbtKrdKndNrPatternsModel mandantModel)
		{
			AppModel = appModel;
			AllModel = allModel;
			MandantModel = mandantModel;
			// The shared set is always built, so switching back from Mandant settings needs no
			// rebuild. Each item's default is the first entry of its default list, or null if that
			// list is empty.
			_allNummernKreise = new List<IMasterItem>()
			{
				new EditDbtKrdKndNrPatternModel(this, allModel.KreditorKndnoPatterns, "Kreditorenkundennummern", DbtKrdKndNrPatternsModel.DefaultKredKnds.FirstOrDefault()),
				new EditDbtKrdKndNrPatternModel(this, allModel.DebitorKndnoPatterns, "Debitorenkundennummern", DbtKrdKndNrPatternsModel.DefaultDebKnds.FirstOrDefault()),
				new EditDbtKrdKndNrPatternModel(this, allModel.DebitorNoPatterns, "Debitorennummern", DbtKrdKndNrPatternsModel.DefaultDebNos.FirstOrDefault()),
				new EditDbtKrdKndNrPatternModel(this, allModel.OposNoPatterns, "Oposbelegnummern", DbtKrdKndNrPatternsModel.DefaultOposNrs.FirstOrDefault())
			};

			if (mandantModel != null)
			{
				_mandantNummernKreise = new List<IMasterItem>()
				{
					new EditDbtKrdKndNrPatternModel(this, mandantModel.KreditorKndnoPatterns, "Kreditorenkundennummern", DbtKrdKndNrPatternsModel.DefaultKredKnds.FirstOrDefault()),
					new EditDbtKrdKndNrPatternModel(this, mandantModel.DebitorKndnoPatterns, "Debitorenkundennummern", DbtKrdKndNrPatternsModel.DefaultDebKnds.FirstOrDefault()),
					new EditDbtKrdKndNrPatternModel(this, mandantModel.DebitorNoPatterns, "Debitorennummern", DbtKrdKndNrPatternsModel.DefaultDebNos.FirstOrDefault()),
					new EditDbtKrdKndNrPatternModel(this, mandantModel.OposNoPatterns, "Oposbelegnummern", DbtKrdKndNrPatternsModel.DefaultOposNrs.FirstOrDefault())
				};
				// A Mandant model exists, so its set is shown, the first list is selected and
				// editing is allowed at once.
				NummernKreise = _mandantNummernKreise;
				CurrentNummernKreis = NummernKreise.FirstOrDefault();
				Current = mandantModel;
				AlleMandanten = false;
				CanEdit = true;
			}
			else
			{
				// No list is selected in this branch; FinischLoad selects the first one later.
				NummernKreise = _allNummernKreise;
				Current = allModel;
				AlleMandanten = true;
				CanEdit = false;
			}
			// The setter of NummernKreise has already attached OnChanged to these items, so each
			// is detached first here and a single edit raises OnChanged only once.
			foreach (var c in NummernKreise)
			{
				((EditDbtKrdKndNrPatternModel)c).PropertyChanged -= OnChanged;
				((EditDbtKrdKndNrPatternModel)c).PropertyChanged += OnChanged;
			}
			// Clears the flag on the model that IsChanged targets, so a dialog opened without
			// edits reports no changes.
			IsChanged = false;
		}

		/// <summary>
		/// Only IsChecked and IsChanged raised by an item mark the manager as changed; every other
		/// property name is ignored.
		/// </summary>
		private void OnChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
			switch (args.PropertyName)
			{
				case nameof(EditDbtKrdKndNrPatternModel.IsChecked):
				case nameof(EditDbtKrdKndNrPatternModel.IsChanged):
					IsChanged = true;
					break;
			}
		}

		/// <summary>
		/// Example: setting true twice and false once leaves the counter at 1, so IsBusy is still
		/// true.
		/// </summary>
		public bool IsBusy
		{
			get => _isBusy > 0;
			set
			{
				_isBusy += value ? 1 : -1;
				OnPropertyChanged(nameof(IsBusy));
			}
		}
		/// <summary>
		/// Mandant settings can always be saved, but shared ones only once unlocked; for example,
		/// AlleMandanten true with CanEdit false gives false.
		/// </summary>
		public bool CanSave => !AlleMandanten || CanEdit;

		[UsedImplicitly]
		public DbtKrdKndNrPatternsModel Current
		{
			get => _current;
			set
			{
				if (Equals(value, _current)) return;
				_current = value;
				OnPropertyChanged(nameof(Current));
			}
		}

		public bool AlleMandanten
		{
			get => _alleMandanten;
			set
			{
				// CanSave and CanAlleMandanten are computed from this value, so they are announced
				// here as well.
				if (value == _alleMandanten) return;
				_alleMandanten = value;
				OnPropertyChanged(nameof(AlleMandanten));
				OnPropertyChanged(nameof(CanSave));
				OnPropertyChanged(nameof(CanAlleMandanten));
			}
		}
		/// <summary>
		/// Computed on each read; changes to AppModel.IsAdmin raise no notification from this
		/// class.
		/// </summary>
		public bool CanAlleMandanten => AlleMandanten && AppModel.IsAdmin;

		[PublicAPI]
		public bool ShowHelp
		{
			get => _showHelp;
			set
			{
				if (value == _showHelp) return;
				_showHelp = value;
				OnPropertyChanged(nameof(ShowHelp));
			}
		}

		public bool CanEdit
		{
			get => _canEdit;
			set
			{
				if (value == _canEdit) return;
				_canEdit = value;
				OnPropertyChanged(nameof(CanEdit));
				OnPropertyChanged(nameof(CanSave));
			}
		}

		#region EditSettingCommand
		private ICommand _editMandantSettingCommand;
		/// <summary>
		/// Created on first access and cached, so bindings always get the same command instance.
		/// </summary>
		public ICommand EditMandantSettingCommand => _editMandantSettingCommand ?? (_editMandantSettingCommand = new DelegateCommand(o =>
		{
			// Already viewing Mandant settings, so there is nothing to switch.
			if (AlleMandanten)
				return;
			// No Mandant settings exist yet. Either answer changes state only inside its button
			// callback, and answering No sets AlleMandanten back to true.
			if (MandantModel == null)
			{
				Dialog.MsgBox("Möchten Sie für den aktuellen Mandanten eigene Einstellungen vornehmen?",
					"Einstellungen für Mandanten anlegen", MbIcons.Question, null,
					new MessageBoxButton(MbButtons.Yes, "Eigene Einstellungen anlegen",
						m =>
						{
							// The new Mandant model is built from AllModel's JSON, so it starts
							// with the same patterns as the shared settings.
							MandantModel = new DbtKrdKndNrPatternsModel(AllModel.ToJson(), true);

							_mandantNummernKreise = new List<IMasterItem>()
							{
								new EditDbtKrdKndNrPatternModel(this, MandantModel.KreditorKndnoPatterns, "Kreditorenkundennummern", DbtKrdKndNrPatternsModel.DefaultKredKnds.FirstOrDefault()),
								new EditDbtKrdKndNrPatternModel(this, MandantModel.DebitorKndnoPatterns, "Debitorenkundennummern", DbtKrdKndNrPatternsModel.DefaultDebKnds.FirstOrDefault()),
								new EditDbtKrdKndNrPatternModel(this, MandantModel.DebitorNoPatterns, "Debitorennummern", DbtKrdKndNrPatternsModel.DefaultDebNos.FirstOrDefault()),
								new EditDbtKrdKndNrPatternModel(this, MandantModel.OposNoPatterns, "Oposbelegnummern", DbtKrdKndNrPatternsModel.DefaultOposNrs.FirstOrDefault())
							};
							// The selected list's name is captured before the swap, so the same
							// kind of list stays selected in the new set, with the first list as a
							// fallback.
							var name = (CurrentNummernKreis as EditDbtKrdKndNrPatternModel)?.PatternName;
							NummernKreise = _mandantNummernKreise;
							CurrentNummernKreis = NummernKreise.OfType<EditDbtKrdKndNrPatternModel>().FirstOrDefault(p => p.PatternName == name) ?? NummernKreise.FirstOrDefault();

							AlleMandanten = false;
							Current = MandantModel;
							CanEdit = true;
							// Since MandantModel is now set, this flag lands on the new Mandant
							// model.
							IsChanged = true;
						}, "Einstellungen für diesen Mandanten anlegen", false),
					new MessageBoxButton(MbButtons.No, "Keine eigenen Einstellungen",
						m => AlleMandanten = true,
						"Mandant verwendet allgemeinen Einstellungen", true));
				return;
			}

			// Mandant settings already exist, so only the view is switched and no prompt is shown.
			AlleMandanten = false;
			Current = MandantModel;
		}));


		private ICommand _editAllSettingCommand;
		public ICommand EditAllSettingCommand => _editAllSettingCommand ?? (_editAllSettingCommand = new DelegateCommand(o =>
		{
			// Already viewing shared settings.
			if (!AlleMandanten)
				return;

			if (MandantModel != null)
			{
				Dialog.MsgBox("Möchten Sie dem aktuellen Mandanten wieder die allgemeinen Einstellungen geben?",
					"Einstellungen für Mandanten löschen", MbIcons.Question, null,
					new MessageBoxButton(MbButtons.Yes, "Allgemeine Einstellungen übernehmen",
						m =>
						{
							// Captured before the swap so the matching shared list stays selected.
							var name = (CurrentNummernKreis as EditDbtKrdKndNrPatternModel)?.PatternName;
							NummernKreise = _allNummernKreise;
							CurrentNummernKreis = NummernKreise.OfType<EditDbtKrdKndNrPatternModel>().FirstOrDefault(p => p.PatternName == name) ?? NummernKreise.FirstOrDefault();

							// Passes false here, while the reset command passes true.
							AppModel.ClearDbtKrdKndNrPattern(false);
							_mandantNummernKreise = null;
							// With MandantModel null, IsChanged now reads and writes AllModel's
							// flag.
							MandantModel = null;
							AlleMandanten = true;
							Current = AllModel;
							CanEdit = false;
						}, "Einstellungen für diesen Mandanten löschen und allgemeine Einstellungen verwenden", false),
					new MessageBoxButton(MbButtons.No, "Eigene Einstellungen belassen",
						m => AlleMandanten = false,
						"Mandant verwendet weiter eigene Einstellungen", true));
				return;
			}

			// No Mandant settings exist, so the view just switches to the shared model.
			AlleMandanten = true;
			Current = AllModel;
		}));


		private ICommand _editSettingCommand;
		public ICommand EditSettingCommand => _editSettingCommand ?? (_editSettingCommand = new DelegateCommand(o =>
		{
			// Acts only for an admin viewing the shared settings.
			if (!CanAlleMandanten)
				return;
			if (!CanEdit)
				return;
			Dialog.MsgBox("Möchten Sie die Einstellungen ändern, die auch für alle anderen Mandanten ohne eigene Einstellungen verwendet werden?",
				"Einstellungen ändern", MbIcons.Question, null,
				new MessageBoxButton(MbButtons.Yes, "Allgemeine Einstellungen ändern", m => { CanEdit = true; },
						"Einstellungen für alle Mandanten ändern, die keine eigenen verwenden", false),
				new MessageBoxButton(MbButtons.No, "Einstellungen belassen", m => { CanEdit = false; },
					"Einstellungen aller Mandanten belassen", true));
		}));

		private ICommand _resetSettingsCommand;
		public ICommand ResetSettingsCommand => _resetSettingsCommand ?? (_resetSettingsCommand = new DelegateCommand(o =>
		{
			if (!CanAlleMandanten)
				return;
			Dialog.MsgBox("Möchten Sie die Einstellungen zurücksetzen, die auch für alle anderen Mandanten ohne eigene Einstellungen verwendet werden?",
				"Einstellungen zurücksetzen", MbIcons.Question, null,
				new MessageBoxButton(MbButtons.Yes, "Allgemeine Einstellungen zurücksetzen", m => {
					// AllModel is replaced by a clone of the session's shared patterns. The old
					// item wrappers still refer to the previous model's lists, so the shared set
					// is rebuilt below.
					AppModel.ClearDbtKrdKndNrPattern(true);
					Current = AllModel = AppModel.KamSession.DbtKrdKndNrPatternsAll.Clone();

					_allNummernKreise = new List<IMasterItem>()
					{
						new EditDbtKrdKndNrPatternModel(this, AllModel.KreditorKndnoPatterns, "Kreditorenkundennummern", DbtKrdKndNrPatternsModel.DefaultKredKnds.FirstOrDefault()),
						new EditDbtKrdKndNrPatternModel(this, AllModel.DebitorKndnoPatterns, "Debitorenkundennummern", DbtKrdKndNrPatternsModel.DefaultDebKnds.FirstOrDefault()),
						new EditDbtKrdKndNrPatternModel(this, AllModel.DebitorNoPatterns, "Debitorennummern", DbtKrdKndNrPatternsModel.DefaultDebNos.FirstOrDefault()),
						new EditDbtKrdKndNrPatternModel(this, AllModel.OposNoPatterns, "Oposbelegnummern", DbtKrdKndNrPatternsModel.DefaultOposNrs.FirstOrDefault())
					};
					// Read from the previous selection before NummernKreise is replaced.
					var name = (CurrentNummernKreis as EditDbtKrdKndNrPatternModel)?.PatternName;
					NummernKreise = _allNummernKreise;
					CurrentNummernKreis = NummernKreise.OfType<EditDbtKrdKndNrPatternModel>().FirstOrDefault(p => p.PatternName == name) ?? NummernKreise.FirstOrDefault();
				},
					"Einstellungen für alle Mandanten zurücksetzen, die keine eigenen verwenden", false),
				new MessageBoxButton(MbButtons.No, "Einstellungen belassen", null,
					"Einstellungen aller Mandanten belassen", true));
		}));

		#endregion EditSettingCommand

		/// <summary>
		/// Detaches OnChanged from the old set and attaches it to the new one, so only items in the
		/// active set can mark the manager as changed. A null value just detaches.
		/// </summary>
		public List<IMasterItem> NummernKreise
		{
			get => _nummernKreise;
			set
			{
				if (_nummernKreise != null)
				{
					foreach (var c in _nummernKreise.OfType<EditDbtKrdKndNrPatternModel>())
					{
						c.PropertyChanged -= OnChanged;
					}
				}

				_nummernKreise = value;
				OnPropertyChanged(nameof(NummernKreise));

				if (_nummernKreise == null)
					return;
				foreach (var c in _nummernKreise.OfType<EditDbtKrdKndNrPatternModel>())
				{
					c.PropertyChanged += OnChanged;
				}
			}
		}
		public IMasterItem CurrentNummernKreis
		{
			get => _currentNummernKreis;
			set
			{
				// Equal values raise no notification, so re-selecting the same list does not
				// refresh bindings.
				if (Equals(value, _currentNummernKreis)) return;
				_currentNummernKreis = value;
				OnPropertyChanged(nameof(CurrentNummernKreis));
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		[NotifyPropertyChangedInvocator]
		private void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}

		public void FinischLoad()
		{
			// First() throws on an empty or null list; both sets built in this class hold four
			// items.
			CurrentNummernKreis = NummernKreise.First();
		}
	}
}
