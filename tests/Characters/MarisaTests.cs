/*
 * Checks Marisa's skills by the bullets count, host.Cell and host.Screen; the second test sets
 * player.bullets by hand, to 8 and then 18, so each action carries the count past 10 and then 20.
 */
using Xunit;

public class MarisaTests
{
    [Fact]
    public void SparkBeltAndDiskClearTheirBullets()
    {
        Host host = Play.Game("Marisa");
        GameController game = Play.Board(0, 2, 1, 4, 2, 3, 5, 3);
        host.Press("Q");
        host.Click(2, 3);
        Assert.Equal(3, game.player.bullets);
        Assert.Equal("danmaku", host.Cell(5, 3));
        host.Press("EndTurn");
        Play.Board(1, 1, 5, 5, 3, 6);
        host.Press("W");
        host.Click(1, 1);
        Assert.Equal(6, game.player.bullets);
        host.Press("EndTurn");
        Play.Board(0, 0);
        host.Press("E");
        Assert.Equal(7, game.player.bullets);
        Assert.Contains("Q: 7", host.Screen());
    }

    [Fact]
    public void EveryTenthClearCastsAFreeSolarDiskAfterTheSkillOrGraze()
    {
        Host host = Play.Game("Marisa");
        GameController game = Play.Board(1, 3, 2, 3, 6, 6);
        // From 8, Q on (2, 3) with three pairs should end at 11, with (6, 6) emptied and Q's
        // cooldown read as 9.
        game.player.bullets = 8;
        host.Press("Q");
        host.Click(2, 3);
        Assert.Equal(11, game.player.bullets);
        Assert.Equal(".", host.Cell(6, 6));
        Assert.Equal(9, game.player.skills["Q"].cooldown);
        host.Press("EndTurn");

        // From 18, a plain click with two pairs should reach 21 once the turn ends.
        game.player.bullets = 18;
        Play.Board(1, 3, 6, 6);
        host.Click(2, 3);
        host.Press("EndTurn");
        Assert.Equal(21, game.player.bullets);
    }
}
