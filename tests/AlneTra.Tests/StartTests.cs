using Xunit;

namespace AlneTra.Tests
{
    public class StartTests
    {
    }
}
