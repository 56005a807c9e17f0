using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterSelectController : MonoBehaviour
{
    public GrandController grandController;

    private void Awake()
    {
        grandController = GameObject.Find("GrandController").GetComponentInParent<GrandController>();
    }

    // The name is the character's class name, which GameController creates.
    public void SelectCharacter(string characterName)
    {
        grandController.SetCharacterName(characterName);
        SceneManager.LoadScene(3);
    }
}
