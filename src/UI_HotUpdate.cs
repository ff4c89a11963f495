/*
 * Drives the startup update screen, switching between a loading view, an app-version-mismatch view
 * and a new-update view. A helper component created in InitUI_HotUpdate does the update work, so
 * InitUI_HotUpdate must run before any button callback that uses the helper. StartLoadData splits
 * the single loading bar between two download phases, which the two phase progress methods then
 * fill in order. When an update finishes, the reported versions are stored in Config before asset
 * preloading starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_HotUpdate : MonoBehaviour {
	public GameObject difVerGO;
	public GameObject loadingGO;
	public GameObject newUpdateGO;
	public Text currentStepText;
	public Image loadingBar;
	
	private HotUpdate_AliYun hotUpdate;
	
	public bool isTest;
	// 热更新服务器地址
	public string serverAddress = "https://update-storage.example/";
	
	public string downloadUrl = string.Empty;
	
	/// <summary>
	/// Share of the loading bar for each phase; the two shares add up to 1 whenever at least one
	/// phase loads.
	/// </summary>
	private float loadexcelPer = 0.5f;
	private float loadlevelPer = 0.5f;
	
	public void InitUI_HotUpdate(bool isStartInTestMode){
		
		GameObject hotUpdateGO = new GameObject("HotUpdate_AliYun");
		hotUpdate = hotUpdateGO.AddComponent<HotUpdate_AliYun>();
		// Test mode picks the Dev folder of the server.
		isTest = isStartInTestMode;
		hotUpdate.addressPrefix = serverAddress + (isTest?"Dev/":"Release/");
		currentStepText.text = StaticDataManager.languageLib.GetLanaguage("uiText_hotupdate_loadingVerTxt");
		loadingGO.SetActive(true);
		difVerGO.SetActive(false);
		newUpdateGO.SetActive(false);
	}
	
	/// <summary>
	/// Example: loading only the level data gives shares of 0 and 1, so the level phase fills the
	/// whole bar; loading both gives 0.5 each.
	/// </summary>
	public void StartLoadData(bool loadExcel,bool loadLevel){
		if(!loadExcel){
			loadexcelPer = 0;
			if(loadLevel){
				loadlevelPer = 1;
			}else{
				loadlevelPer = 0;
			}
		}else{
			if(loadLevel){
				loadexcelPer = 0.5f;
				loadlevelPer = 0.5f;
			}else{
				loadexcelPer = 1.0f;
				loadlevelPer = 0;
			}
		}
	}
	
	public void OnUpdateProcess_LoadExcel(float curValue){
		// The first phase fills from 0 up to its share, while the label shows that phase's own
		// percent, so progress 0.25 reads as 25.00%.
		loadingBar.fillAmount = curValue * loadexcelPer;
		currentStepText.text = string.Format("{0} {1:F}%",StaticDataManager.languageLib.GetLanaguage("uiText_downloadingExcel"),curValue * 100);
	}
	public void OnUpdateProcess_LoadLevel(float curValue){
		// Starts after the first phase's share: with both shares at 0.5, progress 0.5 puts the bar
		// at 0.75.
		loadingBar.fillAmount = loadexcelPer + curValue * loadlevelPer;
		currentStepText.text = string.Format("{0} {1:F}%",StaticDataManager.languageLib.GetLanaguage("uiText_downloadingLevel"),curValue * 100);
	}
	
	
	
	
	/// <summary>
	/// Sets the bar directly and ignores the phase shares.
	/// </summary>
	public void OnUpdateProcess(float curValue,string text){
		loadingBar.fillAmount = curValue;
		currentStepText.text = text;
	}
	
	public void OnUpdateZip(){
		currentStepText.text = string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_unziping"),new object[]{});
	}
	
	public void OnHotupdateFinished(string apkVer,string excelVer,string levelVer){
		Config.curAPKVer = apkVer;
		Config.curExcelVer = excelVer;
		Config.curLevelVer = levelVer;
		GameStarter.instance.PreloadGameAsset();
		
	}
	
	public void OnHotupdateShowDifferentAPK(){
		loadingGO.SetActive(false);
		difVerGO.SetActive(true);
		newUpdateGO.SetActive(false);
	}
	
	public void OnHotupdate_ShowNewDownload(){
		loadingGO.SetActive(false);
		difVerGO.SetActive(false);
		newUpdateGO.SetActive(true);
	}
	
	public void OnBTNCallback_GoToDownloadAPK(){
		Application.OpenURL("https://www.taptap.com/app/YOUR_APP_ID");
	}
	
	public void OnBTNCallback_NewUpdate(){
		
		// Uses the helper created in InitUI_HotUpdate.
		hotUpdate.OnStartDownloadNewUpdate(false);
		loadingGO.SetActive(true);
		difVerGO.SetActive(false);
		newUpdateGO.SetActive(false);
	}

	public void OnBTNCallback_Continue(){
		hotUpdate.CheckSteamingExcelAndLevelData();
	}
}
