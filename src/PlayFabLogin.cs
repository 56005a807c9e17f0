/*
 * Signs the player in to PlayFab with a custom id when the object awakes, and keeps the object
 * alive across scene loads. The id is the one GrandController stores, or a new random one that is
 * stored only after a login succeeds. A successful login fetches the account's display name and
 * sets a random one if it is empty. Every end of that chain, success or failure, sets
 * grandController.openMenuPermit to true. SendLeaderboard posts a turn count and a clear value as
 * statistics named per character version.
 */
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public class PlayFabLogin : MonoBehaviour
{
    public GrandController grandController;
    public bool online = false;
    private string playFabID;
    public string displayName;
    private string customID;

    public void Awake()
    {
        Debug.Log(RandomString());
        DontDestroyOnLoad(transform.gameObject);
        // The SDK title id is filled in only when none is configured.
        if (string.IsNullOrEmpty(PlayFabSettings.staticSettings.TitleId))
        {
            PlayFabSettings.staticSettings.TitleId = "YOUR_TITLE_ID";
        }
        customID = grandController.GetCustomId();
        // A null stored id means no account yet: a random id is made, and CreateAccount lets the
        // login create the account.
        if (customID == null)
        {
            customID = RandomString();
        }
        var request = new LoginWithCustomIDRequest { CustomId = customID, CreateAccount = true };
        PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnLoginFailure);
    }
    
    private void OnLoginSuccess(LoginResult result)
    {
        Debug.Log("Login success");
        online = true;
        playFabID = result.PlayFabId;
        // Only a newly made id is saved, so an id from a failed login is never stored and the next
        // launch makes another.
        if (grandController.GetCustomId() == null)
        {
            grandController.SetCustomID(customID);
        }
        GetDisplayName();
    }

    /// <summary>
    /// Failure clears the session fields and still lets the menu open, with online left false.
    /// </summary>
    private void OnLoginFailure(PlayFabError error)
    {
        Debug.LogError("Login failed:");
        Debug.LogError(error.GenerateErrorReport());
        online = false;
        playFabID = null;
        displayName = null;
        grandController.openMenuPermit = true;
    }

    public void GetDisplayName()
    {
        var request = new GetAccountInfoRequest { PlayFabId = playFabID };
        PlayFabClientAPI.GetAccountInfo(request, result => {
            displayName = result.AccountInfo.TitleInfo.DisplayName;
            Debug.Log(displayName);
            // An account without a display name gets a random one. The menu opens once that name
            // is set, or once a request fails.
            if (string.IsNullOrEmpty(displayName))
            {
                GenerateDisplayName();
                //set the name so that it is not empty
            }
            else
            {
                grandController.openMenuPermit = true;
            }
        }, error => {
            Debug.Log("Get display name failed.");
            grandController.openMenuPermit = true;
        });
    }

    private void GenerateDisplayName()
    {
        string name = RandomString();
        var request = new UpdateUserTitleDisplayNameRequest
        {
            DisplayName = name
        };
        PlayFabClientAPI.UpdateUserTitleDisplayName(request, result => {
            Debug.Log("initial name generated: ");
            Debug.Log(name);
            displayName = name;
            grandController.openMenuPermit = true;
        }, error => {
            Debug.Log("Got error setting user name");
            Debug.Log(error.GenerateErrorReport());
            grandController.openMenuPermit = true;
        }, null);
    }

    /// <summary>
    /// Builds a 12-character string from a pool of 62 letters and digits. Each character comes from
    /// a 4-byte random uint modulo 62; for example, a value of 125 gives index 1, 'B'.
    /// </summary>
    private string RandomString()
    {
        List<char> pool = new List<char>();
        for (char upper = 'A'; upper <= 'Z'; upper += (char)1)
        {

            pool.Add(upper);
        }
        for (char lower = 'a'; lower <= 'z'; lower += (char)1)
        {

            pool.Add(lower);
        }
        for (char digit = '0'; digit <= '9'; digit += (char)1)
        {
            pool.Add(digit);
        }
        string result = "";
        using (RandomNumberGenerator random = RandomNumberGenerator.Create())
        {
            byte[] buffer = new byte[4];
            for (int i = 0; i < 12; i += 1)
            {
                random.GetBytes(buffer);
                uint value = System.BitConverter.ToUInt32(buffer, 0);
                result += pool[(int)(value % (uint)pool.Count)];
            }
        }
        return result;
    }

    /// <summary>
    /// Each statistic name joins the character, its version from GrandController and Turn or Clear,
    /// so every character version keeps its own pair of statistics. The result is only logged.
    /// </summary>
    public void SendLeaderboard(string character, int turn, int clear)
    {
        var request = new UpdatePlayerStatisticsRequest
        {
            Statistics = new List<StatisticUpdate>
            {
                new StatisticUpdate { StatisticName = character + grandController.getCharacterVersion(character) + "Turn", Value = turn },
                new StatisticUpdate { StatisticName = character + grandController.getCharacterVersion(character) + "Clear", Value = clear }
            }
        };
        PlayFabClientAPI.UpdatePlayerStatistics(request, result => {
            Debug.Log("Scores Published");
        }, error => {
            Debug.Log("Got error sending scores");
            Debug.Log(error.GenerateErrorReport());
        }, null);
    }
}
