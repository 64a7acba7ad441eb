/*
 * Holds one shop offer: what is sold and how many, which currency pays for it and how much, plus
 * discount and bonus values, all set once by the constructor.
 */
using UnityEngine;

public class GoodsInformation {

public enum Type
{
	Special	= 0,
	Gold	= 1,
	BlackSoul	= 2,
	RedSoul	= 3,
	Cash = 4
};

	public Type		GoodsType	= Type.Gold;
	public int		Quantity;

	public Type		PriceType	= Type.Gold;
	public float	Price;
	
	public int		Discount;
	public int		Bonus;

	public GoodsInformation(Type gt, int qu, Type pt, float pr, int dis, int bo)
	{
		GoodsType	= gt;
		Quantity	= qu;
		
		PriceType	= pt;
		Price		= pr;
		
		Discount	= dis;
		Bonus		= bo;
	}
}
