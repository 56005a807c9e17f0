/*
 * Plays Yuuka through the host and checks the umbrella, cannon and flower by the clear count in
 * player.bullets and the cells they leave. It also checks the energy that widens the cannon and
 * the old flower bursting when a new one is planted.
 */
using Xunit;

public class YuukaTests
{
    [Fact]
    public void UmbrellaCannonAndFlowerClearTheirBullets()
    {
        Host host = Play.Game("Yuuka");
        GameController game = Play.Board();
        host.Press("Q");
        host.Click(3, 4);
        host.Press("EndTurn");
        Play.Board(3, 5, 3, 6, 2, 5);
        host.Press("W");
        // Two of the three bullets are cleared.
        Assert.Equal(2, game.player.bullets);
        Play.Board();
        host.Press("EndTurn");
        Play.Board(0, 1, 1, 0, 1, 2, 2, 1);
        host.Press("E");
        host.Click(1, 1);
        Assert.Equal("flower", host.Cell(1, 1));
        // Adds four, from 2 to 6, one for each bullet around the flower.
        Assert.Equal(6, game.player.bullets);
    }

    [Fact]
    public void EnergyWidensTheCannonAndAFlowerExplodesWhenTheNextComes()
    {
        Host host = Play.Game("Yuuka");
        GameController game = Play.Board(2, 3);
        host.Press("EndTurn");
        Play.Board(2, 3);
        host.Press("EndTurn");
        // Two end turns, each with a bullet at (2,3), bring the count to 2.
        Assert.Equal(2, game.player.bullets);
        Play.Board(0, 2, 1, 4, 0, 3, 1, 1);
        host.Press("W");
        Assert.Equal(5, game.player.bullets);
        // The wider cannon clears three of the four bullets, from 2 to 5, and leaves (1,1).
        Assert.Equal("danmaku", host.Cell(1, 1));
        Play.Board();
        host.Press("EndTurn");

        // a bullet turned into a flower gives back 2 of the cooldown
        Play.Board(1, 1);
        host.Press("E");
        host.Click(1, 1);
        Assert.Equal("flower", host.Cell(1, 1));
        Assert.Equal(2, game.player.skills["E"].cooldown);
        Play.Board();
        host.Press("EndTurn");
        Play.Board();
        host.Press("EndTurn");
        Play.Board(0, 1, 2, 1);
        host.Press("E");
        host.Click(4, 4);
        // Planting a flower at (4,4) clears the old flower at (1,1) and the bullets above and
        // below it.
        Assert.Equal(".", host.Cell(1, 1));
        Assert.Equal(".", host.Cell(0, 1));
        Assert.Equal(".", host.Cell(2, 1));
    }
}
