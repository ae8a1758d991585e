using System;
using System.Windows.Threading;
using Vallalia.Common.Ui;
using vallalia.workflow3.ui.Interfaces;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// What the workflow window hands to its documents: the UI dispatcher, the window that owns
    /// the messages, the data access and the settings read through it.
    /// </summary>
    internal sealed class SystemModel : Vallalia.Common.Ui.Models.SystemModel
    {
        public SystemModel(Dispatcher dispatcher, WindowBase parent, IDataModel dataModel)
            : base(dispatcher)
        {
            Parent = parent;
            DataModel = dataModel ?? throw new ArgumentNullException(nameof(dataModel));
            Ini = new Ini(dataModel);
        }

        /// <summary>
        /// The window the message boxes are shown in.
        /// </summary>
        public WindowBase Parent { get; }

        public IDataModel DataModel { get; }

        public Ini Ini { get; }

        // guess: what the preview may do with the shown file (PreviewControl's action row); the
        // window that builds this model may turn them off. Only open and save have buttons.
        public bool MayOpenDoc { get; set; } = true;

        public bool MaySaveDoc { get; set; } = true;

        public bool MaySendDoc { get; set; }
    }
}
