/*
 * Holds a text, a rating and an emptiness flag.
 */
namespace ZenreRex.Core.Models.Base
{
	class HttpActionModel
	{
		public string Text { get; set; }

		public int Rating { get; set; }

		public bool IsEmpty { get; set; }

		public HttpActionModel()
		{ }
	}
}
