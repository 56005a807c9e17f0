/*
 * Plays Flandre through host.Press and host.Click on boards laid by Play.Board, checking the
 * bullets count, which cells hold units and the number of Decoy units as turns end.
 */
using Xunit;

public class FlandreTests
{
    [Fact]
    public void LaevateinDashNoneAndDecoysClearTheirBullets()
    {
        Host host = Play.Game("Flandre");
        GameController game = Play.Board(1, 2, 2, 3, 3, 4);
        host.Press("Q");
        host.Click(2, 3);
        Assert.Equal(3, game.player.bullets);
        Assert.Equal("brutal_flandre", host.Cell(3, 3));
        host.Press("EndTurn");
        Play.Board(2, 3, 1, 3, 2, 2);
        host.Click(2, 3);
        Assert.Equal("brutal_flandre", host.Cell(2, 3));
        Assert.Equal(6, game.player.bullets);
        host.Press("EndTurn");
        // Each round lays three pairs and is expected to add three: 3 after Q, 6 after the plain
        // click, 9 after E on the middle of (4, 4), (5, 5) and (6, 6).
        Play.Board(4, 4, 5, 5, 6, 6);
        host.Press("E");
        host.Click(5, 5);
        Assert.Equal(9, game.player.bullets);
        host.Press("EndTurn");
        Play.Board();
        host.Press("W");
        Assert.Equal(3, Play.Units<Decoy>().Count);
    }

    [Fact]
    public void TheZoneLastsTwoTurnsTheDecoysOneAndThePassiveUntilTheEndOfNextTurn()
    {
        Host host = Play.Game("Flandre");
        GameController game = Play.Board();
        host.Press("E");
        host.Click(1, 1);
        host.Press("EndTurn");
        // E was aimed at (1, 1): its neighbour (0, 0) should hold a unit after this EndTurn and be
        // empty after the next.
        Assert.False(game.GetSpace(0, 0).IsEmpty());
        Play.Board();
        host.Press("W");
        host.Press("EndTurn");
        Assert.True(game.GetSpace(0, 0).IsEmpty());
        Assert.Equal(3, Play.Units<Decoy>().Count);
        Play.Board();
        host.Press("EndTurn");
        Assert.Empty(Play.Units<Decoy>());

        // no skill, hit or graze since the turn before last: a bullet blocks the move again
        Play.Board(2, 3);
        host.Click(2, 3);
        Assert.Equal("flandre2", host.Cell(3, 3));
    }
}
