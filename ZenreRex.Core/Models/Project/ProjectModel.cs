/*
 * Describes a project booking context. Date, free minutes and the hierarchy flag are fixed at
 * construction, and project, cost center, cost type and activity IDs, names and keys can be set
 * only within this assembly.
 */
using System;

namespace ZenreRex.Core.Models.Project
{
    public class ProjectModel
    {
        /// <summary>
        /// Date and FreeMin are get-only, so only the three-argument constructor can set them.
        /// </summary>
        public DateTime Date { get; }
        public int FreeMin { get; }

        /// <summary>
        /// Leaves Date at DateTime.MinValue, FreeMin at zero and KtrInHierarchie false.
        /// </summary>
        public ProjectModel()
        {
        }

        public ProjectModel(DateTime date, int freeMin, bool ktrInHierarchie)
        {
            this.Date = date;
            this.FreeMin = freeMin;
            this.KtrInHierarchie = ktrInHierarchie;
        }

        public int ProjectID { get; internal set; }
        public string Project { get; internal set; }
        public int CostCenterID { get; internal set; }     
        public string CostCenter { get; internal set; }
        public string CostGenKey { get; internal set; }
        public bool IsMenge1 { get; internal set; }
        public bool IsMenge2 { get; internal set; }
        public bool IsMemo { get; internal set; }
        public int CostGenID { get; internal set; }     
        public string CostGen { get; internal set; }
        public string CostCenterKey { get; internal set; }
        public int ActivityID { get; internal set; }
        public string Activity { get; internal set; }
        public string ActivityKey { get; internal set; }
        public bool KtrInHierarchie { get; internal set; }
    }
}
