/*
 * Pools 30 damage labels under the center anchor and shows each hit on the first free one. Awake
 * sets the static instance that other code reaches through GetSharedInstance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DamageLabelManager : MonoBehaviour 
{
	private static DamageLabelManager sharedInstance = null;
	private List<DamageLabel>   _damageLabelList   = null;
	 
	public static DamageLabelManager GetSharedInstance()
	{
		return DamageLabelManager.sharedInstance;
	}
	
	private void Awake()
	{
		DamageLabelManager.sharedInstance = this;
		
		this._damageLabelList = new List<DamageLabel>();
		
		for(int i = 0; i < 30; i++)
		{
			GameObject damageLabelInstance = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("Prefebs/3.Play/LabelDamage"), Vector3.zero, Quaternion.identity);
			damageLabelInstance.transform.parent	   = this.transform.FindChild("Camera/Anchor/PanelMain/CenterAnchor");
			damageLabelInstance.transform.localPosition= Vector3.zero;
			damageLabelInstance.transform.localScale   = Vector3.one;

			damageLabelInstance.SetActive(false);
			
			this._damageLabelList.Add(damageLabelInstance.GetComponent<DamageLabel>());
		}
	}

	public void OutDamage(Vector3 position, int damage, bool isCritical)
	{
		// Every hit goes to SetBestDamage, even when no label is free to show it.
		GameInformationStorage.GetSharedInstance().SetBestDamage(damage, false);
		
		// add minus number in mobile device 
		Vector3 damagePoint = new Vector3(position.x - Screen.width * 0.5f, position.y - Screen.height * 0.5f + 30.0f , -1.0f);

		// damagePoint turns screen coordinates into center-relative ones raised by 30: on a
		// 1280x720 screen, a hit at (640, 360) lands at (0, 30, -1). If all 30 labels are active,
		// the loop ends and the hit is not shown.
		for(int i=0; i < this._damageLabelList.Count; i++)
		{
			if(false == this._damageLabelList[i]._isActive)
			{
				this._damageLabelList[i].transform.localPosition = damagePoint;
				this._damageLabelList[i].SetDamage(damage, isCritical);
				
				return;
			}
		}
	}
}
