/*
 * The combo counter on the battle HUD (the ComboText prefab): count, attack ratio and tier sprite.
 */
using UnityEngine;

public class ComboManager : MonoBehaviour {

	public void IncreaseComboCount(int count, int ratio, string spriteName)
	{
	}

	public void EndCombo()
	{
	}
}
