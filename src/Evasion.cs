/*
 * Floats an evasion marker sprite upward and fades it out over DAMAGE_TEXT_DURATION, then destroys
 * it; Initialize must run before the first Update, which reads the sprite it caches.
 */
using UnityEngine;

public class Evasion : MonoBehaviour {
	
	float	fLifeTime;
	float	y = 150;
	
	UISprite	thisSprite;
	
	public void Initialize()
	{
		transform.localPosition	= new Vector3(3, y, 0);
		transform.localScale	= new Vector3(53, 31, 1);
		fLifeTime				= Constants.DAMAGE_TEXT_DURATION;
		thisSprite				= gameObject.GetComponent<UISprite>();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		fLifeTime 				-= Time.deltaTime;
		
		if( 0 >= fLifeTime)
			Destroy(gameObject);
		else
		{
			// With a 0.8 duration and 0.4 seconds left, alpha is 0.5.
			float	fTransparent = fLifeTime / Constants.DAMAGE_TEXT_DURATION;
			
			thisSprite.alpha = fTransparent;
			
			y += 1;
			
			transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
		}
		
	}
}
