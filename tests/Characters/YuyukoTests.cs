/*
 * Plays Yuyuko through the host. Her three skills are checked by clear count, life and position,
 * and the second test covers ghosts and a refused Gluttony.
 */
using Xunit;

public class YuyukoTests
{
    [Fact]
    public void NapBlossomAndGluttonyClearTheirBullets()
    {
        Host host = Play.Game("Yuyuko");
        GameController game = Play.Board(1, 0, 1, 3);
        host.Press("Q");
        // a ghost at the end of each of the eight lines, one a line, each exploding
        Assert.Equal(10, game.player.bullets);
        host.Press("EndTurn");
        Play.Board(2, 2, 4, 4);
        host.Press("W");
        Assert.Equal(12, game.player.bullets);
        host.Press("EndTurn");
        // This end of turn costs one life, 3 to 2, and leaves no Enemy on the board.
        Assert.Equal(2, game.player.GetHealth());
        Assert.Empty(Play.Units<Enemy>());
        Play.Board(2, 3);
        host.Press("E");
        host.Click(2, 3);
        Assert.Equal("yuyuko2", host.Cell(2, 3));
        // Eating the bullet at (2,3) moves Yuyuko there and brings life back to 3.
        Assert.Equal(3, game.player.GetHealth());
    }

    [Fact]
    public void GhostsDoNoHarmAndGluttonyNeedsAnAdjacentBullet()
    {
        Host host = Play.Game("Yuyuko");
        GameController game = Play.Board();
        Play.Ghost(3, 2);
        host.Press("EndTurn");
        // A ghost next to Yuyuko at (3,3) takes no life.
        Assert.Equal(3, game.player.GetHealth());

        Play.Board(0, 0);
        host.Press("E");
        host.Click(0, 0);
        // With no bullet beside Yuyuko, E is refused. No cooldown is spent, and Q is still
        // offered.
        Assert.Equal(0, game.player.skills["E"].cooldown);
        Assert.Contains("Q", host.ButtonLabels());
    }
}
