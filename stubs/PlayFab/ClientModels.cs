// Stand-in for the PlayFab client (not PlayFab): the request and result types of the calls made.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public class GetContentDownloadUrlRequest
	{
		public string Key;
		public bool? ThruCDN;
	}

	public class GetContentDownloadUrlResult
	{
		public string URL;
	}

	public class LoginWithCustomIDRequest
	{
		public string CustomId;
		public bool? CreateAccount;
	}

	public class LoginResult
	{
		public string PlayFabId;
	}

	public class UpdateUserDataRequest
	{
		public Dictionary<string, string> Data;
	}

	public class UpdateUserDataResult
	{
	}
}
