/*
 * Plays games to the game over screen and checks its text, the saved records and per-character
 * totals, and the leaderboard caps written to Console.Error. PlayUntilOver fixes the final turn,
 * so each number follows from its argument.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameOverTests
{
    // Grazes once for 2 clears, idles until the turn given, then takes three hits.
    private static void PlayUntilOver(Host host, int lastTurn)
    {
        Play.Board(1, 3);
        host.Click(2, 3);
        host.Press("EndTurn");
        // Turn 1 ends at the first EndTurn, and this idles turns 2 to lastTurn - 3. For lastTurn
        // 6, that is turns 2 and 3, leaving hits on 4, 5 and 6.
        for (int turn = 2; turn < lastTurn - 2; turn++)
        {
            Play.Board();
            host.Press("EndTurn");
        }
        // A bullet at (2,2), beside the player at (2,3), hits each turn until the game leaves
        // scene 3.
        while (host.scene == 3)
        {
            Play.Board(2, 2);
            host.Press("EndTurn");
        }
    }

    [Fact]
    public void GameOverShowsTheGameAndKeepsTheRecords()
    {
        Host host = Play.Game("Reimu");
        PlayUntilOver(host, 6);
        Assert.Contains("You survived 6 turns\nFinal Clear: 2", host.Screen());
        host.Press("Restart");
        Assert.Equal(3, host.scene);
        Assert.IsType<Reimu>(Play.Controller().player);
        PlayUntilOver(host, 4);
        // The best turn keeps 6 over the later 4. The totals add both games: 6 + 4 = 10 turns and
        // 2 + 2 = 4 clears.
        Assert.Equal(6, PlayerPrefs.GetInt("ReimuTurn"));
        Assert.Equal(2, PlayerPrefs.GetInt("ReimuClear"));
        Assert.Equal(2, PlayerPrefs.GetInt("ReimuGameCount"));
        Assert.Equal(10, PlayerPrefs.GetInt("ReimuTotalTurn"));
        Assert.Equal(4, PlayerPrefs.GetInt("ReimuTotalClear"));
        host.Press("Menu");
        Assert.Equal(1, host.scene);
    }

    [Fact]
    public void TheLeaderboardGetsTheTurnAndClearCappedAt999And9999()
    {
        Host host = Play.Game("Marisa");
        Play.Controller().player.bullets = 12000;
        // Statistics are written to Console.Error. It is restored in finally so that later tests
        // use the usual stream even if this one fails.
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            // 1001 turns and 12000 + 2 clears both pass the caps.
            PlayUntilOver(host, 1001);
        }
        finally
        {
            Console.SetError(error);
        }
        Assert.Contains("statistic Marisa1Turn = 999\nstatistic Marisa1Clear = 9999\n", log.ToString());
    }
}
