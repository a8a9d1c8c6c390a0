/*
 * Pairs a full booking text with an IsAutoBuchung flag.
 */
using System.Web;

namespace NormeLin.ApiModel.Recording
{
    public class SimpleTimeRecordingModel
    {
        public string FullText { get; set; }
        public bool IsAutoBuchung { get; set; }
    }
}
