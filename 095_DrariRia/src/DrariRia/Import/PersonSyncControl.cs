using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DrariRia.Import
{
    /// <summary>
    /// Shows a person's details for the comparison (<see cref="PersonenAbgleichForm"/>): for each property of the model
    /// (<see cref="SyncEstPersonViewModel"/>) one row with caption and read-only value, through a binding.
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

        /// <summary>Shows the model: on the first call creates the rows from its properties.</summary>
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

        /// <summary>Suspends the bindings while the persons are changed elsewhere.</summary>
        internal void SuspendBindings()
        {
            bindingSource.SuspendBinding();
        }

        /// <summary>Resumes the bindings and reads the values again.</summary>
        internal void ResumeBindings()
        {
            bindingSource.ResumeBinding();
            bindingSource.ResetBindings(false);
        }
    }
}
