using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Equipment upgrade screen: a tab a type fills the cards with that type's equipment; a card opens
/// the upgrade confirm, and a locked type can be bought.
/// </summary>
public class UI_EquipUpgradePanel : MonoBehaviour {
	public List<UI_EquipUpgrade_Item> equipItemList = new List<UI_EquipUpgrade_Item>();
	public GameObject upgradeConfirmGO;
	public UI_EquipUpgrade_Item upgradeConfirmItem;
	public UI_EquipmentItem_BuyWeaponType buyWeaponTypePanel;

	private EnumDefine.ENUM_EquipType curType;

	public void OpenEquipUpgradePanel(){
		upgradeConfirmGO.SetActive(false);
		buyWeaponTypePanel.gameObject.SetActive(false);
		BTNCallback_OnSelectedSword(true);
	}

	public void BTNCallback_OnSelectedSword(bool isOn){
		OnSelectedType(EnumDefine.ENUM_EquipType.E_Weapon_Sword,isOn);
	}
	public void BTNCallback_OnSelectedTwoHand(bool isOn){
		OnSelectedType(EnumDefine.ENUM_EquipType.E_Weapon_TwoHand,isOn);
	}
	public void BTNCallback_OnSelectedBow(bool isOn){
		OnSelectedType(EnumDefine.ENUM_EquipType.E_Weapon_Bow,isOn);
	}
	public void BTNCallback_OnSelectedSpear(bool isOn){
		OnSelectedType(EnumDefine.ENUM_EquipType.E_Weapon_Spear,isOn);
	}
	public void BTNCallback_OnSelectedStaff(bool isOn){
		OnSelectedType(EnumDefine.ENUM_EquipType.E_Weapon_Staff,isOn);
	}
	public void BTNCallback_OnSelectedHammer(bool isOn){
		OnSelectedType(EnumDefine.ENUM_EquipType.E_Weapon_Hammer,isOn);
	}
	public void BTNCallback_OnSelectedDagger(bool isOn){
		OnSelectedType(EnumDefine.ENUM_EquipType.E_Weapon_Dagger,isOn);
	}
	public void BTNCallback_OnSelectedArmor(bool isOn){
		OnSelectedType(EnumDefine.ENUM_EquipType.E_Armor,isOn);
	}

	// Only the tab turned on refills the cards; spare cards are hidden.
	private void OnSelectedType(EnumDefine.ENUM_EquipType type,bool isOn){
		if(!isOn){
			return;
		}
		curType = type;
		int cardIdx = 0;
		StaticData_EquipItem[] equipList = StaticDataManager.equipmentLib.equipList;
		for(int i = 0; i < equipList.Length && cardIdx < equipItemList.Count;++i){
			if(equipList[i].equipType != type){
				continue;
			}
			equipItemList[cardIdx].gameObject.SetActive(true);
			equipItemList[cardIdx].Update_EquipUpgradeItem(equipList[i]);
			equipItemList[cardIdx].CheckCanUpgrade();
			cardIdx++;
		}
		for(; cardIdx < equipItemList.Count;++cardIdx){
			equipItemList[cardIdx].Dispose_EquipUpgradeItem();
			equipItemList[cardIdx].gameObject.SetActive(false);
		}
	}

	// The confirm card compares the current level with the next one.
	public void ShowEquipUpgradeConfirm(StaticData_EquipItem data){
		int curLv = RuntimeDataManager.equipData.GetEquipLevel(data.equipId);
		upgradeConfirmGO.SetActive(true);
		upgradeConfirmItem.Update_EquipUpgradeItem(data,curLv,curLv + 1);
		upgradeConfirmItem.CheckCanUpgrade();
	}

	// Pays the level's materials and levels the equipment up; without them only the error plays.
	public void BTNCallback_ConfirmUpgrade(){
		StaticData_EquipItem data = upgradeConfirmItem.curData;
		upgradeConfirmItem.CheckCanUpgrade();
		if(!upgradeConfirmItem.canUpgrade){
			SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Error");
			return;
		}
		int curLv = RuntimeDataManager.equipData.GetEquipLevel(data.equipId);
		string[] itemCostList = DataUtils.SplitStringToStringList(data.upgradeMaterialList[curLv]);
		for(int i = 0; i < itemCostList.Length;++i){
			string[] costItemData = itemCostList[i].Split(':');
			RuntimeDataManager.resouceItemData.AddResource(Fun.GetInt(costItemData[0]),-Fun.GetInt(costItemData[1]));
		}
		RuntimeDataManager.equipData.Equip_LevelUp(data.equipId);
		upgradeConfirmGO.SetActive(false);
		OnSelectedType(curType,true);
		SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_TalentUpgrade_success");
	}

	// Opens the buy dialog for the selected type while that type is locked.
	public void BTNCallback_BuyWeaponType(){
		if(!RuntimeDataManager.equipData.GetEquipTypeLocked(curType)){
			return;
		}
		buyWeaponTypePanel.gameObject.SetActive(true);
		buyWeaponTypePanel.Update_BuyWeaponType_Confirm(curType);
	}
}
