using System;
using Vallalia.ComponentModel;
using vallalia.workflow3.ui.Models.Bausteine;

namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// The options of the workflow window that its dialogs share: the window's model with its
    /// settings, and the text blocks that name a document's file when it is saved.
    /// </summary>
    internal sealed class OptionsModel : PropertyChangedNotifierObject
    {
        public OptionsModel(WorkflowModel workflowModel)
        {
            WorkflowModel = workflowModel ?? throw new ArgumentNullException(nameof(workflowModel));
            DateinamenSaveTemplate = new TextBausteinModel("DateinamenSaveTemplate", "[{\"Id\":113,\"Cn\":\"V\"},{\"Id\":114,\"Cn\":\"V\"}]",
                () => SystemModel.Ini.DateinamenSaveTemplate, v => SystemModel.Ini.DateinamenSaveTemplate = v);
        }

        public WorkflowModel WorkflowModel { get; }

        public SystemModel SystemModel => WorkflowModel.SystemModel;

        /// <summary>
        /// The file name a document is saved under (preview: "Speichern unter").
        /// </summary>
        public TextBausteinModel DateinamenSaveTemplate { get; }
    }
}
