/*
 * Edits a single Bankverbindung. SetEditItemValues copies the item into the control's own
 * properties. ApplyingChanges writes them back, first letting SepaMandatControl apply its own
 * changes unless HideSepaMandat is set. Setting IBAN to a German IBAN fills SelectedBank and
 * AccountNumber through BankProvider, and each setter also notifies the properties whose
 * validation reads it, so those columns are checked again. The column indexer validates one column
 * at a time and records each result through SetValidationError. A domestic bank is stored as
 * BankId, and the Bank entity is loaded from IBankRepository when it is missing; a foreign bank is
 * stored as a name and a BIC instead.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Linq;
using System.Linq;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Ui;
using DrariRia.UI.Providers;

namespace DrariRia.UI.Controls
{
    /// <summary>
    /// Closes EditUserControlBase over Bankverbindung with three overrides that throw
    /// NotSupportedException; BankAccountEditControl overrides all three again, so these bodies are
    /// not reached through it.
    /// </summary>
    internal class InheritableBankAccountEditControl : EditUserControlBase<Bankverbindung>
    {
        protected override bool ApplyingChanges(Bankverbindung item)
        {
            throw new NotSupportedException();
        }

        protected override void SetEditItemValues()
        {
            throw new NotSupportedException();
        }

        public override string this[string columnName]
        {
            get { throw new NotSupportedException(); }
        }
    }

    internal partial class BankAccountEditControl : InheritableBankAccountEditControl
    {
        public BankAccountEditControl()
        {
            InitializeComponent();
            // MainGrid is only assigned by InitializeComponent, so SetContentContainer must come
            // after it; SetEditItemValues later toggles the same grid's IsEnabled.
            SetContentContainer(MainGrid);
        }

        /// <summary>
        /// When true, ApplyingChanges neither asks SepaMandatControl to apply nor copies the
        /// mandate reference, signature date or standard mandate, and SetEditItemValues leaves
        /// StandardSepaMandat as it is; the default is false.
        /// </summary>
        public static readonly DependencyProperty HideSepaMandatProperty = DependencyProperty.Register(
            "HideSepaMandat", typeof (bool), typeof (BankAccountEditControl), new PropertyMetadata(default(bool)));

        public bool HideSepaMandat
        {
            get { return (bool) GetValue(HideSepaMandatProperty); }
            set { SetValue(HideSepaMandatProperty, value); }
        }

        /// <summary>
        /// Read only by validation: when true and the bank is domestic, a blank AccountNumber is
        /// reported under the AccountNumber column, and also under SelectedBank while no bank is
        /// selected.
        /// </summary>
        public static readonly DependencyProperty RequireKontonummerProperty = DependencyProperty.Register(
            "RequireKontonummer", typeof(bool), typeof(BankAccountEditControl), new PropertyMetadata(default(bool)));

        public bool RequireKontonummer
        {
            get { return (bool) GetValue(RequireKontonummerProperty); }
            set { SetValue(RequireKontonummerProperty, value); }
        }

        /// <summary>
        /// Created once per control; SetEditItemValues looks a bank up by Id through it, and the
        /// IBAN setter looks one up by the bank code cut out of a German IBAN.
        /// </summary>
        public BankAutoCompleteProvider BankProvider { get; } = new BankAutoCompleteProvider();

        /// <summary>
        /// SetEditItemValues sets this to the item's mandate or to a fresh SepaMandat, and
        /// ApplyingChanges attaches it to the item only when it carries a reference or a nonzero
        /// Id.
        /// </summary>
        public static readonly DependencyProperty StandardSepaMandatProperty = DependencyProperty.Register(
            "StandardSepaMandat", typeof(SepaMandat), typeof(BankAccountEditControl), new PropertyMetadata(null));

        public SepaMandat StandardSepaMandat
        {
            get { return (SepaMandat)GetValue(StandardSepaMandatProperty); }
            set { SetValue(StandardSepaMandatProperty, value); }
        }

        private ISearchResult _selectedBank;
        public ISearchResult SelectedBank
        {
            get { return _selectedBank; }
            set
            {
                // Also notifies AccountNumber, so that column's validation runs again whenever the
                // bank changes.
                if (_selectedBank != value)
                {
                    _selectedBank = value;
                    OnPropertyChanged(nameof(SelectedBank));
                    OnPropertyChanged(nameof(AccountNumber));
                }
            }
        }

        private string _accountNumber;

        public string AccountNumber
        {
            get { return _accountNumber; }
            set
            {
                // Also notifies SelectedBank because the SelectedBank rule reports a missing
                // account number while no bank is selected.
                if (_accountNumber != value)
                {
                    _accountNumber = value;
                    OnPropertyChanged(nameof(AccountNumber));
                    OnPropertyChanged(nameof(SelectedBank));
                }
            }
        }

        private string _iBan;
        public string IBAN
        {
            get { return _iBan; }
            set
            {
                // The bank and account lookup runs before IBAN is notified, so listeners already
                // see the derived values.
                if (_iBan != value)
                {
                    _iBan = value;
                    AssignBankAndAccountNumberFromIban(value);
                    OnPropertyChanged(nameof(IBAN));
                }
            }
        }

        /// <summary>
        /// Fills bank and account number from a German IBAN; null, non-IBAN and non-DE input
        /// leaves them as they are.
        /// </summary>
        private void AssignBankAndAccountNumberFromIban(string iban)
        {
            if (iban?.IsIban() != true)
                return;

            // The comparison ignores case, so an IBAN starting with "de" is treated as German too.
            if (iban?.StartsWith("DE", StringComparison.InvariantCultureIgnoreCase) == false)
                return;

            // The lookup runs on the calling thread, so SelectedBank and AccountNumber are set
            // before the IBAN setter returns.
            // For a DE IBAN such as DE89370400440532013000, characters 4 to 11 are the bank
            // code "37040044" and 12 to 21 the account "0532013000", trimmed to "532013000".
            SelectedBank = BankProvider.SearchUnique(iban?.Substring(4, 8));
            // TrimStart removes only leading zeros; an account part of all zeros becomes an empty
            // string.
            AccountNumber = iban?.Substring(12, 10).TrimStart('0');
        }

        private string _accountOwner;

        public string AccountOwner
        {
            get { return _accountOwner; }
            set
            {
                // Also notifies IBAN because the IBAN rule demands an IBAN whenever an owner is
                // entered.
                if (_accountOwner != value)
                {
                    _accountOwner = value;
                    OnPropertyChanged(nameof(AccountOwner));
                    OnPropertyChanged(nameof(IBAN));
                }
            }
        }

        private bool _isForeignBank;
        public bool IsForeignBank
        {
            get { return _isForeignBank; }
            set
            {
                // The bank name, BIC and SelectedBank rules all read IsForeignBank, so each is
                // notified when it flips and is validated again.
                if (_isForeignBank != value)
                {
                    _isForeignBank = value;
                    OnPropertyChanged(nameof(IsForeignBank));
                    OnPropertyChanged(nameof(ForeignBankName));
                    OnPropertyChanged(nameof(ForeignBankBIC));
                    OnPropertyChanged(nameof(SelectedBank));
                }
            }
        }

        private string _foreignBankName;

        public string ForeignBankName
        {
            get { return _foreignBankName; }
            set
            {
                if (_foreignBankName != value)
                {
                    _foreignBankName = value;
                    OnPropertyChanged(nameof(ForeignBankName));
                }
            }
        }

        private string _foreignBankBIC;

        public string ForeignBankBIC
        {
            get { return _foreignBankBIC; }
            set
            {
                if (_foreignBankBIC != value)
                {
                    _foreignBankBIC = value;
                    OnPropertyChanged(nameof(ForeignBankBIC));
                }
            }
        }

        /// <summary>
        /// A null item throws ArgumentNullException. The method returns false, with no field of
        /// item written, only when SepaMandatControl.ApplyChanges fails; otherwise it writes every
        /// field and returns true.
        /// </summary>
        protected override bool ApplyingChanges(Bankverbindung item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            if (!HideSepaMandat)
            {
                if (!SepaMandatControl.ApplyChanges())
                    return false;
            }

            // Values are trimmed copies; null stays null through the conditional operator.
            item.IBAN = IBAN?.Trim();
            item.Kontonummer = AccountNumber?.Trim();
            item.Kontoinhaber = AccountOwner?.Trim();
            
            item.AuslandBank = IsForeignBank;

            if (!HideSepaMandat)
            {
                item.Mandatsreferenz = SepaMandatControl.MandatsReferenz?.Trim();
                // A missing signature date is stored as DateTime.MinValue, the same marker that
                // SepaMandatEditControl turns back into null when loading.
                item.DatumSignatur = SepaMandatControl.SignatureDate ?? DateTime.MinValue;
            }

            // Foreign: the domestic bank link is cleared on the item and SelectedBank is cleared
            // on the control. Domestic: the chained assignments clear the foreign name and BIC on
            // both the control and the item.
            if (IsForeignBank)
            {
                item.Bank = null;
                item.BankId = 0;
                item.AuslandBankBIC = ForeignBankBIC?.Trim();
                item.AuslandBankName = ForeignBankName?.Trim();
                SelectedBank = null;
            }
            else
            {
                // With no selected bank, BankId becomes 0, which also keeps the repository lookup
                // below from running.
                item.BankId = SelectedBank?.Id ?? 0;
                item.AuslandBankBIC = ForeignBankBIC = null;
                item.AuslandBankName = ForeignBankName = null;
            }

            if (!HideSepaMandat)
            {
                // Only a non-null mandate that is a different reference from the item's current
                // one is considered; the inner test keeps a mandate with no reference and Id 0
                // from being attached.
                if (item.StandardSepaMandat != StandardSepaMandat && StandardSepaMandat != null)
                {
                    if (!string.IsNullOrWhiteSpace(StandardSepaMandat.MandatsReferenz) || StandardSepaMandat.Id != 0)
                    {
                        item.StandardSepaMandat = StandardSepaMandat;
                        // Sets the back-reference so that the mandate points at this bank account.
                        item.StandardSepaMandat.Bankverbindung = item;
                    }
                }
            }

            // Foreign accounts reach this point with BankId 0 and skip it. SingleOrDefault throws
            // if several banks share the Id and returns null if none matches, in which case Bank
            // stays null.
            if (item.BankId > 0 && item.Bank == null)
            {
                using (var repo = DataFactoryRegistrar.ResolveRepository<IBankRepository>())
                {
                    var bank = repo.GetBanken().SingleOrDefault(x => x.Id == item.BankId);
                    if (bank != null)
                    {
                        item.Bank = bank;
                        // Raised so that bindings on the item's BankName refresh once Bank is
                        // assigned.
                        item.RaisePropertyChanged(nameof(item.BankName));
                    }
                }
            }
            return true;
        }

        protected override void SetEditItemValues()
        {
            if (EditItem != null)
            {
                // Runs before StandardSepaMandat is read at the end of this method, so the mandate
                // is loaded for EditItem before that read.
                using (var repo = DataFactoryRegistrar.ResolveRepository<IBankRepository>())
                    repo.LoadSepaMandat(EditItem);
            }

            // Editing is disabled when there is no item or its Geloescht flag is set.
            MainGrid.IsEnabled = EditItem != null && !EditItem.Geloescht;
            // Passes 0 when there is no item.
            SelectedBank = BankProvider.SearchById(EditItem?.BankId ?? 0);
            // IBAN is set before AccountNumber, so the stored account number wins over the one
            // derived from the IBAN.
            IBAN = EditItem?.IBAN;
            AccountNumber = EditItem?.Kontonummer;
            AccountOwner = EditItem?.Kontoinhaber;
            // With no EditItem, every value here becomes null or false.
            IsForeignBank = EditItem?.AuslandBank ?? false;
            ForeignBankName = EditItem?.AuslandBankName;
            ForeignBankBIC = EditItem?.AuslandBankBIC;

            if (!HideSepaMandat)
            {
                // A fresh SepaMandat stands in for a missing one, so StandardSepaMandat is not
                // null after this while HideSepaMandat is false.
                StandardSepaMandat = EditItem?.StandardSepaMandat ?? new SepaMandat();
            }
        }

        public override string this[string columnName]
        {
            get
            {
                // The column's old error is removed first, so a column that now passes, or an
                // absent EditItem, leaves no stale entry.
                ValidationErrors.Remove(columnName);

                if (EditItem == null)
                    return null;

                string result = null;
                switch (columnName)
                {
                    case nameof(SelectedBank):
                        // A valid non-German IBAN fills no bank automatically, so a domestic
                        // account needs a bank picked by hand; for example, IsForeignBank false,
                        // SelectedBank null and a valid IBAN starting "FR" gives the first
                        // message.
                        if (!IsForeignBank && SelectedBank == null && IBAN?.IsIban() == true && IBAN?.StartsWith("DE", StringComparison.InvariantCultureIgnoreCase) == false)
                        {
                            result = "Es muss eine Bank für die Bankverbindung ausgewählt werden";
                        }
                        else if ((!IsForeignBank && SelectedBank == null && RequireKontonummer && string.IsNullOrWhiteSpace(AccountNumber)))
                        {
                            // Reached only when the IBAN test above fails: a required but blank
                            // account number with no bank is also reported under this column.
                            result = "Es muss eine Kontonummer angegeben werden";
                        }
                        break;
                    case nameof(AccountNumber):
                        if (!IsForeignBank && RequireKontonummer && string.IsNullOrWhiteSpace(AccountNumber))
                        {
                            result = "Es muss eine Kontonummer angegeben werden";
                        }
                        break;
                    case nameof(IBAN):
                        // An IBAN may stay blank only while AccountOwner is blank too; for
                        // example, a filled owner with an empty IBAN gives the second message.
                        if (!string.IsNullOrWhiteSpace(IBAN) && !IBAN.IsIban())
                        {
                            result = "Ungültige IBAN eingegeben";
                        }
                        else if (string.IsNullOrWhiteSpace(IBAN) && !string.IsNullOrWhiteSpace(AccountOwner))
                        {
                            result = "Es muss eine IBAN angegeben werden, wenn ein Inhaber vorhanden ist";
                        }
                        break;
                    case nameof(ForeignBankName):
                        if (IsForeignBank && string.IsNullOrWhiteSpace(ForeignBankName))
                        {
                            result = "Wenn eine ausländische Bank verwendet wird, muss ein Bankname angegeben werden";
                        }
                        break;
                    case nameof(ForeignBankBIC):
                        // A blank BIC passes; only a filled one is checked for format, and only
                        // for foreign banks.
                        if (IsForeignBank && !string.IsNullOrWhiteSpace(ForeignBankBIC))
                        {
                            if (!ForeignBankBIC.IsBic())
                                result = "Ungültige BIC eingegeben";
                        }
                        break;
                }

                // The result is recorded under the column, null included, before it is returned.
                SetValidationError(columnName, result);
                return result;
            }
        }
    }
}
