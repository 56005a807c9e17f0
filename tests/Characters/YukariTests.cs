/*
 * Plays Yukari through the host. The first test traces the running clear count over a first cast
 * of each skill and a later cast with no click. The second checks a move across the board edge,
 * the hit it shields, and a pending rift that takes a hit away.
 */
using Xunit;

public class YukariTests
{
    [Fact]
    public void StonesIntersectionAndRiftClearTheirBullets()
    {
        Host host = Play.Game("Yukari");
        GameController game = Play.Board(2, 2, 2, 3);
        host.Press("Q");
        host.Click(2, 3);
        // The first stone empties its cell yet adds nothing to the count.
        Assert.Equal(".", host.Cell(2, 3));
        Assert.Equal(0, game.player.bullets);
        host.Press("EndTurn");
        Play.Board(4, 4, 4, 3);
        host.Press("Q");
        host.Click(4, 3);
        Assert.Equal(4, game.player.bullets);
        Play.Board();
        host.Press("EndTurn");

        Play.Board(2, 2);
        host.Press("W");
        host.Click(2, 2);
        Assert.Equal(5, game.player.bullets);
        Play.Board();
        host.Press("EndTurn");
        Play.Board(0, 6);
        host.Press("E");
        host.Click(0, 6);
        Assert.Equal(6, game.player.bullets);
        Play.Board();
        host.Press("EndTurn");
        Play.Board(2, 0, 5, 2, 2, 6);
        // W is pressed with no click this time and adds three, from 6 to 9, one per bullet placed.
        host.Press("W");
        Assert.Equal(9, game.player.bullets);
        Play.Board();
        host.Press("EndTurn");
        Play.Board(0, 0, 1, 0, 1, 5);
        // E also acts with no click. It adds three more, 9 to 12, and puts Yukari on (0,6), the
        // cell clicked for the first E.
        host.Press("E");
        Assert.Equal(12, game.player.bullets);
        Assert.Equal("yukari2", host.Cell(0, 6));
    }

    [Fact]
    public void CrossingTheBorderGivesImmunityAndAPendingRiftDodgesAHit()
    {
        Host host = Play.Game("Yukari");
        GameController game = Play.Board();
        // Walks left from (3,3) to (3,0). The board is wiped before each move so the target cell
        // is empty.
        for (int column = 2; column >= 0; column--)
        {
            host.Click(3, column);
            Play.Board();
            host.Press("EndTurn");
            Play.Board();
        }
        // From column 0, a click on column 6 moves Yukari across the edge.
        host.Click(3, 6);
        Assert.Equal("yukari2", host.Cell(3, 6));
        Play.Board(3, 5, 2, 6);
        host.Press("EndTurn");
        // The turn right after the crossing takes no hit, and life stays 3.
        Assert.Equal(3, game.player.GetHealth());
        Play.Board(3, 5);
        host.Press("EndTurn");
        Assert.Equal(2, game.player.GetHealth());

        Play.Board();
        host.Press("E");
        host.Click(0, 0);
        host.Press("EndTurn");
        Play.Board();
        host.Press("EndTurn");
        Play.Board(3, 5);
        host.Press("EndTurn");
        // With the rift pending at (0,0), the hit is dodged: life stays 2 and Yukari ends on
        // (0,0).
        Assert.Equal(2, game.player.GetHealth());
        Assert.Equal("yukari2", host.Cell(0, 0));
    }
}
