/*
 * The item shop's pages: weapons, angels and skins.
 */
public enum ItemShopType
{
	Weapon,
	Angel,
	Skin
}
