/*
 * Drives Mima's selection skills with a skill key, clicks on cells and the Confirm button, then
 * checks the bullets count, Ghost units, host.Cell marks and the labels host.ButtonLabels lists.
 */
using Xunit;

public class MimaTests
{
    [Fact]
    public void DanceJudgementAndRevelationClearBulletsAndLeaveGhostsOnEmptyCells()
    {
        Host host = Play.Game("Mima");
        GameController game = Play.Board(1, 1, 5, 5);
        host.Press("Q");
        host.Click(2, 2);
        host.Click(4, 4);
        host.Press("Confirm");
        // With pairs at (1, 1) and (5, 5), Q on (2, 2) and (4, 4) should give 2 bullets and four
        // Ghost units.
        Assert.Equal(2, game.player.bullets);
        Assert.Equal(4, Play.Units<Ghost>().Count);
        Play.Board();
        host.Press("EndTurn");

        Play.Board(3, 5, 1, 3);
        host.Press("W");
        host.Click(3, 6);
        host.Click(0, 3);
        host.Press("Confirm");
        Assert.Equal(4, game.player.bullets);
        Assert.Equal(4, Play.Units<Ghost>().Count);
        Play.Board();
        host.Press("EndTurn");

        Play.Board(2, 2);
        host.Press("E");
        host.Click(0, 0);
        host.Click(0, 6);
        host.Click(6, 0);
        host.Press("Confirm");
        Assert.Equal(5, game.player.bullets);
        Assert.Equal(9, Play.Units<Ghost>().Count);
    }

    [Fact]
    public void SelectionsKeepToTheirRules()
    {
        Host host = Play.Game("Mima");
        Play.Board();
        // two places at most
        host.Press("Q");
        host.Click(1, 1);
        host.Click(5, 5);
        host.Click(1, 5);
        // After a third click, (0, 0) beside the first place reads ".*" and (0, 4) beside the
        // third reads ".".
        Assert.Equal(".", host.Cell(0, 4));
        Assert.Equal(".*", host.Cell(0, 0));
        // a place that shares no row or column with Mima is left out
        host.Press("W");
        host.Click(1, 1);
        Assert.DoesNotContain("Confirm", host.ButtonLabels());
        host.Click(3, 5);
        Assert.Equal(".*", host.Cell(3, 4));
        // only corners, and three of them
        host.Press("E");
        host.Click(0, 0);
        host.Click(1, 1);
        host.Click(6, 6);
        // (1, 1) is not a corner, so only two corners are picked and Confirm stays off the labels
        // until (0, 6) adds a third.
        Assert.DoesNotContain("Confirm", host.ButtonLabels());
        host.Click(0, 6);
        Assert.Contains("Confirm", host.ButtonLabels());
    }
}
