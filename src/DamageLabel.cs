/*
 * Animates one pooled floating damage number. SetDamage shows it and floats it 100 units up while
 * it fades out over one second. A one-second coroutine then marks it free and hides it.
 */
using UnityEngine;
using System.Collections;

public class DamageLabel : MonoBehaviour 
{
	public bool _isActive;
	
	private UILabel _damageLabel;
	
	
	private void Awake() 
	{
		this._damageLabel = this.transform.GetComponent<UILabel>();
	}
	
	public void SetDamage(int damage, bool isCritical)
	{
		this._isActive = true;
		this._damageLabel.alpha = 1.0f;
		
		// A label reused while still in flight has its earlier timer and tween stopped first, so
		// the old timer cannot hide the new number early.
		StopCoroutine("StartCoroutine");
		TweenManager.GetSharedInstance().PositionEaseStop(this.gameObject);
		
		this._damageLabel.MakePixelPerfect();
		this._damageLabel.text = damage.ToString("n0");
		this._damageLabel.color = false == isCritical ? Color.white : Color.yellow; 
		this.gameObject.SetActive(true);
		
		TweenManager.GetSharedInstance().PositionEase(this.gameObject, TweenManager.EaseType.EaseOutCirc, new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + 100.0f, this.transform.localPosition.z), 1.0f, true, null);
		TweenAlpha.Begin(this._damageLabel.gameObject, 1.0f, 0.0f);
		
		StartCoroutine("StartCoroutine");
	}
	
	IEnumerator StartCoroutine()
	{	
		yield return new WaitForSeconds(1.0f);
		
		this._isActive = false;

		TweenManager.GetSharedInstance().PositionEaseStop(this._damageLabel.gameObject);
		this.gameObject.SetActive(false);
	}
}
