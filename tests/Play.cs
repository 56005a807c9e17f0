using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its objects in static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program through the example's host, as a player would, and sets up boards.
/// </summary>
public static class Play
{
    /// <summary>
    /// A returning player (the tutorial was seen) with these settings, e.g. "ConfirmSetting", 1.
    /// </summary>
    public static Host Start(params object[] settings)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("NotNew", 1);
        for (int i = 0; i < settings.Length; i += 2)
        {
            PlayerPrefs.SetInt((string)settings[i], (int)settings[i + 1]);
        }
        return new Host();
    }

    public static Host Game(string character, params object[] settings)
    {
        Host host = Start(settings);
        host.Press("Start");
        host.Press(character);
        Assert.Equal(3, host.scene);
        return host;
    }

    public static GameController Controller()
    {
        return GameObject.Find("GameController").GetComponent<GameController>();
    }

    /// <summary>
    /// Takes every bullet and ghost off the board, then puts a bullet on each cell given as row,
    /// column.
    /// </summary>
    public static GameController Board(params int[] bullets)
    {
        GameController game = Controller();
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                if (game.GetSpace(i, j).GetUnit() is Danmaku || game.GetSpace(i, j).GetUnit() is Ghost)
                {
                    game.GetSpace(i, j).SetUnit(null);
                }
            }
        }
        for (int i = 0; i < bullets.Length; i += 2)
        {
            new Danmaku(game.GetSpace(bullets[i], bullets[i + 1]), game.player);
        }
        return game;
    }

    public static Ghost Ghost(int row, int column)
    {
        GameController game = Controller();
        return new Ghost(game.GetSpace(row, column), game.player, new System.Random());
    }

    public static List<T> Units<T>() where T : Unit
    {
        List<T> units = new List<T>();
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                if (Controller().GetSpace(i, j).GetUnit() is T unit)
                {
                    units.Add(unit);
                }
            }
        }
        return units;
    }
}
