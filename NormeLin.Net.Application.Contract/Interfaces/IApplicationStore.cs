/*
 * Declares read, add and delete operations for workflow template relation records, each optionally
 * run in a caller-supplied transaction.
 */
using System.Collections.Generic;
using System.Data;

namespace NormeLin.Net.Application.Contract.Interfaces
{
    public interface IApplicationStore
    {
        /// <summary>
        /// A may be any subtype of net_FzWFTemplate; expiered defaults to null.
        /// </summary>
        IEnumerable<A> GetWorkflowTemplateRelations<A>(bool? expiered = null, IDbTransaction transaction = null) where A : DataClasses.net_FzWFTemplate;

        int AddWorkflowTemplateRelation(DataClasses.net_FzWFTemplate data, IDbTransaction transaction = null);

        int DeleteWorkflowTemplateRelation(DataClasses.net_FzWFTemplate filter, IDbTransaction transaction = null);
    }
}
