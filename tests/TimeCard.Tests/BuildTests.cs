using Xunit;

namespace TimeCard.Tests
{
    public class BuildTests
    {
        [Fact]
        public void Placeholder() { Assert.True(true); }
    }
}
