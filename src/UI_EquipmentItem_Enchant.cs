/*
 * Fills one pooled enchant row with a short attribute label and its integer value; an attribute
 * type without a case keeps whatever label the reused row had before.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_EquipmentItem_Enchant : MonoBehaviour {
	public Text attrTitle;
	public Text attrValue;
	
	public void UpdateEnchantItem(EnumDefine.ENUM_CombatFieldAttrType type,int value){
		switch(type){
		case EnumDefine.ENUM_CombatFieldAttrType.E_MoveSpeed:
			attrTitle.text = "SPD";
			break;
		case EnumDefine.ENUM_CombatFieldAttrType.E_MaxHPValue:
			attrTitle.text = "HP";
			break;
		case EnumDefine.ENUM_CombatFieldAttrType.E_BaseATK:
			attrTitle.text = "ATK";
			break;
		case EnumDefine.ENUM_CombatFieldAttrType.E_BaseDEF:
			attrTitle.text = "DEF";
			break;
		case EnumDefine.ENUM_CombatFieldAttrType.E_Crit:
			attrTitle.text = "CRT";
			break;
		case EnumDefine.ENUM_CombatFieldAttrType.E_Cooldown:
			attrTitle.text = "CD";
			break;
		}
		attrValue.text = value.ToString();
	}
}
