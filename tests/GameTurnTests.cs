/*
 * Checks a game turn from the player's side through the host: moves, the spawn table, cooldowns,
 * the three turn settings, the help panel, and restart and quit. Each test starts a fresh Reimu
 * game, and the settings go in as prefs before the game opens.
 */
using Xunit;

public class GameTurnTests
{
    [Fact]
    public void AMoveTakesOnlyAnAdjacentEmptyCellAndThenTheSkillsWait()
    {
        Host host = Play.Game("Reimu");
        Play.Board(2, 3);
        // (3,5) is two cells away and (2,3) holds a bullet, so neither click moves Reimu off
        // (3,3), and Q stays offered.
        host.Click(3, 5);
        host.Click(2, 3);
        Assert.Equal("reimu2", host.Cell(3, 3));
        Assert.Contains("Q", host.ButtonLabels());
        host.Click(3, 4);
        Assert.Equal("reimu2", host.Cell(3, 4));
        // After a move, the skill buttons are gone until the turn ends.
        Assert.DoesNotContain("Q", host.ButtonLabels());
        Assert.Contains("Turn: 1", host.Screen());
        host.Press("EndTurn");
        Assert.Contains("Q", host.ButtonLabels());
    }

    [Fact]
    public void EndTurnSpawnsByTheTurnTable()
    {
        Host host = Play.Game("Reimu");
        Play.Board();
        host.Press("EndTurn");
        Assert.Equal(2, Play.Units<Danmaku>().Count);
        Assert.Single(Play.Units<Ghost>());
        // Forty more end turns, each after a wipe, so the counts are only what turn 41's end
        // spawned.
        for (int turn = 2; turn <= 41; turn++)
        {
            Play.Board();
            host.Press("EndTurn");
        }
        Assert.Equal(6, Play.Units<Danmaku>().Count);
        Assert.Equal(3, Play.Units<Ghost>().Count);
    }

    [Fact]
    public void ASkillsCooldownShowsOnItsButtonAndBlocksIt()
    {
        Host host = Play.Game("Reimu");
        host.Press("W");
        host.Press("EndTurn");
        Assert.Contains("W: 3", host.Screen());
        Assert.DoesNotContain("W", host.ButtonLabels());
    }

    [Fact]
    public void WithConfirmMoveASkillShowsItsPreviewAndActsOnConfirm()
    {
        Host host = Play.Game("Reimu", "ConfirmSetting", 1);
        Play.Board(1, 3);
        host.Press("Q");
        host.Click(2, 3);
        // A trailing * marks a previewed cell. Nothing is cleared until Confirm.
        Assert.Equal("danmaku*", host.Cell(1, 3));
        Assert.Equal(".*", host.Cell(0, 3));
        host.Press("Confirm");
        Assert.Equal(".", host.Cell(1, 3));
        host.Press("EndTurn");
        Assert.Contains("Turn: 2", host.Screen());

        // Ending the turn also waits for Confirm: the turn stays 2 until it is pressed.
        host.Press("EndTurn");
        Assert.Contains("Turn: 2", host.Screen());
        host.Press("Confirm");
        Assert.Contains("Turn: 3", host.Screen());
    }

    [Fact]
    public void WithQuickCastClickingTheHighlightedCellAgainActs()
    {
        Host host = Play.Game("Reimu", "ConfirmSetting", 1, "QuickConfirmSetting", 1);
        Play.Board(1, 3);
        host.Press("Q");
        // The first click on (1,3) only previews, and a second click on the same cell acts.
        host.Click(1, 3);
        Assert.Equal("danmaku*", host.Cell(1, 3));
        host.Click(1, 3);
        Assert.Equal(".", host.Cell(1, 3));
    }

    [Fact]
    public void WithAutoEndTurnTheTurnEndsAfterTheMoveOrSkill()
    {
        Host host = Play.Game("Reimu", "EndTurnSetting", 1);
        Play.Board();
        // The move alone ends turn 1, and W alone ends turn 2.
        host.Click(3, 4);
        Assert.Contains("Turn: 2", host.Screen());
        host.Press("W");
        Assert.Contains("Turn: 3", host.Screen());
    }

    [Fact]
    public void TheHelpPanelShowsThePassiveAndEachSkillThenGivesTheGameBack()
    {
        Host host = Play.Game("Reimu");
        host.Press("Help");
        Assert.Contains("Passive: Hit or Graze grants fantasy heaven status", host.Screen());
        host.Press("Q");
        Assert.Contains("Demon Sealing Needle\n\nClear the first 2 bullets in the direction. cd: 2", host.Screen());
        // Help pressed again closes the panel, and Q then casts as a skill again.
        host.Press("Help");
        Assert.DoesNotContain("Demon Sealing Needle", host.Screen());
        Play.Board(1, 3);
        host.Press("Q");
        host.Click(2, 3);
        Assert.Equal(".", host.Cell(1, 3));
    }

    [Fact]
    public void RestartOpensANewGameAndQuitOpensCharacterSelect()
    {
        Host host = Play.Game("Reimu");
        Play.Board();
        host.Press("EndTurn");
        host.Press("Restart");
        Assert.Equal(3, host.scene);
        // Restart opens a new game at turn 1.
        Assert.Contains("Turn: 1", host.Screen());
        host.Press("Quit");
        Assert.Equal(2, host.scene);
    }
}
