/*
 * A weapon's level, display and price data; the constructor sets _maxLevel to 999.
 */
using UnityEngine;

public class Weapon
{
	public Weapon()
	{
		this._maxLevel = 999;
	}
	
	public int 		_level;
	public string	_name;
	public string	_sprite;
	public int		_grade;
	public int		_maxLevel;
	public bool		_evolution;
	
	public GoodsType _priceType;
	public int		_price;
}
