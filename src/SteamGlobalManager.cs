/*
 * Persists across scene loads, waits until the home server is connected, then copies the Steam
 * username into the account and profile and keeps them updated on later Steam user changes.
 */
using System.Collections;
using UnityEngine;

public class SteamGlobalManager : MonoBehaviour
{
    private IEnumerator Start()
    {
        Object.DontDestroyOnLoad(gameObject);
        while (HomeServerManager.Instance == null || !HomeServerManager.IsConnected)
        {
            yield return null;
        }

        CredentialsManager.Account.AccountName = SingletonBehaviour<SteamManager>.Instance.UserData.Username;
        ProfileManager.UpdateAccountName(SingletonBehaviour<SteamManager>.Instance.UserData.Username);
        SingletonBehaviour<SteamManager>.Instance.OnUserUpdatedEvent.AddListener(UpdateUserData);
    }

    private void UpdateUserData(SteamManager.SteamFriendUserInfo newUserData)
    {
        // Only an actual name change updates the profile and account.
        if (CredentialsManager.Account.AccountName != newUserData.Username)
        {
            ProfileManager.UpdateAccountName(newUserData.Username);
            CredentialsManager.Account.AccountName = newUserData.Username;
        }
    }
}
