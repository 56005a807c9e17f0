/*
 * Checks translation from the player's side and by scanning the source. It gathers every text the
 * code passes to Translate and asserts that each has a Chinese entry.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TranslationTests
{
    [Fact]
    public void WithChineseChosenTheTutorialAndHelpReadInChinese()
    {
        Host host = Play.Start();
        host.Press("Options");
        host.Press("Language");
        host.Press("Back");
        host.Press("Tutorial");
        Assert.Contains("欢迎！这里的目标很简单", host.Screen());
        host.Press("Back");
        host.Press("Start");
        host.Press("Reimu");
        host.Press("Help");
        Assert.Contains("被动: 被击中或擦弹时获得梦想天生状态", host.Screen());
        host.Press("Q");
        Assert.Contains("封魔针\n\n消除该方向上的前2颗子弹。 cd: 2", host.Screen());
        GrandController grand = GameObject.Find("GrandController").GetComponent<GrandController>();
        // Text with no entry comes back unchanged.
        Assert.Equal("no entry here", grand.Translate("no entry here"));
    }

    // Every text that the code hands to Translate: passives, skill titles and descriptions, the
    // tutorial's pages, the help panel's own words, the characters' extra lines and directions.
    [Fact]
    public void EveryTextHandedToTranslateHasAnEntry()
    {
        // The source folder, four levels above the test binaries.
        string src = Path.Combine(System.AppContext.BaseDirectory, "../../../../src");
        List<string> texts = new List<string> { "up", "down", "left", "right" };
        // Each pattern captures quoted text: a passive or description assignment, a literal passed
        // to Translate, and the second argument of new Page.
        string[] patterns = { "passive = \"([^\"]+)\"", "description = \"([^\"]+)\"", "Translate\\(\"([^\"]+)\"\\)",
            "new Page\\(\"[^\"]+\", \"([^\"]+)\"" };
        foreach (string file in Directory.GetFiles(src, "*.cs"))
        {
            string code = File.ReadAllText(file);
            foreach (string pattern in patterns)
            {
                foreach (Match m in Regex.Matches(code, pattern))
                {
                    texts.Add(m.Groups[1].Value);
                }
            }
        }

        Host host = Play.Game("Reimu");
        GameController game = Play.Controller();
        // Skill titles are built by the private Underscore2Cap, reached by reflection.
        MethodInfo title = typeof(GameController).GetMethod("Underscore2Cap", BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (string character in Host.Characters)
        {
            // Each name in Host.Characters must be a type in Player's assembly with a constructor
            // taking one space.
            Player player = (Player)System.Activator.CreateInstance(typeof(Player).Assembly.GetType(character), game.GetSpace(0, 0));
            foreach (Player.SkillInfo skill in player.skills.Values)
            {
                texts.Add((string)title.Invoke(game, new object[] { skill.name }));
                if (skill.description != "")
                {
                    // Skills with no description add only their title.
                    texts.Add(skill.description);
                }
            }
        }

        PlayerPrefs.SetString("Language", "Chinese");
        foreach (string text in texts)
        {
            // NotEqual means an entry that equals its source text counts as missing.
            Assert.NotEqual(text, game.grandController.Translate(text));
        }
    }
}
