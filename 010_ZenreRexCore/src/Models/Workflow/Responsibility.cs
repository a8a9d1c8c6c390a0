using NormeLin.ApiModel.Access;

namespace ZenreRex.Core.Models.Workflow
{
    /// <summary>A role a substitute may take over, and whether it is chosen.</summary>
    public class Responsibility
    {
        public RoleModel Item { get; set; }
        public bool IsSelected { get; set; }
    }
}
