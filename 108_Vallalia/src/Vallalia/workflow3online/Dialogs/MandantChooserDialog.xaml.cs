namespace vallalia.workflow3online.Dialogs
{
    /// <summary>
    /// The client chooser of the start: firm, its clients, OK and Cancel (MandantChooserModel).
    /// </summary>
    internal sealed partial class MandantChooserDialog
    {
        public MandantChooserDialog()
        {
            InitializeComponent();
        }
    }
}
