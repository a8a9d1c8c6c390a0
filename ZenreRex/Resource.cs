/*
 * Nested class whose static constructor refreshes Android resource ID values once, before first
 * use.
 */
#pragma warning disable 1591

namespace ZenreRex
{
	public partial class Resource
	{
		public partial class Style
		{
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			/// <summary>
			/// Private, so code outside the class cannot create an instance.
			/// </summary>
			private Style()
			{
			}
		}
	}
}
#pragma warning restore 1591
