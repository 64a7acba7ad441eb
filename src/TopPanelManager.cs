using UnityEngine;

public class TopPanelManager : MonoBehaviour
{
	public void RefreshGoodsLabel()
	{
	}
}
