/*
 * A WPF dialog for editing five filter values. The caller passes the current values into the
 * constructor and reads the properties back when the dialog ends with a result of true. The window
 * is its own DataContext, so the XAML bindings read and write these properties. Each setter raises
 * PropertyChanged and then calls CheckFilterSettings. That method keeps the Korrekturen flag and
 * the Zeitraum number consistent with each other.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Interaktionslogik für BuchungenListFilterUStVAWindow.xaml
    /// </summary>
    internal partial class BuchungenListFilterUStVAWindow : Vallalia.Common.Ui.WindowBaseExt, System.ComponentModel.INotifyPropertyChanged
    {
        #region properties

        /// <summary>
        /// Raised by every setter that changes a value, so the bound controls refresh.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // There are no subscribers until the bindings attach, so an unguarded call would throw
            // a NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }


        #region properties for filter

        string filterUStId;
        public string FilterUStId
        {
            get { return this.filterUStId; }
            set
            {
                // The inequality guard skips redundant notifications and ends the cross-updates
                // that CheckFilterSettings triggers between properties.
                if (this.filterUStId != value)
                {
                    this.filterUStId = value;
                    this.OnPropertyChanged("FilterUStId");
                    this.CheckFilterSettings("FilterUStId");
                }
            }
        }

        /// <summary>
        /// CheckFilterSettings treats null the same as false.
        /// </summary>
        bool? filterUStVAKorrekturen = null;
        public bool? FilterUStVAKorrekturen
        {
            get { return this.filterUStVAKorrekturen; }
            set
            {
                if (this.filterUStVAKorrekturen != value)
                {
                    this.filterUStVAKorrekturen = value;
                    this.OnPropertyChanged("FilterUStVAKorrekturen");
                    this.CheckFilterSettings("FilterUStVAKorrekturen");
                }
            }
        }

        int filterUStVAKorrekturenZeitraum;
        public int FilterUStVAKorrekturenZeitraum
        {
            get { return this.filterUStVAKorrekturenZeitraum; }
            set
            {
                if (this.filterUStVAKorrekturenZeitraum != value)
                {
                    this.filterUStVAKorrekturenZeitraum = value;
                    this.OnPropertyChanged("FilterUStVAKorrekturenZeitraum");
                    // The display text is derived from this number, so it has to be announced as
                    // changed as well.
                    this.OnPropertyChanged("FilterUStVAKorrekturenZeitraumDisplay");
                    this.CheckFilterSettings("FilterUStVAKorrekturenZeitraum");
                }
            }
        }
        /// <summary>
        /// A text view of the Zeitraum number for the UI. Both directions are converted by
        /// UStVAKorrekturen. The setter goes through the numeric property, so notifications and the
        /// consistency check still run.
        /// </summary>
        public string FilterUStVAKorrekturenZeitraumDisplay
        {
            get { return UStVAKorrekturen.GetUStVAKorrekturZeitraumKorrekturText(this.FilterUStVAKorrekturenZeitraum, false); }
            set 
            {
                this.FilterUStVAKorrekturenZeitraum = UStVAKorrekturen.GetUStVAKorrekturZeitraumKorrekturNumber(value);
            }
        }

        bool? filterUStVAKorrekturenStatusOriginal = null;
        public bool? FilterUStVAKorrekturenStatusOriginal
        {
            get { return this.filterUStVAKorrekturenStatusOriginal; }
            set
            {
                if (this.filterUStVAKorrekturenStatusOriginal != value)
                {
                    this.filterUStVAKorrekturenStatusOriginal = value;
                    this.OnPropertyChanged("FilterUStVAKorrekturenStatusOriginal");
                    this.CheckFilterSettings("FilterUStVAKorrekturenStatusOriginal");
                }
            }
        }

        int filterUStVAMinderungKz;
        public int FilterUStVAMinderungKz
        {
            get { return this.filterUStVAMinderungKz; }
            set
            {
                if (this.filterUStVAMinderungKz != value)
                {
                    this.filterUStVAMinderungKz = value;
                    this.OnPropertyChanged("FilterUStVAMinderungKz");
                    this.CheckFilterSettings("FilterUStVAMinderungKz");
                }
            }
        }


        /// <summary>
        /// An example trace: setting Zeitraum to 3 sets Korrekturen to true. The nested call for
        /// Korrekturen then sees true and does nothing. Setting Korrekturen to false sets Zeitraum
        /// to 0. The nested call then sees Zeitraum 0 and does nothing. Together with the setter
        /// guards, this keeps the calls from looping.
        /// </summary>
        private void CheckFilterSettings(string startedByProp)
        {
            //Korrekturzeitraum wird gesetzt => Korrekturen auf true setzen
            if (startedByProp == "FilterUStVAKorrekturenZeitraum" && this.FilterUStVAKorrekturenZeitraum != 0)
            {
                this.FilterUStVAKorrekturen = true;
            }
            //Korrekturen wird abgewählt => Korrekturzeitraum zurücksetzen
            else if (startedByProp == "FilterUStVAKorrekturen")
            {
                // Both null and false clear the period.
                if (this.FilterUStVAKorrekturen == null || this.FilterUStVAKorrekturen.Value == false)
                {
                    this.FilterUStVAKorrekturenZeitraum = 0;
                }
            }
        }

        #endregion

        #endregion

        #region constructors

        /// <summary>
        /// The constructor writes the fields directly. No notifications fire and no consistency
        /// check runs, so any combination the caller passes in stays as given. DataContext is
        /// assigned last, so the bindings pick up the initial values at that point.
        /// </summary>
        public BuchungenListFilterUStVAWindow(string filterUStId, bool? filterUStVAKorrekturen, int filterUStVAKorrekturenZeitraum, bool? filterUStVAKorrekturenStatusOriginal, int filterUStVAMinderungKz)
        {
            this.InitializeComponent();
            this.filterUStId = filterUStId;
            this.filterUStVAKorrekturen = filterUStVAKorrekturen;
            this.filterUStVAKorrekturenZeitraum = filterUStVAKorrekturenZeitraum;
            this.filterUStVAKorrekturenStatusOriginal = filterUStVAKorrekturenStatusOriginal;
            this.filterUStVAMinderungKz = filterUStVAMinderungKz;
            this.DataContext = this;
        }

        #endregion

        #region event-handling

        private void anwendenBn_Click(object sender, RoutedEventArgs e)
        {
            // A result of true tells the caller to take over the edited properties.
            this.DialogResult = true;
            this.Close();
        }
        private void abbrechenBn_Click(object sender, RoutedEventArgs e)
        {
            // A result of false means the caller should ignore any edits.
            this.DialogResult = false;
            this.Close();
        }
        /// <summary>
        /// Reacts on KeyUp rather than KeyDown. Escape behaves exactly like the cancel button.
        /// </summary>
        private void window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.DialogResult = false;
                this.Close();
            }
        }

        #endregion

    }
}
