using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Lives across scenes: the menu music, the settings that OptionsController writes to PlayerPrefs,
/// the chosen character, the result of the game just ended and the translations.
/// </summary>
public class GrandController : MonoBehaviour
{
    public AudioSource bgm;
    public PlayFabLogin playFabLogin;
    // Set by PlayFabLogin once login has finished, or failed.
    public bool openMenuPermit;

    private string characterName;
    private int turn;
    private int clear;
    private Dictionary<string, Dictionary<string, string>> translations = new Dictionary<string, Dictionary<string, string>>();

    // Raise a character's version when its balance changes, so that it starts new leaderboards.
    private Dictionary<string, int> characterVersions = new Dictionary<string, int>
    {
        { "Reimu", 1 }, { "Marisa", 1 }, { "Cirno", 1 }, { "Youmu", 1 }, { "Yuyuko", 1 },
        { "Flandre", 1 }, { "Koishi", 1 }, { "Remilia", 1 }, { "Yuuka", 1 }, { "Mima", 1 },
        { "Nitori", 1 }, { "Orin", 1 }, { "Utsuho", 1 }, { "Yukari", 1 }
    };

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if (GetAudioSetting() == 1)
        {
            bgm.Play();
        }
    }

    void Update()
    {
        if (openMenuPermit)
        {
            openMenuPermit = false;
            SceneManager.LoadScene(1);
        }
    }

    //settings, 0 or 1
    public int GetEndTurnSetting()
    {
        return PlayerPrefs.GetInt("EndTurnSetting", 0);
    }

    public int GetConfirmSetting()
    {
        return PlayerPrefs.GetInt("ConfirmSetting", 0);
    }

    public int GetQuickConfirmSetting()
    {
        return PlayerPrefs.GetInt("QuickConfirmSetting", 0);
    }

    public int GetAudioSetting()
    {
        return PlayerPrefs.GetInt("Audio", 1);
    }

    public int GetSoundEffectSetting()
    {
        return PlayerPrefs.GetInt("SoundEffect", 1);
    }

    public string GetLanguage()
    {
        return PlayerPrefs.GetString("Language", "English");
    }

    public string GetCharacterName()
    {
        return characterName;
    }

    public void SetCharacterName(string characterName)
    {
        this.characterName = characterName;
    }

    public int GetTurn()
    {
        return turn;
    }

    public void SetTurn(int turn)
    {
        this.turn = turn;
    }

    public int GetClear()
    {
        return clear;
    }

    public void SetClear(int clear)
    {
        this.clear = clear;
    }

    //records of the current character, written by GameOverController
    public int GetHighestTurn()
    {
        return PlayerPrefs.GetInt(characterName + "Turn", 0);
    }

    public int GetHighestClear()
    {
        return PlayerPrefs.GetInt(characterName + "Clear", 0);
    }

    public int GetGameCount()
    {
        return PlayerPrefs.GetInt(characterName + "GameCount", 0);
    }

    public int GetTotalTurn()
    {
        return PlayerPrefs.GetInt(characterName + "TotalTurn", 0);
    }

    public int GetTotalClear()
    {
        return PlayerPrefs.GetInt(characterName + "TotalClear", 0);
    }

    public string GetCustomId()
    {
        return PlayerPrefs.HasKey("CustomID") ? PlayerPrefs.GetString("CustomID") : null;
    }

    public void SetCustomID(string customID)
    {
        PlayerPrefs.SetString("CustomID", customID);
        PlayerPrefs.Save();
    }

    public int getCharacterVersion(string character)
    {
        return characterVersions[character];
    }

    /// <summary>
    /// The text in the current language, from Resources/(language).txt: one entry a line, the
    /// English text, a tab, its translation. A text without an entry comes back as it is.
    /// </summary>
    public string Translate(string text)
    {
        string language = GetLanguage();
        if (!translations.ContainsKey(language))
        {
            Dictionary<string, string> table = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>(language);
            if (asset != null)
            {
                foreach (string line in asset.text.Split('\n'))
                {
                    string[] pair = line.TrimEnd('\r').Split('\t');
                    if (pair.Length == 2)
                    {
                        table[pair[0]] = pair[1];
                    }
                }
            }
            translations.Add(language, table);
        }
        string translated;
        return translations[language].TryGetValue(text, out translated) ? translated : text;
    }
}
