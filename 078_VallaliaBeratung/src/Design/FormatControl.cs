using System;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Choice of a format string for numbers or dates (<see cref="FormatEditor"/>, table designer): a list of common
    /// formats, a free entry and a sample of the result.
    /// </summary>
    internal class FormatControl : UserControl
    {
        // guess: the offered formats; any other .NET format string can be typed in
        private static readonly string[] decimalFormate = { "#,##0.00", "#,##0", "0.00", "0", "#,##0.00;-#,##0.00;\"\"", "0.00 %" };
        private static readonly string[] dateTimeFormate = { "dd.MM.yyyy", "d. MMMM yyyy", "MM/yyyy", "MMMM yyyy", "yyyy", "dd.MM.yyyy HH:mm" };

        private readonly ListBox formateList;
        private readonly TextBox eingabe;
        private readonly Label beispiel;
        private readonly Button okBn;
        private FormatEditor.FormatTyp formatTyp;
        private IWindowsFormsEditorService windowsFormsEditorService;

        public FormatControl()
            : this(FormatEditor.FormatTyp.Decimal)
        {
        }

        public FormatControl(FormatEditor.FormatTyp formatTyp)
        {
            eingabe = new TextBox();
            eingabe.Dock = DockStyle.Top;
            eingabe.TextChanged += new EventHandler(eingabe_TextChanged);

            beispiel = new Label();
            beispiel.Dock = DockStyle.Top;

            formateList = new ListBox();
            formateList.Dock = DockStyle.Fill;
            formateList.IntegralHeight = false;
            formateList.SelectedIndexChanged += new EventHandler(formateList_SelectedIndexChanged);
            formateList.DoubleClick += new EventHandler(okBn_Click);

            okBn = new Button();
            okBn.Dock = DockStyle.Bottom;
            okBn.Text = "OK";
            okBn.Click += new EventHandler(okBn_Click);

            Controls.Add(formateList);
            Controls.Add(beispiel);
            Controls.Add(eingabe);
            Controls.Add(okBn);
            Size = new System.Drawing.Size(249, 228);

            FormatTyp = formatTyp;
        }

        /// <summary>Whether numbers or dates are formatted; refills the list of offered formats.</summary>
        public FormatEditor.FormatTyp FormatTyp
        {
            get { return formatTyp; }
            set
            {
                formatTyp = value;
                formateList.Items.Clear();
                formateList.Items.AddRange(formatTyp == FormatEditor.FormatTyp.DateTime ? dateTimeFormate : decimalFormate);
                ZeigeBeispiel();
            }
        }

        /// <summary>Shows the OK button (drop-down) or hides it (embedded in a form).</summary>
        public bool VisibleOKButton
        {
            get { return okBn.Visible; }
            set { okBn.Visible = value; }
        }

        public IWindowsFormsEditorService WindowsFormsEditorService
        {
            get { return windowsFormsEditorService; }
            set { windowsFormsEditorService = value; }
        }

        /// <summary>The format string.</summary>
        public string Selected
        {
            get { return eingabe.Text; }
            set { eingabe.Text = value ?? string.Empty; }
        }

        private void formateList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (formateList.SelectedItem != null)
                eingabe.Text = (string)formateList.SelectedItem;
        }

        private void eingabe_TextChanged(object sender, EventArgs e)
        {
            ZeigeBeispiel();
        }

        private void ZeigeBeispiel()
        {
            try
            {
                CultureInfo de = CultureInfo.GetCultureInfo("de-DE");
                if (formatTyp == FormatEditor.FormatTyp.DateTime)
                    beispiel.Text = DateTime.Today.ToString(eingabe.Text, de);
                else
                    beispiel.Text = (-1234.5m).ToString(eingabe.Text, de);
            }
            catch (FormatException)
            {
                beispiel.Text = "Ungültiges Format";
            }
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            if (windowsFormsEditorService != null)
                windowsFormsEditorService.CloseDropDown();
        }
    }
}
