using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DrariRia.Import
{
    /// <summary>
    /// Zeigt die Angaben einer Person für den Abgleich (<see cref="PersonenAbgleichForm"/>): je Eigenschaft des Modells
    /// (<see cref="SyncEstPersonViewModel"/>) eine Zeile mit Bezeichnung und schreibgeschütztem Wert, über eine Bindung.
    /// </summary>
    internal sealed class PersonSyncControl : UserControl
    {
        private readonly BindingSource bindingSource = new BindingSource();
        private readonly TableLayoutPanel tableLayoutPanel = new TableLayoutPanel();

        public PersonSyncControl()
        {
            tableLayoutPanel.Dock = DockStyle.Fill;
            tableLayoutPanel.AutoScroll = true;
            tableLayoutPanel.ColumnCount = 2;
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            Controls.Add(tableLayoutPanel);
        }

        /// <summary>Zeigt das Modell an: legt beim ersten Aufruf die Zeilen nach seinen Eigenschaften an.</summary>
        internal void Initialize(SyncEstPersonViewModel viewModel)
        {
            if (tableLayoutPanel.RowCount == 0)
            {
                foreach (PropertyInfo property in typeof(SyncEstPersonViewModel).GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
                {
                    var label = new Label { Text = property.Name, AutoSize = true, Anchor = AnchorStyles.Left };
                    var value = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
                    value.DataBindings.Add(new Binding("Text", bindingSource, property.Name, true, DataSourceUpdateMode.Never));
                    tableLayoutPanel.RowCount++;
                    tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    tableLayoutPanel.Controls.Add(label, 0, tableLayoutPanel.RowCount - 1);
                    tableLayoutPanel.Controls.Add(value, 1, tableLayoutPanel.RowCount - 1);
                }
            }
            bindingSource.DataSource = viewModel;
        }

        /// <summary>Hält die Bindungen an, solange die Personen anderswo geändert werden.</summary>
        internal void SuspendBindings()
        {
            bindingSource.SuspendBinding();
        }

        /// <summary>Nimmt die Bindungen wieder auf und liest die Werte neu.</summary>
        internal void ResumeBindings()
        {
            bindingSource.ResumeBinding();
            bindingSource.ResetBindings(false);
        }
    }
}
