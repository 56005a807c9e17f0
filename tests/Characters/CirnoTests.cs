/*
 * Plays Cirno's three skills through host.Press and host.Click on boards set by Play.Board,
 * checking the bullets count, the names host.Cell gives and the Help text in host.Screen.
 */
using Xunit;

public class CirnoTests
{
    [Fact]
    public void IceSnowmanAndLaserClearTheirBullets()
    {
        Host host = Play.Game("Cirno");
        GameController game = Play.Board(2, 3, 1, 3, 0, 2);
        host.Press("W");
        host.Click(2, 3);
        Assert.Equal("cirno2", host.Cell(0, 3));
        Assert.Equal(3, game.player.bullets);
        host.Press("EndTurn");
        Play.Board(2, 1, 3, 0, 4, 3, 3, 6);
        host.Press("E");
        host.Click(1, 3);
        Assert.Equal(6, game.player.bullets);
        Assert.Equal("danmaku", host.Cell(3, 0));
        host.Press("EndTurn");

        int cleared = 0;
        // Each pass fills the board, stores the bullets count, presses Q and keeps only the rise,
        // so the assert reads the third pass; two EndTurns on empty boards follow every pass.
        for (int use = 1; use <= 3; use++)
        {
            Fill(game);
            cleared = game.player.bullets;
            host.Press("Q");
            cleared = game.player.bullets - cleared;
            Play.Board();
            host.Press("EndTurn");
            Play.Board();
            host.Press("EndTurn");
        }
        // the third use has three targets, one of which may be Cirno's own cell
        Assert.True(cleared >= 2);
    }

    [Fact]
    public void PerfectIceGainsATargetWithEachUse()
    {
        Host host = Play.Game("Cirno");
        host.Press("Help");
        host.Press("Q");
        Assert.Contains("Number of targets: 1", host.Screen());
        host.Press("Help");
        host.Press("Q");
        host.Press("Help");
        host.Press("Q");
        Assert.Contains("Number of targets: 2", host.Screen());
    }

    /// <summary>
    /// Resets to an empty board and gives every cell of the 0 to 6 range that GetUnit reports empty
    /// a Danmaku, so none in that range is left vacant.
    /// </summary>
    private static void Fill(GameController game)
    {
        Play.Board();
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                if (game.GetSpace(i, j).GetUnit() == null)
                {
                    new Danmaku(game.GetSpace(i, j), game.player);
                }
            }
        }
    }
}
