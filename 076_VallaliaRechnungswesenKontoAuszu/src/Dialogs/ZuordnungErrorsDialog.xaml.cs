/*
 * Shows a per-reason breakdown of a match score. The constructor copies the point values of a
 * MatchScoreModel into a dictionary keyed by MatchReason. Setting CurrentWahnsinn rebuilds
 * Wahnsinnige with one Dotty row for each described reason flagged on that assignment, followed by
 * a sum row. Key presses are handed to the data context when it implements IDigestKeyboard.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Vallalia.Common.OsTools.Collections;
using Vallalia.Common.Ui;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Dialogs
{
    internal sealed partial class ScoreDetailsDialog : WindowBaseExt
    {
        /// <summary>
        /// Point value per reason, filled once in the constructor; WahnsinnChanged reads it for
        /// every reason it lists.
        /// </summary>
        private readonly Dictionary<MatchReason, int> _werties;

        public ScoreDetailsDialog(MatchScoreModel score)
        {
            _werties = new Dictionary<MatchReason, int>
                       {
                               {MatchReason.Iban, score.PerskontoIban},
                               {MatchReason.Name, score.PerskontoName},
                               {MatchReason.Kundennummer, score.PerskontoKundennummer},
                               {MatchReason.OposBelegnummer, score.OposBelegnummer},
                               {MatchReason.OposBelegBetragExact, score.OposBetragExact},
                               {MatchReason.OposBelegBetragSkonto, score.OposBetragNearly},
                               {MatchReason.OposZahlungsplanBetragExact, score.OposZahlungsplanBetragExact},
                               {MatchReason.OposZahlungsplanBetragSkonto, score.OposZahlungsplanBetragNearly},
                               {MatchReason.OposIban, score.OposIban},
                               {MatchReason.OposName, score.OposName},
                               {MatchReason.OposKundennummer, score.OposKundennummer},
                               {MatchReason.VerweisText, score.VerweisText},
                               {MatchReason.VerweisTextOhneBetrag, score.VerweisTextOhneBetrag},
                               {MatchReason.VerweisBetragExact, score.VerweisBetragExact},
                               {MatchReason.VerweisBetragSkonto, score.VerweisBetragNearly}
                       };

            InitializeComponent();
        }

        #region Eigenschaften

        /// <summary>
        /// The change callback rebuilds the rows each time a new assignment is set.
        /// </summary>
        public static readonly DependencyProperty CurrentWahnsinnProperty =
            DependencyProperty.Register("CurrentWahnsinn",  typeof (KamZuordnung), typeof (ScoreDetailsDialog), new PropertyMetadata(null, 
            (o, args) => (o as ScoreDetailsDialog)?.WahnsinnChanged()));

        public KamZuordnung CurrentWahnsinn
        {
            get { return (KamZuordnung) GetValue(CurrentWahnsinnProperty); }
            set { SetValue(CurrentWahnsinnProperty, value); }
        }

        public static readonly DependencyProperty WahnsinnigeProperty =
            DependencyProperty.Register("Wahnsinnige", typeof (ObservableCollection<Dotty>), typeof (ScoreDetailsDialog), new PropertyMetadata(null));

        public ObservableCollection<Dotty> Wahnsinnige
        {
            get { return (ObservableCollection<Dotty>) GetValue(WahnsinnigeProperty); }
            set { SetValue(WahnsinnigeProperty, value); }
        }

        /// <summary>
        /// Builds the rows in the order UnsortedLister yields reasons. For example, a Reason with
        /// Iban and Name set, worth 40 and 20 points, gives rows 40 and 20 and then a sum row of
        /// 60.
        /// </summary>
        private void WahnsinnChanged()
        {
            var summe = 0;
            // Assigns a fresh collection through the dependency property instead of clearing the
            // old one, so bindings receive the replaced instance.
            Wahnsinnige = new ObservableCollection<Dotty>();
            foreach (var item in MatchReason.None.UnsortedLister())
            {
                var enumType = item.GetType();
                var memInfo = enumType.GetField(item.ToString());
                // Skips reasons whose description cannot be read: no matching enum field, no
                // attributes, or no DescriptionAttribute.
                if(memInfo == null) continue;
                var attributes = memInfo.GetCustomAttributes(false);
                if (attributes.Length <= 0) continue;

                var desc = attributes.OfType<DescriptionAttribute>().FirstOrDefault();
                if (desc == null) continue;
                // A reason counts only if all of its bits are set in the assignment's Reason
                // flags.
                if ((CurrentWahnsinn.Reason & item) != item)
                    continue;
                // Every counted reason must be a key in _werties, or the indexer throws
                // KeyNotFoundException.
                Wahnsinnige.Add(new Dotty(_werties[item], item));
                summe += _werties[item];
            }
            // The closing row carries the total and summe true, so it is shown bold with a top
            // border.
            Wahnsinnige.Add(new Dotty(summe, (MatchReason)(1<<30), true));
        }

        #endregion
        private void ScoreDetailsDialog_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var digester = DataContext as IDigestKeyboard;
            if(digester == null)                                                                                                           
                return;
            // Keys the data context does not digest stay unhandled and keep routing to the
            // window's controls.
            e.Handled = digester.DigestCommand(e);
        }

        private void OkClicked(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }

    /// <summary>
    /// One row of the breakdown; the sum row is told apart only by the flag passed to the
    /// constructor.
    /// </summary>
    internal sealed class Dotty
    {
        private readonly bool _summe;

        public Dotty(int scoreWert, MatchReason reason, bool summe = false)
        {
            _summe = summe;
            ScoreWert = scoreWert;
            Reason = reason;
        }

        public MatchReason Reason { get; }

        public int ScoreWert { get; }

        public FontWeight SummeFontWeight => _summe ? FontWeights.Bold : FontWeights.Normal;

        /// <summary>
        /// A one-unit top border sets the total row off from the rows above it.
        /// </summary>
        public Thickness SummeBorder => _summe ? new Thickness(0, 1, 0, 0) : new Thickness(0);
    }
}
