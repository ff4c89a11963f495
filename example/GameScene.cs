/*
 * Builds the game's object tree in code before anything runs. It resets the host, sets the Unity
 * and PlayFab paths from DataPath, the persistent folder and the server address, and registers the
 * enchant prefab. It then creates the singleton objects and a canvas whose UIManager gets one
 * field per panel. Four helpers build every piece: Child makes a named GameObject under a parent,
 * Add puts a component on a new child, Label adds a Text with a string, and Panel adds a component
 * and hides it. The GameStarter is made last and returned with its two flags set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene that Unity would load: every object the game looks up, with the
/// references the scene would set, the registered prefabs and the host's settings.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Data folder beside the running assembly; StreamingAssets and Resources are taken from it
	/// below, and Program takes its Server folder from it too.
	/// </summary>
	public static readonly string DataPath = Path.Combine(AppContext.BaseDirectory, "GameData");

	// serverAddress ends in '/'; the update reads its Release/ or Dev/ folder.
	public static GameStarter Build(string persistentPath, string serverAddress, bool testMode, bool usePlayFab)
	{
		Host.Reset();
		// The folder is created before Application.persistentDataPath names it, so
		// Config.RuntimeData_PersistentPath and the save code below it have a folder to work in.
		Directory.CreateDirectory(persistentPath);
		Application.persistentDataPath = persistentPath;
		Application.streamingAssetsPath = Path.Combine(DataPath, "StreamingAssets");
		Host.resourcesPath = Path.Combine(DataPath, "Resources");
		// The suffix is joined straight onto the address, so the address needs its trailing '/'.
		// Test mode gives address + "Dev/" and normal mode gives address + "Release/".
		PlayFabSettings.ContentRoot = serverAddress + (testMode ? "Dev/" : "Release/");
		// The prefab is registered under this Resources-style path before any scene object is
		// made.
		Host.RegisterPrefab("UI/EquipUpgrade/equipment_Enchant", EnchantPrefab());

		// LogCather's Awake subscribes to Application.logMessageReceived, and creating it first
		// puts that hook ahead of every other object built here.
		new GameObject("LogCather").AddComponent<LogCather>();
		new GameObject("ObjectPool").AddComponent<ObjectPool>();
		new GameObject("TimeManager").AddComponent<TimeManager>();

		GameObject canvas = new GameObject("Canvas");
		UIManager ui = canvas.AddComponent<UIManager>();
		// The camera is on the same GameObject as UIManager.
		ui.uiCamera = canvas.AddComponent<Camera>();

		ui.hotUpdatePanel = Panel<UI_HotUpdate>(canvas, "HotUpdatePanel");
		// The panel gets the bare address, without the Dev/ or Release/ part that is added to the
		// PlayFab content root.
		ui.hotUpdatePanel.serverAddress = serverAddress;
		ui.hotUpdatePanel.loadingGO = Child(ui.hotUpdatePanel.gameObject, "Loading");
		ui.hotUpdatePanel.currentStepText = Label(ui.hotUpdatePanel.loadingGO, "Step", "");
		ui.hotUpdatePanel.loadingBar = Add<Image>(ui.hotUpdatePanel.loadingGO, "LoadingBar");
		ui.hotUpdatePanel.difVerGO = Child(ui.hotUpdatePanel.gameObject, "DifferentVersion");
		Label(ui.hotUpdatePanel.difVerGO, "Message", "A new version of the game is out.");
		// Bracketed texts list the tappable callbacks in Program.Tap's "Object.Method" form. Here
		// the target is a type name, so Tap uses the first component of that type.
		Label(ui.hotUpdatePanel.difVerGO, "Download", "[UI_HotUpdate.OnBTNCallback_GoToDownloadAPK]");
		Label(ui.hotUpdatePanel.difVerGO, "Continue", "[UI_HotUpdate.OnBTNCallback_Continue]");
		ui.hotUpdatePanel.newUpdateGO = Child(ui.hotUpdatePanel.gameObject, "NewUpdate");
		Label(ui.hotUpdatePanel.newUpdateGO, "Message", "New game data is ready to download.");
		Label(ui.hotUpdatePanel.newUpdateGO, "Download", "[UI_HotUpdate.OnBTNCallback_NewUpdate]");

		ui.loginPanel = Panel<UI_Login>(canvas, "LoginPanel");
		// HotUpdate sits on its own object, but its log label is placed inside the login panel's
		// hierarchy and starts inactive.
		HotUpdate hotUpdate = new GameObject("HotUpdate").AddComponent<HotUpdate>();
		hotUpdate.logLabel = Label(ui.loginPanel.gameObject, "LogLabel", "");
		hotUpdate.logLabel.gameObject.SetActive(false);

		ui.titlePanel = Panel<UI_Title>(canvas, "TitlePanel");
		Label(ui.titlePanel.gameObject, "Title", "Title");
		ui.loadingPanel = Panel<UI_Loading>(canvas, "LoadingPanel");
		// This uses Add rather than Panel, so unlike the other panels the combat field stays
		// active.
		ui.combatfieldPanel = Add<UI_CombatField>(canvas, "CombatFieldPanel");
		CombatFieldInfo field = Add<CombatFieldInfo>(ui.combatfieldPanel.gameObject, "CombatField");
		// The Player is a child of the CombatField object, and CombatFieldInfo reaches it through
		// mainPlayer.
		field.mainPlayer = Add<CombatRole_Player>(field.gameObject, "Player");
		ui.pasuePanel = Panel<UI_Pause>(canvas, "PausePanel");
		ui.finishePanel = Panel<UI_Finished>(canvas, "FinishedPanel");
		ui.talentPanel = Panel<UI_TalentPanel>(canvas, "TalentPanel");
		ui.equipUpgradepanel = EquipUpgradePanel(canvas);
		ui.adloadingPanel = Panel<UI_AdLoading>(canvas, "AdLoadingPanel");
		ui.languagePanel = Panel<UI_Language>(canvas, "LanguagePanel");
		ui.multiPlayPanel = Panel<UI_MultiPlay>(canvas, "MultiPlayPanel");
		ui.wheelLotteryPanel = Panel<UI_WheelLottery>(canvas, "WheelLotteryPanel");
		ui.showBossPanel = Panel<UI_ShowBoss>(canvas, "ShowBossPanel");
		ui.adConfirmPanel = Panel<UI_AdActiveObject_Confirm>(canvas, "AdConfirmPanel");
		ui.monsterLibPanel = Panel<UI_MonsterLib_Manager>(canvas, "MonsterLibPanel");
		ui.passiveUpgradePanel = Panel<UI_PassiveUpgradePanel>(canvas, "PassiveUpgradePanel");
		ui.rentPetPanel = Panel<UI_RentPetManager>(canvas, "RentPetPanel");
		ui.donatePanel = Panel<UI_Donate>(canvas, "DonatePanel");
		ui.storePanel = Panel<UI_Store>(canvas, "StorePanel");
		ui.tutorialPanel = Panel<UI_Tutotrials>(canvas, "TutorialPanel");
		ui.purchasePanel = Panel<UI_PurchasePanel>(canvas, "PurchasePanel");
		ui.testPlayRewardPanel = Panel<UI_TestPlayReward>(canvas, "TestPlayRewardPanel");

		// The log panel and the LogShowPanel inside it are plain GameObjects. Both start inactive.
		ui.logPanel = Child(canvas, "LogPanel");
		ui.logPanel.SetActive(false);
		Label(ui.logPanel, "Open", "[UIManager.BTNCallback_ShowLog]");
		ui.logShowPanel = Child(ui.logPanel, "LogShowPanel");
		ui.logShowPanel.SetActive(false);
		Label(ui.logShowPanel, "Close", "[UIManager.BTNCallback_CloseLog]");
		// This single LogText row, with its Text child, is both the prefab for new rows and the
		// first entry of logTextList.
		Image logText = Add<Image>(Child(ui.logShowPanel, "Content"), "LogText");
		Label(logText.gameObject, "Text", "");
		ui.logTextPrefab = logText.gameObject;
		ui.logTextList = new List<Image> { logText };
		ui.preloadtext = Label(canvas, "PreloadText", "");

		// Both flags are set right after AddComponent. GameStarter.Start reads isUsePlayFab to
		// choose between the login and the hot update screen.
		GameStarter starter = new GameObject("GameStarter").AddComponent<GameStarter>();
		starter.isStartInTestMode = testMode;
		starter.isUsePlayFab = usePlayFab;
		return starter;
	}

	/// <summary>
	/// Builds the upgrade panel: a tab label listing all eight type callbacks in ENUM_EquipType
	/// order, four equipment cards, a confirm section with its own card, and the weapon type
	/// purchase dialog.
	/// </summary>
	static UI_EquipUpgradePanel EquipUpgradePanel(GameObject canvas)
	{
		UI_EquipUpgradePanel panel = Panel<UI_EquipUpgradePanel>(canvas, "EquipUpgradePanel");
		Label(panel.gameObject, "Tabs", "[UI_EquipUpgradePanel.BTNCallback_OnSelected<Sword,TwoHand,Bow,Spear,Staff,Hammer,Dagger,Armor> true] [UI_EquipUpgradePanel.BTNCallback_BuyWeaponType]");
		// OnSelectedType fills at most equipItemList.Count cards. With four cards, a type that has
		// six equipment shows only its first four.
		for (int i = 0; i < 4; i++)
			panel.equipItemList.Add(Card(panel.gameObject, "EquipCard" + i));
		panel.upgradeConfirmGO = Child(panel.gameObject, "UpgradeConfirm");
		// The confirm card is built by the same Card helper, so its upgrade label reads
		// "ConfirmCard.BTNCallback_ShowUpgradeConfirm".
		panel.upgradeConfirmItem = Card(panel.upgradeConfirmGO, "ConfirmCard");
		Label(panel.upgradeConfirmGO, "Confirm", "[UI_EquipUpgradePanel.BTNCallback_ConfirmUpgrade]");

		UI_EquipmentItem_BuyWeaponType buy = Add<UI_EquipmentItem_BuyWeaponType>(panel.gameObject, "BuyWeaponType");
		panel.buyWeaponTypePanel = buy;
		buy.typeIcon = Add<Image>(buy.gameObject, "TypeIcon");
		// Sprites are made only for Spear, Staff, Hammer and Dagger. These are exactly the types
		// with a price in Config.EQUIPMENT_UNLOCKPRICE. They are named sprites with no image.
		buy.spearTypeSprite = new Sprite { name = "weaponType_Spear" };
		buy.stuffTypeSprite = new Sprite { name = "weaponType_Staff" };
		buy.hammerTypeSprite = new Sprite { name = "weaponType_Hammer" };
		buy.daggerTypeSprite = new Sprite { name = "weaponType_Dagger" };
		buy.confirmDesText = Label(buy.gameObject, "Des", "");
		buy.confirmTypeText = Label(buy.gameObject, "Type", "");
		buy.soulPriceGO = Child(buy.gameObject, "SoulPrice");
		buy.soulPriceText = Label(buy.soulPriceGO, "Souls", "");
		buy.rmbPriceGO = Child(buy.gameObject, "RmbPrice");
		buy.rmbPriceText = Label(buy.rmbPriceGO, "Price", "");
		Label(buy.gameObject, "Buttons", "[UI_EquipmentItem_BuyWeaponType.OnBTNCallback_BuyWeaponType] [UI_EquipmentItem_BuyWeaponType.OnBTNCallback_Close]");
		return panel;
	}

	/// <summary>
	/// Builds one equipment card under parent: background and icon images, texts, drop slots, six
	/// attribute pairs, a skill section, level stars, an enchant root and an upgrade label.
	/// </summary>
	static UI_EquipUpgrade_Item Card(GameObject parent, string name)
	{
		UI_EquipUpgrade_Item card = Add<UI_EquipUpgrade_Item>(parent, name);
		GameObject go = card.gameObject;
		card.equipBGIcon = Add<Image>(go, "BGIcon");
		card.equipIcon = Add<Image>(go, "Icon");
		card.equipNameText = Label(go, "Name", "");
		card.equipDesText = Label(go, "Des", "");
		card.comefromDesText = Label(go, "ComeFrom", "");
		card.dropPlaceGo = Child(go, "DropPlaces");
		card.lootDropPlaceList = new Image[3];
		// The slots are named 1 to 3 to match the 1-based slots of equipSpawnLevel.
		for (int i = 0; i < 3; i++)
			card.lootDropPlaceList[i] = Add<Image>(go, "DropPlace" + (i + 1));
		card.attrGo = Child(go, "Attr");
		card.speedText = Label(card.attrGo, "SPD", "");
		card.speedAddText = Label(card.attrGo, "SPD+", "");
		card.hpText = Label(card.attrGo, "HP", "");
		card.hpAddText = Label(card.attrGo, "HP+", "");
		card.atkText = Label(card.attrGo, "ATK", "");
		card.atkAddText = Label(card.attrGo, "ATK+", "");
		card.defText = Label(card.attrGo, "DEF", "");
		card.defAddText = Label(card.attrGo, "DEF+", "");
		card.critText = Label(card.attrGo, "CRT", "");
		card.critAddText = Label(card.attrGo, "CRT+", "");
		card.cdText = Label(card.attrGo, "CD", "");
		card.cdAddText = Label(card.attrGo, "CD+", "");
		card.skillGo = Child(go, "Skill");
		card.skillIcon = Add<Image>(card.skillGo, "SkillIcon");
		card.skillNameText = Label(card.skillGo, "SkillName", "");
		card.skillDesText = Label(card.skillGo, "SkillDes", "");
		card.starsGO = Child(go, "Stars");
		// The star count is read from the config when the card is built. With a cap of 10 the card
		// gets Star1 to Star10, and raising the cap later adds no stars.
		for (int i = 0; i < Config.EQUIPMENT_UPGRADELEVEL_CAP; i++)
			card.levelStarList.Add(Add<Image>(card.starsGO, "Star" + (i + 1)));
		card.enchantRoot = Child(go, "Enchants").transform;
		card.canUpgradeIcon = Add<Image>(go, "CanUpgrade");
		// The label target is the card's own name, for example
		// "EquipCard0.BTNCallback_ShowUpgradeConfirm". Program.Tap therefore finds the card by
		// GameObject name.
		Label(go, "Upgrade", "[" + name + ".BTNCallback_ShowUpgradeConfirm]");
		return card;
	}

	/// <summary>
	/// Makes the equipment_Enchant object with Title and Value texts. It gets no parent, and the
	/// Host.RegisterPrefab call in Build registers it.
	/// </summary>
	static GameObject EnchantPrefab()
	{
		UI_EquipmentItem_Enchant enchant = new GameObject("equipment_Enchant").AddComponent<UI_EquipmentItem_Enchant>();
		enchant.attrTitle = Label(enchant.gameObject, "Title", "");
		enchant.attrValue = Label(enchant.gameObject, "Value", "");
		return enchant.gameObject;
	}

	/// <summary>
	/// Same as Add, but the GameObject is deactivated, so every panel built this way starts hidden.
	/// </summary>
	static T Panel<T>(GameObject parent, string name) where T : Component, new()
	{
		T panel = Add<T>(parent, name);
		panel.gameObject.SetActive(false);
		return panel;
	}

	/// <summary>
	/// Each call makes a new child, so every component here has its own GameObject carrying the
	/// given name.
	/// </summary>
	static T Add<T>(GameObject parent, string name) where T : Component, new()
	{
		return Child(parent, name).AddComponent<T>();
	}

	/// <summary>
	/// Names repeat under different parents (Message and Download appear in two sections), so only
	/// the parent tells them apart.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}

	static Text Label(GameObject parent, string name, string text)
	{
		Text label = Add<Text>(parent, name);
		label.text = text;
		return label;
	}
}
