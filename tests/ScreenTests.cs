/*
 * Checks UIManager's screen switching and its log viewer. Each ShowUI_ call for a full screen
 * leaves exactly one of the listed panels active and moves the combat panel to x 10000, while the
 * combat field and loading keep it at zero; overlays such as PurchasePanel and TestPlayRewardPanel
 * open on top of the current screen. Smaller tests cover the TweenLiteUtils singleton, SplitString
 * on a WWW result, and ad loading hiding the monster library.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
	/// <summary>
	/// Only full screens are listed. LogPanel and the overlays are left out, so AssertAlone does
	/// not fail while they stay up.
	/// </summary>
	static readonly string[] Panels = { "HotUpdatePanel", "LoginPanel", "TitlePanel", "LoadingPanel", "PausePanel", "FinishedPanel",
		"TalentPanel", "EquipUpgradePanel", "AdLoadingPanel", "LanguagePanel", "MultiPlayPanel", "WheelLotteryPanel", "ShowBossPanel",
		"AdConfirmPanel", "MonsterLibPanel", "PassiveUpgradePanel", "RentPetPanel", "DonatePanel", "StorePanel", "TutorialPanel" };

	/// <summary>
	/// A listed panel must be active exactly when it is the named one; with null, no name matches,
	/// so every listed panel must be hidden. The message names the pair that failed.
	/// </summary>
	static void AssertAlone(string shown)
	{
		foreach (string panel in Panels)
			Assert.True(TestGame.Active(panel) == (panel == shown), panel + " with " + shown);
	}

	static Vector2 CombatPanelPosition()
	{
		return UIManager.instance.combatfieldPanel.GetComponent<RectTransform>().anchoredPosition;
	}

	/// <summary>
	/// The instance is made on first use, on an object named "TweenLit", and then reused; after a
	/// frame and a rebuild, a new one is made.
	/// </summary>
	[Fact]
	public void TweenDriverMakesItsHostObjectOnce()
	{
		TestGame.Build();
		TweenLiteUtils utils = TweenLiteUtils.instance;
		Assert.Same(utils, TweenLiteUtils.instance);
		Assert.Equal("TweenLit", utils.gameObject.name);
		Host.RunFrame();
		TestGame.Build();
		Assert.NotSame(utils, TweenLiteUtils.instance);
	}

	[Fact]
	public void EveryScreenShowsAloneAndMovesTheCombatPanel()
	{
		TestGame.Title();
		UIManager ui = UIManager.instance;
		var screens = new List<KeyValuePair<string, Action>>
		{
			new KeyValuePair<string, Action>("LoginPanel", ui.ShowUI_Login),
			new KeyValuePair<string, Action>("TitlePanel", ui.ShowUI_Title),
			new KeyValuePair<string, Action>("PausePanel", ui.ShowUI_Pause),
			new KeyValuePair<string, Action>("FinishedPanel", () => ui.ShowUI_Finish(true)),
			new KeyValuePair<string, Action>("TalentPanel", ui.ShowUI_Talent),
			new KeyValuePair<string, Action>("EquipUpgradePanel", ui.ShowUI_EquipUpgrade),
			new KeyValuePair<string, Action>("MonsterLibPanel", ui.ShowUI_MonsterLib),
			new KeyValuePair<string, Action>("AdLoadingPanel", () => ui.ShowUI_AdLoading(null)),
			new KeyValuePair<string, Action>("LanguagePanel", ui.ShowUI_Language),
			new KeyValuePair<string, Action>("MultiPlayPanel", ui.ShowUI_MultiPlay),
			new KeyValuePair<string, Action>("WheelLotteryPanel", ui.ShowUI_WheelLottery),
			new KeyValuePair<string, Action>("ShowBossPanel", () => ui.ShowUI_ShowBoss(null)),
			new KeyValuePair<string, Action>("AdConfirmPanel", () => ui.ShowUI_ADConfirm(null, 1, null)),
			new KeyValuePair<string, Action>("PassiveUpgradePanel", ui.ShowUI_PassiveUpgrade),
			new KeyValuePair<string, Action>("RentPetPanel", ui.ShowUI_RentPet),
			new KeyValuePair<string, Action>("DonatePanel", () => ui.ShowUI_Donate(null)),
			new KeyValuePair<string, Action>("StorePanel", ui.ShowUI_Store),
			new KeyValuePair<string, Action>("TutorialPanel", () => ui.ShowUI_Tutorial(null)),
			new KeyValuePair<string, Action>("HotUpdatePanel", () => ui.ShowUI_Hotupdate(false)),
		};
		// Each screen is entered from the combat field, so the move from zero to 10000 is seen
		// every time; LogPanel stays hidden while isTest is off.
		foreach (var screen in screens)
		{
			ui.ShowUI_CombatField();
			Assert.Equal(Vector2.zero, CombatPanelPosition());
			screen.Value();
			AssertAlone(screen.Key);
			Assert.Equal(10000f, CombatPanelPosition().x);
			Assert.False(TestGame.Active("LogPanel"));
		}

		// Loading shows none of the listed panels and leaves the combat panel at zero; ShowUI_NULL
		// hides them all and moves the combat panel off.
		ui.ShowUI_Loading();
		AssertAlone(null);
		Assert.Equal(Vector2.zero, CombatPanelPosition());
		ui.ShowUI_NULL();
		AssertAlone(null);
		Assert.Equal(10000f, CombatPanelPosition().x);

		ui.ShowUI_Title();
		// The purchase and the test-play reward open over the title, which stays active.
		ui.PurchaseItem(StaticDataManager.storeProductLib.GetStoreProductById(9001));
		ui.ShowUI_TestPlayReward();
		Assert.True(TestGame.Active("TitlePanel"));
		Assert.True(TestGame.Active("PurchasePanel"));
		Assert.True(TestGame.Active("TestPlayRewardPanel"));

		// With isTest on, LogPanel comes up with pause and title but not with talent.
		ui.hotUpdatePanel.isTest = true;
		ui.ShowUI_Pause();
		Assert.True(TestGame.Active("LogPanel"));
		ui.ShowUI_Talent();
		Assert.False(TestGame.Active("LogPanel"));
		ui.ShowUI_Title();
		Assert.True(TestGame.Active("LogPanel"));
	}

	/// <summary>
	/// Entries come errors first, then warnings, then plain logs, each kind with its own tint. A
	/// repeated message is one entry with a count.
	/// </summary>
	[Fact]
	public void LogViewerListsErrorsWarningsAndLogsWithTheirTints()
	{
		TestGame.Build();
		UIManager ui = UIManager.instance;
		LogCather.instance.errorOutput.Clear();
		LogCather.instance.warningOutput.Clear();
		LogCather.instance.logOutput.Clear();
		// Two identical errors make one entry with count 2.
		for (int i = 0; i < 2; i++)
			Debug.LogError("boom");
		Debug.LogWarning("careful");
		Debug.Log("hello");
		Assert.Equal(2, LogCather.instance.errorOutput[0].count);

		ui.BTNCallback_ShowLog();
		Assert.True(ui.logShowPanel.activeSelf);
		Assert.Equal(3, ui.logTextList.Count);
		Color[] tints = { new Color(1, 151 / 255f, 151 / 255f, 1), new Color(1, 248 / 255f, 148 / 255f, 1), Color.white };
		float y = 0;
		for (int i = 0; i < 3; i++)
		{
			Image entry = ui.logTextList[i];
			LogCather.LogData data = i == 0 ? LogCather.instance.errorOutput[0] : i == 1 ? LogCather.instance.warningOutput[0] : LogCather.instance.logOutput[0];
			// Each entry is 20 per stack line plus 40 high and sits 10 below the one before; a
			// three-line stack gives 100, and the next entry starts at -110.
			float height = data.stack.Split('\n').Length * 20 + 40;
			Assert.Equal(tints[i], entry.color);
			Assert.Equal(height, entry.rectTransform.sizeDelta.y);
			Assert.Equal(-y, entry.rectTransform.anchoredPosition.y);
			Assert.StartsWith(data.log + "[" + data.count + "]\n\n", entry.GetComponentInChildren<Text>().text);
			// The container's height ends as the sum of all heights and gaps.
			y += height + 10;
		}
		Assert.Equal(y, ui.logTextPrefab.transform.parent.GetComponent<RectTransform>().sizeDelta.y);

		ui.BTNCallback_CloseLog();
		Assert.False(ui.logShowPanel.activeSelf);

		// fewer messages: the entries are reused, the spare ones hidden, a plain log is white
		LogCather.instance.errorOutput.Clear();
		LogCather.instance.warningOutput.Clear();
		ui.BTNCallback_ShowLog();
		Assert.Equal(3, ui.logTextList.Count);
		Assert.Equal(Color.white, ui.logTextList[0].color);
		Assert.False(ui.logTextList[1].gameObject.activeSelf);
		Assert.Equal(0f, ui.logTextList[0].rectTransform.anchoredPosition.y);
	}

	/// <summary>
	/// WWW reads a plain path on a worker thread, hence the wait on isDone. SplitString splits on
	/// ';' and '=' and logs each piece; the expected list is the whole log, so nothing else may be
	/// logged after Build.
	/// </summary>
	[Fact]
	public void SplitStringLogsEveryPiece()
	{
		TestGame.Build();
		string file = Path.GetTempFileName();
		File.WriteAllText(file, "a=1;b=2");
		WWW www = new WWW(file);
		while (!www.isDone)
			System.Threading.Thread.Sleep(1);
		UIManager.instance.SplitString(www);
		Assert.Equal(new[] { "a", "1", "b", "2" }, TestGame.Logs);
	}

	/// <summary>
	/// Opening ad loading must hide a monster library that is already shown.
	/// </summary>
	[Fact]
	public void AdLoadingHidesTheMonsterLibrary()
	{
		TestGame.Build();
		UIManager.instance.ShowUI_MonsterLib();
		UIManager.instance.ShowUI_AdLoading(null);
		Assert.False(TestGame.Active("MonsterLibPanel"));
	}
}
