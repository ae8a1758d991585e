using System;
using System.Linq;
using System.Windows;
using DrariRia;
using Vallalia.ComponentModel;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// The input of the dialog that makes a new supplier (LieferantAnlageDialog): salutation, name,
    /// address, phone and bank data, which the dialog hands to IDataModel.CreateLieferant.
    /// </summary>
    internal sealed class NeuerLieferantModel : PropertyChangedNotifierObject
    {
        private Anrede _anrede;
        private string _name;
        private string _vorname;
        private string _brancheBeruf;
        private Land _land;
        private string _postleitzahl;
        private string _ort;
        private string _strasse;
        private string _hausnummer;
        private string _telefon;
        private string _telefax;
        private string _mobil;
        private string _email;
        private string _bankIban;
        private string _bankBic;
        private string _bankBlz;
        private string _bankKto;
        private string _umsatzsteuerId;
        private bool _isOverlayn;

        public NeuerLieferantModel(WorkflowModel workflowModel, OptionsModel optionsModel, WorkflowItemModel workflowItem)
        {
            WorkflowModel = workflowModel ?? throw new ArgumentNullException(nameof(workflowModel));
            OptionsModel = optionsModel;
            WorkflowItem = workflowItem;
            // A supplier is mostly a firm; the country starts as Germany where the list has it.
            _anrede = new Anrede("Firma", true, false);
            _land = workflowModel.DataModel?.Laender?.FirstOrDefault(l => string.Equals(l.ISOCode2, "DE", StringComparison.OrdinalIgnoreCase));
        }

        public WorkflowModel WorkflowModel { get; }

        public OptionsModel OptionsModel { get; }

        public WorkflowItemModel WorkflowItem { get; }

        /// <summary>
        /// The dialog the model is shown in.
        /// </summary>
        public Window Parent { get; set; }

        /// <summary>
        /// Set while a message box lies over the dialog.
        /// </summary>
        public bool IsOverlayn
        {
            get => _isOverlayn;
            set => SetProperty(ref _isOverlayn, value);
        }

        public Anrede Anrede { get => _anrede; set => SetProperty(ref _anrede, value); }
        public string Name { get => _name; set => SetProperty(ref _name, value); }
        public string Vorname { get => _vorname; set => SetProperty(ref _vorname, value); }
        public string BrancheBeruf { get => _brancheBeruf; set => SetProperty(ref _brancheBeruf, value); }
        public Land Land { get => _land; set => SetProperty(ref _land, value); }
        public string Postleitzahl { get => _postleitzahl; set => SetProperty(ref _postleitzahl, value); }
        public string Ort { get => _ort; set => SetProperty(ref _ort, value); }
        public string Strasse { get => _strasse; set => SetProperty(ref _strasse, value); }
        public string Hausnummer { get => _hausnummer; set => SetProperty(ref _hausnummer, value); }
        public string Telefon { get => _telefon; set => SetProperty(ref _telefon, value); }
        public string Telefax { get => _telefax; set => SetProperty(ref _telefax, value); }
        public string Mobil { get => _mobil; set => SetProperty(ref _mobil, value); }
        public string Email { get => _email; set => SetProperty(ref _email, value); }
        public string BankIban { get => _bankIban; set => SetProperty(ref _bankIban, value); }
        public string BankBic { get => _bankBic; set => SetProperty(ref _bankBic, value); }
        public string BankBlz { get => _bankBlz; set => SetProperty(ref _bankBlz, value); }
        public string BankKto { get => _bankKto; set => SetProperty(ref _bankKto, value); }
        public string UmsatzsteuerId { get => _umsatzsteuerId; set => SetProperty(ref _umsatzsteuerId, value); }
    }
}
