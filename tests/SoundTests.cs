/*
 * Checks the playing line on the host's screen for music per scene, with music off, and for sound
 * effects. The Audio and SoundEffect prefs are turned off to silence each kind.
 */
using Xunit;

public class SoundTests
{
    [Fact]
    public void EachScreenPlaysItsOwnMusic()
    {
        Host host = Play.Game("Reimu");
        Assert.Contains("playing: bgm2\n", host.Screen());
        Play.Board();
        host.Press("Quit");
        Assert.Contains("playing: AudioSource\n", host.Screen());
        host.Press("Reimu");
        // A bullet beside Reimu each turn ends the game.
        while (host.scene == 3)
        {
            Play.Board(3, 2);
            host.Press("EndTurn");
        }
        Assert.Contains("playing: bgm3\n", host.Screen());
        host.Press("Menu");
        Assert.Contains("playing: AudioSource\n", host.Screen());
    }

    [Fact]
    public void WithMusicOffNoneplays()
    {
        Host host = Play.Game("Reimu", "Audio", 0);
        Assert.Contains("playing: \n", host.Screen());
        while (host.scene == 3)
        {
            Play.Board(3, 2);
            host.Press("EndTurn");
        }
        Assert.Contains("playing: \n", host.Screen());
    }

    [Fact]
    public void SoundEffectsFollowTheirSetting()
    {
        // Music is off, so the line shows only sound effects.
        Host host = Play.Game("Reimu", "Audio", 0);
        Play.Board(2, 4);
        host.Click(3, 4);
        Assert.Contains("playing: move\n", host.Screen());
        host.Press("EndTurn");
        Assert.Contains("playing: hit\n", host.Screen());
        host.Press("W");
        Assert.Contains("playing: skill\n", host.Screen());

        host = Play.Game("Reimu", "Audio", 0, "SoundEffect", 0);
        Play.Board(2, 4);
        host.Click(3, 4);
        host.Press("EndTurn");
        host.Press("W");
        // With both off, nothing plays.
        Assert.Contains("playing: \n", host.Screen());
    }
}
