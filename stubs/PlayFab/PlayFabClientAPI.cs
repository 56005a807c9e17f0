// Stand-in for the PlayFab client SDK and its sign-in and leaderboard service, which can't be had
// here: the service is kept in memory for the run and each call is answered at once.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public class PlayFabApiSettings
    {
        public string TitleId;
    }

    public static class PlayFabSettings
    {
        public static PlayFabApiSettings staticSettings = new PlayFabApiSettings();
    }

    public class PlayFabError
    {
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            // This stub returns only the message, while the real SDK's report also carries the API
            // name and any error details.
            return ErrorMessage;
        }
    }

    public static class PlayFabClientAPI
    {
        private class Account
        {
            public string playFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpper();
            public string displayName;
            public Dictionary<string, int> statistics = new Dictionary<string, int>();
        }

        private static Dictionary<string, Account> accountsByCustomId = new Dictionary<string, Account>();
        private static Account current;
        // A call named here fails as it would over a dropped connection; only a test sets it.
        public static string droppedCall;

        private static bool Dropped(string call, Action<PlayFabError> errorCallback)
        {
            if (droppedCall == call)
            {
                errorCallback(new PlayFabError { ErrorMessage = "Could not connect to the service" });
            }
            return droppedCall == call;
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData = null)
        {
            if (string.IsNullOrEmpty(request.CustomId))
            {
                errorCallback(new PlayFabError { ErrorMessage = "Invalid input parameters: CustomId is required" });
                return;
            }
            if (!accountsByCustomId.ContainsKey(request.CustomId))
            {
                if (request.CreateAccount != true)
                {
                    errorCallback(new PlayFabError { ErrorMessage = "User not found" });
                    return;
                }
                accountsByCustomId[request.CustomId] = new Account();
            }
            current = accountsByCustomId[request.CustomId];
            resultCallback(new LoginResult { PlayFabId = current.playFabId });
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData = null)
        {
            if (Dropped("GetAccountInfo", errorCallback))
            {
                return;
            }
            Account account = null;
            foreach (Account a in accountsByCustomId.Values)
            {
                if (a.playFabId == request.PlayFabId)
                {
                    account = a;
                }
            }
            // A request without a PlayFabId ends in "Account not found" in this stub, while
            // PlayFab returns the signed-in player's own account for such a request.
            if (account == null)
            {
                errorCallback(new PlayFabError { ErrorMessage = "Account not found" });
                return;
            }
            resultCallback(new GetAccountInfoResult
            {
                AccountInfo = new UserAccountInfo { TitleInfo = new UserTitleInfo { DisplayName = account.displayName } }
            });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request,
            Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            if (Dropped("UpdateUserTitleDisplayName", errorCallback))
            {
                return;
            }
            if (current == null)
            {
                errorCallback(new PlayFabError { ErrorMessage = "Must be logged in to call this method" });
                return;
            }
            // This stub accepts any name, while the service rejects display names outside 3 to 25
            // characters and names that are already in use.
            current.displayName = request.DisplayName;
            resultCallback(new UpdateUserTitleDisplayNameResult { DisplayName = request.DisplayName });
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request,
            Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            if (current == null)
            {
                errorCallback(new PlayFabError { ErrorMessage = "Must be logged in to call this method" });
                return;
            }
            foreach (StatisticUpdate update in request.Statistics)
            {
                current.statistics[update.StatisticName] = update.Value;
                Debug.Log("statistic " + update.StatisticName + " = " + update.Value);
            }
            resultCallback(new UpdatePlayerStatisticsResult());
        }
    }
}

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool? CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
    }

    public class GetAccountInfoRequest
    {
        public string PlayFabId;
    }

    public class GetAccountInfoResult
    {
        public UserAccountInfo AccountInfo;
    }

    public class UserAccountInfo
    {
        public UserTitleInfo TitleInfo;
    }

    public class UserTitleInfo
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsResult
    {
    }
}
