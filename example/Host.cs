/*
 * Drives the game's MonoBehaviours without the editor. For each scene index it builds the objects
 * and links the editor would hold, sends Awake to the new ones and Update to every active live
 * object, and reads the result back as text. Scene changes pass through
 * SceneManager.requestedScene, which LoadScene sets and Frame consumes, so one input can chain
 * several loads before it returns. Buttons are kept by label in a table that each load rebuilds;
 * Press looks a label up there and sends the linked message. Click sends OnClick to one cell of
 * the 7x7 panel, which exists only in the game scene.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: builds each scene's objects as the editor would, sends Awake and Update,
/// passes button presses and grid clicks on, and loads the scene that LoadScene asked for.
/// </summary>
public class Host
{
    /// <summary>
    /// The order gives the order of the character-select buttons. Each name, lowercased with "2"
    /// appended, also gives a sprite name added after the fixed ones: "Reimu" gives "reimu2".
    /// </summary>
    public static readonly string[] Characters = { "Reimu", "Marisa", "Cirno", "Youmu", "Yuyuko", "Flandre",
        "Koishi", "Remilia", "Yuuka", "Mima", "Nitori", "Orin", "Utsuho", "Yukari" };
    /// <summary>
    /// Indexed by scene number to match the cases of Load, and Screen prints SceneNames[scene] as
    /// its heading, so a new scene needs an entry here and a case there.
    /// </summary>
    static readonly string[] SceneNames = { "start", "menu", "character select", "game", "game over",
        "options", "tutorial", "about" };

    /// <summary>
    /// Link from a pressable object to the message a press sends. The argument is null except on
    /// character buttons, which pass the character name.
    /// </summary>
    private class ButtonLink
    {
        public GameObject button;
        public GameObject target;
        public string method;
        public object argument;
    }

    /// <summary>
    /// Index of the scene Frame loaded last; Program reads it to offer clicks only in scene 3.
    /// </summary>
    public int scene;
    /// <summary>
    /// Keyed by label, case kept, and rebuilt on every load, so one label can mean different
    /// buttons in different scenes, as EndTurn and Confirm do in the game and options scenes.
    /// </summary>
    private Dictionary<string, ButtonLink> buttons = new Dictionary<string, ButtonLink>();
    /// <summary>
    /// Parent of the 49 board cells, set only while the game scene is loaded; while it is null,
    /// Click refuses and Screen skips the board.
    /// </summary>
    private GameObject panel;

    /// <summary>
    /// Starts the program at scene 0 with no objects left from an earlier start.
    /// </summary>
    public Host()
    {
        // GameObject.live is static, so without clearing it a second Host would still see the
        // first one's objects.
        GameObject.live.Clear();
        // Frame loads whatever index is requested here, so the start scene arrives through the
        // same path as every later LoadScene.
        SceneManager.requestedScene = 0;
        Frame();
    }

    /// <summary>
    /// Labels come in table order and only for buttons that are active in the hierarchy and
    /// interactable. The method yields lazily, so the result reflects the state at the time the
    /// caller enumerates it.
    /// </summary>
    public IEnumerable<string> ButtonLabels()
    {
        foreach (KeyValuePair<string, ButtonLink> pair in buttons)
        {
            Button b = pair.Value.button.GetComponent<Button>();
            if (pair.Value.button.activeInHierarchy && b.interactable)
            {
                yield return pair.Key;
            }
        }
    }

    /// <summary>
    /// Presses the button with that label, case ignored, if it can be pressed now.
    /// </summary>
    public bool Press(string label)
    {
        foreach (KeyValuePair<string, ButtonLink> pair in buttons)
        {
            if (string.Equals(pair.Key, label, StringComparison.OrdinalIgnoreCase))
            {
                Button b = pair.Value.button.GetComponent<Button>();
                // A label that matches but can't be pressed ends the search with false instead of
                // looking further.
                if (!pair.Value.button.activeInHierarchy || !b.interactable)
                {
                    return false;
                }
                // Stopping the one-shot sounds first means the next Screen shows as playing only
                // the sounds this press started.
                EndSoundEffects();
                pair.Value.target.SendMessage(pair.Value.method, pair.Value.argument);
                // Running a frame after the message lets Update react, and lets any LoadScene the
                // handler made take effect before this method returns.
                Frame();
                return true;
            }
        }
        return false;
    }

    public bool Click(int row, int column)
    {
        // Rows and columns run from 0 to 6; outside the game scene every click is refused.
        if (panel == null || row < 0 || row > 6 || column < 0 || column > 6)
        {
            return false;
        }
        EndSoundEffects();
        // Cells are the panel's children in row order, so row 2, column 3 is child 2*7+3 = 17.
        panel.transform.GetChild(row * 7 + column).gameObject.SendMessage("OnClick");
        Frame();
        return true;
    }

    // A sound effect is over by the next input; the music loops on.
    private void EndSoundEffects()
    {
        foreach (GameObject o in GameObject.live)
        {
            AudioSource source = o.GetComponent<AudioSource>();
            if (source != null && !source.loop)
            {
                source.Stop();
            }
        }
    }

    /// <summary>
    /// Update to every live object, then each scene that LoadScene asked for is loaded.
    /// </summary>
    private void Frame()
    {
        // The loop body runs at least once, so every input gets one Update. It repeats while an
        // Update has asked for another scene, so a chain such as GrandController moving from start
        // to menu finishes within one call.
        do
        {
            if (SceneManager.requestedScene >= 0)
            {
                scene = SceneManager.requestedScene;
                // The request is cleared before Load, so a LoadScene made during the new scene's
                // Awake is seen as a fresh request and not lost.
                SceneManager.requestedScene = -1;
                Load(scene);
            }
            // The loop runs over a copy because Update can add or remove objects, which would
            // break enumeration of the list itself. Objects created during this pass get their
            // first Update in the next pass or the next input.
            foreach (GameObject o in GameObject.live.ToArray())
            {
                // Inactive objects, and objects under an inactive parent, get no Update.
                if (o.activeInHierarchy)
                {
                    o.SendMessage("Update");
                }
            }
        } while (SceneManager.requestedScene >= 0);
    }

    private void Load(int index)
    {
        // Whole trees go or stay together, decided by the keptOnLoad flag of the root, so the
        // children of a kept object stay with it.
        GameObject.live.RemoveAll(o => !Root(o).keptOnLoad);
        buttons.Clear();
        panel = null;
        // The builder's new objects are appended after this count, so only they get Awake below;
        // objects that survived from the last scene are not woken again.
        int first = GameObject.live.Count;
        // An index with no case builds nothing, which leaves only the kept objects.
        switch (index)
        {
            case 0: BuildStart(); break;
            case 1: BuildMenu(); break;
            case 2: BuildCharacterSelect(); break;
            case 3: BuildGame(); break;
            case 4: BuildGameOver(); break;
            case 5: BuildOptions(); break;
            case 6: BuildTutorial(); break;
            case 7: NewText("About", null).text = "Dodge and clear bullets on a 7x7 board, with 14 characters to choose from."; break;
        }
        // Awake goes only to new objects that are active, and only after the builder has wired
        // every field. That is why the builders set references such as bgm before they return.
        foreach (GameObject o in GameObject.live.GetRange(first, GameObject.live.Count - first))
        {
            if (o.activeInHierarchy)
            {
                o.SendMessage("Awake");
            }
        }
    }

    /// <summary>
    /// Follows parent links to the top; an object with no parent is its own root.
    /// </summary>
    private static GameObject Root(GameObject o)
    {
        Transform t = o.transform;
        while (t.parent != null)
        {
            t = t.parent;
        }
        return t.gameObject;
    }

    private static GameObject NewObject(string name, GameObject parent)
    {
        GameObject o = new GameObject(name);
        // BuildGame casts the canvas transform to RectTransform, which assumes that this component
        // became the object's transform.
        o.AddComponent<RectTransform>();
        if (parent != null)
        {
            o.transform.parent = parent.transform;
        }
        return o;
    }

    private static Text NewText(string name, GameObject parent)
    {
        return NewObject(name, parent).AddComponent<Text>();
    }

    private GameObject NewButton(string label, GameObject target, string method, object argument = null, GameObject parent = null)
    {
        GameObject o = NewObject(label, parent);
        o.AddComponent<Image>();
        o.AddComponent<Button>();
        // A second button with the same label replaces the first one's link, so Press can no
        // longer reach the earlier object.
        buttons[label] = new ButtonLink { button = o, target = target, method = method, argument = argument };
        return o;
    }

    private static T NewController<T>(string name) where T : MonoBehaviour, new()
    {
        // Controllers sit at the root, named after their class. CharacterSelectController finds
        // GrandController by that name, so the name must stay as it is.
        return NewObject(name, null).AddComponent<T>();
    }

    private static AudioSource NewAudio(string name, GameObject parent, bool loop)
    {
        AudioSource source = NewObject(name, parent).AddComponent<AudioSource>();
        source.loop = loop;
        return source;
    }

    private void BuildStart()
    {
        // The two controllers get references to each other before Awake runs. The bgm source is
        // assigned here because GrandController's Awake may play it.
        GrandController grand = NewController<GrandController>("GrandController");
        grand.bgm = NewAudio("AudioSource", grand.gameObject, true);
        PlayFabLogin login = NewController<PlayFabLogin>("PlayFabLogin");
        grand.playFabLogin = login;
        login.grandController = grand;
    }

    private void BuildMenu()
    {
        GameObject menu = NewController<MenuController>("MenuController").gameObject;
        NewButton("Start", menu, "StartGame");
        NewButton("Options", menu, "EnterOptions");
        NewButton("Tutorial", menu, "EnterTutorial");
        NewButton("About", menu, "EnterAbout");
    }

    private void BuildCharacterSelect()
    {
        GameObject select = NewController<CharacterSelectController>("CharacterSelectController").gameObject;
        foreach (string character in Characters)
        {
            NewButton(character, select, "SelectCharacter", character);
        }
    }

    private void BuildGame()
    {
        GameController game = NewController<GameController>("GameController");
        GameObject canvasObject = NewObject("Canvas", null);
        canvasObject.transform.position = new Vector3(480, 270, 0);
        ((RectTransform)canvasObject.transform).rect.width = 960;
        game.canvas = canvasObject.AddComponent<Canvas>();
        panel = NewObject("Panel", canvasObject);
        game.panel = panel;

        // the grid prefab is an asset, not an object of the scene
        GameObject grid = NewObject("Grid", null);
        grid.AddComponent<Image>();
        grid.AddComponent<GridButton>();
        NewObject("Image", grid).AddComponent<Image>();
        // The removal comes after the child is built, so the whole tree leaves the live list; this
        // keeps the template out of Awake, Update and Screen.
        GameObject.live.RemoveAll(o => Root(o) == grid);
        game.grid = grid;

        GameObject gameObject = game.gameObject;
        // Labels and handler names pair up by index, and skillButtons keeps the same order: M, Q,
        // W, E.
        string[] keys = { "M", "Q", "W", "E" };
        string[] methods = { "MoveButtonPressed", "QButtonPressed", "WButtonPressed", "EButtonPressed" };
        for (int i = 0; i < 4; i++)
        {
            GameObject button = NewButton(keys[i], gameObject, methods[i], null, canvasObject);
            NewObject("Image", button).AddComponent<Image>();
            // The text is parented to the button, so Screen shows it as "M: " followed by the
            // text.
            NewText(keys[i] + " cooldown", button);
            game.skillButtons[i] = button;
        }
        game.endTurnButton = NewButton("EndTurn", gameObject, "EndTurnButtonPressed", null, canvasObject);
        game.confirmButton = NewButton("Confirm", gameObject, "Confirm", null, canvasObject);
        NewButton("Help", gameObject, "SwitchHelpPanel", null, canvasObject);
        NewButton("Restart", gameObject, "Restart", null, canvasObject);
        NewButton("Quit", gameObject, "Quit", null, canvasObject);

        game.turnText = NewText("Turn", canvasObject);
        game.lifeText = NewText("Life", canvasObject);
        game.bulletText = NewText("Clear", canvasObject);
        game.helpPanel = NewObject("HelpPanel", canvasObject);
        game.helpPanelText = NewText("Help text", game.helpPanel);
        game.specialText = NewText("Special text", game.helpPanel);
        game.specialSkilImages = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            game.specialSkilImages[i] = NewObject("Special image " + (i + 1), game.helpPanel).AddComponent<Image>();
        }

        game.bgm2 = NewAudio("bgm2", gameObject, true);
        // Sound effects are added in the order skill, move, hit. None of them loops, so
        // EndSoundEffects stops each one at the next input.
        game.sound_effects.Add(NewAudio("skill", gameObject, false));
        game.sound_effects.Add(NewAudio("move", gameObject, false));
        game.sound_effects.Add(NewAudio("hit", gameObject, false));
        game.UISprite = Resources.Load<Sprite>("UISprite");
        // These 14 fixed names come first, then one name per character, 28 in all.
        game.spriteNames.AddRange(new string[] { "transparent", "danmaku", "ghost", "decoy", "flower", "myon",
            "bomb", "sun_fragment", "zaphie", "zaphie_", "orb", "brutal_flandre", "red_koishi", "cross" });
        foreach (string character in Characters)
        {
            game.spriteNames.Add(character.ToLower() + "2");
        }
    }

    private void BuildGameOver()
    {
        GameOverController over = NewController<GameOverController>("GameOverController");
        over.bgm3 = NewAudio("bgm3", over.gameObject, true);
        over.turnDisplay = NewText("Turns", null);
        over.clearDisplay = NewText("Clear", null);
        NewButton("Restart", over.gameObject, "Restart");
        NewButton("Menu", over.gameObject, "ReturnToMenu");
    }

    private void BuildOptions()
    {
        OptionsController options = NewController<OptionsController>("OptionsController");
        options.languages = new List<string> { "English", "Chinese" };
        options.endTurnSetting = NewText("Auto End Turn", null);
        options.confirmSetting = NewText("Confirm Move", null);
        options.quickCastSetting = NewText("Quick Cast", null);
        options.languageSetting = NewText("Language", null);
        options.AudioSetting = NewText("Music", null);
        options.SoundEffectSetting = NewText("Sound Effect", null);
        GameObject o = options.gameObject;
        NewButton("EndTurn", o, "EndTurnSwitch");
        NewButton("Confirm", o, "ConfirmSwitch");
        NewButton("QuickCast", o, "QuickConfirmSwitch");
        NewButton("Language", o, "ChangeLanguage");
        NewButton("Music", o, "AudioSwitch");
        NewButton("SoundEffect", o, "SoundEffectSwitch");
        NewButton("Back", o, "Back");
    }

    private void BuildTutorial()
    {
        TutorialController tutorial = NewController<TutorialController>("TutorialController");
        tutorial.title = NewText("Title", null);
        tutorial.content = NewText("Content", null);
        tutorial.image = NewObject("Image", null).AddComponent<Image>();
        NewButton("Left", tutorial.gameObject, "Left");
        NewButton("Right", tutorial.gameObject, "Right");
        NewButton("Back", tutorial.gameObject, "Back");
    }

    /// <summary>
    /// What the screen shows: the scene, its texts, the board on the game scene (highlighted cells
    /// marked with *), the buttons that can be pressed and the audio that plays.
    /// </summary>
    public string Screen()
    {
        // The heading names the loaded scene; the texts follow in the order their objects sit in
        // the live list.
        StringBuilder screen = new StringBuilder("== " + SceneNames[scene] + " ==\n");
        foreach (GameObject o in GameObject.live)
        {
            Text text = o.GetComponent<Text>();
            // Empty texts and inactive objects are skipped.
            if (text != null && o.activeInHierarchy && text.text != "")
            {
                // a text on a button is shown with the button's label
                Transform parent = o.transform.parent;
                bool onButton = parent != null && parent.gameObject.GetComponent<Button>() != null;
                screen.Append((onButton ? parent.gameObject.name + ": " : "") + text.text + "\n");
            }
            Image image = o.GetComponent<Image>();
            // Sprite images appear only outside the game scene, and only for objects whose names
            // start with "Image", such as the tutorial image. During the game the board is printed
            // in their place.
            if (image != null && o.activeInHierarchy && o.name.StartsWith("Image") && image.sprite != null && panel == null)
            {
                screen.Append("image: " + image.sprite.name + "\n");
            }
        }
        if (panel != null)
        {
            // The header spaces the columns 13 characters apart, matching the PadRight(13) of each
            // cell.
            screen.Append("     0            1            2            3            4            5            6\n");
            for (int row = 0; row < 7; row++)
            {
                screen.Append(row + "  ");
                for (int column = 0; column < 7; column++)
                {
                    // For example, a highlighted empty cell prints ".*" padded to 13 characters.
                    screen.Append(Cell(row, column).PadRight(13));
                }
                screen.Append("\n");
            }
        }
        // These are the same labels, in the same order, that Press accepts and Program lists.
        screen.Append("buttons: " + string.Join(", ", ButtonLabels()) + "\n");
        List<string> playing = new List<string>();
        // Audio is listed by object name, for example bgm2 while the game music plays.
        foreach (GameObject o in GameObject.live)
        {
            AudioSource source = o.GetComponent<AudioSource>();
            if (source != null && source.isPlaying)
            {
                playing.Add(o.name);
            }
        }
        screen.Append("playing: " + string.Join(", ", playing) + "\n");
        return screen.ToString();
    }

    /// <summary>
    /// The name of the sprite a grid cell shows, "." for transparent, with * where highlighted.
    /// </summary>
    public string Cell(int row, int column)
    {
        // Needs the game scene: if panel is null, this throws.
        GameObject cell = panel.transform.GetChild(row * 7 + column).gameObject;
        string sprite = cell.transform.Find("Image").gameObject.GetComponent<Image>().sprite.name;
        // A cell counts as highlighted only when its Image colour equals Color.red exactly.
        // Transparent shows as ".", so an empty board reads as rows of dots.
        return (sprite == "transparent" ? "." : sprite) + (cell.GetComponent<Image>().color.Equals(Color.red) ? "*" : "");
    }
}
