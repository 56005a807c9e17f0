/*
 * Tutorial screen: Awake builds a fixed list of pages, loads each distinct sprite once from
 * Resources, and shows the first page. Left and Right step through the pages and redraw. The order
 * in Awake matters, because LoadImages reads the page list and Render looks up the loaded sprites
 * by name. Page content passes through the grand controller's Translate, while titles are shown as
 * written.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialController : MonoBehaviour {
    public GrandController grandController;
    private List<Page> pages = new List<Page>();
    private Dictionary<string, Sprite> images = new Dictionary<string, Sprite>();
    public Text title;
    public Text content;
    public Image image;
    private int index;

    private void Awake() {
        // Looked up by object name in the scene, and needed before Render calls Translate.
        grandController = GameObject.Find("GrandController").GetComponentInParent<GrandController>();
        Initialize();
        LoadImages();
        Render();
    }

    public void Back() {
        // Loads the scene at build index 1.
        SceneManager.LoadScene(1);
    }

    public void Initialize() {
        pages.Add(new Page("Intro", "Welcome to Touhou Danpa! The goal here is simple: survive as long as possible.", "reimu2"));
        pages.Add(new Page("Character", "Your character is at the center. She has 3 life. Game is over when her life reaches 0.", "T_character"));
        pages.Add(new Page("Bullets", "Bullets are randomly spawned across the board. Adjacent bullets will attack you at the end of turn.", "T_danmaku"));
        pages.Add(new Page("Move", "You can dodge the bullets by moving away. Press Move button, then click on your destination.", "T_move"));
        pages.Add(new Page("Skills", "You can also use skills to clear bullets. Press a skill button, then specify the target(s).", "T_skills"));
        pages.Add(new Page("Cooldown", "Skills have cooldowns, so plan wisely before using them.", "T_cooldowns"));
        pages.Add(new Page("Help", "You can find skill information in the help panel. Press the button on the top-right corner.", "T_skillInfo"));
        pages.Add(new Page("Ghosts", "Ghosts are mobile bullets, thus more dangerous. However, they attack before they move. Nothing unexpected here.", "T_ghost"));
        pages.Add(new Page("Explosion", "When you clear a ghost, it explodes and clear the adjacent bullets. You can initiate a chain explosion on a bunch of ghosts.", "T_ghost2"));
        pages.Add(new Page("Graze", "If you move towards a direction and there's a bullet waiting there, its attack will be nullified. This is called Graze, and count as 2 Clears.", "T_graze"));
        pages.Add(new Page("Hit", "There are compensations for getting hit. You lose at most 1 life, and no bullets are spawned this turn.", "T_hit"));
        pages.Add(new Page("End Turn", "Press End Turn button after you move or use a skill, or simply skip your turn. You can turn on auto end turn in Options.", "T_endTurn"));
    }

    public void LoadImages() {
        foreach (Page p in pages) {
            // The check stops Add from throwing if two pages share an image name.
            if (!images.ContainsKey(p.imageName)) {
                images.Add(p.imageName, Resources.Load<Sprite>(p.imageName));
            }
        }
    }

    public void Render() {
        // index defaults to 0, so the first render shows the intro page.
        Page page = pages[index];
        title.text = page.title;
        content.text = grandController.Translate(page.content);
        // Requires LoadImages to have run; an unloaded name makes the dictionary indexer throw.
        image.sprite = images[page.imageName];
    }

    public void Left() {
        // index stays within 0 to Count-1; pressing at either end just redraws the same page.
        if (index >= 1) {
            index--;
        }
        Render();
    }

    public void Right() {
        if (index < pages.Count - 1) {
            index++;
        }
        Render();
    }

    /// <summary>
    /// One tutorial page: its title, untranslated content text and the Resources name of its
    /// sprite.
    /// </summary>
    public class Page {
        public string title;
        public string content;
        public string imageName;

        public Page(string title, string content, string imageName) {
            this.title = title;
            this.content = content;
            this.imageName = imageName;
        }
    }
}
