/*
 * Builds the game with TestGame.Build against a local content server, runs frames, and checks
 * which panel the update flow ends on and which version files it leaves in the save folder. The
 * server is TestGame.Server by default, an address with nothing listening, or a second server
 * serving its own files. The flow downloads newer data from the server, falls back to the bundled
 * copy when the server cannot be reached, or stops at a prompt when the app itself is older.
 * Versions are compared as whole strings read from the .bytes files.
 */
using System.IO;
using PlayFab;
using UnityEngine;
using Xunit;

public class HotUpdateTests
{
	/// <summary>
	/// Trim drops any newline or spaces around the version, so the compare does not depend on how
	/// the file ends.
	/// </summary>
	static string Read(string path)
	{
		return File.ReadAllText(path).Trim();
	}

	/// <summary>
	/// One frame is enough to show the panel at its first step; the release address is the server
	/// address plus "/Release/".
	/// </summary>
	[Fact]
	public void StartShowsTheUpdateScreenWithItsFirstStep()
	{
		TestGame.Build();
		Host.RunFrame();
		Assert.True(TestGame.Active("HotUpdatePanel"));
		Assert.False(TestGame.Active("TitlePanel"));
		Assert.Equal("Checking the game version...", UIManager.instance.hotUpdatePanel.currentStepText.text);
		Assert.Equal(TestGame.Server.Address + "/Release/", TestGame.Find<HotUpdate_AliYun>("HotUpdate_AliYun").addressPrefix);
	}

	[Fact]
	public void TestModeReadsTheDevFolderAndShowsTheLog()
	{
		// testMode points the address at "/Dev/" and turns on isTest, so LogPanel shows beside the
		// title. The assert message prints the logs when the title is not reached.
		TestGame.Build(testMode: true);
		TestGame.Run();
		Assert.True(UIManager.instance.hotUpdatePanel.isTest);
		Assert.Equal(TestGame.Server.Address + "/Dev/", TestGame.Find<HotUpdate_AliYun>("HotUpdate_AliYun").addressPrefix);
		TestGame.Tap("UI_HotUpdate.OnBTNCallback_NewUpdate");
		Assert.True(TestGame.Active("TitlePanel"), string.Join("\n", TestGame.Logs));
		Assert.True(TestGame.Active("LogPanel"));
	}

	[Fact]
	public void OnlineUpdateDownloadsUnzipsAndReachesTheTitle()
	{
		string folder = TestGame.NewFolder();
		TestGame.Build(folder);
		TestGame.Run();
		// An empty folder is older than the server, so the prompt offers the download, and no
		// table exists yet.
		Assert.True(TestGame.Active("NewUpdate"));
		Assert.False(File.Exists(folder + "/ExcelData/equipmentLib.json"));

		// The tap downloads, unzips into ExcelData and LevelData, writes both version files and
		// the Config fields, and on reaching the title sets the time URL from the same server.
		TestGame.Tap("UI_HotUpdate.OnBTNCallback_NewUpdate");
		Assert.True(File.Exists(folder + "/ExcelData/equipmentLib.json"));
		Assert.True(File.Exists(folder + "/LevelData/level_001.json"));
		Assert.Equal("01_000_00002", Read(folder + "/excelDataVER.bytes"));
		Assert.Equal("01_000_00002", Read(folder + "/levelDataVER.bytes"));
		Assert.Equal("1_0_0", Config.curAPKVer);
		Assert.Equal("01_000_00002", Config.curExcelVer);
		Assert.Equal("01_000_00002", Config.curLevelVer);
		Assert.True(TestGame.Active("TitlePanel"));
		Assert.False(TestGame.Active("HotUpdatePanel"));
		Assert.Equal(TestGame.Server.Address + "/time", TimeManager.timeURL);
		Assert.Contains(TestGame.Logs, l => l.StartsWith("Download : "));

		// Nothing newer on the server: straight to the title.
		TestGame.Build(folder);
		TestGame.Run();
		Assert.True(TestGame.Active("TitlePanel"));
		Assert.DoesNotContain(TestGame.Logs, l => l.StartsWith("Download : "));
	}

	[Fact]
	public void UnreachableServerUpdatesFromStreamingAssets()
	{
		string folder = TestGame.NewFolder();
		// FreePort gives a port with nothing listening, so the request fails and the bundled
		// 01_000_00001 data is installed; the time URL then stays null.
		TestGame.Build(folder, "http://127.0.0.1:" + TestGame.FreePort());
		TestGame.Run();
		Assert.True(TestGame.Active("TitlePanel"));
		Assert.Equal("01_000_00001", Read(folder + "/excelDataVER.bytes"));
		Assert.Equal("01_000_00001", Read(folder + "/levelDataVER.bytes"));
		Assert.True(File.Exists(folder + "/ExcelData/equipmentLib.json"));
		Assert.Null(TimeManager.timeURL);

		// Data newer by its first part is kept, though the copy's later part is larger.
		File.WriteAllText(folder + "/excelDataVER.bytes", "02_000_00000");
		// Another free port keeps the server unreachable for the second start.
		TestGame.Build(folder, "http://127.0.0.1:" + TestGame.FreePort());
		TestGame.Run();
		Assert.Equal("02_000_00000", Read(folder + "/excelDataVER.bytes"));
	}

