/*
 * Plays Youmu through the host and checks her skills by the cells they leave and by the clear
 * count in player.bullets. Play.Board wipes whatever the last end of turn spawned, so each step
 * sees only the bullets it placed.
 */
using Xunit;

public class YoumuTests
{
    [Fact]
    public void MyonFollowsSwapsAndTheBladesClearTheirBullets()
    {
        Host host = Play.Game("Youmu");
        GameController game = Play.Board(2, 4);
        host.Click(2, 3);
        Assert.Equal("youmu2", host.Cell(2, 3));
        Assert.Equal("myon", host.Cell(2, 4));
        Assert.Equal(1, game.player.bullets);
        host.Press("EndTurn");
        Play.Board();
        host.Press("Q");
        Assert.Equal("myon", host.Cell(2, 3));
        Assert.Equal("youmu2", host.Cell(2, 4));
        host.Press("EndTurn");
        // Bullets go at (1,3), (1,4), (1,5) and the far (5,5). The count goes from 1 to 5, so all
        // four are counted.
        Play.Board(1, 3, 1, 4, 1, 5, 5, 5);
        host.Press("W");
        host.Click(1, 4);
        Assert.Equal(5, game.player.bullets);
        Assert.Equal(".", host.Cell(5, 5));
    }

    [Fact]
    public void MyonClearsItsNeighboursAtTheEndOfTurnAndSixRealmsRepeatsOnFiveClears()
    {
        Host host = Play.Game("Youmu");
        GameController game = Play.Board(3, 5);
        host.Press("EndTurn");
        Assert.Equal(1, game.player.bullets);

        Play.Board(5, 5, 6, 4, 5, 6);
        Play.Ghost(6, 5);
        Play.Ghost(6, 6);
        Play.Ghost(0, 0);
        host.Press("E");
        // The count rises by six, from 1 to 7, and no ghost is left anywhere, including the one at
        // (0,0).
        Assert.Equal(7, game.player.bullets);
        Assert.Empty(Play.Units<Ghost>());
    }
}
