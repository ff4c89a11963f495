/*
 * Logs in with the device's identifier and creates the account if it is absent. A successful login
 * starts HotUpdate, while a failed one logs the error and calls StartLogin again at once, with no
 * limit on attempts.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

public class UI_Login : MonoBehaviour {
	public void StartLogin(){
		var request = new LoginWithCustomIDRequest { CustomId = SystemInfo.deviceUniqueIdentifier, CreateAccount = true };
		PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnLoginFailed);
	}

	void OnLoginSuccess(LoginResult result){
		Debug.Log("Login : " + result.PlayFabId);
		HotUpdate.instance.StartUpdate();
	}

	void OnLoginFailed(PlayFabError error){
		Debug.LogError(error.Error);
		StartLogin();
	}
}
