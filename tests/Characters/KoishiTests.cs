using Xunit;

public class KoishiTests
{
    [Fact]
    public void LabyrinthRoseGardenAndIdClearTheirBullets()
    {
        Host host = Play.Game("Koishi");
        GameController game = Play.Board(0, 3);
        host.Press("Q");
        Assert.Equal("koishi2", host.Cell(2, 3));
        Assert.Equal(1, game.player.bullets);
        Play.Board();
        host.Press("EndTurn");
        Play.Board(0, 3, 4, 3);
        host.Press("W");
        Assert.Equal(3, game.player.bullets);
        Play.Board();
        host.Press("EndTurn");
        Play.Board(1, 2, 3, 4);
        host.Press("E");
        Assert.Equal(5, game.player.bullets);
    }

    [Fact]
    public void EachSkillActsOnItsOwnWhileOffCooldown()
    {
        Host host = Play.Game("Koishi");
        GameController game = Play.Board(3, 6);
        // a move that changes direction casts Q: the first bullet that way is cleared and she
        // moves again
        host.Click(3, 4);
        Assert.Equal("koishi2", host.Cell(3, 5));
        Assert.Equal(1, game.player.bullets);
        Assert.Equal(0, game.player.skills["Q"].cooldown);

        // W pulls the bullets in line and clears those that became adjacent, before they attack
        Play.Board(1, 5);
        host.Press("EndTurn");
        Assert.Equal(2, game.player.bullets);
        Assert.Equal(3, game.player.GetHealth());

        // a skill used this turn arms E for the end of the next turn
        Play.Board();
        host.Press("Q");
        host.Press("EndTurn");
        Assert.Equal("red_koishi", host.Cell(3, 6));
        Play.Board(2, 5, 4, 5);
        host.Press("EndTurn");
        Assert.Equal(4, game.player.bullets);
    }
}
