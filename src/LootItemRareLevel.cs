/// <summary>
/// Rarity of a loot item; its name forms UIUtils' background sprite path.
/// </summary>
public enum LootItemRareLevel
{
	UNKOWN,
}
