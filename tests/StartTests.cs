/*
 * A picked character opens the game with the player at (3,3), five ghosts, 3 lives and turn 1.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void StartLeadsToTheMenuAndAPickedCharacterStartsTheGame()
    {
        Host host = Play.Start();
        Assert.Equal(1, host.scene);
        host.Press("Start");
        host.Press("Marisa");
        Assert.Equal(3, host.scene);
        Assert.Equal("marisa2", host.Cell(3, 3));
        Assert.Equal(5, Play.Units<Ghost>().Count);
        string screen = host.Screen();
        Assert.Contains("Life: 3", screen);
        Assert.Contains("Turn: 1", screen);
    }
}
