/*
 * Main menu buttons that load scenes by build index; on the first run the menu goes straight to
 * the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    public GrandController grandController;

    private void Awake()
    {
        grandController = GameObject.Find("GrandController").GetComponentInParent<GrandController>();
        // The flag is written before the tutorial loads, so the automatic jump happens only once
        // per PlayerPrefs store.
        if (!PlayerPrefs.HasKey("NotNew"))
        {
            PlayerPrefs.SetInt("NotNew", 1);
            EnterTutorial();
        }
    }

    public void StartGame()
    {
        Debug.Log("start pressed");
        SceneManager.LoadScene(2);
    }

    public void EnterOptions()
    {
        SceneManager.LoadScene(5);
    }

    public void EnterTutorial()
    {
        SceneManager.LoadScene(6);
    }

    public void EnterAbout()
    {
        SceneManager.LoadScene(7);
    }
}
