/*
 * Wraps a single integer ID and nothing else.
 */
namespace NormeLin.ApiModel.Systems
{
	public class RepairModel
	{
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
	}
}
