/*
 * Asserts that a freshly started app opens on the ServerPage.
 */
using Xunit;

namespace ZenreRex.Tests
{
    public class StartTests
    {
        [Fact]
        public void FreshAppShowsTheServerPage()
        {
            Assert.Equal("ServerPage", AppHost.Instance.FirstPage.Name);
        }
    }
}
