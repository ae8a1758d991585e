using System.Windows.Threading;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// The model of the sheet's main window: the window's dispatcher. Not in the first commit;
    /// written from its caller (ApplicationModel).
    /// </summary>
    internal sealed class MainWindowModel
    {
        public MainWindowModel(Dispatcher dispatcher)
        {
            Dispatcher = dispatcher;
        }

        public Dispatcher Dispatcher { get; }
    }
}
