/*
 * Defines a list editor for Bankverbindung items. The inheritable base creates new empty items and
 * supplies the German title and question used to confirm a removal, and its EditControl returns
 * null. The derived partial control returns its BankAccountEditControl element as the editor and
 * exposes HideSepaMandat and RequireKontonummer as dependency properties with the same names as on
 * that editor.
 */
using Vallalia.Common.Ui;

namespace DrariRia.UI.Controls
{
    public class InheritableBankAccountsEditControl : EditListControlBase<Bankverbindung>
    {
        /// <summary>
        /// Null here; the derived control returns its BankAccountEditControl instead.
        /// </summary>
        public override EditUserControlBase<Bankverbindung> EditControl
        {
            get { return null; }
        }

        protected override string RemovingTitle
        {
            get { return "Bankverbindung löschen"; }
        }

        protected override string RemovingQuestion
        {
            get { return "Soll die Bankverbindung wirklich entfernt werden?"; }
        }

        /// <summary>
        /// New entries start as an empty Bankverbindung.
        /// </summary>
        protected override Bankverbindung CreateItem()
        {
            return new Bankverbindung();
        }
    }

    public partial class BankAccountsEditControl : InheritableBankAccountsEditControl
    {
        public BankAccountsEditControl()
        {
            InitializeComponent();
        }

        public static readonly System.Windows.DependencyProperty HideSepaMandatProperty = System.Windows.DependencyProperty.Register(
            nameof(HideSepaMandat), typeof(bool), typeof(BankAccountsEditControl), new System.Windows.PropertyMetadata(default(bool)));

        public bool HideSepaMandat
        {
            get { return (bool)GetValue(HideSepaMandatProperty); }
            set { SetValue(HideSepaMandatProperty, value); }
        }

        public static readonly System.Windows.DependencyProperty RequireKontonummerProperty = System.Windows.DependencyProperty.Register(
            nameof(RequireKontonummer), typeof(bool), typeof(BankAccountsEditControl), new System.Windows.PropertyMetadata(default(bool)));

        public bool RequireKontonummer
        {
            get { return (bool)GetValue(RequireKontonummerProperty); }
            set { SetValue(RequireKontonummerProperty, value); }
        }

        public override EditUserControlBase<Bankverbindung> EditControl => BankAccountEditControl;
    }
}
