/*
 * The combo counter on the battle HUD (the ComboText prefab): count, attack ratio and tier sprite.
 * It shows while a combo of two or more hits runs and hides when the combo ends.
 */
using UnityEngine;

public class ComboManager : MonoBehaviour {

	public void IncreaseComboCount(int count, int ratio, string spriteName)
	{
		gameObject.SetActive(true);
		transform.FindChild("Label (Count)").GetComponent<UILabel>().text = count.ToString();
		transform.FindChild("Label (Ratio)").GetComponent<UILabel>().text = ratio + "%";
		transform.FindChild("Sprite (Combo)").GetComponent<UISprite>().spriteName = spriteName;
	}

	public void EndCombo()
	{
		gameObject.SetActive(false);
	}
}
