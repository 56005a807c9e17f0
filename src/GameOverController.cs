/*
 * Shows the final turn and clear counts that the game scene stored on GrandController. It then
 * updates the character's best scores and running totals in PlayerPrefs and, when online, sends
 * capped scores to the leaderboard. Every PlayerPrefs key is the character name plus a suffix, so
 * each character keeps separate records.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class GameOverController : MonoBehaviour
{
	//extra instantitated in editor
	public GrandController grandController;
	public AudioSource bgm3;

	public Text turnDisplay;
	public Text clearDisplay;
	
	// Use this for initialization
	void Awake ()
	{
		//initialize high score
		
		grandController = GameObject.Find("GrandController").GetComponentInParent<GrandController>();
		
		if(grandController.GetAudioSetting() == 1)
		{
			bgm3.Play ();
		}
		
		turnDisplay.text = "You survived " + grandController.GetTurn() + " turns";
		clearDisplay.text = "Final Clear: " + grandController.GetClear();
		// A best score is written only when the new value is strictly higher.
		if (grandController.GetTurn() > grandController.GetHighestTurn())
		{
			PlayerPrefs.SetInt(grandController.GetCharacterName() + "Turn", grandController.GetTurn());
		}
		if (grandController.GetClear() > grandController.GetHighestClear())
		{
			PlayerPrefs.SetInt(grandController.GetCharacterName() + "Clear", grandController.GetClear());
		}

		PlayFabLogin playFabLogin = grandController.playFabLogin;
		if(playFabLogin.online){
			// Values above 999 turns or 9999 clears are sent as those caps.
			playFabLogin.SendLeaderboard(grandController.GetCharacterName(), Math.Min(999, grandController.GetTurn()), 
				Math.Min(9999, grandController.GetClear()));
		}

		//update the statistics stuff
		PlayerPrefs.SetInt(grandController.GetCharacterName() + "GameCount", 
			grandController.GetGameCount() + 1);
		// Each total adds this game to the stored sum, and Save writes all keys to disk.
		PlayerPrefs.SetInt(grandController.GetCharacterName() + "TotalTurn", 
			grandController.GetTotalTurn() + grandController.GetTurn());
		PlayerPrefs.SetInt(grandController.GetCharacterName() + "TotalClear", 
			grandController.GetTotalClear() + grandController.GetClear());
		
		//write them to disk
		PlayerPrefs.Save();
	}

	public void Restart()
	{
		bgm3.Stop();
		SceneManager.LoadScene (3);
	}
	
	//to character selection screen
	public void ReturnToMenu()
	{
		// GrandController's music is restored only when audio is on; scene 1 loads either way.
		if (grandController.GetAudioSetting() == 1)
		{
			bgm3.Stop();
			grandController.bgm.Play ();
		}
		//back to story for quicker return

		SceneManager.LoadScene(1);
	}
}
