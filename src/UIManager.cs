/*
 * Keeps one long-lived set of references to every screen panel and switches the visible screen by
 * toggling their GameObjects. Apart from ShowUI_CombatField and ShowUI_TestPlayReward, each
 * ShowUI_ method deactivates every listed panel except one, moves the combat panel off-screen,
 * activates its target, and then, if it has one, calls the target's own setup method last so that
 * setup runs on an active object. The combat panel is never deactivated here; it is only moved
 * between an off-screen position and the origin. The log panel stays visible on the title, loading
 * and pause screens only when hotUpdatePanel.isTest is true. A separate log viewer stacks pooled
 * Image entries built from LogCather's error, warning and plain log lists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Scene-level manager reached by other code through the static instance; the panel fields are
/// object references, so each must point at a real panel, because every screen switch touches
/// nearly all of them.
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no check, so if a second UIManager ever awakes, this reference moves
    /// to the newer one; code that reads it from another object's Awake may find it unset, because
    /// Unity does not fix Awake order between objects.
    /// </summary>
    public static UIManager instance;

    //uiCamera
    public Camera uiCamera;
    //热更新
    public UI_HotUpdate hotUpdatePanel;
    //登录界面
    public UI_Login loginPanel;
    //标题界面
    public UI_Title titlePanel;
    //Loading界面
    public UI_Loading loadingPanel;
    //战斗界面
    public UI_CombatField combatfieldPanel;
    //Pause界面
    public UI_Pause pasuePanel;
    //Finished界面
    public UI_Finished finishePanel;
    //Talent界面
    public UI_TalentPanel talentPanel;
    //装备强化界面
    public UI_EquipUpgradePanel equipUpgradepanel;
    //Ad界面
    public UI_AdLoading adloadingPanel;
    //语言界面
    public UI_Language languagePanel;
    //多人游戏界面
    public UI_MultiPlay multiPlayPanel;
    //奖励界面
    public UI_WheelLottery wheelLotteryPanel;
    //boss信息展示界面
    public UI_ShowBoss showBossPanel;
    //广告确认界面
    public UI_AdActiveObject_Confirm adConfirmPanel;
    //怪物图鉴界面
    public UI_MonsterLib_Manager monsterLibPanel;
    //被动强化界面
    public UI_PassiveUpgradePanel passiveUpgradePanel;
    //宠物租借界面
    public UI_RentPetManager rentPetPanel;
    //捐赠界面
    public UI_Donate donatePanel;
    //商店界面
    public UI_Store storePanel;
    //新手引导界面
    public UI_Tutotrials tutorialPanel;
    //log面板
    public GameObject logPanel;
    /// <summary>
    /// The scrollable log viewer opened by BTNCallback_ShowLog and closed by BTNCallback_CloseLog;
    /// unlike logPanel, none of the ShowUI_ methods toggle it.
    /// </summary>
    public GameObject logShowPanel;
    /// <summary>
    /// Template for one log entry; its parent is the content container that new clones join and
    /// whose height BTNCallback_ShowLog sets to the total height of the stacked entries.
    /// </summary>
    public GameObject logTextPrefab;
    /// <summary>
    /// Pool of log entry Images that GetLogText reuses or extends; entries are only ever added, so
    /// its size is the largest number of entries shown at once so far.
    /// </summary>
    public List<Image> logTextList;
    //购买面板
    public UI_PurchasePanel purchasePanel;
    //测试服登录奖励
    public UI_TestPlayReward testPlayRewardPanel;

    /// <summary>
    /// Filled once by InitUI from the InitLanguage resource.
    /// </summary>
    public Text preloadtext;

    /// <summary>
    /// Runs before Start, so panels and other objects may use UIManager.instance from their Start
    /// methods onward.
    /// </summary>
    void Awake()
    {
        UIManager.instance = this;
        // Keeps this GameObject, and with it the panel references held here, alive across scene
        // loads.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Only writes each piece to the console and keeps nothing. The text is split on ';' into
    /// entries and each entry on '=', so "a=1;b=2" logs a, 1, b, 2 in that order. A piece with no
    /// '=' is logged whole.
    /// </summary>
    public void SplitString(WWW www)
    {
        string[] lines = www.text.Split(';');
        for (int i = 0; i < lines.Length; i++)
        {
            string[] tmp=lines[i].Split('=');
            foreach (var item in tmp)
            {
                Debug.Log(item);
            }
        }
    }

    /// <summary>
    /// 初始化Talent界面
    /// </summary>
    public void InitUI()
    {
        // Talent setup runs first, then the preload text, then monster library setup;
        // ShowUI_MonsterLib calls Init_UIMonsterLib again each time that screen opens.
        talentPanel.Init_TalentPanel();
        // Resources.Load returns null when no InitLanguage asset exists under a Resources folder;
        // the cast then yields null, the next line throws, and monster library setup is skipped.
        TextAsset text = Resources.Load("InitLanguage", typeof(TextAsset)) as TextAsset;
        // The raw bytes of the text asset are turned into a string by DataUtils.GetString rather
        // than read through TextAsset.text.
        preloadtext.text = DataUtils.GetString(text.bytes);
        monsterLibPanel.Init_UIMonsterLib();
    }

    /// <summary>
    /// 打开购买界面
    /// </summary>
    public void PurchaseItem(StaticData_ProductItem productData)
    {
        // Unlike the ShowUI_ methods, this leaves every other panel as it is, so the purchase
        // panel opens over the current screen. No ShowUI_ method hides purchasePanel, so it stays
        // open across screen switches until its own code closes it.
        purchasePanel.gameObject.SetActive(true);
        purchasePanel.OnBuyItem(productData);
    }

    /// <summary>
    /// 打开测试服登录奖励界面
    /// </summary>
    public void ShowUI_TestPlayReward()
    {
        // Like PurchaseItem, this overlays the current screen; testPlayRewardPanel is absent from
        // every hide list below, so screen switches do not close it.
        testPlayRewardPanel.gameObject.SetActive(true);
        testPlayRewardPanel.ShowTestPlayReward();
    }

    /// <summary>
    /// 隐藏所有UI
    /// </summary>
    public void ShowUI_NULL()
    {
        // Hides every screen, including the log panel, and moves the combat panel off-screen, but
        // calls no setup method. purchasePanel, testPlayRewardPanel and logShowPanel are not
        // touched.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        // logPanel is already a GameObject, so .gameObject here returns the same object.
        logPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示热更新界面
    /// </summary>
    public void ShowUI_Hotupdate(bool isStartInTestMode)
    {
        // This is the only method here that passes the test-mode flag into a panel; later screen
        // switches read hotUpdatePanel.isTest to decide whether the log panel shows.
        hotUpdatePanel.gameObject.SetActive(true);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        // Called after every SetActive above, so the panel is active and the rest of the UI is
        // hidden before its setup runs.
        hotUpdatePanel.InitUI_HotUpdate(isStartInTestMode);
    }

    /// <summary>
    /// 显示登陆界面
    /// </summary>
    public void ShowUI_Login()
    {
        // The login screen hides the log panel whatever the test-mode state.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(true);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        // Runs last, after the login panel is active, so any coroutine or Update the panel starts
        // is on an active object.
        loginPanel.StartLogin();
    }

    /// <summary>
    /// 显示标题界面
    /// </summary>
    public void ShowUI_Title()
    {
        // One of three screens, with loading and pause, that can leave the log panel visible.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(true);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        // The conditional yields isTest itself, so the log panel shows only when
        // hotUpdatePanel.isTest is true and is hidden otherwise.
        logPanel.gameObject.SetActive(hotUpdatePanel.isTest?true:false);
        // Title setup runs after the panel and the optional log panel are already in their final
        // state.
        titlePanel.InitTitlePanel();
    }

    /// <summary>
    /// 显示Loading界面
    /// </summary>
    public void ShowUI_Loading()
    {
        // Same visibility rule as the title screen: the log panel follows hotUpdatePanel.isTest.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(true);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(hotUpdatePanel.isTest ? true : false);
        // Loading setup is called on every switch to this screen, not just the first.
        loadingPanel.InitLoading();
    }

    /// <summary>
    /// 显示战斗界面
    /// </summary>
    public void ShowUI_CombatField()
    {
        // The only method that brings the combat panel back on-screen; it calls no setup method,
        // so the combat panel keeps whatever state it had while off-screen.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        // Moves the combat panel back to the origin instead of activating it; it was never
        // deactivated, so its scripts kept running while it was hidden.
        ShowCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示暂停界面
    /// </summary>
    public void ShowUI_Pause()
    {
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        // Pausing moves the combat panel away rather than disabling it, so returning through
        // ShowUI_CombatField shows it as it was left.
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(true);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        // Pause is the one in-combat screen that can show the log panel, again only when
        // hotUpdatePanel.isTest is true.
        logPanel.gameObject.SetActive(hotUpdatePanel.isTest ? true : false);
        storePanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        // Pause setup is called after the combat panel has been moved away and the pause panel is
        // active.
        pasuePanel.InitUI_Pause();
    }

    /// <summary>
    /// 显示Talent界面
    /// </summary>
    public void ShowUI_Talent()
    {
        // The talent screen is also set up once by InitUI; this switch refreshes it through
        // Update_TalentPanel.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(true);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        // The flag is passed straight to the panel's own refresh; its meaning is decided inside
        // UI_TalentPanel.
        talentPanel.Update_TalentPanel(true);
    }
    /// <summary>
    /// 显示装备强化界面
    /// </summary>
    public void ShowUI_EquipUpgrade()
    {
        // Equipment upgrade screen; like the others, it hides the log panel regardless of test
        // mode.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(true);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        // Opened through the panel's own method after activation, so the panel controls its
        // initial contents.
        equipUpgradepanel.OpenEquipUpgradePanel();
    }

    /// <summary>
    /// 显示看广告界面
    /// </summary>
    public void ShowUI_AdLoading(ActiveObject_Base activeObj)
    {
        // The ad loading screen replaces the whole UI, including the combat view, while it is
        // shown.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(true);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        // The active object given by the caller is handed to the panel unchanged; this method does
        // not check it.
        adloadingPanel.Init_ADLoading(activeObj);
    }

    /// <summary>
    /// 显示语言界面
    /// </summary>
    public void ShowUI_Language()
    {
        // No setup call follows, so the language panel shows whatever state it last had.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(true);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Switches to the multiplayer screen without calling any setup method, so the panel starts
    /// from its existing state.
    /// </summary>
    public void ShowUI_MultiPlay()
    {
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(true);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示转盘抽奖界面
    /// </summary>
    public void ShowUI_WheelLottery()
    {
        // Wheel lottery screen; setup runs after the panel is active.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(true);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        // Init_WheelLottery is called on each switch to this screen, so reopening it runs setup
        // again.
        wheelLotteryPanel.Init_WheelLottery();
    }

    /// <summary>
    /// 显示boss
    /// </summary>
    /// <param name="bossData"></param>
    public void ShowUI_ShowBoss(StaticData_RoleItem bossData)
    {
        // Shows boss information as a full screen, moving the combat view away first.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(true);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        // The boss data goes to the panel after activation; this method does not read or check it.
        showBossPanel.UpdateShowBoss(bossData);
    }

    /// <summary>
    /// 显示Finish界面
    /// </summary>
    public void ShowUI_Finish(bool isWin)
    {
        // The result screen hides everything else, including the combat view and the log panel.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(true);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        // The win flag is passed through unchanged; how it changes the screen is decided by
        // UI_Finished.
        finishePanel.Update_FinishedPanel(isWin);
    }

    /// <summary>
    /// 显示广告确认界面
    /// </summary>
    public void ShowUI_ADConfirm(CombatRole_Player player, int price, System.Action<bool> resultcb)
    {
        // The confirmation screen replaces the combat view, so the caller's flow resumes only
        // through the callback.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(true);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        // Player, price and result callback go to the panel as given; whether and when resultcb
        // fires is up to UI_AdActiveObject_Confirm.
        adConfirmPanel.Init_AdActiveObject_Confirm(player, price, resultcb);
    }

    /// <summary>
    /// 显示怪物图鉴面板
    /// </summary>
    public void ShowUI_MonsterLib()
    {
        // Monster library screen; Init_UIMonsterLib is called again here even though InitUI
        // already called it once.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(true);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        monsterLibPanel.Init_UIMonsterLib();
    }

    /// <summary>
    /// 显示被动强化面板
    /// </summary>
    public void ShowUI_PassiveUpgrade()
    {
        // Passive upgrade screen; refreshed through its update method after activation.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(true);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        passiveUpgradePanel.Update_PassiveUpgradePanel();
    }

    /// <summary>
    /// 显示宠物租借界面
    /// </summary>
    public void ShowUI_RentPet()
    {
        // Pet rental screen; setup is called after the panel is active.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(true);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        rentPetPanel.Init_UIRentPet();
    }

    /// <summary>
    /// 显示捐赠界面
    /// </summary>
    public void ShowUI_Donate(ActiveObject_Donate donateNPC)
    {
        // The donate screen is set up for one NPC at a time.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(true);
        storePanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(false);
        // The NPC object is handed to the panel unchanged.
        donatePanel.Update_Donate(donateNPC);
    }

    /// <summary>
    /// 显示商店界面
    /// </summary>
    public void ShowUI_Store()
    {
        // Store screen; tutorialPanel is hidden before logPanel here, but each call only sets
        // visibility, so the order does not change the result.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(true);
        tutorialPanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        // Store contents are refreshed each time the screen opens.
        storePanel.Update_Store();
    }

    /// <summary>
    /// 显示教程界面
    /// </summary>
    /// <param name="cb"></param>
    public void ShowUI_Tutorial(System.Action cb)
    {
        // Tutorial screen; hides every other panel, including the log panel.
        hotUpdatePanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(false);
        titlePanel.gameObject.SetActive(false);
        loadingPanel.gameObject.SetActive(false);
        RemoveCombatFieldPanel();
        pasuePanel.gameObject.SetActive(false);
        finishePanel.gameObject.SetActive(false);
        talentPanel.gameObject.SetActive(false);
        equipUpgradepanel.gameObject.SetActive(false);
        adloadingPanel.gameObject.SetActive(false);
        languagePanel.gameObject.SetActive(false);
        multiPlayPanel.gameObject.SetActive(false);
        wheelLotteryPanel.gameObject.SetActive(false);
        showBossPanel.gameObject.SetActive(false);
        adConfirmPanel.gameObject.SetActive(false);
        monsterLibPanel.gameObject.SetActive(false);
        passiveUpgradePanel.gameObject.SetActive(false);
        rentPetPanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);
        storePanel.gameObject.SetActive(false);
        logPanel.gameObject.SetActive(false);
        tutorialPanel.gameObject.SetActive(true);
        // The callback passes straight to the tutorial panel, which decides when to invoke it.
        tutorialPanel.StartTutorial(cb);
    }

    /// <summary>
    /// Hides only the viewer; the pooled entries keep their text and active state until the next
    /// BTNCallback_ShowLog resets them.
    /// </summary>
    public void BTNCallback_CloseLog()
    {
        logShowPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the whole list on each call: errors first, then warnings, then plain logs, stacked
    /// top to bottom. Each entry is stackLines * 20 + 40 high with a 10 gap after it, so a stack
    /// "a\nb\nc" splits into 3 lines, giving a height of 100 and moving the next entry down 110. A
    /// stack ending in '\n' counts one extra, empty line.
    /// </summary>
    public void BTNCallback_ShowLog()
    {
        logShowPanel.gameObject.SetActive(true);
        // Deactivating every pooled entry first is what makes them available again, since
        // GetLogText hands out inactive entries from index 0 upward.
        for (int i = 0; i < logTextList.Count; i++)
        {
            logTextList[i].gameObject.SetActive(false);
        }
        // Running total of the height used so far; each entry is placed at -startY, so entries go
        // downward in the order they are added.
        float startY = 0;
        for (int i = 0; i < LogCather.instance.errorOutput.Count; i++)
        {
            Image image = GetLogText();
            // Dividing by 255f maps the channel values into Unity's 0–1 range, giving errors a
            // light red tint.
            image.color = new Color(255 / 255f, 151 / 255f, 151 / 255f, 1);
            // Entry text is the message, its repeat count in brackets, a blank line, then the
            // stack.
            image.GetComponentInChildren<Text>().text = LogCather.instance.errorOutput[i].log +
                "[" + LogCather.instance.errorOutput[i].count + "]\n\n" + LogCather.instance.errorOutput[i].stack;
            string[] tmpStr = LogCather.instance.errorOutput[i].stack.Split('\n');
            image.rectTransform.sizeDelta = new Vector2(1700, 1000);
            // Height depends only on the number of stack lines, not on the message length.
            image.rectTransform.sizeDelta = new Vector2(1700, tmpStr.Length * 20 + 40);
            image.rectTransform.anchoredPosition = new Vector2(0, -startY);
            // Adds the entry height plus a 10 gap, so the total includes a trailing gap after the
            // last entry.
            startY += tmpStr.Length * 20 + 40 + 10;
        }
        for (int i = 0; i < LogCather.instance.warningOutput.Count; i++)
        {
            Image image = GetLogText();
            // Warnings get a light yellow tint from the same 0–1 scaling.
            image.color = new Color(255 / 255f, 248 / 255f, 148 / 255f, 1);
            image.GetComponentInChildren<Text>().text = LogCather.instance.warningOutput[i].log +
                "[" + LogCather.instance.warningOutput[i].count + "]\n\n" + LogCather.instance.warningOutput[i].stack;
            string[] tmpStr = LogCather.instance.warningOutput[i].stack.Split('\n');
            image.rectTransform.sizeDelta = new Vector2(1700, 1000);
            image.rectTransform.sizeDelta = new Vector2(1700, tmpStr.Length * 20 + 40);
            image.rectTransform.anchoredPosition = new Vector2(0, -startY);
            startY += tmpStr.Length * 20 + 40 + 10;
        }
        for (int i = 0; i < LogCather.instance.logOutput.Count; i++)
        {
            // Plain log entries are white, so a reused entry loses an error or warning tint.
            Image image = GetLogText();
            image.color = Color.white;
            image.GetComponentInChildren<Text>().text = LogCather.instance.logOutput[i].log +
                "[" + LogCather.instance.logOutput[i].count + "]\n\n" + LogCather.instance.logOutput[i].stack;
            string[] tmpStr = LogCather.instance.logOutput[i].stack.Split('\n');
            image.rectTransform.sizeDelta = new Vector2(1700, 1000);
            image.rectTransform.sizeDelta = new Vector2(1700, tmpStr.Length * 20 + 40);
            image.rectTransform.anchoredPosition = new Vector2(0, -startY);
            startY += tmpStr.Length * 20 + 40 + 10;
        }
        // Sizes the content container to the stacked height so scrolling covers every entry; with
        // all three lists empty, startY stays 0 and the container gets zero height.
        logTextPrefab.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(1700, startY);
    }

    /// <summary>
    /// Returns the first inactive pooled entry, already activated; when none is free, it clones the
    /// template under the same parent, adds the clone to the pool and returns it. Callers must set
    /// color, text, size and position, because a reused entry keeps its old values.
    /// </summary>
    public Image GetLogText()
    {
        for (int i = 0; i < logTextList.Count; i++)
        {
            if (!logTextList[i].gameObject.activeSelf)
            {
                logTextList[i].gameObject.SetActive(true);
                return logTextList[i];
            }
        }
        // Instantiate without a parent creates the clone at the scene root; it is moved under the
        // template's parent on the next line.
        GameObject go = Instantiate(logTextPrefab);
        go.transform.SetParent(logTextPrefab.transform.parent);
        // SetParent keeps the world transform by default, which can leave a scale other than one
        // under a scaled canvas; resetting it makes clones match the template's layout.
        go.transform.localScale = Vector3.one;
        // The Image found on the clone or its children is what is pooled and later toggled by
        // BTNCallback_ShowLog.
        Image image = go.GetComponentInChildren<Image>();
        logTextList.Add(image);
        return image;
    }

    /// <summary>
    /// 移走战斗界面
    /// </summary>
    public void RemoveCombatFieldPanel()
    {
        // Moves the panel far outside the view instead of deactivating it, so its GameObject stays
        // active, its scripts keep running and its state survives every screen switch.
        combatfieldPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(10000, 10000);
    }
    /// <summary>
    /// 显示战斗界面
    /// </summary>
    public void ShowCombatFieldPanel()
    {
        // Restores the on-screen position; only ShowUI_CombatField calls this.
        combatfieldPanel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
}
