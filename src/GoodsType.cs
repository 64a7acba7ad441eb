/*
 * The kind of currency a weapon's price is paid in; only held by Weapon.
 */
public enum GoodsType
{
}
