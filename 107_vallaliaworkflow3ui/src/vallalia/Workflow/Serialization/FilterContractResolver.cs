/*
 * Makes Json.NET build every FilterModel through a constructor that receives the WorkflowModel
 * given to this resolver. Other types keep the default contract. Each deserialized filter is
 * therefore tied to that model.
 */
using Vallalia.Workflow.Serialization;
using vallalia.workflow3.ui.Models;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;

namespace Vallalia.Workflow.Serialization
{
    internal sealed class FilterContractResolver : DefaultContractResolver
    {
        private readonly WorkflowModel workflowModel;

        public FilterContractResolver(WorkflowModel workflowModel)
        {
            this.workflowModel = workflowModel;
        }

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            var contract = base.CreateObjectContract(objectType);
            if (objectType == typeof(FilterModel))
            {
                // OverrideCreator replaces the constructor Json.NET would otherwise choose, and
                // the argument array it passes is ignored.
                contract.OverrideCreator = CreateFilter;
            }
            return contract;
        }

        private FilterModel CreateFilter(object[] a)
        {
            return new FilterModel(workflowModel);
        }
    }
}
