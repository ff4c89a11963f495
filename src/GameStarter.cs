using UnityEngine;

/// <summary>
/// The start of the game: shows the content update (or, on the PlayFab path, the login), and
/// loads the game's data once the update is done.
/// </summary>
public class GameStarter : MonoBehaviour {
	public static GameStarter instance;

	public bool isStartInTestMode = false;
	// true: login and update through PlayFab; false: update from the storage server
	public bool isUsePlayFab = false;

	void Awake(){
		instance = this;
	}

	void Start(){
		// The update screen asks the language table for its texts, so it loads first.
		StaticDataManager.LoadLanguage();
		if(isUsePlayFab){
			UIManager.instance.ShowUI_Login();
		}else{
			UIManager.instance.ShowUI_Hotupdate(isStartInTestMode);
		}
	}

	public void PreloadGameAsset(){
		StaticDataManager.LoadStaticData();
		RuntimeDataManager.InitRuntimeData();
		UIManager.instance.InitUI();
		UIManager.instance.ShowUI_Title();
	}
}
