/*
 * Carries a display value with its background and text colors.
 */
namespace ZenreRex.Core.Models.Presence
{
    public class PlanInfoModel
    {
        public string Value { get; set; }
        public string BackgroundColor { get; set; }
        public string Color { get; set; }
    }
}
