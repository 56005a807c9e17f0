/*
 * Starts each game with Play.Game, sets cells with Play.Board, whose arguments come in coordinate
 * pairs, plays with host.Press and host.Click, and checks life, the bullets count, the units left
 * and host.scene.
 */
using Xunit;

public class AllyTests
{
    [Fact]
    public void AnAttackFromTheDirectionMovedIsGrazedForTwoClears()
    {
        Host host = Play.Game("Reimu");
        GameController game = Play.Board(1, 3);
        host.Click(2, 3);
        host.Press("EndTurn");
        Assert.Equal(3, game.player.GetHealth());
        Assert.Equal(2, game.player.bullets);
    }

    [Fact]
    public void AttacksFromElsewhereCostOneLifeInAllAndNothingSpawns()
    {
        Host host = Play.Game("Reimu");
        GameController game = Play.Board(3, 2, 3, 4, 4, 3);
        host.Press("EndTurn");
        Assert.Equal(2, game.player.GetHealth());
        Assert.Empty(Play.Units<Enemy>());
    }

    [Fact]
    public void AtZeroLifeTheGameOverSceneOpens()
    {
        Host host = Play.Game("Reimu");
        // Three rounds each lay the pair (3, 2) and end the turn: host.scene reads 3 before each
        // EndTurn and 4 after the third.
        for (int turn = 0; turn < 3; turn++)
        {
            Assert.Equal(3, host.scene);
            Play.Board(3, 2);
            host.Press("EndTurn");
        }
        Assert.Equal(4, host.scene);
    }

    [Fact]
    public void ABombFollowsNitorisMoveAndDiesToOneHit()
    {
        Host host = Play.Game("Nitori");
        Play.Board();
        host.Press("Q");
        host.Click(0, 3);
        Assert.Equal("bomb", host.Cell(0, 3));
        host.Press("EndTurn");
        Play.Board();
        // Clicking (3, 2) should move the bomb from (0, 3) to (0, 2), a step of one in the second
        // coordinate.
        host.Click(3, 2);
        Assert.Equal("bomb", host.Cell(0, 2));
        Play.Board(1, 2);
        host.Press("EndTurn");
        Assert.Empty(Play.Units<Bomb>());
    }
}