	[Fact]
	public void NewerAppShowsThePromptThatOpensTheStoreOrContinues()
	{
		string serverFolder = TestGame.NewFolder();
		Directory.CreateDirectory(serverFolder + "/Release");
		// The three lines are the app version, then the two data versions. 1_1_0 is newer than the
		// built app's 1_0_0, so the app prompt shows instead of the data download.
		File.WriteAllText(serverFolder + "/Release/androidVer.txt", "1_1_0\n01_000_00002\n01_000_00002\n");
		ContentServer newer = TestGame.StartServer(serverFolder);
		string folder = TestGame.NewFolder();
		TestGame.Build(folder, newer.Address);
		TestGame.Run();
		Assert.True(TestGame.Active("DifferentVersion"), string.Join("\n", TestGame.Logs));
		Assert.False(TestGame.Active("NewUpdate"));

		// The store button only logs "OpenURL : ". Continue goes on to the title with the bundled
		// data, not the server's newer data.
		TestGame.Tap("UI_HotUpdate.OnBTNCallback_GoToDownloadAPK");
		Assert.Contains(TestGame.Logs, l => l.StartsWith("OpenURL : "));
		TestGame.Tap("UI_HotUpdate.OnBTNCallback_Continue");
		Assert.True(TestGame.Active("TitlePanel"));
		Assert.Equal("01_000_00001", Read(folder + "/excelDataVER.bytes"));
		newer.Stop();
	}

	[Fact]
	public void PlayFabPathLogsInUpdatesAndReachesTheTitle()
	{
		string folder = TestGame.NewFolder();
		// With usePlayFab the first frame shows LoginPanel; the run then logs in and delivers the
		// same 01_000_00002 data as the content-server path.
		TestGame.Build(folder, usePlayFab: true);
		Host.RunFrame();
		Assert.True(TestGame.Active("LoginPanel"));
		TestGame.Run();
		Assert.Contains(TestGame.Logs, l => l.StartsWith("Login : "));
		Assert.Equal("01_000_00002", Read(folder + "/excelDataVER.bytes"));
		Assert.Equal("01_000_00002", Read(folder + "/levelDataVER.bytes"));
		Assert.True(File.Exists(folder + "/LevelData/level_001.json"));
		Assert.True(TestGame.Active("TitlePanel"));
	}

	[Fact]
	public void PreloadReadsTheTablesAndEverySave()
	{
		string folder = TestGame.NewFolder();
		// Replacing the persistent root with the test folder gives that folder's runtimeData
		// directory, where the saves below are written.
		Directory.CreateDirectory(Config.RuntimeData_PersistentPath.Replace(Config.PersistentPath, folder));
		File.WriteAllText(folder + "/runtimeData/worldData.bytes", "{\"curSoul\":42}");
		// Saved pairs use x for the id and y for the count.
		File.WriteAllText(folder + "/runtimeData/resourceData.bytes", "{\"resourceCountList\":[{\"x\":1401002,\"y\":7}]}");
		TestGame.Title(folder);
		Assert.Equal(9, StaticDataManager.equipmentLib.equipList.Length);
		Assert.Equal("$0.99", StaticDataManager.storeProductLib.GetStoreProductById(9001).productPrice);
		Assert.Equal(42, RuntimeDataManager.worldData.curSoul);
		Assert.Equal(7, RuntimeDataManager.resouceItemData.GetResourceCount(1401002));
		Assert.Equal(9, RuntimeDataManager.equipData.equipLockDic.Count);
		Assert.Equal(2, RuntimeDataManager.passiveData.passiveLockDic.Count);
		Assert.Equal(2, RuntimeDataManager.petData.petLockDic.Count);
		Assert.Equal(3, RuntimeDataManager.talentData.talentDic.Count);
		// Trim allows whitespace around the preload text.
		Assert.Equal("Loading the adventure...", UIManager.instance.preloadtext.text.Trim());
	}

	/// <summary>
	/// With both downloads, the excel one fills the first half of the bar and the level one the
	/// second, so level progress 0.5 gives 0.5 + 0.5 × 0.5 = 0.75. With one download, it owns the
	/// whole bar: level 0.5 stays 0.5 and excel 0.25 stays 0.25. The step text prints the progress
	/// as a percentage with two decimals.
	/// </summary>
	[Fact]
	public void UpdateScreenSplitsTheBarBetweenTheDownloads()
	{
		TestGame.Build();
		UI_HotUpdate panel = UIManager.instance.hotUpdatePanel;
		panel.StartLoadData(true, true);
		panel.OnUpdateProcess_LoadLevel(0.5f);
		Assert.Equal(0.75f, panel.loadingBar.fillAmount);
		Assert.Equal("Downloading level data 50.00%", panel.currentStepText.text);
		panel.StartLoadData(false, true);
		panel.OnUpdateProcess_LoadLevel(0.5f);
		Assert.Equal(0.5f, panel.loadingBar.fillAmount);
		panel.StartLoadData(true, false);
		panel.OnUpdateProcess_LoadExcel(0.25f);
		Assert.Equal(0.25f, panel.loadingBar.fillAmount);
		Assert.Equal("Downloading game data 25.00%", panel.currentStepText.text);
		panel.OnUpdateZip();
		Assert.Equal("Unzipping...", panel.currentStepText.text);

		// UpdateMessage writes straight into the HotUpdate logLabel.
		HotUpdate.instance.UpdateMessage("step");
		Assert.Equal("step", HotUpdate.instance.logLabel.text);
	}
}
