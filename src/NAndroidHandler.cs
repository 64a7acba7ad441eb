/*
 * A persistent singleton bridges Unity and the Android activity. CallJava invokes activity methods
 * by name for inventory checks, cash purchases, push setup, store review and an app-install check.
 * Public methods take the results back: they verify a purchase with the game server or skip the
 * check in guest mode, then report through the purchaseComplete, purchaseError and
 * inappinventoryComplete delegates, or store the install flag.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class NAndroidHandler : MonoBehaviour
{
    static NAndroidHandler _instance;
    
    public delegate void delegatePurchaseComplete();

    public delegate void delegatePurchaseError(string status, string message);

    public delegate void delegateInappInventoryComplete();

    public delegatePurchaseComplete purchaseComplete;
    public delegatePurchaseError purchaseError;
    public delegateInappInventoryComplete inappinventoryComplete;

    private string presentReceiver;
    private List<string> _cList = new List<string>();
	
	
	
	
	/// <summary>
	/// Lazily reuses an existing handler in the scene. If there is none, it creates a GameObject
	/// named "NAndroidHandler" with this component and keeps it across scene loads. A handler found
	/// in the scene is not marked DontDestroyOnLoad here.
	/// </summary>
	public static NAndroidHandler Instance {
        get {
			if(_instance == null)
			{
				_instance = (NAndroidHandler)FindObjectOfType (typeof(NAndroidHandler));
				
				// Uses Unity's object truthiness, so a destroyed component also counts as missing.
				if(!_instance)
				{
					GameObject container = new GameObject ();
					container.name = "NAndroidHandler";
					_instance = (NAndroidHandler)container.AddComponent(typeof(NAndroidHandler));
					
					DontDestroyOnLoad (_instance);
				}
			}
			
            return _instance;
        }
    }

    public void GoogleInventoryCheck()
    {
        CallJava("GoogleInventoryCheck");
    }

    void CallJava(string functionname, object[] args = null)
    {


        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        // Both branches call a public instance method on the current activity. The array is passed
        // as the argument list, not as a single argument.
        if (args == null)
        {
            currentActivity.Call(functionname);
        }
        else
        {
            currentActivity.Call(functionname, args);
        }
    }

    public void GoogleInventoryCheckComplete()
    {
        if (inappinventoryComplete != null)
        {
            inappinventoryComplete();
        }
    }

    public void BuyCash(string item)
    {
		CallJava ("onBuyCach", new object[] { item });
    }
    
    public void PurchaseItem(string item)
    {
		// Expects a JSON object with "productid", "inapdata" and "inapsig" string fields, which
		// become the server request's product id, signed data and signature.
		JSONNode data = JSON.Parse (item);
		string pid = data ["productid"].AsString;
		string inappdata = data ["inapdata"].AsString;
		string inapsig = data ["inapsig"].AsString;
		// Server verification runs only when the GuestMode define's string is exactly "false". Any
		// other value reports success right away with no server call.
		if(DefineManager.Instance().GetDefine(DefineType.GuestMode).ToString() == "false")
		{
			WebServerManagerInstance manager = WebServerManagerInstance.Instance();
			WebServerManagerInstance.RequestDelegate request = delegate ()
			{
				WebProtocol.ToServer.PurchaseAndroid req = new WebProtocol.ToServer.PurchaseAndroid();
				req.product_id = pid;
				req.signed_data = inappdata;
				req.signature = inapsig;
				return req;
			};
			
			WebServerManagerInstance.ResponseDelegate response = delegate (WebProtocol.Response res)
			{
				WebProtocol.ToClient.PurchaseAndroid purchaseResponse = res as WebProtocol.ToClient.PurchaseAndroid;
				// Response code 0 means the server accepted the purchase. Any other code is
				// formatted as "code : message" and reported.
				if(purchaseResponse.code == 0)
				{
					if (purchaseComplete != null)
					{
						purchaseComplete();
					}
				}
				else
				{
					if(purchaseError != null)
					{
						// PurchaseItemError is reached only when a purchaseError listener exists,
						// so with no listener the failure is not printed either.
						PurchaseItemError(purchaseResponse.code.ToString() + " : " + purchaseResponse.message.ToString());
					}
				}
			};
			
			manager.AsyncProcess(request, response);
		}
		else
		{
			if (purchaseComplete != null)
			{
				purchaseComplete();
			}
		}
    }

    public void PurchaseItemError(string error)
    {
		print ("iap " + error);
        if (purchaseError != null)
        {
            purchaseError("Inapp", error);
        }
    }

    public void InAppCashSuccessUpdate()
    {
        Debug.Log("InAppCashSuccessUpdate");
    }

    public void PushInit()
    {
        CallJava("PushInit");
    }

    public void GoMarketReview()
    {

        CallJava("CallMaketReview");
    }

    public void CheckRushstar()
    {
        Debug.Log("CheckRushstar");
        CallJava("CheckRushStar");
    }

    public void IsRushstar(string data)
    {
        Debug.Log("IsRushstar " + data);
        // Only the exact string "true" sets the flag. Any other value, null included, stores
        // false.
        if (data == "true")
        {
            GameInformationStorage.GetSharedInstance().SetIsInstalledRushStar(true);
        }
        else
        {
            GameInformationStorage.GetSharedInstance().SetIsInstalledRushStar(false);
        }

    }


}
