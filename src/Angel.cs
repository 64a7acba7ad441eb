/*
 * Moves a companion toward a point that hovers beside a target. It picks a new random offset every
 * five seconds, faces left or right, and steps at a set speed each frame until it is within 0.05
 * units. Nothing moves until SetTargetTransform supplies a target.
 */
using UnityEngine;

public class Angel : MonoBehaviour
{
	float fSpeed = 2.0f;
	Vector3 positionTarget = Vector3.one;
	
	float fTimePositionCounter = 0.0f;
	float fTimePosition = 5.0f;
	
Transform _targetTransform;
	
	void Update ()
	{
		fTimePositionCounter -= Time.deltaTime;
		if(0.0f > fTimePositionCounter)
		{
			fTimePositionCounter = fTimePosition;
			// Offsets run from -1.0 to 0.8 in x and from -0.4 to 0.4 in z, in steps of 0.2. The y
			// value of 1.5 is an absolute height, not an offset.
			float fx = (Random.Range (0, 10) - 5) / 5.0f;
			float fz = (Random.Range (0, 5) - 2) / 5.0f;	
			positionTarget = new Vector3(fx, 1.5f, fz);
		}
		
		if(null != _targetTransform)
		{
			Vector3 positionToMove = _targetTransform.position;
			positionToMove = new Vector3 (positionToMove.x + positionTarget.x, positionTarget.y, positionToMove.z + positionTarget.z);
			Vector3 diffPosition = positionToMove - this.gameObject.transform.position;
			
			if(0.05f > diffPosition.magnitude)
				return;
			
			if(0.0f < diffPosition.x)
			{
				this.gameObject.transform.eulerAngles = new Vector3(0, 90, 0);
			}
			else
			{
				this.gameObject.transform.eulerAngles = new Vector3(0, 270, 0);
			}
			
			// Speed rises to 3.5 units per second only when the goal lies 4 or more units toward
			// +x; otherwise it is 2.0.
			fSpeed = 4.0f > diffPosition.x ? 2.0f : 3.5f;
			
			diffPosition /= diffPosition.magnitude;
			
			this.gameObject.transform.position += diffPosition * fSpeed * Time.deltaTime;
		}
	}
	
	public void SetTargetTransform(Transform trans)
	{
		_targetTransform = trans;
	}
}
