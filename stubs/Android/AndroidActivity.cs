// Stand-in for the app's Java side on the phone (com.unity3d.player.UnityPlayer and the app's
// activity with its billing, inventory, review and push calls). Answers go, as from Java, by a
// message to the object "NAndroidHandler" on a later frame. A purchase is never paid unless a
// test sets Paid.
using System;
using System.Collections;
using UnityEngine;

namespace Android
{
	public static class UnityPlayer
	{
		public static readonly AndroidActivity currentActivity = new AndroidActivity();
	}

	public class AndroidActivity
	{
		// Set by tests only: purchases then succeed.
		public static bool Paid;

		public void onBuyCach(string productId)
		{
			if (!Paid)
			{
				Answer("PurchaseItemError", "1 : User canceled");
				return;
			}
			string purchase = "{\"orderId\":\"local." + productId + "\",\"productId\":\"" + productId + "\",\"purchaseTime\":"
				+ DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + ",\"purchaseState\":0}";
			Answer("PurchaseItem", "{\"productid\":\"" + productId + "\",\"inapdata\":\"" + purchase.Replace("\"", "\\\"") + "\",\"inapsig\":\"\"}");
		}

		// The player owns no unconsumed purchase.
		public void GoogleInventoryCheck()
		{
			Answer("GoogleInventoryCheckComplete", "");
		}

		// The other app is not installed on this phone.
		public void CheckRushStar()
		{
			Answer("IsRushstar", "false");
		}

		public void CallMaketReview()
		{
		}

		public void PushInit()
		{
		}

		static void Answer(string method, string message)
		{
			GameObject receiver = GameObject.Find("NAndroidHandler");
			receiver.GetComponent<MonoBehaviour>().StartCoroutine(Send(receiver, method, message));
		}

		static IEnumerator Send(GameObject receiver, string method, string message)
		{
			yield return null;
			receiver.SendMessage(method, message);
		}
	}
}
