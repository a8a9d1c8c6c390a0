/*
 * Carries plan display data as plain strings, including Begin, End and Soll, with two colors and
 * an IsReplaced flag.
 */
using System.Web;

namespace NormeLin.ApiModel.Recording
{
    public class PlanInfoModel
    {
        public string Description { get; set; }

        public string Begin { get; set; }

        public string End { get; set; }

        public string Soll { get; set; }

        public string BackgroundColor { get; set; }

        public string Color { get; set; }

        public bool IsReplaced { get; set; }
    }
}
