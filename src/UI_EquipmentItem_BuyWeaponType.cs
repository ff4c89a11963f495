/*
 * Drives a confirm dialog for unlocking a whole equipment type: it shows the type's icon,
 * localized name and price, then charges for it. Prices come from Config.EQUIPMENT_UNLOCKPRICE as
 * priceType:value strings. Type 0 is a soul cost taken from the player, and type 1 is a store
 * product id handed to the purchase flow. Update_BuyWeaponType_Confirm must run first because it
 * stores curType, which the buy and close callbacks read. Closing calls the upgrade panel's
 * selection callback for the same type.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_EquipmentItem_BuyWeaponType : MonoBehaviour {
	public Image typeIcon;
	/// <summary>
	/// Used for the staff type.
	/// </summary>
	public Sprite spearTypeSprite;
	public Sprite stuffTypeSprite;
	public Sprite hammerTypeSprite;
	public Sprite daggerTypeSprite;
	public Text confirmDesText;
	public Text confirmTypeText;
	public GameObject soulPriceGO;
	public GameObject rmbPriceGO;
	public Text soulPriceText;
	public Text rmbPriceText;
	
	/// <summary>
	/// Set by Update_BuyWeaponType_Confirm and read by both callbacks; before that first call it
	/// holds the enum's default value.
	/// </summary>
	private EnumDefine.ENUM_EquipType curType;
	
	public void Update_BuyWeaponType_Confirm(EnumDefine.ENUM_EquipType type){
		curType = type;
		// A type with no price entry leaves the dialog contents as they were.
		if(Config.EQUIPMENT_UNLOCKPRICE.ContainsKey(type)){
			string[] priceData = Config.EQUIPMENT_UNLOCKPRICE[type].Split(':');
			int priceType = Fun.GetInt(priceData[0]);
			// One price block shows for type 0 or type 1; any other price type hides both.
			soulPriceGO.gameObject.SetActive(priceType == 0);
			rmbPriceGO.gameObject.SetActive(priceType == 1);
			int priceValue = Fun.GetInt(priceData[1]);
			if(priceType == 0){
				soulPriceText.text = priceValue.ToString();
			}else if(priceType == 1){
				StaticData_ProductItem product = StaticDataManager.storeProductLib.GetStoreProductById(priceValue);
				rmbPriceText.text = product.productPrice;
			}
			// Spear is the fallback, so any type not matched below, including sword or armor,
			// shows the spear name and icon.
			string key = "weaponTypeName_Spear";
			typeIcon.sprite = spearTypeSprite;
			if(type == EnumDefine.ENUM_EquipType.E_Weapon_Staff){
				key = "weaponTypeName_Staff";
				typeIcon.sprite = stuffTypeSprite;
			}else if(type == EnumDefine.ENUM_EquipType.E_Weapon_Hammer){
				key = "weaponTypeName_Hammer";
				typeIcon.sprite = hammerTypeSprite;
			}else if(type == EnumDefine.ENUM_EquipType.E_Weapon_Dagger){
				key = "weaponTypeName_Dagger";
				typeIcon.sprite = daggerTypeSprite;
			}
			
			confirmDesText.text = StaticDataManager.languageLib.GetLanaguage("uiText_confirmBuyWeaponType");
			confirmTypeText.text = StaticDataManager.languageLib.GetLanaguage(key);
		}
	}
	
	public void OnBTNCallback_BuyWeaponType(){
		//buy
		if(Config.EQUIPMENT_UNLOCKPRICE.ContainsKey(curType)){
			string[] priceData = Config.EQUIPMENT_UNLOCKPRICE[curType].Split(':');
			int priceType = Fun.GetInt(priceData[0]);
			int priceValue = Fun.GetInt(priceData[1]);
			if(priceType == 0){
				int curSoul = CombatFieldInfo.instance.mainPlayer.soul;
				// With enough soul, the new total is written to the player and the world data, the
				// type is unlocked and the user data update runs, in that order; otherwise only an
				// error sound plays.
				if(curSoul >= priceValue){
					curSoul -= priceValue;
					CombatFieldInfo.instance.mainPlayer.SetSoul(curSoul);
					RuntimeDataManager.worldData.SetCurSoul(curSoul,true);
					RuntimeDataManager.equipData.UnlockEquipType(curType);
					RuntimeDataManager.UpdateUserData(false,true,true,false,false,false,false);
					//refresh okEuip list
					RuntimeDataManager.combatFieldData.ResetOKEquipList();
					
					// The bought type's loot item drops at the player's position; the starting id
					// covers any type not listed in the switch.
					int itemId = 1095001;
					switch(curType){
					case EnumDefine.ENUM_EquipType.E_Weapon_Spear:
						itemId = 1094001;
						break;
					case EnumDefine.ENUM_EquipType.E_Weapon_Hammer:
						itemId = 1096001;
						break;
					case EnumDefine.ENUM_EquipType.E_Weapon_Dagger:
						itemId = 1097001;
						break;
					}
					
					StaticData_LootItem buyItem = StaticDataManager.lootItemLib.GetLootItemById(itemId);
					CombatFieldInfo.instance.AddLoot(buyItem,1,CombatFieldInfo.instance.mainPlayer.positionV2);
					// Closing also re-selects the type on the upgrade panel.
					OnBTNCallback_Close();
					SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_TalentUpgrade_success");
				}else{
					SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Error");
				}
			}else{
				// Any nonzero price type goes to the store: the value is a product id, nothing
				// happens if no product matches, and the type isn't unlocked in this method.
				SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_TalentUpgrade_success");
				//show ingapp
				StaticData_ProductItem inappItem = StaticDataManager.storeProductLib.GetStoreProductById(priceValue);
				if(inappItem != null){
					UIManager.instance.PurchaseItem(inappItem);
				}
			}
		}
	}
	
	public void OnBTNCallback_Close(){
		this.gameObject.SetActive(false);
		SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
		//select the previous select type
		switch(curType){
		case EnumDefine.ENUM_EquipType.E_Weapon_Sword:
			UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedSword(true);
			break;
		case EnumDefine.ENUM_EquipType.E_Weapon_TwoHand:
			UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedTwoHand(true);
			break;
		case EnumDefine.ENUM_EquipType.E_Weapon_Bow:
			UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedBow(true);
			break;
		case EnumDefine.ENUM_EquipType.E_Weapon_Spear:
			UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedSpear(true);
			break;
		case EnumDefine.ENUM_EquipType.E_Weapon_Staff:
			UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedStaff(true);
			break;
		case EnumDefine.ENUM_EquipType.E_Weapon_Hammer:
			UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedHammer(true);
			break;
		case EnumDefine.ENUM_EquipType.E_Weapon_Dagger:
			UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedDagger(true);
			break;
		case EnumDefine.ENUM_EquipType.E_Armor:
			UIManager.instance.equipUpgradepanel.BTNCallback_OnSelectedArmor(true);
			break;
		}
	}
}
