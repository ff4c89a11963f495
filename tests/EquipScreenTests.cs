/*
 * Drives the equipment-upgrade screen the way a player would, through TestGame's named taps, then
 * reads the widgets of the cards in UIManager.instance.equipUpgradepanel to check what they show.
 * Every test first calls TestGame.Title and then works through shared singletons:
 * RuntimeDataManager for levels, locks and stock, and StaticDataManager for the equipment table.
 * Some tests call card methods such as Update_EquipUpgradeItem or CheckCanUpgrade directly, to
 * reach states that taps alone would take long to build. Card and Stars are the read helpers all
 * the tests share.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EquipScreenTests
{
	/// <summary>
	/// The cards are reused across tab changes, so a reference taken before a tap sees the refilled
	/// contents afterwards; the armor switch in SwordTabFillsTheCards relies on this.
	/// </summary>
	static UI_EquipUpgrade_Item Card(int i)
	{
		return UIManager.instance.equipUpgradepanel.equipItemList[i];
	}

	/// <summary>
	/// activeSelf ignores the parents, so a card that is hidden as a whole still reports its lit
	/// stars.
	/// </summary>
	static int Stars(UI_EquipUpgrade_Item card)
	{
		return card.levelStarList.FindAll(s => s.gameObject.activeSelf).Count;
	}

	/// <summary>
	/// On the default tab, card 0 holds the Iron Sword at level 0 and card 1 shows an item in its
	/// locked form: the name is masked, the attribute and skill groups and the upgrade mark are
	/// hidden, and the unknown icon is used, yet the description stays.
	/// </summary>
	[Fact]
	public void SwordTabFillsTheCards()
	{
		TestGame.Title();
		TestGame.Tap("UIManager.ShowUI_EquipUpgrade");
		UI_EquipUpgrade_Item sword = Card(0), blade = Card(1);
		Assert.Equal("Iron Sword", sword.equipNameText.text);
		Assert.Equal("Found in the graveyard.", sword.comefromDesText.text);
		Assert.Equal("8", sword.atkText.text);
		// Attack is tinted with the card's valueColor while hp stays white, and the +value text is
		// hidden outside the upgrade preview.
		Assert.Equal(UI_EquipUpgrade_Item.valueColor, sword.atkText.color);
		Assert.Equal(Color.white, sword.hpText.color);
		Assert.False(sword.atkAddText.gameObject.activeSelf);
		Assert.Equal("NONE", sword.skillNameText.text);
		// Level 0 lights no stars.
		Assert.Equal(0, Stars(sword));
		// These markers follow the equipment's spawn levels, which
		// DropPlaceSlotsPastTheListAreSkipped sets by hand.
		Assert.True(sword.lootDropPlaceList[0].gameObject.activeSelf);
		Assert.True(sword.lootDropPlaceList[1].gameObject.activeSelf);
		Assert.False(sword.lootDropPlaceList[2].gameObject.activeSelf);
		Assert.Equal("UI/ItemIcon/equipIcon_ironSword", sword.equipIcon.sprite.name);
		Assert.True(sword.canUpgradeIcon.gameObject.activeSelf);

		Assert.Equal("????????????", blade.equipNameText.text);
		Assert.Equal("Hidden deep in the cave.", blade.equipDesText.text);
		Assert.False(blade.attrGo.activeSelf);
		Assert.False(blade.skillGo.activeSelf);
		Assert.Equal("UI/ItemIcon/equipIcon_unkown", blade.equipIcon.sprite.name);
		Assert.False(blade.canUpgradeIcon.gameObject.activeSelf);
		// This tab fills only two cards, so the third card's object is inactive.
		Assert.False(Card(2).gameObject.activeSelf);

		// The word after the callback name is the toggle's bool. With true, the armor tab refills
		// the cards: one armor item with no skill group, and card 1 hidden.
		TestGame.Tap("UI_EquipUpgradePanel.BTNCallback_OnSelectedArmor true");
		Assert.Equal("Leather Armor", sword.equipNameText.text);
		Assert.False(sword.skillGo.activeSelf);
		Assert.False(blade.gameObject.activeSelf);
		// A false toggle, which a toggle sends when it turns off, leaves the cards as they were,
		// so they still show the armor.
		TestGame.Tap("UI_EquipUpgradePanel.BTNCallback_OnSelectedBow false");
		Assert.Equal("Leather Armor", sword.equipNameText.text);
	}

	/// <summary>
	/// Card 0 starts at level 0. The confirm view previews the next level, and the confirm tap pays
	/// and levels up only when the stock covers the cost.
	/// </summary>
	[Fact]
	public void UpgradeConfirmPaysAndLevelsUp()
	{
		TestGame.Title();
		TestGame.Tap("UIManager.ShowUI_EquipUpgrade");
		TestGame.Tap("EquipCard0.BTNCallback_ShowUpgradeConfirm");
		UI_EquipUpgrade_Item confirm = UIManager.instance.equipUpgradepanel.upgradeConfirmItem;
		// Preview for level 1: attack 8 plus 4 gives 12 in green, the +4 text is shown, and one
		// star is lit.
		Assert.True(confirm.gameObject.activeInHierarchy);
		Assert.Equal("12", confirm.atkText.text);
		Assert.Equal(Color.green, confirm.atkText.color);
		Assert.Equal("+4", confirm.atkAddText.text);
		Assert.Equal(1, Stars(confirm));

		TestGame.Tap("UI_EquipUpgradePanel.BTNCallback_ConfirmUpgrade");
		// 3001 is the item on card 0. A successful confirm closes the preview and refreshes the
		// card to one star.
		Assert.Equal(1, RuntimeDataManager.equipData.GetEquipLevel(3001));
		Assert.False(confirm.gameObject.activeInHierarchy);
		Assert.Equal(1, Stars(Card(0)));
		// level 1 costs 2 iron, and there is none
		Assert.False(Card(0).canUpgradeIcon.gameObject.activeSelf);
		// With no iron, the confirm changes nothing and the level stays 1.
		TestGame.Tap("EquipCard0.BTNCallback_ShowUpgradeConfirm");
		TestGame.Tap("UI_EquipUpgradePanel.BTNCallback_ConfirmUpgrade");
		Assert.Equal(1, RuntimeDataManager.equipData.GetEquipLevel(3001));

		// 1401001 is the iron named above. Holding 3 and paying 2 for level 1 to 2 leaves 1. The
		// view is not reopened: it still targets card 0 from the refused attempt.
		RuntimeDataManager.resouceItemData.AddResource(1401001, 3);
		TestGame.Tap("UI_EquipUpgradePanel.BTNCallback_ConfirmUpgrade");
		Assert.Equal(2, RuntimeDataManager.equipData.GetEquipLevel(3001));
		Assert.Equal(1, RuntimeDataManager.resouceItemData.GetResourceCount(1401001));

		// at the cap less one no upgrade is offered, whatever the stock
		RuntimeDataManager.resouceItemData.AddResource(1401001, 1000);
		RuntimeDataManager.resouceItemData.AddResource(1401002, 1000);
		// Equip_LevelUp skips the cost and clamps at the cap, as ProgressTests checks, so this
		// loop stops at cap - 1.
		while (RuntimeDataManager.equipData.GetEquipLevel(3001) < Config.EQUIPMENT_UPGRADELEVEL_CAP - 1)
			RuntimeDataManager.equipData.Equip_LevelUp(3001);
		Card(0).CheckCanUpgrade();
		Assert.False(Card(0).canUpgrade);
		// Refilled at this level, the card names the skill "Whirl Slash", where level 0 showed
		// NONE.
		Card(0).Update_EquipUpgradeItem(StaticDataManager.equipmentLib.GetEquipmentById(3001));
		Assert.Equal("Whirl Slash", Card(0).skillNameText.text);
	}

	/// <summary>
	/// The enchant string is a list of entries split by ';', each written kind:key:value. Both ATTR
	/// entries get a label and the PASSIVE one does not, which is why exactly two labels exist for
	/// the final count. Labels are taken from ObjectPool and go back to it when the card is
	/// refilled.
	/// </summary>
	[Fact]
	public void EnchantLabelsArePooledAndRecycled()
	{
		TestGame.Title();
		TestGame.Tap("UIManager.ShowUI_EquipUpgrade");
		UI_EquipUpgrade_Item card = Card(0);
		StaticData_EquipItem data = StaticDataManager.equipmentLib.GetEquipmentById(3001);
		card.Update_EquipUpgradeItem(data, 0, 0, "ATTR:E_BaseATK:-5;PASSIVE:4001:1;ATTR:E_Crit:3");
		Assert.True(card.enchantRoot.gameObject.activeSelf);
		UI_EquipmentItem_Enchant first = card.enchantRoot.GetComponentInChildren<UI_EquipmentItem_Enchant>();
		Assert.Equal("ATK", first.attrTitle.text);
		// ATK -5 shows as 5: the label carries no sign.
		Assert.Equal("5", first.attrValue.text);

		// An empty string hides enchantRoot and hands each label back to the pool: inactive and
		// parented under ObjectPool.instance.
		card.Update_EquipUpgradeItem(data, 0, 0, "");
		Assert.False(card.enchantRoot.gameObject.activeSelf);
		Assert.False(first.gameObject.activeSelf);
		Assert.Same(ObjectPool.instance.transform, first.transform.parent);

		card.Update_EquipUpgradeItem(data, 0, 0, "ATTR:E_MoveSpeed:2");
		UI_EquipmentItem_Enchant reused = card.enchantRoot.GetComponentInChildren<UI_EquipmentItem_Enchant>();
		// no new label: one of the two recycled ones
		Assert.Equal(2, Host.FindComponents("equipment_Enchant(Clone)").FindAll(c => c is UI_EquipmentItem_Enchant).Count);
		Assert.True(reused.gameObject.activeSelf);
		Assert.Equal("SPD", reused.attrTitle.text);
	}

	/// <summary>
	/// A save holding 1000 souls lets the spear (300 souls) be bought and the dagger (800) be
	/// refused. The hammer goes through PurchasePanel as an in-app product.
	/// </summary>
	[Fact]
	public void BuyingAWeaponTypeWithSoulsUnlocksItAndDropsTheWeapon()
	{
		string folder = TestGame.NewFolder();
		Directory.CreateDirectory(folder + "/runtimeData");
		File.WriteAllText(folder + "/runtimeData/worldData.bytes", "{\"curSoul\":1000}");
		TestGame.Title(folder);
		// Registering a prefab under the error sound's path makes each play of the sound appear as
		// an "error(Clone)" object that the test can find.
		GameObject errorSound = new GameObject("error");
		Host.RegisterPrefab("SFX/SFX_UI_General_Error", errorSound);
		// Loading the run creates the combat field and its main player, who carries the saved 1000
		// souls.
		TestGame.Tap("UIManager.ShowUI_Loading");
		CombatRole_Player player = CombatFieldInfo.instance.mainPlayer;
		Assert.Equal(1000, player.soul);
		// The position lets the dropped weapon's placement be checked after the purchase.
		player.positionV2 = new Vector2(3, 4);

		TestGame.Tap("UIManager.ShowUI_EquipUpgrade");
		TestGame.Tap("UI_EquipUpgradePanel.BTNCallback_OnSelectedSpear true");
		Assert.False(TestGame.Active("BuyWeaponType"));
		TestGame.Tap("UI_EquipUpgradePanel.BTNCallback_BuyWeaponType");
		UI_EquipmentItem_BuyWeaponType buy = UIManager.instance.equipUpgradepanel.buyWeaponTypePanel;
		Assert.True(buy.gameObject.activeSelf);
		Assert.Equal("300", buy.soulPriceText.text);
		Assert.Equal("Spear", buy.confirmTypeText.text);
		Assert.Equal("weaponType_Spear", buy.typeIcon.sprite.name);
		Assert.False(buy.rmbPriceGO.activeSelf);

		// 1000 - 300 leaves 700, which is written to worldData.bytes at once. The spear type
		// unlocks, 1094001 joins the run's weapon pool, and a loot object named by that id is
		// placed under the combat field at the player's (3, 4). The panel closes and card 0 shows
		// Long Spear.
		TestGame.Tap("UI_EquipmentItem_BuyWeaponType.OnBTNCallback_BuyWeaponType");
		Assert.Equal(700, player.soul);
		Assert.Contains("\"curSoul\":700", File.ReadAllText(folder + "/runtimeData/worldData.bytes"));
		Assert.False(RuntimeDataManager.equipData.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Spear));
		Assert.Contains(RuntimeDataManager.combatFieldData.okWeaponList, i => i.itemId == 1094001);
		RectTransform loot = TestGame.Find<RectTransform>("1094001");
		Assert.Same(CombatFieldInfo.instance.transform, loot.parent);
		Assert.Equal(new Vector2(3, 4), loot.anchoredPosition);
		Assert.False(buy.gameObject.activeSelf);
		Assert.Equal("Long Spear", Card(0).equipNameText.text);

		// 800 souls for the dagger, 700 held: only the error sound
		TestGame.Tap("UI_EquipUpgradePanel.BTNCallback_OnSelectedDagger true");
		TestGame.Tap("UI_EquipUpgradePanel.BTNCallback_BuyWeaponType");
		Program.Tap("UI_EquipmentItem_BuyWeaponType.OnBTNCallback_BuyWeaponType");
		Assert.NotNull(TestGame.Find<Transform>("error(Clone)"));
		// The sound object is destroyed once frames run.
		TestGame.Run();
		Assert.Null(TestGame.Find<Transform>("error(Clone)"));
		// A refused buy leaves the souls, the lock and the open panel unchanged.
		Assert.Equal(700, player.soul);
		Assert.True(RuntimeDataManager.equipData.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Dagger));
		Assert.True(buy.gameObject.activeSelf);

		// the hammer is an in-app product: the purchase opens, nothing unlocks
		TestGame.Tap("UI_EquipUpgradePanel.BTNCallback_OnSelectedSword true");
		TestGame.Tap("UI_EquipmentItem_BuyWeaponType.OnBTNCallback_Close");
		Assert.False(buy.gameObject.activeSelf);
		Assert.Equal("Twin Dagger", Card(0).equipNameText.text);
		// The hammer's price comes from a store product, so rmbPriceGO shows "$0.99". Buying opens
		// PurchasePanel without unlocking the type or touching the souls.
		TestGame.Tap("UI_EquipUpgradePanel.BTNCallback_OnSelectedHammer true");
		TestGame.Tap("UI_EquipUpgradePanel.BTNCallback_BuyWeaponType");
		Assert.True(buy.rmbPriceGO.activeSelf);
		Assert.Equal("$0.99", buy.rmbPriceText.text);
		TestGame.Tap("UI_EquipmentItem_BuyWeaponType.OnBTNCallback_BuyWeaponType");
		Assert.True(TestGame.Active("PurchasePanel"));
		Assert.True(RuntimeDataManager.equipData.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Hammer));
		Assert.Equal(700, player.soul);
	}

	/// <summary>
	/// Sets spawn levels 4 and 3 on the object the equipment table returns, then refills card 0
	/// from it: marker 2 lights, marker 0 goes dark, and the refill must not throw.
	/// </summary>
	[Fact]
	public void DropPlaceSlotsPastTheListAreSkipped()
	{
		TestGame.Title();
		TestGame.Tap("UIManager.ShowUI_EquipUpgrade");
		StaticData_EquipItem data = StaticDataManager.equipmentLib.GetEquipmentById(3001);
		data.equipSpawnLevel = new int[] { 4, 3 };
		Card(0).Update_EquipUpgradeItem(data);
		Assert.True(Card(0).lootDropPlaceList[2].gameObject.activeSelf);
		Assert.False(Card(0).lootDropPlaceList[0].gameObject.activeSelf);
	}

	/// <summary>
	/// Title has already run this init once. A second run must leave the 8 type entries without
	/// duplicating them or failing on a repeated key.
	/// </summary>
	[Fact]
	public void EquipmentInitRunsTwice()
	{
		TestGame.Title();
		RuntimeDataManager.equipData.InitRuntimeData_Equipments();
		Assert.Equal(8, RuntimeDataManager.equipData.equipTypeLockDic.Count);
	}
}
