/*
 * Bundles PersNr and Taste with four parallel groups, for projects, cost centers, cost generators
 * and activities, each made of a list plus a Selection and an IsFavorite flag.
 */
using System.Collections.Generic;

namespace NormeLin.ApiModel.Projects
{
    public class FavoriteProjectModel
    {
        public int PersNr { get; set; }

        public int Taste { get; set; }

        /// <summary>
        /// The lists are typed as IEnumerable and may be null or lazily evaluated, so copy one
        /// before enumerating it more than once.
        /// </summary>
        public IEnumerable<ProjectModel> Projects { get; set; }

        public bool ProjectSelection { get; set; }

        public bool ProjectIsFavorite { get; set; }

        public IEnumerable<CostCenterModel> CostCenters { get; set; }

        public bool CostCenterSelection { get; set; }

        public bool CostCenterIsFavorite { get; set; }

        public IEnumerable<CostGenModel> CostGens { get; set; }

        public bool CostGenSelection { get; set; }
        
        public bool CostGenIsFavorite { get; set; }

        public IEnumerable<ActivityModel> Activities { get; set; }
    
        public bool ActivitySelection { get; set; }

        public bool ActivityIsFavorite { get; set; }

        public bool KtrInHierarchie { get; set; }
    }
}
