/*
 * Plays Utsuho's three skills, reading the bullets count as a rise over before, along with
 * host.Cell names and the Help screen. The first and third tests count skill uses: the first makes
 * five before an upgraded W, and the third makes five, four Q and one E, before the second E.
 */
using Xunit;

public class UtsuhoTests
{
    [Fact]
    public void GeyserFallAndSunClearTheirBulletsAndTheSixthSkillIsUpgraded()
    {
        Host host = Play.Game("Utsuho");
        GameController game = Play.Board(1, 3, 0, 3);
        host.Press("Q");
        host.Click(2, 3);
        Assert.Equal("danmaku", host.Cell(1, 3));
        host.Press("EndTurn");
        // After EndTurn, both (1, 3), where a danmaku stood, and (0, 3) should read ".".
        Assert.Equal(".", host.Cell(1, 3));
        Assert.Equal(".", host.Cell(0, 3));

        Play.Board(1, 1);
        int before = game.player.bullets;
        host.Press("W");
        host.Click(1, 1);
        Assert.Equal(1, game.player.bullets - before);
        Play.Board();
        host.Press("EndTurn");
        Play.Board(0, 0, 0, 1, 1, 0, 2, 2);
        host.Press("W");
        // The rise over before goes from 1 to 5: the second W, with four pairs laid, adds four.
        Assert.Equal(5, game.player.bullets - before);
        Play.Board();
        host.Press("EndTurn");

        Play.Board();
        host.Press("E");
        host.Click(1, 5);
        Assert.Equal("sun_fragment", host.Cell(1, 5));
        host.Press("EndTurn");
        Play.Board(0, 5, 2, 6);
        host.Press("E");
        Assert.Equal(7, game.player.bullets - before);
        Assert.Equal("sun_fragment", host.Cell(2, 6));

        host.Press("Help");
        host.Press("W");
        Assert.Contains("Clear a 3*3 square.", host.Screen());
        // Five skills have been used by now, Q, W twice and E twice, and the Help text for W reads
        // the 3*3 square.
        Assert.Contains("Skill used: 5/5", host.Screen());
        host.Press("Help");
        Play.Board();
        host.Press("EndTurn");
        Play.Board(5, 0, 6, 2);
        host.Press("W");
        host.Click(5, 1);
        // The sixth use, W on (5, 1) with pairs (5, 0) and (6, 2), takes the rise from 7 to 9.
        Assert.Equal(9, game.player.bullets - before);
    }

    [Fact]
    public void TheSunExplodesAroundItselfWhenNotGrown()
    {
        Host host = Play.Game("Utsuho");
        Play.Board();
        host.Press("E");
        host.Click(0, 0);
        host.Press("EndTurn");
        Play.Board();
        host.Press("E");
        Assert.Equal("sun_fragment", host.Cell(0, 1));
        Play.Board();
        host.Press("EndTurn");
        GameController game = Play.Board(0, 2, 2, 1);
        host.Press("EndTurn");
        Assert.Empty(Play.Units<SunFragment>());
        Assert.Equal(2, game.player.bullets);
    }

    [Fact]
    public void TheUpgradedSunHitsUtsuhoWhenOnlyItsSecondNewRingReachesHer()
    {
        Host host = Play.Game("Utsuho");
        GameController game = Play.Board();
        for (int i = 0; i < 4; i++)
        {
            host.Press("Q");
            host.Click(2, 3);
            Play.Board();
            host.Press("EndTurn");
        }
        host.Press("E");
        host.Click(3, 1);
        Play.Board();
        host.Press("EndTurn");
        Play.Board();
        host.Press("E");
        Assert.Equal("sun_fragment", host.Cell(3, 2));
        host.Press("EndTurn");
        Assert.Equal(2, game.player.GetHealth());
    }
}
