/*
 * Fades a floating UILabel and then removes it. Alpha starts at 0.9 and drops 1.5 per second, so
 * after the 0.5-second duration it is about 0.15, and the object is destroyed on the next frame.
 */
using UnityEngine;

public class Label : MonoBehaviour {
	
	float fDuration = 0.5f;
	
	private UILabel label;
	
	// Use this for initialization
	void Start () {
		label = this.gameObject.GetComponent<UILabel>();
		
		label.alpha = 0.9f;
	}
	
	private float fDiff = 0;
	
	// Update is called once per frame
	void Update () {
		
		
		if(0f > fDuration)
		{
			Destroy(this.gameObject);
			return;
		}
		
		fDuration -= Time.deltaTime;
		
		fDiff += Time.deltaTime * 25;
		
		if(null != label)
			label.alpha -= Time.deltaTime * 1.5f;
	}
	
	private Transform targetTransform;
	public void SetTargetTransform(Transform target)
	{
		targetTransform = target;
		
		Vector3 vec = Camera.main.WorldToScreenPoint(targetTransform.position);
		
		Debug.Log(vec);
		
		Debug.Log(Screen.width + ":" + Screen.height);
		// Offsets the screen point by half the screen size on each axis.
		this.gameObject.transform.localPosition = new Vector3(vec.x + (Screen.width / 2.0f), vec.y + (Screen.height / 2.0f), this.gameObject.transform.localPosition.z);
	}
}
