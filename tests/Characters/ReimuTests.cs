/*
 * Checks Reimu's skills and her status by the bullets count, life, Enemy units and the names
 * host.Cell gives, ending turns on boards set by Play.Board.
 */
using Xunit;

public class ReimuTests
{
    [Fact]
    public void NeedleSealAndHeavenClearTheirBullets()
    {
        Host host = Play.Game("Reimu");
        GameController game = Play.Board(1, 3, 0, 3);
        host.Press("Q");
        host.Click(2, 3);
        Assert.Equal(2, game.player.bullets);
        host.Press("EndTurn");
        Play.Board(4, 4, 5, 5, 6, 6, 0, 0);
        host.Press("W");
        Assert.Equal(5, game.player.bullets);
        Assert.Equal("danmaku", host.Cell(6, 6));
        host.Press("EndTurn");
        // Eight pairs surround (3, 3); E should raise the bullets count from 5 to 13, one per
        // pair, and leave an orb at (3, 3).
        Play.Board(2, 2, 2, 3, 2, 4, 3, 2, 3, 4, 4, 2, 4, 3, 4, 4);
        host.Press("E");
        Assert.Equal(13, game.player.bullets);
        Assert.Equal("orb", host.Cell(3, 3));
    }

    [Fact]
    public void AGrazeOrHitGrantsFantasyHeavenWhichExplodesTheNextSkillAndDoesNotStack()
    {
        Host host = Play.Game("Reimu");
        GameController game = Play.Board(1, 3);
        host.Click(2, 3);
        host.Press("EndTurn");
        Assert.Equal("orb", host.Cell(2, 3));

        // a hit while the status is on explodes the nearest bullet instead
        Play.Board(2, 2, 6, 5, 6, 6);
        host.Press("EndTurn");
        Assert.Equal(2, game.player.GetHealth());
        Assert.Equal(4, game.player.bullets);
        Assert.Empty(Play.Units<Enemy>());

        Play.Board(0, 3, 0, 2, 0, 4);
        host.Press("Q");
        host.Click(1, 3);
        // Q on (1, 3) with three pairs in column 0 should take the count from 4 to 7 and show
        // reimu2 at (2, 3).
        Assert.Equal(7, game.player.bullets);
        Assert.Equal("reimu2", host.Cell(2, 3));
    }
}
