// The host starts the world, answers show, and quits.
using Xunit;

public class HostTests
{
    [Fact]
    public void StartsShowsAndQuits()
    {
        using (Game game = new Game())
        {
            Assert.False(string.IsNullOrEmpty(game.Do("show")));
            Assert.StartsWith("no active object", game.Do("click No/Such/Button"));
            Assert.Equal("bye", game.Do("quit"));
            Assert.True(game.Driver.HasQuit);
        }
    }
}
