/*
 * Implements a desk calculator styled as an adding machine with a paper tape. Digit buttons or
 * keys build an input string, + and - feed a running total, × ÷ √ % work in a separate chain, and
 * M+/M-/M◊/M∗ manage one memory register. Each operation appends a Rechnungszeile to
 * verlaufBindingSource, which the grid shows as the tape; the user can edit the Text column of
 * each row. The fields eingabe, speicherEingabe and mulDivEingabe act as pending-operand slots,
 * which GetOperandAddSub and GetOperandMulDiv read in that order, clearing the slot they use. The
 * two combo boxes decide how typed input is scaled and rounded in ParseEingabe and how values are
 * formatted for display and tape.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;

using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using System.ComponentModel;
using C1.Win.C1FlexGrid;
using Vallalia.Kanzlei.Forms;

namespace Vallalia.Kanzlei.Text20
{
	/// <summary>
	/// All calculator state lives in the fields below. Reset clears the arithmetic state but not
	/// speicher or the tape, so memory and history outlast C and ∗.
	/// </summary>
	public class RechenmaschineControl : UserControl
	{
		/// <summary>
		/// Path stored by Initialize; it stays null until Initialize is called.
		/// </summary>
		private string laufwerk;
        /// <summary>
        /// Looked up once by name after InitializeComponent has loaded the column layout from
        /// resources. It is null if no column is named Text, and AutoSizeVerlauf then does nothing.
        /// </summary>
        private readonly Column textCol;

        public RechenmaschineControl()
		{
			// Must run first, because every control used below is created here.
			InitializeComponent();

            textCol = verlaufGrid.Cols["Text"];

			// The combo boxes list the enum values themselves, so SelectedItem can be cast
			// straight back to KommaEnum and RundungEnum. The defaults are two decimal places with
			// rounding.
			kommaComboBox.DataSource = Enum.GetValues(typeof(KommaEnum));
			kommaComboBox.SelectedItem = KommaEnum.Zwei;
			rundungComboBox.DataSource = Enum.GetValues(typeof(RundungEnum));
			rundungComboBox.SelectedItem = RundungEnum.Runden;

		    infoToolTip.AddGrid(verlaufGrid);

			// Reset puts the state into its empty form and shows "0." on the display.
			// CheckSpeicher then disables M◊ and M∗, because speicher starts null.
			Reset();
            CheckSpeicher();
		}

        /// <summary>
        /// Needs a non-empty path; null or empty raises an ArgumentException naming the parameter
        /// and leaves the field unchanged.
        /// </summary>
        public void Initialize(string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk übergeben.", "laufwerk");

            this.laufwerk = laufwerk;
        }

        /// <summary>
        /// Maps keyboard input onto the matching buttons through PerformClick, so keys and mouse
        /// share one code path. The mapping is skipped while a grid cell editor is open, so typing
        /// into the Text column reaches the editor. Returning true marks the key as handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (verlaufGrid.Editor == null)
            {
                // keyData includes modifiers, so D5 and Shift+D5 are different cases. The Shift
                // combinations match =, /, % and * on a German keyboard layout.
                switch (keyData)
                {
                    case Keys.NumPad0:
                    case Keys.D0:
                        nullButton.PerformClick();
                        return true;
                    case Keys.NumPad1:
                    case Keys.D1:
                        einsButton.PerformClick();
                        return true;
                    case Keys.NumPad2:
                    case Keys.D2:
                        zweiButton.PerformClick();
                        return true;
                    case Keys.NumPad3:
                    case Keys.D3:
                        dreiButton.PerformClick();
                        return true;
                    case Keys.NumPad4:
                    case Keys.D4:
                        vierButton.PerformClick();
                        return true;
                    case Keys.NumPad5:
                    case Keys.D5:
                        fuenfButton.PerformClick();
                        return true;
                    case Keys.NumPad6:
                    case Keys.D6:
                        sechsButton.PerformClick();
                        return true;
                    case Keys.NumPad7:
                    case Keys.D7:
                        siebenButton.PerformClick();
                        return true;
                    case Keys.NumPad8:
                    case Keys.D8:
                        achtButton.PerformClick();
                        return true;
                    case Keys.NumPad9:
                    case Keys.D9:
                        neunButton.PerformClick();
                        return true;
                    case Keys.Oemcomma:
                    case Keys.Decimal:
                        kommaButton.PerformClick();
                        return true;
                    case Keys.Add:
                    case Keys.Oemplus:
                        additionButton.PerformClick();
                        return true;
                    case Keys.Subtract:
                    case Keys.OemMinus:
                        subtraktionButton.PerformClick();
                        return true;
                    // Enter closes the add/sub total (∗), not the mul/div result; = comes from
                    // Shift+0.
                    case Keys.Return:
                        endsummeButton.PerformClick();
                        return true;
                    case Keys.Shift | Keys.D0:
                        ergebnisButton.PerformClick();
                        return true;
                    case Keys.Multiply:
                    case Keys.Shift | Keys.Oemplus:
                        multiplikationButton.PerformClick();
                        return true;
                    case Keys.Divide:
                    case Keys.Shift | Keys.D7:
                        divisionButton.PerformClick();
                        return true;
                    case Keys.Shift | Keys.D5: // Shift + 5
                        prozentButton.PerformClick();
                        return true;
                    // A plain C clears the whole calculation, not just the entry; CE has no key.
                    case Keys.C:
                        resetButton.PerformClick();
                        return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private KommaEnum KommaSetting
        {
            get { return (KommaEnum)kommaComboBox.SelectedItem; }
        }

        private RundungEnum RundungSetting
        {
            get { return (RundungEnum)rundungComboBox.SelectedItem; }
        }

        /// <summary>
        /// Gives the decimal places used to round input and format values. Most settings give a
        /// fixed count, Addieren gives the growing additionStellen, and Fliesskomma falls through
        /// the switch to null, which means no rounding and "G" formatting.
        /// </summary>
        private int? Nachkommastellen
        {
            get
            {
                switch (KommaSetting)
                {
                    case KommaEnum.Addieren:
                        return additionStellen;
                    case KommaEnum.Keine:
                        return 0;
                    case KommaEnum.Zwei:
                        return 2;
                    case KommaEnum.Drei:
                        return 3;
                    case KommaEnum.Vier:
                        return 4;
                    case KommaEnum.Sechs:
                        return 6;
                }

                return null;
            }
        }

		/// <summary>
		/// Counts "0" as empty, so a leading 0 or 00 is not kept; "0," and "-0" are not empty.
		/// </summary>
		private bool EingabeEmpty
		{
			get { return eingabe == null || eingabe == "0"; }
		}

		/// <summary>
		/// Typed digits with ',' as decimal separator, or null when nothing has been typed since
		/// the last operation.
		/// </summary>
		string eingabe;
		/// <summary>
		/// Largest number of decimal places seen in Addieren mode. It is never below 2 once a value
		/// has been parsed, and it only grows until Reset.
		/// </summary>
		int additionStellen = 0;
		/// <summary>
		/// Running total of + and -. It is null after Reset and is formatted as 0 until the first
		/// add or subtract.
		/// </summary>
		decimal? ergebnisAddSub = null;
		/// <summary>
		/// Last add/sub operand, reused when + or - is pressed again without new input.
		/// </summary>
		decimal operandAddSub = 0m;
		/// <summary>
		/// Finished result of ×/÷ with =, √ or %, waiting to be used as the next operand. Typing a
		/// digit discards it.
		/// </summary>
		decimal? mulDivEingabe = null;
		/// <summary>
		/// Current value of the mul/div chain; it goes back to 0 when a chain is finished.
		/// </summary>
		decimal schrittMulDiv = 0m;
		/// <summary>
		/// Last mul/div operand, reused by = without new input and as the last fallback of
		/// GetOperandMulDiv.
		/// </summary>
		decimal operandMulDiv = 0m;
		/// <summary>
		/// Pending mul/div operator. The handlers set at most one of the two, and finishing a chain
		/// clears both.
		/// </summary>
		bool operatorMul = false;
		bool operatorDiv = false;
		/// <summary>
		/// Memory register, null when empty. Its null state decides whether M◊ and M∗ are enabled.
		/// </summary>
		decimal? speicher = null;
		/// <summary>
		/// Recalled memory value waiting to be used as the next operand.
		/// </summary>
		decimal? speicherEingabe = null;

        /// <summary>
        /// Turns the typed string into a decimal and applies the decimal-place and rounding
        /// settings. In Addieren mode it may also raise additionStellen, and it does so before
        /// Nachkommastellen is read, so the current entry already counts.
        /// </summary>
        private decimal ParseEingabe(string eingabe)
        {
            // Parses with the current culture's number format.
            decimal result = decimal.Parse(eingabe);
            if (KommaSetting == KommaEnum.Addieren)
            {
                int kommaIndex = eingabe.IndexOf(',');
                // Example: "1234" becomes 12.34 and sets additionStellen to at least 2.
                if (kommaIndex == -1)
                {
                    // shifte eine ganze Zahl um zwei Stellen nach rechts
                    result /= 100;
                    if (additionStellen < 2)
                        additionStellen = 2;
                }
                else
                {
                    // zähle die Nachkommastellen
                    kommaIndex = eingabe.Length - kommaIndex - 1;
                    // Example: "5,125" gives 5 - 1 - 1 = 3 places and raises additionStellen to 3.
                    // "7,5" gives 1 place, which is lifted to the minimum of 2.
                    if (kommaIndex < 2)
                        kommaIndex = 2;
                    if (additionStellen < kommaIndex)
                        additionStellen = kommaIndex;
                }
            }

            // Only typed input is rounded here; results of the arithmetic are stored unrounded and
            // only formatted for display.
            int? stellen = Nachkommastellen;
            if (stellen != null)
            {
                // Math.Round on decimal rounds half to even by default: with 2 places, 2.345
                // becomes 2.34 and 2.355 becomes 2.36.
                if (RundungSetting == RundungEnum.Runden)
                    result = Math.Round(result, stellen.Value);
                else if (RundungSetting == RundungEnum.Abschneiden)
                {
                    // Builds 10^stellen as a string, e.g. "1000" for three places or "1" for
                    // Keine.
                    StringBuilder faktorStr = new StringBuilder("1");
                    for (int i = 0; i < stellen; i++)
                        faktorStr.Append("0");
                    decimal faktor = decimal.Parse(faktorStr.ToString());
                    // Truncation drops digits toward zero: with 2 places, 12.349 → 1234.9 → 1234 →
                    // 12.34, and -12.349 → -12.34.
                    result = Math.Truncate(result * faktor) / faktor;
                }
                else // RundungEnum.Aufrunden
                {
                    // Rounds toward positive infinity. Exact multiples are kept as they are. With
                    // stellen 2, 12.341 → 1234.1 → 1235 → 12.35, while -12.341 → -1234.1 → -1234
                    // → -12.34.
                    StringBuilder faktorStr = new StringBuilder("1");
                    for (int i = 0; i < stellen; i++)
                        faktorStr.Append("0");
                    decimal faktor = decimal.Parse(faktorStr.ToString());
                    decimal temp = result * faktor;
                    result = temp == Math.Truncate(temp) ? temp / faktor : Math.Ceiling(temp) / faktor;
                }
            }

            return result;
        }

        private void DisplayText(string text)
        {
            // An empty entry shows "0." instead of a blank box.
            summeTextBox.Text = string.IsNullOrEmpty(text) ? "0." : text;
        }

        private void DisplaySumme(decimal? summe)
        {
            DisplayText(ValueToString(summe));
        }

        /// <summary>
        /// Formats a value for display and tape. Null shows as 0, a fixed place count uses "N" with
        /// group separators in the current culture, and Fliesskomma uses "G". Example: 1234.5 with
        /// two places gives "1,234.50" in an en-US culture.
        /// </summary>
        private string ValueToString(decimal? value)
        {
            if (value == null)
                value = 0m;

            int? stellen = Nachkommastellen;
            return stellen != null ? value.Value.ToString("N" + stellen.Value) : value.Value.ToString("G");
        }

        /// <summary>
        /// Picks the operand for + and -: the typed entry, else recalled memory, else a finished
        /// mul/div result, else the previous add/sub operand. The slot it takes is cleared, so each
        /// pending value is used once. Because of the fallback, 5 + + adds 5 twice and gives 10.
        /// </summary>
        private decimal GetOperandAddSub()
        {
            decimal operand;
            if (eingabe != null)
            {
                // aktuelle Eingabe
                operand = ParseEingabe(eingabe);
                eingabe = null;
            }
            else if (speicherEingabe != null)
            {
                // Inhalt des Speicher
                operand = speicherEingabe.Value;
                speicherEingabe = null;
            }
            else if (mulDivEingabe != null)
            {
                // Zwischenergebnis der Multiplikation/Division
                operand = mulDivEingabe.Value;
                mulDivEingabe = null;
            }
            else
                operand = operandAddSub;

            return operand;
        }

        /// <summary>
        /// Uses the same order as GetOperandAddSub, with one more step before the last fallback.
        /// With no pending input, × or ÷ starts from the add/sub total, which is read but not
        /// cleared.
        /// </summary>
        private decimal GetOperandMulDiv()
        {
            decimal operand;
            if (eingabe != null)
            {
                // aktuelle Eingabe
                operand = ParseEingabe(eingabe);
                eingabe = null;
            }
            else if (speicherEingabe != null)
            {
                // Inhalt des Speicher
                operand = speicherEingabe.Value;
                speicherEingabe = null;
            }
            else if (mulDivEingabe != null)
            {
                // Zwischenergebnis der Multiplikation/Division
                operand = mulDivEingabe.Value;
                mulDivEingabe = null;
            }
            else if (ergebnisAddSub != null)
                operand = ergebnisAddSub.Value;
            else
                operand = operandMulDiv;

            return operand;
        }

        /// <summary>
        /// Picks the value for M+ and M- in the same order but clears no slot, so the same entry
        /// can still feed the next + or ×. It has no fallback to earlier operands and returns null
        /// when nothing is pending; the memory buttons then do nothing.
        /// </summary>
        private decimal? GetOperandSpeicher()
		{
			if (eingabe != null)
				return ParseEingabe(eingabe);
			if (speicherEingabe != null)
				return speicherEingabe.Value; 
			if (mulDivEingabe != null)
				return mulDivEingabe.Value;
			if (ergebnisAddSub != null)
				return ergebnisAddSub.Value;

            return null;
		}

		/// <summary>
		/// A null total counts as 0, so a first - after Reset gives a negative total.
		/// </summary>
		private void CalcAndDisplayErgebnisAddSub(decimal operand, bool add)
		{
            if (ergebnisAddSub == null)
                ergebnisAddSub = 0m;

            if (add)
                ergebnisAddSub += operand;
            else
                ergebnisAddSub -= operand;

            DisplaySumme(ergebnisAddSub.Value);
        }

        /// <summary>
        /// Advances the mul/div chain with one operand and shows the new value. With setErgebnis
        /// the chain is finished: the value moves to mulDivEingabe for the next operation, and the
        /// chain and both operators are cleared.
        /// </summary>
        private void CalcAndDisplayMulDiv(decimal operand, bool calcWurzel, bool calcProzent, bool setErgebnis)
		{
            // The root goes through double, so it carries double precision. A negative operand
            // gives NaN, and casting NaN to decimal throws OverflowException. √ also ignores any
            // pending operator and the chain value.
            if (calcWurzel)
                schrittMulDiv = (decimal)Math.Sqrt((double)operand);
            else if (calcProzent)
            {
                if (operatorMul)
                    schrittMulDiv = schrittMulDiv * operand / 100;
                else if (operatorDiv)
                    schrittMulDiv = schrittMulDiv / operand * 100;
                else
                    schrittMulDiv = operand;
            }
            else
            {
                // Applies the operator chosen by the previous × or ÷; with none pending, the
                // operand starts a new chain. Decimal division by zero throws
                // DivideByZeroException.
                if (operatorMul)
                {
                    schrittMulDiv *= operand;
                }
                else if (operatorDiv)
                {
                    schrittMulDiv /= operand;
                }
                else
                    schrittMulDiv = operand;
            }

            DisplaySumme(schrittMulDiv);

            if (setErgebnis)
            {
                mulDivEingabe = schrittMulDiv;
                schrittMulDiv = 0m;
                operatorMul = operatorDiv = false;
            }
		}

        /// <summary>
        /// Autosizes all columns, then gives the Text column the rest of the grid's client width,
        /// with a floor of 100 pixels. Example: a 332-pixel client with 150 pixels of other columns
        /// leaves 182; with 260, the remainder of 72 is lifted to 100.
        /// </summary>
        private void AutoSizeVerlauf(bool scrollToEnd)
        {
            if (textCol == null)
                return;

            verlaufGrid.AutoSizeCols();
            int widthTotal = 0;
            foreach (Column col in verlaufGrid.Cols)
            {
                if (col != textCol)
                    widthTotal += col.WidthDisplay;
            }

            if (verlaufGrid.ClientRectangle.Width - widthTotal >= 100)
                textCol.WidthDisplay = verlaufGrid.ClientRectangle.Width - widthTotal;
            else
                textCol.WidthDisplay = 100;

            // Moving the binding source's position to the last row makes the bound grid scroll to
            // the newest entry.
            if (scrollToEnd && verlaufBindingSource.Count > 0)
                verlaufBindingSource.Position = verlaufBindingSource.Count - 1;

        }

        /// <summary>
        /// M+ and M- stay enabled; only the recall buttons depend on memory holding a value.
        /// </summary>
        private void CheckSpeicher()
        {
            mSumButton.Enabled = mEndButton.Enabled = speicher != null;
        }

        /// <summary>
        /// Nachkommastellen maps these values to decimal places. Addieren also makes ParseEingabe
        /// treat whole numbers as hundredths.
        /// </summary>
        [TypeConverter(typeof(DescriptiveEnumConverter))]
        private enum KommaEnum
        {
            [Description("Schnelles Addieren")]
            Addieren = 0,

            [Description("Fließkomma")]
            Fliesskomma = 1,

            [Description("Keine Nachkommastellen")]
            Keine = 2,

            [Description("Zwei Nachkommastellen")]
            Zwei = 3,

            [Description("Drei Nachkommastellen")]
            Drei = 4,

            [Description("Vier Nachkommastellen")]
            Vier = 5,

            [Description("Sechs Nachkommastellen")]
            Sechs = 6,
        }

        /// <summary>
        /// Chooses the branch ParseEingabe uses to cut typed input to the selected places. It has
        /// no effect when Nachkommastellen is null.
        /// </summary>
        [TypeConverter(typeof(DescriptiveEnumConverter))]
        private enum RundungEnum
        {
            [Description("Abschneiden")]
            Abschneiden = 0,

            [Description("Automatisch")]
            Runden = 1, // Standard
            
            [Description("Generell aufrunden")]
            Aufrunden = 2,
        }

        /// <summary>
        /// One tape row bound to the grid. Zeichen and Formel are fixed when the row is made; Text
        /// is the only settable property, and it raises PropertyChanged so the grid shows edits.
        /// The parameterless constructor makes the blank spacer rows.
        /// </summary>
        private class Rechnungszeile : INotifyPropertyChanged
        {
            private string text;
            private readonly string zeichen;
            private readonly string formel;

            public Rechnungszeile()
            {}

            public Rechnungszeile(string zeichen, string formel)
            {
                this.zeichen = zeichen;
                this.formel = formel;
            }

            [Description("Operation")]
            public string Zeichen
            {
                get { return zeichen; }
            }

            [Description("Eingabe")]
            public string Formel
            {
                get { return formel; }
            }

            [Description("Zusätzlicher Text der nachträglich eingegeben werden kann.")]
            public string Text
            {
                get { return text; }
                set
                {
                    // Raises the event only on a real change, so assigning the same text triggers
                    // no refresh.
                    if (text != value)
                    {
                        text = value;
                        OnPropertyChanged("Text");
                    }
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string name)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #region Methods

        /// <summary>
        /// Reset runs first, so ergebnisAddSub is already null when the C row is formatted, and the
        /// row shows 0 in the current format. A blank row then separates the next calculation.
        /// </summary>
        void resetButton_Click(object sender, EventArgs e)
        {
            Reset();

            verlaufBindingSource.Add(new Rechnungszeile("C", ValueToString(ergebnisAddSub)));
            verlaufBindingSource.Add(new Rechnungszeile());

            AutoSizeVerlauf(scrollToEnd: true);
        }

        /// <summary>
        /// Clears all arithmetic state and the entry but keeps speicher and the tape.
        /// korrekturButton's handler clears the entry and the display.
        /// </summary>
        private void Reset()
        {
            additionStellen = 0;
            ergebnisAddSub = null;
            operandAddSub = 0m;
            speicherEingabe = mulDivEingabe = null;
            schrittMulDiv = operandMulDiv = 0m;
            operatorMul = operatorDiv = false;

            korrekturButton.PerformClick();
        }

        /// <summary>
        /// Clears only the current entry. Totals, pending results and operators stay, so a mistyped
        /// number can be retyped.
        /// </summary>
        void korrekturButton_Click(object sender, EventArgs e)
        {
            eingabe = null;
            DisplayText(eingabe);
        }

        /// <summary>
        /// Stores the operand in operandAddSub before adding, so the next + or - with no input
        /// reuses it.
        /// </summary>
        void additionButton_Click(object sender, EventArgs e)
        {
            operandAddSub = GetOperandAddSub();
            CalcAndDisplayErgebnisAddSub(operandAddSub, true);

            verlaufBindingSource.Add(new Rechnungszeile("+", ValueToString(operandAddSub)));
            AutoSizeVerlauf(scrollToEnd: true);
        }

        void subtraktionButton_Click(object sender, EventArgs e)
        {
            operandAddSub = GetOperandAddSub();
            CalcAndDisplayErgebnisAddSub(operandAddSub, false);

            verlaufBindingSource.Add(new Rechnungszeile("-", ValueToString(operandAddSub)));
            AutoSizeVerlauf(scrollToEnd: true);       
        }

        /// <summary>
        /// The pending operation is computed before the new operator is set. So 2 × 3 × shows 6,
        /// and the next operand will multiply 6.
        /// </summary>
        void multiplikationButton_Click(object sender, EventArgs e)
        {
            operandMulDiv = GetOperandMulDiv();
            CalcAndDisplayMulDiv(operandMulDiv, false, false, false);

            operatorMul = true;
            operatorDiv = false;

            verlaufBindingSource.Add(new Rechnungszeile("×", ValueToString(operandMulDiv)));
            AutoSizeVerlauf(scrollToEnd: true);
        }

        /// <summary>
        /// Works like × but leaves ÷ pending: 20 ÷ 4 ÷ shows 5.
        /// </summary>
        void divisionButton_Click(object sender, EventArgs e)
        {
            operandMulDiv = GetOperandMulDiv();
            CalcAndDisplayMulDiv(operandMulDiv, false, false, false);

            operatorDiv = true;
            operatorMul = false;

            verlaufBindingSource.Add(new Rechnungszeile("÷", ValueToString(operandMulDiv)));
            AutoSizeVerlauf(scrollToEnd: true);
        }

        /// <summary>
        /// Takes the square root of the operand and finishes the chain at once, logging the operand
        /// and the result. Example: 4 × 9 √ shows 3, since the pending × is dropped.
        /// </summary>
        void wurzelButton_Click(object sender, EventArgs e)
        {
            decimal operand = GetOperandMulDiv();
            CalcAndDisplayMulDiv(operand, true, false, true);

            verlaufBindingSource.Add(new Rechnungszeile("√", ValueToString(operand)));
            verlaufBindingSource.Add(new Rechnungszeile("∗", ValueToString(mulDivEingabe)));
            AutoSizeVerlauf(scrollToEnd: true);
        }

        /// <summary>
        /// Without a pending × or ÷ the key does nothing and the entry stays. Otherwise the percent
        /// step finishes the chain.
        /// </summary>
        void prozentButton_Click(object sender, EventArgs e)
        {
            if (!operatorMul && !operatorDiv)
                return;

            decimal operand = GetOperandMulDiv();
            CalcAndDisplayMulDiv(operand, false, true, true);

            verlaufBindingSource.Add(new Rechnungszeile("%", ValueToString(operand)));
            verlaufBindingSource.Add(new Rechnungszeile("∗", ValueToString(mulDivEingabe)));
            AutoSizeVerlauf(scrollToEnd: true);
        }

        /// <summary>
        /// Only typed input or the previous mul/div operand serves here; recalled memory and a
        /// finished result are not read. Example: 6 × = repeats 6 and gives 36.
        /// </summary>
        void ergebnisButton_Click(object sender, EventArgs e)
        {
            if (!operatorMul && !operatorDiv)
                return;

            decimal operand;
            if (eingabe != null)
            {
                // aktuelle Eingabe
                operand = ParseEingabe(eingabe);
                eingabe = null;
            }
            else
                operand = operandMulDiv;

            CalcAndDisplayMulDiv(operand, false, false, true);

            verlaufBindingSource.Add(new Rechnungszeile("=", ValueToString(operand)));
            verlaufBindingSource.Add(new Rechnungszeile("∗", ValueToString(mulDivEingabe)));
            AutoSizeVerlauf(scrollToEnd: true);
        }

        /// <summary>
        /// Shows and logs the add/sub total without changing it; an empty total shows as 0.
        /// </summary>
        void zwischensummeButton_Click(object sender, EventArgs e)
        {
            DisplaySumme(ergebnisAddSub);

            verlaufBindingSource.Add(new Rechnungszeile("◊", ValueToString(ergebnisAddSub)));
            AutoSizeVerlauf(scrollToEnd: true);
        }

        /// <summary>
        /// The total is logged before Reset clears it. Afterwards the display shows "0.", and the
        /// total appears only on the tape.
        /// </summary>
        void endsummeButton_Click(object sender, EventArgs e)
        {
            verlaufBindingSource.Add(new Rechnungszeile("∗", ValueToString(ergebnisAddSub)));
            verlaufBindingSource.Add(new Rechnungszeile());
            AutoSizeVerlauf(scrollToEnd: true);

            Reset();
        }

        /// <summary>
        /// Digits are matched by sender. Any sender not matched above falls to "9"; among the
        /// buttons wired to this handler, only neunButton reaches that branch.
        /// </summary>
        void zahlButton_Click(object sender, EventArgs e)
        {
            string d;
            // 0 or 00 on an empty entry yields null, so the entry stays empty and no leading zero
            // is stored.
            if (sender == nullButton)
                d = EingabeEmpty ? null : "0";
            else if (sender == doppelNullButton)
                d = EingabeEmpty ? null : "00";
            else if (sender == einsButton)
                d = "1";
            else if (sender == zweiButton)
                d = "2";
            else if (sender == dreiButton)
                d = "3";
            else if (sender == vierButton)
                d = "4";
            else if (sender == fuenfButton)
                d = "5";
            else if (sender == sechsButton)
                d = "6";
            else if (sender == siebenButton)
                d = "7";
            else if (sender == achtButton)
                d = "8";
            else
                d = "9";

            if (EingabeEmpty)
                eingabe = d;
            else
                eingabe += d;

            // Typing discards a recalled memory value or a finished mul/div result, so the new
            // number becomes the next operand. This also happens when a leading 0 was swallowed.
            mulDivEingabe = speicherEingabe = null;
            DisplayText(eingabe);
        }

        /// <summary>
        /// Starts from "0" on an empty entry so the display reads "0,". A second comma is ignored.
        /// </summary>
        void kommaButton_Click(object sender, EventArgs e)
        {
            if (eingabe == null)
                eingabe = "0";

            if (eingabe.IndexOf(',') == -1)
            {
                eingabe += ",";
                DisplayText(eingabe);
            }
        }

        /// <summary>
        /// Toggles a leading minus on the typed entry only, e.g. "12" → "-12" → "12". An empty
        /// entry or a result on the display cannot be negated.
        /// </summary>
        void vorzeichenButton_Click(object sender, EventArgs e)
        {
            if (EingabeEmpty)
                return;

            if (eingabe[0] == '-')
                eingabe = eingabe.Remove(0, 1);
            else
                eingabe = eingabe.Insert(0, "-");

            DisplayText(eingabe);
        }

        /// <summary>
        /// Adds a blank tape row without touching the calculation.
        /// </summary>
        private void transportButton_Click(object sender, EventArgs e)
        {
            verlaufBindingSource.Add(new Rechnungszeile());
            AutoSizeVerlauf(true);
        }

        /// <summary>
        /// Adds the pending value to memory, starting from 0 when memory is empty, and enables the
        /// recall buttons.
        /// </summary>
        private void mAddButton_Click(object sender, EventArgs e)
        {
            decimal? operand = GetOperandSpeicher();
            if (operand == null)
                return;

            if (speicher == null)
                speicher = 0m;

            speicher += operand;

            CheckSpeicher();

            verlaufBindingSource.Add(new Rechnungszeile("M+", ValueToString(operand)));
            AutoSizeVerlauf(scrollToEnd: true);
        }

        /// <summary>
        /// Works like M+ but subtracts, so M- on empty memory stores the negated value.
        /// </summary>
        private void mSubButton_Click(object sender, EventArgs e)
        {
            decimal? operand = GetOperandSpeicher();
            if (operand == null)
                return;

            if (speicher == null)
                speicher = 0m;

            speicher -= operand;

            CheckSpeicher();

            verlaufBindingSource.Add(new Rechnungszeile("M-", ValueToString(operand)));
            AutoSizeVerlauf(scrollToEnd: true);
        }

        /// <summary>
        /// Recalls memory as the next operand and keeps it stored. Clearing the entry and any
        /// mul/div result lets the recalled value come first in the GetOperand order.
        /// </summary>
        private void mSumButton_Click(object sender, EventArgs e)
        {
            if (speicher == null)
                return;

            speicherEingabe = speicher;
            eingabe = null;
            mulDivEingabe = null;

            DisplaySumme(speicherEingabe.Value);

            verlaufBindingSource.Add(new Rechnungszeile("M◊", ValueToString(speicherEingabe)));
            AutoSizeVerlauf(scrollToEnd: true);
        }

        /// <summary>
        /// Recalls memory like M◊, then empties it and disables the recall buttons.
        /// </summary>
        private void mEndButton_Click(object sender, EventArgs e)
        {
            if (speicher == null)
                return;

            speicherEingabe = speicher;
            eingabe = null;
            mulDivEingabe = null;

            DisplaySumme(speicherEingabe.Value);
            speicher = null;

            CheckSpeicher();

            verlaufBindingSource.Add(new Rechnungszeile("M∗", ValueToString(speicherEingabe)));
            AutoSizeVerlauf(scrollToEnd: true);
        }

        /// <summary>
        /// Refits the Text column on resize without moving the selection.
        /// </summary>
        private void verlaufGrid_SizeChanged(object sender, EventArgs e)
        {
            AutoSizeVerlauf(scrollToEnd: false);
        }

        /// <summary>
        /// Removes the selected tape rows. The bound items are collected first, so the selection is
        /// not walked while rows disappear; rows whose DataSource is not a Rechnungszeile are
        /// skipped.
        /// </summary>
        private void delToolStripButton_Click(object sender, EventArgs e)
        {
            List<Rechnungszeile> rowsToDelete = new List<Rechnungszeile>(verlaufGrid.Rows.Selected.Count);
            foreach (Row row in verlaufGrid.Rows.Selected)
            {
                Rechnungszeile rechnungszeile = row.DataSource as Rechnungszeile;
                if (rechnungszeile != null)
                    rowsToDelete.Add(rechnungszeile);
            }

            if (rowsToDelete.Count == 0)
                return;

            // List-change events are suspended during the removals. The finally block turns them
            // back on and resets the bindings once, so the grid refreshes a single time even if a
            // removal throws.
            verlaufBindingSource.RaiseListChangedEvents = false;
            try
            {
                foreach (Rechnungszeile rechnungszeile in rowsToDelete)
                    verlaufBindingSource.Remove(rechnungszeile);
            }
            finally
            {
                verlaufBindingSource.RaiseListChangedEvents = true;
                verlaufBindingSource.ResetBindings(false);
                AutoSizeVerlauf(scrollToEnd: false);
            }
        }
        #endregion

        #region Designer

        /// <summary>
        /// Holds the components created with this container, such as the binding source and the
        /// tooltip, so Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel eingaebPanel;
        private System.Windows.Forms.Button mSubButton;
        private System.Windows.Forms.Button mAddButton;
        private System.Windows.Forms.Button wurzelButton;
        private System.Windows.Forms.Button prozentButton;
        private System.Windows.Forms.Button mEndButton;
        private System.Windows.Forms.Button additionButton;
        private System.Windows.Forms.Button divisionButton;
        private System.Windows.Forms.Button mSumButton;
        private System.Windows.Forms.Button zwischensummeButton;
        private System.Windows.Forms.Button multiplikationButton;
        private System.Windows.Forms.Button endsummeButton;
        private System.Windows.Forms.Button ergebnisButton;
        private System.Windows.Forms.Button subtraktionButton;
        private System.Windows.Forms.Button siebenButton;
        private System.Windows.Forms.Button achtButton;
        private System.Windows.Forms.Button neunButton;
        private System.Windows.Forms.Button vierButton;
        private System.Windows.Forms.Button fuenfButton;
        private System.Windows.Forms.Button sechsButton;
        private System.Windows.Forms.Button einsButton;
        private System.Windows.Forms.Button zweiButton;
        private System.Windows.Forms.Button dreiButton;
        private System.Windows.Forms.Button nullButton;
        private System.Windows.Forms.Button doppelNullButton;
        private System.Windows.Forms.Button kommaButton;
        private System.Windows.Forms.Button vorzeichenButton;
        private System.Windows.Forms.Button korrekturButton;
        private System.Windows.Forms.Button resetButton;
        private System.Windows.Forms.ComboBox rundungComboBox;
        private System.Windows.Forms.ComboBox kommaComboBox;
        private System.Windows.Forms.Button transportButton;
        private System.Windows.Forms.TextBox summeTextBox;
        /// <summary>
        /// Tape grid; ProcessCmdKey checks its Editor so that cell edits keep their keys.
        /// </summary>
        private Vallalia.Common.Controls.ProfessionalFlexGrid verlaufGrid;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// List behind the tape; the handlers append Rechnungszeile items here.
        /// </summary>
        private System.Windows.Forms.BindingSource verlaufBindingSource;
        private Vallalia.Common.Controls.ToolStripEx toolStripEx;
        private System.Windows.Forms.ToolStripButton delToolStripButton;
        private Vallalia.Common.Controls.BoundGridColumnToolTip infoToolTip;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. All digit buttons share zahlButton_Click, the grid's columns and
        /// styles come from resources, and the grid binds to verlaufBindingSource typed as
        /// Rechnungszeile. MinimumSize and MaximumSize keep the control 332 pixels wide.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RechenmaschineControl));
            this.eingaebPanel = new System.Windows.Forms.Panel();
            this.transportButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.rundungComboBox = new System.Windows.Forms.ComboBox();
            this.kommaComboBox = new System.Windows.Forms.ComboBox();
            this.subtraktionButton = new System.Windows.Forms.Button();
            this.siebenButton = new System.Windows.Forms.Button();
            this.wurzelButton = new System.Windows.Forms.Button();
            this.achtButton = new System.Windows.Forms.Button();
            this.prozentButton = new System.Windows.Forms.Button();
            this.neunButton = new System.Windows.Forms.Button();
            this.mEndButton = new System.Windows.Forms.Button();
            this.additionButton = new System.Windows.Forms.Button();
            this.vorzeichenButton = new System.Windows.Forms.Button();
            this.vierButton = new System.Windows.Forms.Button();
            this.fuenfButton = new System.Windows.Forms.Button();
            this.divisionButton = new System.Windows.Forms.Button();
            this.sechsButton = new System.Windows.Forms.Button();
            this.mSumButton = new System.Windows.Forms.Button();
            this.korrekturButton = new System.Windows.Forms.Button();
            this.einsButton = new System.Windows.Forms.Button();
            this.zwischensummeButton = new System.Windows.Forms.Button();
            this.zweiButton = new System.Windows.Forms.Button();
            this.multiplikationButton = new System.Windows.Forms.Button();
            this.dreiButton = new System.Windows.Forms.Button();
            this.mSubButton = new System.Windows.Forms.Button();
            this.resetButton = new System.Windows.Forms.Button();
            this.nullButton = new System.Windows.Forms.Button();
            this.endsummeButton = new System.Windows.Forms.Button();
            this.doppelNullButton = new System.Windows.Forms.Button();
            this.ergebnisButton = new System.Windows.Forms.Button();
            this.kommaButton = new System.Windows.Forms.Button();
            this.mAddButton = new System.Windows.Forms.Button();
            this.summeTextBox = new System.Windows.Forms.TextBox();
            this.verlaufGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.verlaufBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.toolStripEx = new Vallalia.Common.Controls.ToolStripEx();
            this.delToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.infoToolTip = new Vallalia.Common.Controls.BoundGridColumnToolTip(this.components);
            this.eingaebPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.verlaufGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.verlaufBindingSource)).BeginInit();
            this.toolStripEx.SuspendLayout();
            this.SuspendLayout();
            // 
            // eingaebPanel
            // 
            this.eingaebPanel.Controls.Add(this.transportButton);
            this.eingaebPanel.Controls.Add(this.label2);
            this.eingaebPanel.Controls.Add(this.label1);
            this.eingaebPanel.Controls.Add(this.rundungComboBox);
            this.eingaebPanel.Controls.Add(this.kommaComboBox);
            this.eingaebPanel.Controls.Add(this.subtraktionButton);
            this.eingaebPanel.Controls.Add(this.siebenButton);
            this.eingaebPanel.Controls.Add(this.wurzelButton);
            this.eingaebPanel.Controls.Add(this.achtButton);
            this.eingaebPanel.Controls.Add(this.prozentButton);
            this.eingaebPanel.Controls.Add(this.neunButton);
            this.eingaebPanel.Controls.Add(this.mEndButton);
            this.eingaebPanel.Controls.Add(this.additionButton);
            this.eingaebPanel.Controls.Add(this.vorzeichenButton);
            this.eingaebPanel.Controls.Add(this.vierButton);
            this.eingaebPanel.Controls.Add(this.fuenfButton);
            this.eingaebPanel.Controls.Add(this.divisionButton);
            this.eingaebPanel.Controls.Add(this.sechsButton);
            this.eingaebPanel.Controls.Add(this.mSumButton);
            this.eingaebPanel.Controls.Add(this.korrekturButton);
            this.eingaebPanel.Controls.Add(this.einsButton);
            this.eingaebPanel.Controls.Add(this.zwischensummeButton);
            this.eingaebPanel.Controls.Add(this.zweiButton);
            this.eingaebPanel.Controls.Add(this.multiplikationButton);
            this.eingaebPanel.Controls.Add(this.dreiButton);
            this.eingaebPanel.Controls.Add(this.mSubButton);
            this.eingaebPanel.Controls.Add(this.resetButton);
            this.eingaebPanel.Controls.Add(this.nullButton);
            this.eingaebPanel.Controls.Add(this.endsummeButton);
            this.eingaebPanel.Controls.Add(this.doppelNullButton);
            this.eingaebPanel.Controls.Add(this.ergebnisButton);
            this.eingaebPanel.Controls.Add(this.kommaButton);
            this.eingaebPanel.Controls.Add(this.mAddButton);
            this.eingaebPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.eingaebPanel.Location = new System.Drawing.Point(0, 208);
            this.eingaebPanel.Name = "eingaebPanel";
            this.eingaebPanel.Size = new System.Drawing.Size(332, 192);
            this.eingaebPanel.TabIndex = 2;
            // 
            // transportButton
            // 
            this.transportButton.Image = global::Vallalia.Kanzlei.Properties.Resources.arrow_up_black;
            this.transportButton.Location = new System.Drawing.Point(3, 57);
            this.transportButton.Margin = new System.Windows.Forms.Padding(3, 3, 8, 2);
            this.transportButton.Name = "transportButton";
            this.transportButton.Size = new System.Drawing.Size(35, 30);
            this.transportButton.TabIndex = 23;
            this.infoToolTip.SetToolTip(this.transportButton, "Transporttaste");
            this.transportButton.UseVisualStyleBackColor = true;
            this.transportButton.Click += new System.EventHandler(this.transportButton_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 33);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Rundung:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Nachkommastellen:";
            // 
            // rundungComboBox
            // 
            this.rundungComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rundungComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.rundungComboBox.FormattingEnabled = true;
            this.rundungComboBox.Location = new System.Drawing.Point(109, 30);
            this.rundungComboBox.Name = "rundungComboBox";
            this.rundungComboBox.Size = new System.Drawing.Size(220, 21);
            this.rundungComboBox.TabIndex = 3;
            // 
            // kommaComboBox
            // 
            this.kommaComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kommaComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.kommaComboBox.FormattingEnabled = true;
            this.kommaComboBox.Location = new System.Drawing.Point(109, 3);
            this.kommaComboBox.Name = "kommaComboBox";
            this.kommaComboBox.Size = new System.Drawing.Size(220, 21);
            this.kommaComboBox.TabIndex = 1;
            // 
            // subtraktionButton
            // 
            this.subtraktionButton.Location = new System.Drawing.Point(171, 57);
            this.subtraktionButton.Margin = new System.Windows.Forms.Padding(2, 3, 8, 2);
            this.subtraktionButton.Name = "subtraktionButton";
            this.subtraktionButton.Size = new System.Drawing.Size(35, 30);
            this.subtraktionButton.TabIndex = 17;
            this.subtraktionButton.Text = "-";
            this.subtraktionButton.UseVisualStyleBackColor = true;
            this.subtraktionButton.Click += new System.EventHandler(this.subtraktionButton_Click);
            // 
            // siebenButton
            // 
            this.siebenButton.Location = new System.Drawing.Point(48, 57);
            this.siebenButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 2);
            this.siebenButton.Name = "siebenButton";
            this.siebenButton.Size = new System.Drawing.Size(35, 30);
            this.siebenButton.TabIndex = 11;
            this.siebenButton.Text = "7";
            this.siebenButton.UseVisualStyleBackColor = true;
            this.siebenButton.Click += new System.EventHandler(this.zahlButton_Click);
            // 
            // wurzelButton
            // 
            this.wurzelButton.Location = new System.Drawing.Point(216, 57);
            this.wurzelButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 2);
            this.wurzelButton.Name = "wurzelButton";
            this.wurzelButton.Size = new System.Drawing.Size(35, 30);
            this.wurzelButton.TabIndex = 21;
            this.wurzelButton.Text = "√";
            this.wurzelButton.UseVisualStyleBackColor = true;
            this.wurzelButton.Click += new System.EventHandler(this.wurzelButton_Click);
            // 
            // achtButton
            // 
            this.achtButton.Location = new System.Drawing.Point(87, 57);
            this.achtButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 2);
            this.achtButton.Name = "achtButton";
            this.achtButton.Size = new System.Drawing.Size(35, 30);
            this.achtButton.TabIndex = 12;
            this.achtButton.Text = "8";
            this.achtButton.UseVisualStyleBackColor = true;
            this.achtButton.Click += new System.EventHandler(this.zahlButton_Click);
            // 
            // prozentButton
            // 
            this.prozentButton.Location = new System.Drawing.Point(255, 57);
            this.prozentButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 2);
            this.prozentButton.Name = "prozentButton";
            this.prozentButton.Size = new System.Drawing.Size(35, 30);
            this.prozentButton.TabIndex = 29;
            this.prozentButton.Text = "%";
            this.prozentButton.UseVisualStyleBackColor = true;
            this.prozentButton.Click += new System.EventHandler(this.prozentButton_Click);
            // 
            // neunButton
            // 
            this.neunButton.Location = new System.Drawing.Point(126, 57);
            this.neunButton.Margin = new System.Windows.Forms.Padding(2, 3, 8, 2);
            this.neunButton.Name = "neunButton";
            this.neunButton.Size = new System.Drawing.Size(35, 30);
            this.neunButton.TabIndex = 13;
            this.neunButton.Text = "9";
            this.neunButton.UseVisualStyleBackColor = true;
            this.neunButton.Click += new System.EventHandler(this.zahlButton_Click);
            // 
            // mEndButton
            // 
            this.mEndButton.Location = new System.Drawing.Point(294, 57);
            this.mEndButton.Margin = new System.Windows.Forms.Padding(2, 3, 3, 2);
            this.mEndButton.Name = "mEndButton";
            this.mEndButton.Size = new System.Drawing.Size(35, 30);
            this.mEndButton.TabIndex = 30;
            this.mEndButton.Text = "M∗";
            this.infoToolTip.SetToolTip(this.mEndButton, "Endsumme Speicher");
            this.mEndButton.UseVisualStyleBackColor = true;
            this.mEndButton.Click += new System.EventHandler(this.mEndButton_Click);
            // 
            // additionButton
            // 
            this.additionButton.Location = new System.Drawing.Point(171, 91);
            this.additionButton.Margin = new System.Windows.Forms.Padding(2, 2, 8, 3);
            this.additionButton.Name = "additionButton";
            this.additionButton.Size = new System.Drawing.Size(35, 98);
            this.additionButton.TabIndex = 16;
            this.additionButton.Text = "+";
            this.additionButton.UseVisualStyleBackColor = true;
            this.additionButton.Click += new System.EventHandler(this.additionButton_Click);
            // 
            // vorzeichenButton
            // 
            this.vorzeichenButton.Location = new System.Drawing.Point(3, 125);
            this.vorzeichenButton.Margin = new System.Windows.Forms.Padding(3, 2, 8, 2);
            this.vorzeichenButton.Name = "vorzeichenButton";
            this.vorzeichenButton.Size = new System.Drawing.Size(35, 30);
            this.vorzeichenButton.TabIndex = 24;
            this.vorzeichenButton.Text = "+/-";
            this.infoToolTip.SetToolTip(this.vorzeichenButton, "Vorzeichenwechsel");
            this.vorzeichenButton.UseVisualStyleBackColor = true;
            this.vorzeichenButton.Click += new System.EventHandler(this.vorzeichenButton_Click);
            // 
            // vierButton
            // 
            this.vierButton.Location = new System.Drawing.Point(48, 91);
            this.vierButton.Margin = new System.Windows.Forms.Padding(2);
            this.vierButton.Name = "vierButton";
            this.vierButton.Size = new System.Drawing.Size(35, 30);
            this.vierButton.TabIndex = 8;
            this.vierButton.Text = "4";
            this.vierButton.UseVisualStyleBackColor = true;
            this.vierButton.Click += new System.EventHandler(this.zahlButton_Click);
            // 
            // fuenfButton
            // 
            this.fuenfButton.Location = new System.Drawing.Point(87, 91);
            this.fuenfButton.Margin = new System.Windows.Forms.Padding(2);
            this.fuenfButton.Name = "fuenfButton";
            this.fuenfButton.Size = new System.Drawing.Size(35, 30);
            this.fuenfButton.TabIndex = 9;
            this.fuenfButton.Text = "5";
            this.fuenfButton.UseVisualStyleBackColor = true;
            this.fuenfButton.Click += new System.EventHandler(this.zahlButton_Click);
            // 
            // divisionButton
            // 
            this.divisionButton.Location = new System.Drawing.Point(255, 91);
            this.divisionButton.Margin = new System.Windows.Forms.Padding(2);
            this.divisionButton.Name = "divisionButton";
            this.divisionButton.Size = new System.Drawing.Size(35, 30);
            this.divisionButton.TabIndex = 28;
            this.divisionButton.Text = "÷";
            this.divisionButton.UseVisualStyleBackColor = true;
            this.divisionButton.Click += new System.EventHandler(this.divisionButton_Click);
            // 
            // sechsButton
            // 
            this.sechsButton.Location = new System.Drawing.Point(126, 91);
            this.sechsButton.Margin = new System.Windows.Forms.Padding(2, 2, 8, 2);
            this.sechsButton.Name = "sechsButton";
            this.sechsButton.Size = new System.Drawing.Size(35, 30);
            this.sechsButton.TabIndex = 10;
            this.sechsButton.Text = "6";
            this.sechsButton.UseVisualStyleBackColor = true;
            this.sechsButton.Click += new System.EventHandler(this.zahlButton_Click);
            // 
            // mSumButton
            // 
            this.mSumButton.Location = new System.Drawing.Point(294, 91);
            this.mSumButton.Margin = new System.Windows.Forms.Padding(2, 2, 3, 2);
            this.mSumButton.Name = "mSumButton";
            this.mSumButton.Size = new System.Drawing.Size(35, 30);
            this.mSumButton.TabIndex = 31;
            this.mSumButton.Text = "M◊";
            this.infoToolTip.SetToolTip(this.mSumButton, "Zwischensumme Speicher");
            this.mSumButton.UseVisualStyleBackColor = true;
            this.mSumButton.Click += new System.EventHandler(this.mSumButton_Click);
            // 
            // korrekturButton
            // 
            this.korrekturButton.ForeColor = System.Drawing.Color.Red;
            this.korrekturButton.Location = new System.Drawing.Point(3, 91);
            this.korrekturButton.Margin = new System.Windows.Forms.Padding(3, 2, 8, 2);
            this.korrekturButton.Name = "korrekturButton";
            this.korrekturButton.Size = new System.Drawing.Size(35, 30);
            this.korrekturButton.TabIndex = 25;
            this.korrekturButton.Text = "CE";
            this.infoToolTip.SetToolTip(this.korrekturButton, "Korrektur");
            this.korrekturButton.UseVisualStyleBackColor = true;
            this.korrekturButton.Click += new System.EventHandler(this.korrekturButton_Click);
            // 
            // einsButton
            // 
            this.einsButton.Location = new System.Drawing.Point(48, 125);
            this.einsButton.Margin = new System.Windows.Forms.Padding(2);
            this.einsButton.Name = "einsButton";
            this.einsButton.Size = new System.Drawing.Size(35, 30);
            this.einsButton.TabIndex = 5;
            this.einsButton.Text = "1";
            this.einsButton.UseVisualStyleBackColor = true;
            this.einsButton.Click += new System.EventHandler(this.zahlButton_Click);
            // 
            // zwischensummeButton
            // 
            this.zwischensummeButton.Location = new System.Drawing.Point(216, 91);
            this.zwischensummeButton.Margin = new System.Windows.Forms.Padding(2);
            this.zwischensummeButton.Name = "zwischensummeButton";
            this.zwischensummeButton.Size = new System.Drawing.Size(35, 30);
            this.zwischensummeButton.TabIndex = 19;
            this.zwischensummeButton.Text = "◊";
            this.infoToolTip.SetToolTip(this.zwischensummeButton, "Zwischensumme Akkumulatorinhalt");
            this.zwischensummeButton.UseVisualStyleBackColor = true;
            this.zwischensummeButton.Click += new System.EventHandler(this.zwischensummeButton_Click);
            // 
            // zweiButton
            // 
            this.zweiButton.Location = new System.Drawing.Point(87, 125);
            this.zweiButton.Margin = new System.Windows.Forms.Padding(2);
            this.zweiButton.Name = "zweiButton";
            this.zweiButton.Size = new System.Drawing.Size(35, 30);
            this.zweiButton.TabIndex = 6;
            this.zweiButton.Text = "2";
            this.zweiButton.UseVisualStyleBackColor = true;
            this.zweiButton.Click += new System.EventHandler(this.zahlButton_Click);
            // 
            // multiplikationButton
            // 
            this.multiplikationButton.Location = new System.Drawing.Point(255, 125);
            this.multiplikationButton.Margin = new System.Windows.Forms.Padding(2);
            this.multiplikationButton.Name = "multiplikationButton";
            this.multiplikationButton.Size = new System.Drawing.Size(35, 30);
            this.multiplikationButton.TabIndex = 27;
            this.multiplikationButton.Text = "×";
            this.multiplikationButton.UseVisualStyleBackColor = true;
            this.multiplikationButton.Click += new System.EventHandler(this.multiplikationButton_Click);
            // 
            // dreiButton
            // 
            this.dreiButton.Location = new System.Drawing.Point(126, 125);
            this.dreiButton.Margin = new System.Windows.Forms.Padding(2, 2, 8, 2);
            this.dreiButton.Name = "dreiButton";
            this.dreiButton.Size = new System.Drawing.Size(35, 30);
            this.dreiButton.TabIndex = 7;
            this.dreiButton.Text = "3";
            this.dreiButton.UseVisualStyleBackColor = true;
            this.dreiButton.Click += new System.EventHandler(this.zahlButton_Click);
            // 
            // mSubButton
            // 
            this.mSubButton.Location = new System.Drawing.Point(294, 125);
            this.mSubButton.Margin = new System.Windows.Forms.Padding(2, 2, 3, 2);
            this.mSubButton.Name = "mSubButton";
            this.mSubButton.Size = new System.Drawing.Size(35, 30);
            this.mSubButton.TabIndex = 32;
            this.mSubButton.Text = "M-";
            this.mSubButton.UseVisualStyleBackColor = true;
            this.mSubButton.Click += new System.EventHandler(this.mSubButton_Click);
            // 
            // resetButton
            // 
            this.resetButton.ForeColor = System.Drawing.Color.Red;
            this.resetButton.Location = new System.Drawing.Point(3, 159);
            this.resetButton.Margin = new System.Windows.Forms.Padding(3, 2, 8, 3);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(35, 30);
            this.resetButton.TabIndex = 22;
            this.resetButton.Text = "C";
            this.infoToolTip.SetToolTip(this.resetButton, "Reset");
            this.resetButton.UseVisualStyleBackColor = true;
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // nullButton
            // 
            this.nullButton.Location = new System.Drawing.Point(48, 159);
            this.nullButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 3);
            this.nullButton.Name = "nullButton";
            this.nullButton.Size = new System.Drawing.Size(35, 30);
            this.nullButton.TabIndex = 4;
            this.nullButton.Text = "0";
            this.nullButton.UseVisualStyleBackColor = true;
            this.nullButton.Click += new System.EventHandler(this.zahlButton_Click);
            // 
            // endsummeButton
            // 
            this.endsummeButton.Location = new System.Drawing.Point(216, 125);
            this.endsummeButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 3);
            this.endsummeButton.Name = "endsummeButton";
            this.endsummeButton.Size = new System.Drawing.Size(35, 64);
            this.endsummeButton.TabIndex = 18;
            this.endsummeButton.Text = "∗";
            this.infoToolTip.SetToolTip(this.endsummeButton, "Endsumme Akkumulatorinhalt");
            this.endsummeButton.UseVisualStyleBackColor = true;
            this.endsummeButton.Click += new System.EventHandler(this.endsummeButton_Click);
            // 
            // doppelNullButton
            // 
            this.doppelNullButton.Location = new System.Drawing.Point(87, 159);
            this.doppelNullButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 3);
            this.doppelNullButton.Name = "doppelNullButton";
            this.doppelNullButton.Size = new System.Drawing.Size(35, 30);
            this.doppelNullButton.TabIndex = 14;
            this.doppelNullButton.Text = "00";
            this.doppelNullButton.UseVisualStyleBackColor = true;
            this.doppelNullButton.Click += new System.EventHandler(this.zahlButton_Click);
            // 
            // ergebnisButton
            // 
            this.ergebnisButton.Location = new System.Drawing.Point(255, 159);
            this.ergebnisButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 3);
            this.ergebnisButton.Name = "ergebnisButton";
            this.ergebnisButton.Size = new System.Drawing.Size(35, 30);
            this.ergebnisButton.TabIndex = 26;
            this.ergebnisButton.Text = "=";
            this.infoToolTip.SetToolTip(this.ergebnisButton, "Ergebnistaste für Multiplikation und Division");
            this.ergebnisButton.UseVisualStyleBackColor = true;
            this.ergebnisButton.Click += new System.EventHandler(this.ergebnisButton_Click);
            // 
            // kommaButton
            // 
            this.kommaButton.Location = new System.Drawing.Point(126, 159);
            this.kommaButton.Margin = new System.Windows.Forms.Padding(2, 2, 8, 3);
            this.kommaButton.Name = "kommaButton";
            this.kommaButton.Size = new System.Drawing.Size(35, 30);
            this.kommaButton.TabIndex = 15;
            this.kommaButton.Text = ".";
            this.kommaButton.UseVisualStyleBackColor = true;
            this.kommaButton.Click += new System.EventHandler(this.kommaButton_Click);
            // 
            // mAddButton
            // 
            this.mAddButton.Location = new System.Drawing.Point(294, 159);
            this.mAddButton.Margin = new System.Windows.Forms.Padding(2, 2, 3, 3);
            this.mAddButton.Name = "mAddButton";
            this.mAddButton.Size = new System.Drawing.Size(35, 30);
            this.mAddButton.TabIndex = 33;
            this.mAddButton.Text = "M+";
            this.mAddButton.UseVisualStyleBackColor = true;
            this.mAddButton.Click += new System.EventHandler(this.mAddButton_Click);
            // 
            // summeTextBox
            // 
            this.summeTextBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.summeTextBox.Location = new System.Drawing.Point(0, 188);
            this.summeTextBox.Name = "summeTextBox";
            this.summeTextBox.ReadOnly = true;
            this.summeTextBox.Size = new System.Drawing.Size(332, 20);
            this.summeTextBox.TabIndex = 1;
            this.summeTextBox.Text = "0";
            this.summeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // verlaufGrid
            // 
            this.verlaufGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.verlaufGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.verlaufGrid.AutoGenerateColumns = false;
            this.verlaufGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.verlaufGrid.ColumnInfo = resources.GetString("verlaufGrid.ColumnInfo");
            this.verlaufGrid.DataSource = this.verlaufBindingSource;
            this.verlaufGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.verlaufGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.verlaufGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
            this.verlaufGrid.Location = new System.Drawing.Point(0, 25);
            this.verlaufGrid.Name = "verlaufGrid";
            this.verlaufGrid.Rows.Count = 1;
            this.verlaufGrid.Rows.DefaultSize = 17;
            this.verlaufGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.verlaufGrid.Size = new System.Drawing.Size(332, 163);
            this.verlaufGrid.StyleInfo = resources.GetString("verlaufGrid.StyleInfo");
            this.verlaufGrid.TabIndex = 0;
            this.verlaufGrid.SizeChanged += new System.EventHandler(this.verlaufGrid_SizeChanged);
            // 
            // verlaufBindingSource
            // 
            this.verlaufBindingSource.DataSource = typeof(RechenmaschineControl.Rechnungszeile);
            // 
            // toolStripEx
            // 
            this.toolStripEx.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripEx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.delToolStripButton});
            this.toolStripEx.Location = new System.Drawing.Point(0, 0);
            this.toolStripEx.Name = "toolStripEx";
            this.toolStripEx.Size = new System.Drawing.Size(332, 25);
            this.toolStripEx.TabIndex = 3;
            // 
            // delToolStripButton
            // 
            this.delToolStripButton.Image = global::Vallalia.Kanzlei.Properties.Resources.DeleteHS;
            this.delToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.delToolStripButton.Name = "delToolStripButton";
            this.delToolStripButton.Size = new System.Drawing.Size(111, 22);
            this.delToolStripButton.Text = "Zeile(n) löschen";
            this.delToolStripButton.ToolTipText = "Markierte Zeile(n) löschen";
            this.delToolStripButton.Click += new System.EventHandler(this.delToolStripButton_Click);
            // 
            // RechenmaschineControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.verlaufGrid);
            this.Controls.Add(this.toolStripEx);
            this.Controls.Add(this.summeTextBox);
            this.Controls.Add(this.eingaebPanel);
            this.MaximumSize = new System.Drawing.Size(332, 0);
            this.MinimumSize = new System.Drawing.Size(332, 400);
            this.Name = "RechenmaschineControl";
            this.Size = new System.Drawing.Size(332, 400);
            this.eingaebPanel.ResumeLayout(false);
            this.eingaebPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.verlaufGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.verlaufBindingSource)).EndInit();
            this.toolStripEx.ResumeLayout(false);
            this.toolStripEx.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
