/*
 * In-app offer data; stringPayCode starts empty and the numeric fields at zero.
 */
using UnityEngine;

public class InAppGoodsInfo
{	
	public	int 	nOriginIndex;
	public	int 	nEventType;											
	public	int 	nEventRate;
	public	int 	nEventPrice;
	public	float	_iosPrice;
	public	int 	nEventReward;
	
	public			string 	stringPayCode = string.Empty;
}
