using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartWritesStartFileAndOpensStartMenu()
    {
        using var game = new Game();
        game.Do("wait 0.1");
        Assert.Equal("0;1;0.7;1;", game.File("start.txt"));
        Assert.Equal("True", game.Show("Canvas/ButtonChangeAccount", "active"));
    }
}
