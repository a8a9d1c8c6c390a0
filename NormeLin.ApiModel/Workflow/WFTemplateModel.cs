/*
 * Describes a workflow template by ID, title and one flag.
 */
namespace NormeLin.ApiModel.Workflow
{
	public class WFTemplateModel
	{
        public int ID { get; set; }

        public string Title { get; set; }

        public bool SetSubstitutesWithApplication { get; set; }
    }
}
