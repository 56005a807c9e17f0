/*
 * Checks sign-in at start through the stub PlayFab client. It covers a first start storing a new
 * ID and name, later starts reusing them, and failed calls after login. It also checks that a
 * refused login still reaches the menu and plays offline.
 */
using System;
using System.IO;
using PlayFab;
using UnityEngine;
using Xunit;

public class SignInTests
{
    [Fact]
    public void TheFirstStartStoresANewIdAndNameAndTheNextStartKeepsThem()
    {
        Play.Start();
        string customId = PlayerPrefs.GetString("CustomID");
        PlayFabLogin login = GameObject.Find("PlayFabLogin").GetComponent<PlayFabLogin>();
        // The new ID and the display name are 12 characters each.
        Assert.Equal(12, customId.Length);
        Assert.True(login.online);
        Assert.Equal(12, login.displayName.Length);
        string displayName = login.displayName;

        // A second host reuses the stored ID and gets the same name back.
        Host host = new Host();
        Assert.Equal(1, host.scene);
        Assert.Equal(customId, PlayerPrefs.GetString("CustomID"));
        Assert.Equal(displayName, GameObject.Find("PlayFabLogin").GetComponent<PlayFabLogin>().displayName);
    }

    [Fact]
    public void TheMenuOpensWhenTheAccountInfoOrTheNewNameFailsAfterLogin()
    {
        foreach (string call in new[] { "GetAccountInfo", "UpdateUserTitleDisplayName" })
        {
            // droppedCall names the call made to fail. It is reset in finally so that later tests
            // get every call.
            PlayFabClientAPI.droppedCall = call;
            try
            {
                Assert.Equal(1, Play.Start().scene);
            }
            finally
            {
                PlayFabClientAPI.droppedCall = null;
            }
            // The login itself went through, so online stays true.
            Assert.True(GameObject.Find("PlayFabLogin").GetComponent<PlayFabLogin>().online);
        }
    }

    [Fact]
    public void AFailedLoginStillOpensTheMenuAndPlayGoesOnOffline()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("NotNew", 1);
        // the service refuses an empty custom ID
        PlayerPrefs.SetString("CustomID", "");
        Host host = new Host();
        Assert.Equal(1, host.scene);
        Assert.False(GameObject.Find("PlayFabLogin").GetComponent<PlayFabLogin>().online);

        host.Press("Start");
        host.Press("Reimu");
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            // A bullet at (3,2), beside Reimu at (3,3), hits each turn until game over.
            while (host.scene == 3)
            {
                Play.Board(3, 2);
                host.Press("EndTurn");
            }
        }
        finally
        {
            Console.SetError(error);
        }
        Assert.Equal(4, host.scene);
        // Offline, no statistic reaches the error log.
        Assert.DoesNotContain("statistic", log.ToString());
    }
}
