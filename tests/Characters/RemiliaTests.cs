using Xunit;

public class RemiliaTests
{
    [Fact]
    public void MistGungnirAndCastleClearTheirBullets()
    {
        // the mist costs a life, and fate then clears twice whatever the life: two ghosts on an
        // odd turn
        Host host = Play.Game("Remilia");
        GameController game = Play.Board();
        Play.Ghost(0, 0);
        Play.Ghost(6, 6);
        host.Press("W");
        host.Press("EndTurn");
        Assert.Equal(2, game.player.GetHealth());
        Assert.Equal(2, game.player.bullets);

        Play.Board(1, 3, 0, 2, 0, 4);
        host.Press("Q");
        host.Click(2, 3);
        Assert.Equal(5, game.player.bullets);
        Play.Board();
        host.Press("EndTurn");

        Play.Board(2, 2, 2, 4, 4, 2, 4, 4);
        int before = game.player.bullets;
        host.Press("E");
        Assert.Equal(4, game.player.bullets - before);
    }

    [Fact]
    public void FateClearsAtOneLifeAndTheCastleTradesCooldownForLife()
    {
        Host host = Play.Game("Remilia");
        GameController game = Play.Board(3, 2);
        host.Press("EndTurn");
        // one life left on an even turn: two bullets go
        Play.Board(3, 2, 0, 0, 6, 6);
        host.Press("EndTurn");
        Assert.Equal(1, game.player.GetHealth());
        Assert.Equal(2, game.player.bullets);

        Play.Board(2, 2, 2, 3, 2, 4, 3, 2, 3, 4, 4, 2, 4, 3, 4, 4, 0, 0, 0, 1);
        host.Press("E");
        Assert.Equal(2, game.player.GetHealth());
        Assert.Equal(10, game.player.skills["E"].cooldown);
    }
}
