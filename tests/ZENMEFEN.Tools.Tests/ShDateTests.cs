using Xunit;

namespace ZENMEFEN.Tools.Tests
{
    public class ShDateTests
    {
        [Fact]
        public void Placeholder() { Assert.True(true); }
    }
}
