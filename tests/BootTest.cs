using Xunit;

public class BootTest : GameTest
{
    [Fact]
    public void TitleShowsAfterBoot()
    {
        Assert.True(Game.Shows("Start"));
    }
}
