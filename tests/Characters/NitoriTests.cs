/*
 * Checks Nitori's bomb, arm and camouflage skills by host.Cell, the bullets count, life and Bomb
 * units; the second test starts a new game with Play.Game for each of its three parts.
 */
using Xunit;

public class NitoriTests
{
    [Fact]
    public void BombArmAndCamouflageClearTheirBullets()
    {
        Host host = Play.Game("Nitori");
        GameController game = Play.Board();
        host.Press("Q");
        host.Click(2, 3);
        Assert.Equal("bomb", host.Cell(0, 3));
        host.Press("EndTurn");
        Play.Board(3, 4, 0, 4);
        host.Press("W");
        host.Click(3, 4);
        Assert.Equal(2, game.player.bullets);
        Play.Board();
        host.Press("EndTurn");
        Play.Board(4, 3, 1, 3);
        // before is taken after the board is laid, so the assert checks that E plus EndTurn add 6
        // with pairs (4, 3) and (1, 3), while life stays 3.
        int before = game.player.bullets;
        host.Press("E");
        host.Press("EndTurn");
        Assert.Equal(6, game.player.bullets - before);
        Assert.Equal(3, game.player.GetHealth());
        Assert.Single(Play.Units<Bomb>());
    }

    [Fact]
    public void GrazesExplodeForNitoriAndHerBombsAndCamouflageGrazesOnlyBullets()
    {
        // a bomb stops before the bullet that blocks its launch, and grazes it
        Host host = Play.Game("Nitori");
        GameController game = Play.Board(0, 3);
        host.Press("Q");
        host.Click(2, 3);
        // With (0, 3) taken, the bomb should stop at (1, 3), where in the first test it reached
        // (0, 3).
        Assert.Equal("bomb", host.Cell(1, 3));
        host.Press("EndTurn");
        Assert.Equal(3, game.player.bullets);

        host = Play.Game("Nitori");
        game = Play.Board(1, 3, 1, 2);
        host.Click(2, 3);
        host.Press("EndTurn");
        Assert.Equal(4, game.player.bullets);

        host = Play.Game("Nitori");
        game = Play.Board(3, 2);
        host.Press("E");
        host.Press("EndTurn");
        Assert.Equal(3, game.player.GetHealth());
        Assert.Equal(3, game.player.bullets);
    }
}
