// Stand-in for the PlayFab client (not PlayFab, a game server and sign-in service that is not
// rebuilt): the calls the game makes, answered on a later frame, never inside the call.
using System;
using System.Collections;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
	public static class PlayFabSettings
	{
		// Content download addresses are this root followed by the request's Key.
		public static string ContentRoot = string.Empty;
	}

	public class PlayFabError
	{
		public string Error;
	}

	public static class PlayFabClientAPI
	{
		// What UpdateUserData was sent, key by key.
		public static readonly Dictionary<string, string> UserData = new Dictionary<string, string>();
		private static Runner runner;

		public static void GetContentDownloadUrl(GetContentDownloadUrlRequest request, Action<GetContentDownloadUrlResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Later(() => resultCallback(new GetContentDownloadUrlResult { URL = PlayFabSettings.ContentRoot + request.Key }));
		}

		public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			if (string.IsNullOrEmpty(request.CustomId))
				Later(() => errorCallback(new PlayFabError { Error = "InvalidParams" }));
			else
				Later(() => resultCallback(new LoginResult { PlayFabId = request.CustomId }));
		}

		public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			foreach (KeyValuePair<string, string> kvp in request.Data)
				UserData[kvp.Key] = kvp.Value;
			Later(() => resultCallback(new UpdateUserDataResult()));
		}

		private static void Later(Action callback)
		{
			if (runner == null)
				runner = new GameObject("PlayFabHttp").AddComponent<Runner>();
			runner.StartCoroutine(Deliver(callback));
		}

		private static IEnumerator Deliver(Action callback)
		{
			yield return null;
			callback();
		}

		private class Runner : MonoBehaviour
		{
		}
	}
}
