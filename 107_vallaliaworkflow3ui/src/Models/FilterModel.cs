namespace vallalia.workflow3.ui.Models
{
    /// <summary>
    /// A saved filter of the workflow list, built for the workflow it belongs to. Written from its
    /// only caller, FilterContractResolver, which creates it with the WorkflowModel and lets the
    /// serializer set the rest; no member beyond that is used in the tree.
    /// </summary>
    internal sealed class FilterModel
    {
        public FilterModel(WorkflowModel workflowModel)
        {
            WorkflowModel = workflowModel;
        }

        [Newtonsoft.Json.JsonIgnore]
        public WorkflowModel WorkflowModel { get; }
    }
}
