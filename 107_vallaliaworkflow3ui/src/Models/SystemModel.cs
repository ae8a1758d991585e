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
    }
}
