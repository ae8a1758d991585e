/*
 * Edits one SepaMandat. The control keeps the mandate reference, the chosen direct-debit sequence
 * type, the signature date and the end date in its own fields. It fills these from EditItem in
 * SetEditItemValues and writes them back in ApplyingChanges. A missing date is held as null in the
 * control and as DateTime.MinValue on the item, converted in both directions. The indexer
 * validates the sequence type and the dates against the reference, and setters notify the
 * properties whose rules read them.
 */
using System;
using System.Collections.Generic;
using Vallalia.Common.Ui;
using Vallalia.Data;
using Vallalia.Linq;
using System.Linq;

namespace DrariRia.UI.Controls
{
    /// <summary>
    /// Closes EditUserControlBase over SepaMandat; ApplyingChanges and the indexer throw
    /// NotSupportedException while SetEditItemValues does nothing, and SepaMandatEditControl
    /// overrides all three.
    /// </summary>
    internal class InheritableSepaMandatEditControl : EditUserControlBase<SepaMandat>
    {
        protected override bool ApplyingChanges(SepaMandat item)
        {
            throw new NotSupportedException();
        }

        protected override void SetEditItemValues()
        {
        }

        public override string this[string columnName]
        {
            get { throw new NotSupportedException(); }
        }
    }

    internal partial class SepaMandatEditControl : InheritableSepaMandatEditControl
    {
        private string _mandatsReferenz;
        private KeyValuePair<string, string> _selectedSequenceType;
        private DateTime? _signatureDate;
        private DateTime? _mandatEndDate;

        public SepaMandatEditControl()
        {
            // Initialize runs before InitializeComponent, so SequenceTypes and its default
            // selection already exist when the XAML content is created.
            Initialize();
            InitializeComponent();
            SetContentContainer(MainGrid);
        }

        private void Initialize()
        {
            // The keys are what gets stored in SequenceType; the first entry's null key stands for
            // no direct-debit procedure.
            SequenceTypes = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>(null, "[Kein SEPA-Lastschriftverfahren gewählt]"),
                new KeyValuePair<string, string>("CORE", "Basislastschrift (CORE)"),
                new KeyValuePair<string, string>("B2B", "Firmenlastschrift (B2B)")
            };
            // Assigned to the field directly, so no change notification is raised for the default
            // selection.
            _selectedSequenceType = SequenceTypes.FirstOrDefault();
        }

        public IList<KeyValuePair<string, string>> SequenceTypes { get; private set; }

        public KeyValuePair<string, string> SelectedSequenceType
        {
            get { return _selectedSequenceType; }
            set
            {
                // Only keys are compared, so assigning a pair with the same key but a different
                // label keeps the current pair.
                if (_selectedSequenceType.Key != value.Key)
                {
                    _selectedSequenceType = value;
                    OnPropertyChanged(nameof(SelectedSequenceType));
                }
            }
        }

        public string MandatsReferenz
        {
            get { return _mandatsReferenz; }
            set
            {
                // The sequence type and signature date rules both depend on the reference, so both
                // are notified and validated again.
                if (_mandatsReferenz != value)
                {
                    _mandatsReferenz = value;
                    OnPropertyChanged(nameof(MandatsReferenz));
                    OnPropertyChanged(nameof(SignatureDate));
                    OnPropertyChanged(nameof(SelectedSequenceType));
                }
            }
        }

        public DateTime? SignatureDate
        {
            get { return _signatureDate; }
            set
            {
                // Notifies MandatEndDate because its rule compares against the signature date; the
                // end date setter does the reverse.
                if (_signatureDate != value)
                {
                    _signatureDate = value;
                    OnPropertyChanged(nameof(SignatureDate));
                    OnPropertyChanged(nameof(MandatEndDate));
                }
            }
        }

        public DateTime? MandatEndDate
        {
            get { return _mandatEndDate; }
            set
            {
                if (_mandatEndDate != value)
                {
                    _mandatEndDate = value;
                    OnPropertyChanged(nameof(MandatEndDate));
                    OnPropertyChanged(nameof(SignatureDate));
                }
            }
        }

        protected override bool ApplyingChanges(SepaMandat item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            // A missing reference is stored as an empty string, and missing dates are stored as
            // DateTime.MinValue.
            item.MandatsReferenz = MandatsReferenz?.Trim() ?? string.Empty;
            item.SequenceType = SelectedSequenceType.Key;
            item.DatumSignatur = SignatureDate ?? DateTime.MinValue;
            item.DatumEndeMandat = MandatEndDate ?? DateTime.MinValue;
            return true;
        }

        protected override void SetEditItemValues()
        {
            MandatsReferenz = EditItem?.MandatsReferenz;
            // Keys are compared ignoring case, and the null key counts as an empty string; for
            // example, an item SequenceType of "b2b" selects the B2B entry, and "" selects the
            // none entry.
            SelectedSequenceType = SequenceTypes.Where(x => string.Equals(x.Key ?? string.Empty, EditItem?.SequenceType,
                StringComparison.InvariantCultureIgnoreCase)).InsertItem(SequenceTypes.FirstOrDefault()).FirstOrDefault();
            // MinValue turns back into null; with no EditItem the conditional access yields null,
            // which is not equal to MinValue, so null is taken as well.
            SignatureDate = EditItem?.DatumSignatur == DateTime.MinValue ? (DateTime?)null : EditItem?.DatumSignatur;
            MandatEndDate = EditItem?.DatumEndeMandat == DateTime.MinValue ? (DateTime?)null : EditItem?.DatumEndeMandat;
        }

        public override string this[string columnName]
        {
            get
            {
                ValidationErrors.Remove(columnName);

                if (EditItem == null)
                    return null;

                string result = null;
                switch (columnName)
                {
                    case nameof(SelectedSequenceType):
                        // A reference with the none entry selected is an error; an empty reference
                        // allows any type.
                        if (!string.IsNullOrWhiteSpace(MandatsReferenz) && string.IsNullOrWhiteSpace(SelectedSequenceType.Key))
                        {
                            result = "Es muss die Art des Mandats gewählt sein, wenn eine Mandatsreferenz angegeben wurde";
                        }
                        break;
                    case nameof(SignatureDate):
                        // The date rules apply only once a reference has been entered.
                        if (string.IsNullOrWhiteSpace(MandatsReferenz))
                            break;

                        // Checked in order: a missing date, then a year before 2012 (for example,
                        // 31 December 2011 fails and 1 January 2012 passes), then a date later
                        // than today.
                        if (SignatureDate == null)
                        {
                            result = "Es muss das Datum der Unterschrift des Mandates angegeben werden, wenn eine Mandatsreferenz angegeben wurde";
                        }
                        else if (SignatureDate?.Year < 2012)
                        {
                            result = "Das Datum der Mandatsreferenz darf nicht vor 2012 liegen";
                        }
                        else if (SignatureDate > DateTime.Today)
                        {
                            result = "Eine Mandatsreferenz kann nur bis zum heutigen Tag unterschrieben sein";
                        }
                        break;
                    case nameof(MandatEndDate):
                        // Checked only when both dates are set; an end date equal to the signature
                        // date passes.
                        if (MandatEndDate != null && SignatureDate != null && MandatEndDate < SignatureDate)
                        {
                            result = "Das Ende des Mandates kann nicht vor dem Datum der Unterschrift für das Mandat liegen";
                        }
                        break;
                }

                return result;
            }
        }
    }
}
