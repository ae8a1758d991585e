using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Vallalia.Workflow;
using System.Reflection;
using Vallalia.ComponentModel;
using Vallalia.Common.Ui.Interfaces;
using vallalia.workflow3.ui.Models.Bausteine;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// The model of the workflow window that the documents (WorkflowItemModel) and the pickers hang on.
    /// Only what the callers in this part use: the busy state, the window that owns dialogs, the clients and the messages.
    /// </summary>
    internal sealed class WorkflowModel : PropertyChangedNotifierObject
    {
        private bool _isBusy;
        private OptionsModel _optionsModel;

        /// <summary>
        /// Set while a document runs a long action (booking, reload, OCR); the window shows its busy state.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        /// <summary>
        /// Dispatcher, message window, data access and settings of the window.
        /// </summary>
        public SystemModel SystemModel { get; set; }

        public vallalia.workflow3.ui.Interfaces.IDataModel DataModel => SystemModel?.DataModel;

        /// <summary>
        /// The client a new document starts with: the main client of the settings when the user may
        /// work with it, else null (the caller then falls back on the start-up client).
        /// </summary>
        public MandantContainer UserDefaultMandant
        {
            get
            {
                var id = SystemModel?.Ini.MainMandantId ?? 0;
                return id == 0 ? null : Mandanten?.FirstOrDefault(m => m.Id == id);
            }
        }

        /// <summary>
        /// The client of a document made from a file: the user's default, else the start-up client.
        /// </summary>
        public MandantContainer DefaultMandant => UserDefaultMandant ?? DataModel?.StartupMandantContainer;

        /// <summary>
        /// The window that owns the dialogs the documents open.
        /// </summary>
        public Window ParentWindow { get; set; }

        /// <summary>
        /// The clients the user may work with; the client picker and its auto-complete list read them.
        /// </summary>
        public IList<MandantContainer> Mandanten { get; set; }

        /// <summary>
        /// Documents made from files in this session and not stored yet.
        /// </summary>
        public ObservableCollection<WorkflowItemModel> NeueDokumente { get; } = new ObservableCollection<WorkflowItemModel>(); // guess: the name

        public void AddNewItem(WorkflowItemModel item) => NeueDokumente.Add(item);

        public void RemoveNewItem(WorkflowItemModel item) => NeueDokumente.Remove(item);

        /// <summary>
        /// The options of the window (text blocks of the file names); made on first use.
        /// </summary>
        public OptionsModel OptionsModel => _optionsModel ?? (_optionsModel = new OptionsModel(this));

        /// <summary>
        /// A document was reloaded: the lists the window shows are read again by their bindings.
        /// </summary>
        public void FillLists() // guess: which lists the window refreshes
        {
            OnPropertyChanged(nameof(Mandanten));
            OnPropertyChanged(nameof(NeueDokumente));
        }

        /// <summary>
        /// The window is shown (MainWindowControl's Loaded): its lists are read.
        /// </summary>
        public void Loaded() => FillLists(); // guess: what the model does when the window is shown

        /// <summary>
        /// The command that edits a sender's address; none is set, so the address is shown read-only
        /// (DisplayAdresse.CanEdit is false without a command).
        /// </summary>
        public System.Windows.Input.ICommand EditAdresseCommand { get; set; }

        /// <summary>
        /// Asks the user for the text of a placeholder block (booking text, file name).
        /// </summary>
        public string InputFunc(ITextbaustein brick, Window parentWindow) =>
            DataModel.FreeTextDialog(parentWindow ?? ParentWindow, brick.Name, brick.Description);

        /// <summary>
        /// The text of a workflow block: the property of this model that carries the block's field id.
        /// </summary>
        public string EvalBrick(ITextbaustein brick)
        {
            var property = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(p => p.GetCustomAttributes(typeof(VariableFieldAttribute), false).OfType<VariableFieldAttribute>().Any(a => a.Id == brick.Id));
            return property == null ? string.Empty : TextBausteinModel.EvalProperty(this, property, brick);
        }

        /// <summary>
        /// The reviewer groups a document of the client may take: the client's own and those of no client.
        /// </summary>
        public ObservableCollection<IMasterItem> GetCockpitsAndMandantPruefergruppen(long mandantId)
        {
            var gruppen = DataModel.LoadPrueferGruppen().Values
                .Where(g => !g.Geloescht && (g.MandantId == 0 || g.MandantId == mandantId))
                .OrderBy(g => g.Name, StringComparer.CurrentCultureIgnoreCase);
            return new ObservableCollection<IMasterItem>(gruppen);
        }

        /// <summary>
        /// The messages the window lists for the user.
        /// </summary>
        public ObservableCollection<SystemMessage> SystemMessages { get; } = new ObservableCollection<SystemMessage>();

        /// <summary>
        /// Lists a message once: one whose id is already listed is not added again. Callers on other
        /// threads are passed to the window's thread.
        /// </summary>
        public void AddSystemMessage(Guid guid, string title, string remedy, string message, string helptopic, bool displayHideCheckbox = false)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(new Action(() => AddSystemMessage(guid, title, remedy, message, helptopic, displayHideCheckbox)));
                return;
            }
            if (SystemMessages.Any(m => m.Guid == guid))
                return;
            SystemMessages.Add(new SystemMessage(guid, title, remedy, message, helptopic, displayHideCheckbox));
        }
    }
}
