/*
 * Fills one equipment card on the upgrade panel from a static equipment record. The card shows
 * either a masked placeholder or the full details, with stats compared between two levels.
 * Update_EquipUpgradeItem first recycles the pooled enchant rows through Dispose_EquipUpgradeItem,
 * then chooses SetItemLock or SetItemUnlock from the runtime lock state. SetItemUnlock reads the
 * per-level arrays at srcLevel and tarLevel, colours any changed values and builds one enchant row
 * for each ATTR entry. CheckCanUpgrade relies on curData from an earlier update and sets
 * canUpgrade and its icon from the lock state, the level cap and resource counts.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_EquipUpgrade_Item : MonoBehaviour {
	/// <summary>
	/// Colour for a stat that is nonzero and unchanged between the two compared levels; an
	/// unchanged zero stat is white instead.
	/// </summary>
	public static Color valueColor = new Color(0.302f,0.1843f,0.051f,1.0f);
	public Image equipBGIcon;
	public Image equipIcon;
	public Text equipNameText;
	
	public Text equipDesText;
	public Text comefromDesText;
	/// <summary>
	/// Indexed by the 1-based values in equipSpawnLevel; every entry is hidden at the start of each
	/// update before the matching ones are shown again.
	/// </summary>
	public Image[] lootDropPlaceList;
	public GameObject attrGo;
	public Text speedText;
	public Text hpText;
	public Text atkText;
	public Text defText;
	public Text critText;
	public Text cdText;
	public Text speedAddText;
	public Text hpAddText;
	public Text atkAddText;
	public Text defAddText;
	public Text critAddText;
	public Text cdAddText;
	public GameObject skillGo;
	public Image skillIcon;
	public Text skillNameText;
	public Text skillDesText;
	public GameObject dropPlaceGo;
	public GameObject starsGO;
	/// <summary>
	/// A star shows when its index is below the displayed level, so level 3 lights the first three
	/// stars.
	/// </summary>
	public List<Image> levelStarList = new List<Image>();
	public Transform enchantRoot;
	/// <summary>
	/// Rows taken from the object pool by SetItemUnlock; they stay in this list until
	/// Dispose_EquipUpgradeItem returns them to the pool.
	/// </summary>
	private List<UI_EquipmentItem_Enchant> enchantList = new List<UI_EquipmentItem_Enchant>();

	/// <summary>
	/// Set by each update and cleared by Dispose_EquipUpgradeItem; CheckCanUpgrade and the confirm
	/// button read it, so an update has to run before either.
	/// </summary>
	public StaticData_EquipItem curData;
	public bool canUpgrade;
	public Image canUpgradeIcon;
	
	/// <summary>
	/// Shows the stored level with no comparison: source and target are the same level, so every
	/// difference label is hidden, and the empty enchant string hides the enchant area.
	/// </summary>
	public void Update_EquipUpgradeItem(StaticData_EquipItem equipData,bool isForceShow = false){
		int curLv = RuntimeDataManager.equipData.GetEquipLevel(equipData.equipId);
		Update_EquipUpgradeItem(equipData,curLv,curLv,string.Empty,isForceShow);
		
	}
	
	/// <summary>
	/// srcLevel and tarLevel index the per-level stat arrays; the shown values, stars and skill
	/// come from tarLevel, and the coloured differences come from tarLevel minus srcLevel.
	/// </summary>
	public void Update_EquipUpgradeItem(StaticData_EquipItem equipData,int srcLevel,int tarLevel,string enchantStr = "",bool isForceShow = false){
		// Recycles enchant rows from the previous call first, so a reused card doesn't pile up
		// rows.
		Dispose_EquipUpgradeItem();
		curData = equipData;
		//Lock Status
		for(int i = 0; i < lootDropPlaceList.Length;++i){
			lootDropPlaceList[i].gameObject.SetActive(false);
		}
		// isForceShow skips the lock check entirely; a stored lock is overridden when the combat
		// field data reports this equipment as unlocked.
		if(RuntimeDataManager.equipData.GetEquipLocked(equipData.equipId) && !isForceShow){
			//check can unlock
			if(RuntimeDataManager.combatFieldData.GetEquipUnlocked(equipData.equipId)){
				SetItemUnlock(equipData,srcLevel,tarLevel,enchantStr);
			}else{
				SetItemLock(equipData);
			}
		}else{
			SetItemUnlock(equipData,srcLevel,tarLevel,enchantStr);
		}
	}
	
	public void Dispose_EquipUpgradeItem(){
		curData = null;
		for(int i = 0; i < enchantList.Count;++i){
			// Rows go back to the pool rather than being destroyed; the list is cleared
			// afterwards, so a second call does nothing.
			ObjectPool.instance.RecycleObject(enchantList[i].transform);
		}
		enchantList.Clear();
	}
	
	private void SetItemLock(StaticData_EquipItem equipData){
		if(attrGo != null){
			attrGo.SetActive(false);
		}
		skillGo.SetActive(false);
		starsGO.SetActive(false);
		if(dropPlaceGo != null){
			dropPlaceGo.SetActive(false);
		}
		// The name is masked with one question mark per character, so a five-letter name shows as
		// "?????".
		string name = string.Empty;
		for(int i = 0; i < equipData.equipName.Length;++i){
			name += "?";
		}
		equipNameText.text = name;
		// The lock text goes into the description field here; in the unlocked view the same text
		// moves to comefromDesText.
		equipDesText.text = equipData.lockDes;
		if(comefromDesText != null){
			comefromDesText.gameObject.SetActive(false);
		}
		equipBGIcon.sprite = UIUtils.GetItemBGIconSprite(LootItemRareLevel.UNKOWN);
		equipIcon.sprite = UIUtils.GetItemIconSprite("equipIcon_unkown");
	}
	
	private void SetItemUnlock(StaticData_EquipItem equipData,int srcLevel,int tarLevel,string enchantStr){
		int curLevel = tarLevel;
		// The icon and the rarity frame come from the linked loot item, not from the equipment
		// record.
		StaticData_LootItem lootData = StaticDataManager.lootItemLib.GetLootItemById(equipData.itemId);
		equipBGIcon.sprite = UIUtils.GetItemBGIconSprite(lootData.iconRareLv);
		equipIcon.sprite = UIUtils.GetItemIconSprite(lootData.iconName);
		equipNameText.text = equipData.equipName;
		equipDesText.text = equipData.equipDes;
		if(comefromDesText != null){
			comefromDesText.gameObject.SetActive(true);
			comefromDesText.text = equipData.lockDes;
		}
		if(dropPlaceGo != null){
			dropPlaceGo.gameObject.SetActive(false);
		}
		// equipSpawnLevel values are 1-based slot indexes into lootDropPlaceList; a slot past
		// the end of the list is skipped.
		for(int i = 0; i < equipData.equipSpawnLevel.Length;++i){
			if(equipData.equipSpawnLevel[i] - 1 < lootDropPlaceList.Length){
				lootDropPlaceList[equipData.equipSpawnLevel[i] - 1].gameObject.SetActive(true);
			}
		}
		enchantRoot.gameObject.SetActive(!string.IsNullOrEmpty(enchantStr));
		if(!string.IsNullOrEmpty(enchantStr)){
			// Each entry is split into kind:attribute:value; only ATTR entries produce a row.
			string[] enchantListStr = DataUtils.SplitStringToStringList(enchantStr);
			for(int i = 0; i < enchantListStr.Length;++i){
				string[] enchantData = enchantListStr[i].Split(':');
				if(enchantData[0] == "ATTR"){
					//parse Enum
					EnumDefine.ENUM_CombatFieldAttrType attrType = (EnumDefine.ENUM_CombatFieldAttrType)System.Enum.Parse(typeof(EnumDefine.ENUM_CombatFieldAttrType),enchantData[1]);
					var enchantObj = ObjectPool.instance.GetObjectByResPath("UI/EquipUpgrade/equipment_Enchant",false).GetComponent<UI_EquipmentItem_Enchant>();
					enchantObj.transform.SetParent(enchantRoot);
					enchantObj.transform.localScale = Vector3.one;
					// The sign is dropped, so -5 and 5 both show as 5.
					int value = Mathf.Abs(Fun.GetInt(enchantData[2]));
					enchantObj.UpdateEnchantItem(attrType,value);
					enchantList.Add(enchantObj);
				}else if(enchantData[0] == "PASSIVE"){
					
				}
				
			}
		}
		
		starsGO.SetActive(true);
		for(int ii = 0; ii < levelStarList.Count;++ii){
			levelStarList[ii].gameObject.SetActive(ii < curLevel);
		}
		if(attrGo != null){
			attrGo.SetActive(true);
			//base attr
			//speed
			int addValue = 0;
			// Example: baseSpeed {0,3,5} with srcLevel 1 and tarLevel 2 gives addValue 2, so the
			// text shows 5 in green and the label "+2". Every stat array needs entries for both
			// levels.
			addValue = equipData.baseSpeed[tarLevel] - equipData.baseSpeed[srcLevel];
			speedText.text = string.Empty + equipData.baseSpeed[curLevel];
			// An unchanged value is white when it is zero and valueColor otherwise; a changed
			// value is green for a gain and red for a loss.
			speedText.color = addValue == 0?(equipData.baseSpeed[tarLevel] == 0?Color.white:valueColor):(addValue > 0?Color.green:Color.red);
			
			// The difference label is hidden when nothing changes. The same pattern repeats for
			// each stat below.
			speedAddText.gameObject.SetActive(addValue!=0);
			speedAddText.text = (addValue > 0?"+":"-") + Mathf.Abs(addValue);
			speedAddText.color = addValue > 0?Color.green:Color.red;
			//hp
			addValue = equipData.baseHP[tarLevel] - equipData.baseHP[srcLevel];
			hpText.text = string.Empty + equipData.baseHP[curLevel];
			hpText.color = addValue == 0?(equipData.baseHP[tarLevel] == 0?Color.white:valueColor):(addValue > 0?Color.green:Color.red);
			
			hpAddText.gameObject.SetActive(addValue!=0);
			hpAddText.text = (addValue > 0?"+":"-") + Mathf.Abs(addValue);
			hpAddText.color = addValue > 0?Color.green:Color.red;
			
			
			
			//atk
			addValue = equipData.baseAtk[tarLevel] - equipData.baseAtk[srcLevel];
			atkText.text = string.Empty + equipData.baseAtk[curLevel];
			atkText.color = addValue == 0?(equipData.baseAtk[tarLevel] == 0?Color.white:valueColor):(addValue > 0?Color.green:Color.red);
			
			atkAddText.gameObject.SetActive(addValue!=0);
			atkAddText.text = (addValue > 0?"+":"-") + Mathf.Abs(addValue);
			atkAddText.color = addValue > 0?Color.green:Color.red;
			//def
			addValue = equipData.baseDef[tarLevel] - equipData.baseDef[srcLevel];
			defText.text = string.Empty + equipData.baseDef[curLevel];
			defText.color = addValue == 0?(equipData.baseDef[tarLevel] == 0?Color.white:valueColor):(addValue > 0?Color.green:Color.red);
			
			defAddText.gameObject.SetActive(addValue!=0);
			defAddText.text = (addValue > 0?"+":"-") + Mathf.Abs(addValue);
			defAddText.color = addValue > 0?Color.green:Color.red;
			//crit
			addValue = equipData.baseCrit[tarLevel] - equipData.baseCrit[srcLevel];
			critText.text = string.Empty + equipData.baseCrit[curLevel];
			critText.color = addValue == 0?(equipData.baseCrit[tarLevel] == 0?Color.white:valueColor):(addValue > 0?Color.green:Color.red);
			
			critAddText.gameObject.SetActive(addValue!=0);
			critAddText.text = (addValue > 0?"+":"-") + Mathf.Abs(addValue);
			critAddText.color = addValue > 0?Color.green:Color.red;
			//cd
			addValue = equipData.baseCooldown[tarLevel] - equipData.baseCooldown[srcLevel];
			cdText.text = string.Empty + equipData.baseCooldown[curLevel];
			cdText.color = addValue == 0?(equipData.baseCooldown[tarLevel] == 0?Color.white:valueColor):(addValue > 0?Color.green:Color.red);
			
			cdAddText.gameObject.SetActive(addValue!=0);
			cdAddText.text = (addValue > 0?"+":"-") + Mathf.Abs(addValue);
			cdAddText.color = addValue > 0?Color.green:Color.red;
		}
		// Armor has no skill. For the other types skillDataList is indexed by level and may hold
		// null, which shows "NONE" and no icon.
		skillGo.SetActive(equipData.equipType != EnumDefine.ENUM_EquipType.E_Armor);
		if(equipData.equipType != EnumDefine.ENUM_EquipType.E_Armor){
			// Indexed by the target level, so the list needs an entry for every level that can be
			// shown.
			StaticData_SkillItem skillItem = equipData.skillDataList[curLevel];
			skillIcon.gameObject.SetActive(skillItem != null);
			if(skillItem != null){
				skillNameText.text = skillItem.skillName;
				skillDesText.text = skillItem.skillDes;
				skillIcon.sprite = UIUtils.GetSkillIconSprite(skillItem.skillIcon);
			}else{
				skillNameText.text = "NONE";
				skillDesText.text = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Opens the panel's confirm dialog with this card's data, so curData must already be set.
	/// </summary>
	public void BTNCallback_ShowUpgradeConfirm(){
		UIManager.instance.equipUpgradepanel.ShowEquipUpgradeConfirm(curData);
		SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
	}
	
	/// <summary>
	/// Upgrade is allowed only when the equipment is unlocked, below the last level and every
	/// listed material is affordable.
	/// </summary>
	public void CheckCanUpgrade(){
		//check if unlocked
		bool locked = RuntimeDataManager.equipData.GetEquipLocked(curData.equipId);
		if(locked){
			canUpgrade = false;
		}else{
			canUpgrade = true;
			//check upgrade level
			int curEquipLv = RuntimeDataManager.equipData.GetEquipLevel(curData.equipId);
			// With a cap of 5, level 4 and above can't upgrade, while levels 0 to 3 still can.
			if(curEquipLv >= Config.EQUIPMENT_UPGRADELEVEL_CAP - 1){
				canUpgrade = false;
			}else{
				//check item cost
				string itemCost = curData.upgradeMaterialList[curEquipLv];
				string[] itemCostList = DataUtils.SplitStringToStringList(itemCost);
				for(int i = 0; i < itemCostList.Length;++i){
					string[] costItemData = itemCostList[i].Split(':');
					int type = Fun.GetInt(costItemData[0]);
					int count = Fun.GetInt(costItemData[1]);
					int curCount = RuntimeDataManager.resouceItemData.GetResourceCount(type);
					// Any short resource clears the flag; the loop keeps checking, but nothing
					// sets the flag back to true.
					if(curCount < count){
						canUpgrade = false;
					}
				}
			}
		}
		canUpgradeIcon.gameObject.SetActive(canUpgrade);
	}
}
