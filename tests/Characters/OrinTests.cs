/*
 * Plays Orin with Zaphie units, placing Ghost units through Play.Ghost, and checks the Zaphie
 * count, the bullets count and host.Cell, where "zaphie_" and "zaphie" are told apart.
 */
using Xunit;

public class OrinTests
{
    [Fact]
    public void MarchWalkAndRekindleClearTheirBullets()
    {
        Host host = Play.Game("Orin");
        GameController game = Play.Board(2, 2);
        Assert.Equal(4, Play.Units<Zaphie>().Count);
        host.Press("E");
        host.Click(2, 3);
        Assert.Equal(1, game.player.bullets);
        Assert.Equal("zaphie", host.Cell(2, 2));
        Assert.Equal("zaphie", host.Cell(1, 3));
        Assert.Equal("zaphie", host.Cell(4, 3));
        Play.Board();
        host.Press("EndTurn");
        // hell march holds the spirits still for the rest of the turn
        Assert.Equal("zaphie", host.Cell(1, 3));

        Play.Board(5, 3, 4, 4);
        host.Press("W");
        host.Click(4, 3);
        Assert.Equal("orin2", host.Cell(4, 3));
        Assert.Equal(3, game.player.bullets);
        Play.Board();
        host.Press("EndTurn");

        Play.Board();
        Play.Ghost(6, 3);
        // before is read after the Ghost at (6, 3) is placed; Q on that Ghost should add one to
        // the bullets count and leave a Zaphie there.
        int before = game.player.bullets;
        host.Press("Q");
        host.Click(6, 3);
        Assert.Equal(1, game.player.bullets - before);
        Assert.Equal("zaphie", host.Cell(6, 3));
    }

    [Fact]
    public void AnExpiredSpiritWaitsBesideOrinAndReturnsTwoTurnsLater()
    {
        Host host = Play.Game("Orin");
        Play.Board();
        Play.Ghost(1, 3);
        host.Press("Q");
        host.Click(1, 3);
        Assert.Equal("zaphie_", host.Cell(2, 3));
        Play.Board();
        host.Press("EndTurn");
        // Still "zaphie_" after one EndTurn, and "zaphie" at the same cell (2, 3) only after the
        // second.
        Assert.Equal("zaphie_", host.Cell(2, 3));
        Play.Board();
        host.Press("EndTurn");
        Assert.Equal("zaphie", host.Cell(2, 3));
    }
}
