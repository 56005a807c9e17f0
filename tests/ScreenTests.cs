/*
 * Walks the screens outside a game through the host. It covers the tutorial on first launch, the
 * menu buttons, each option, saving the settings, and the tutorial's page bounds. Scenes are
 * checked by number: 1 menu, 2 character select, 5 options, 6 tutorial, 7 about.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void TheFirstLaunchOpensTheTutorialOnlyOnce()
    {
        // With every pref wiped, the host counts as a first launch and opens the tutorial.
        PlayerPrefs.DeleteAll();
        Host host = new Host();
        Assert.Equal(6, host.scene);
        host.Press("Back");
        Assert.Equal(1, host.scene);
        // A new host on the same prefs opens the menu directly.
        Assert.Equal(1, new Host().scene);
    }

    [Fact]
    public void MenuButtonsOpenTheirScenes()
    {
        Host host = Play.Start();
        host.Press("Options");
        Assert.Equal(5, host.scene);
        host.Press("Back");
        host.Press("Tutorial");
        Assert.Equal(6, host.scene);
        host.Press("Back");
        host.Press("About");
        Assert.Equal(7, host.scene);
        // A fresh host starts again at the menu for the Start check.
        host = Play.Start();
        host.Press("Start");
        Assert.Equal(2, host.scene);
    }

    [Fact]
    public void EachOptionFlipsItsSettingAndTextAtOnce()
    {
        Host host = Play.Start();
        host.Press("Options");
        Assert.Contains("Auto End Turn: off", host.Screen());
        string[] labels = { "EndTurn", "Confirm", "QuickCast", "Music", "SoundEffect" };
        string[] texts = { "Auto End Turn: on", "Confirm Move: on", "Quick Cast: on", "Music: off", "Sound Effect: off" };
        string[] keys = { "EndTurnSetting", "ConfirmSetting", "QuickConfirmSetting", "Audio", "SoundEffect" };
        for (int i = 0; i < labels.Length; i++)
        {
            host.Press(labels[i]);
            Assert.Contains(texts[i], host.Screen());
            // The first three settings turn on and store 1. Music and Sound Effect turn off and
            // store 0.
            Assert.Equal(i < 3 ? 1 : 0, PlayerPrefs.GetInt(keys[i]));
        }
        host.Press("Language");
        Assert.Contains("Language: Chinese", host.Screen());
        host.Press("Language");
        Assert.Contains("Language: English", host.Screen());
    }

    [Fact]
    public void MusicStopsAndRestartsTheMenuMusicAtOnce()
    {
        Host host = Play.Start();
        host.Press("Options");
        AudioSource bgm = GameObject.Find("AudioSource").GetComponent<AudioSource>();
        host.Press("Music");
        // Music stops at once, without leaving the options screen.
        Assert.False(bgm.isPlaying);
        host.Press("Music");
        Assert.True(bgm.isPlaying);
    }

    [Fact]
    public void BackSavesTheSettingsAndTheNextGameUsesThem()
    {
        Host host = Play.Start();
        host.Press("Options");
        host.Press("EndTurn");
        host.Press("Back");
        Assert.Equal(1, host.scene);
        // Back writes the prefs to PlayerPrefs.txt as key, tab, value.
        Assert.Contains("EndTurnSetting\t1", File.ReadAllText("PlayerPrefs.txt"));

        host.Press("Start");
        host.Press("Reimu");
        Play.Board();
        host.Click(3, 4);
        // With Auto End Turn on, the move alone ends turn 1.
        Assert.Contains("Turn: 2", host.Screen());
    }

    [Fact]
    public void TheTutorialWalksTwelvePagesAndStopsAtBothEnds()
    {
        Host host = Play.Start();
        host.Press("Tutorial");
        // Left on the first page stays there.
        host.Press("Left");
        Assert.StartsWith("== tutorial ==\nIntro\nWelcome", host.Screen());
        Assert.Contains("image: reimu2", host.Screen());
        // Eleven presses reach the last page, and the twelfth checks that Right stops there.
        for (int i = 0; i < 12; i++)
        {
            host.Press("Right");
        }
        string screen = host.Screen();
        Assert.StartsWith("== tutorial ==\nEnd Turn\nPress End Turn button after you move", screen);
        Assert.Contains("image: T_endTurn", screen);
        host.Press("Back");
        Assert.Equal(1, host.scene);
    }
}
