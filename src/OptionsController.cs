/*
 * Drives the options screen. Each switch writes 1 minus the current 0/1 setting to PlayerPrefs and
 * redraws every label from GrandController's getters. The language button cycles through the
 * languages list. The music switch also starts or stops the background AudioSource to match the
 * new setting, and Back saves PlayerPrefs before loading scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class OptionsController : MonoBehaviour
{

    public GrandController grandController;
    public Text endTurnSetting;
    public Text confirmSetting;
    public Text quickCastSetting;
    public Text languageSetting;
    public Text AudioSetting;
    public Text SoundEffectSetting;
    public List<string> languages; //determines the number of languages
    private int languageIndex; //the current index of the language stored in languages
    public AudioSource bgm;

    private void Awake()
    {
        grandController = GameObject.Find("GrandController").GetComponentInParent<GrandController>();
        // Render indexes languages with this value, so the stored language is expected to appear
        // in the list.
        languageIndex = languages.IndexOf(grandController.GetLanguage());
        Render();
        bgm = GameObject.Find("AudioSource").GetComponent<AudioSource>();
    }
    public void Back()
    {
        PlayerPrefs.Save();
        SceneManager.LoadScene(1);
    }
    public void Render()
    {
        endTurnSetting.text = "Auto End Turn: " + (grandController.GetEndTurnSetting() == 1 ? "on" : "off");
        confirmSetting.text = "Confirm Move: " + (grandController.GetConfirmSetting() == 1 ? "on" : "off");
        quickCastSetting.text = "Quick Cast: " + (grandController.GetQuickConfirmSetting() == 1 ? "on" : "off");
        languageSetting.text = "Language: " + languages[languageIndex];
        AudioSetting.text = "Music: " + (grandController.GetAudioSetting() == 1 ? "on" : "off");
        SoundEffectSetting.text = "Sound Effect: " + (grandController.GetSoundEffectSetting() == 1 ? "on" : "off");
    }

    public void EndTurnSwitch()
    {
        int curr = grandController.GetEndTurnSetting();
        PlayerPrefs.SetInt("EndTurnSetting", 1 - curr); 
        Render();
    }

    public void ConfirmSwitch()
    {
        int curr = grandController.GetConfirmSetting();
        PlayerPrefs.SetInt("ConfirmSetting", 1 - curr);
        Render();
    }

    public void QuickConfirmSwitch()
    {
        int curr = grandController.GetQuickConfirmSetting();
        PlayerPrefs.SetInt("QuickConfirmSetting", 1 - curr);
        Render();
    }

    public void ChangeLanguage()
    {
        // Wraps around: with three languages, index 2 goes back to 0.
        if (languageIndex < languages.Count - 1)
        {
            languageIndex += 1;
        }
        else
        {
            languageIndex = 0;
        }
        PlayerPrefs.SetString("Language", languages[languageIndex]);
        Render();
    }

    public void AudioSwitch()
    {
        int curr = grandController.GetAudioSetting();
        PlayerPrefs.SetInt("Audio", 1 - curr);
        // The setting is read again after the write to choose between Play and Stop.
        if (grandController.GetAudioSetting() == 1)
        {
            bgm.Play();
        }
        else
        {
            bgm.Stop();
        }
        Render();
    }

    public void SoundEffectSwitch()
    {
        int curr = grandController.GetSoundEffectSetting();
        PlayerPrefs.SetInt("SoundEffect", 1 - curr);
        Render();
    }
}
