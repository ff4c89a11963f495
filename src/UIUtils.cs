/*
 * Loads sprites from Resources: item backgrounds by rarity enum name (for example
 * "UI/ItemBG/UNKOWN"), and item and skill icons by name. A missing sprite gives null.
 */
using UnityEngine;

public class UIUtils {
	public static Sprite GetItemBGIconSprite(LootItemRareLevel rareLevel){
		return Resources.Load("UI/ItemBG/" + rareLevel,typeof(Sprite)) as Sprite;
	}

	public static Sprite GetItemIconSprite(string iconName){
		return Resources.Load("UI/ItemIcon/" + iconName,typeof(Sprite)) as Sprite;
	}

	public static Sprite GetSkillIconSprite(string iconName){
		return Resources.Load("UI/SkillIcon/" + iconName,typeof(Sprite)) as Sprite;
	}
}
