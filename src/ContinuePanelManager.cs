/*
 * Runs the revive offer shown after defeat: a potion button, a one-time rewarded ad button and a
 * close button that leads to game over. Awake wires the three buttons, Start fills the localized
 * labels and hides the panel, and the game calls Open to show it. Using a potion, watching the ad
 * or buying with 10 red souls all end the same way: stored data is reloaded,
 * GameStageManager.ContinueGame resumes play and the panel closes. Signed-in players go through
 * the web server first and local data changes only on a success code, while guest mode applies the
 * change locally at once.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class ContinuePanelManager : MonoBehaviour
{
	// 인게임 매니져.
	private GameUIManager	_gameManager;		
	
	// 용량이 없는 버튼을 보여주는 오브젝트.
	private GameObject		_useItemObject;		
	// 광고를 보는 버튼을 보여주는 오브젝트.
	private GameObject		_showAdObject; 		
	
	// 계속하기 버튼. 활성화가 되어있고, 오브젝트(Resurrection)과 버튼 컴포넌트에만 붙여있음.
	private UIButton		_continueButton; 
	// 광고버튼. 비활성화가 되어있고, 오브젝트(ShowAd)과 버튼 컴포넌트에만 붙여있음.
	private UIButton		_adButton;
	// 닫기버튼. 창을 닫으면서, 게임오버 스프라이트를 보여줌.
	private UIButton		_closeButton; 
	
	// 게임오버 스프라이트. 비활성화가 되어있고, 닫기버튼을 눌렀을때 활성화 됨.
	private UISprite		_gameOverSprite;
	
	// 활성화 여부. 닫기버튼을 누르면 비활성화 됨.
	private bool			_isActive;
	/// <summary>
	/// Set when any ad result arrives and never cleared in this class, so the ad option is offered
	/// at most once for the life of this component.
	/// </summary>
	private bool			_isAlreadyAd;
	
	public ContinuePanelManager()
	{
	}
	
	private void Awake() 
	{
		// Every lookup uses a fixed child path, so renaming or moving a node in the panel
		// hierarchy breaks Awake.
		_useItemObject	= base.transform.FindChild("TweenObject/Resurrection").gameObject;
		_showAdObject	= base.transform.FindChild("TweenObject/ShowAd").gameObject;
		
		_continueButton	= base.transform.FindChild("TweenObject/Resurrection/Button (Continue)").GetComponent<UIButton>();
		UIEventListener.Get(_continueButton.gameObject).onClick += this.ProcessUseItem;
		
		_adButton		= base.transform.FindChild("TweenObject/ShowAd/Button (Continue)").GetComponent<UIButton>();
		UIEventListener.Get(_adButton.gameObject).onClick += this.ProcessShowAd;
		
		_closeButton	= base.transform.FindChild("TweenObject/Button (Main)").GetComponent<UIButton>();
		UIEventListener.Get(_closeButton.gameObject).onClick += this.ProcessCloseButton;
		
		_gameOverSprite	= base.transform.FindChild("SpriteGameOver").GetComponent<UISprite>();
	}
	
	private void Start() 
	{
		base.transform.FindChild("TweenObject/Resurrection/Label (txt_itemName)").GetComponent<UILabel>().text	= ScriptManager.Instance.GetLabel(59); // 부활하기
		base.transform.FindChild("TweenObject/Resurrection/Label (txt_info)").GetComponent<UILabel>().text		= ScriptManager.Instance.GetLabel(248); // 부활의 비약을 사용해 보세요!
		
		base.transform.FindChild("TweenObject/ShowAd/Label (txt_itemName)").GetComponent<UILabel>().text		= ScriptManager.Instance.GetLabel(249); // 광고 무료 부활
		base.transform.FindChild("TweenObject/ShowAd/Label (txt_info)").GetComponent<UILabel>().text			= ScriptManager.Instance.GetLabel(250); // 광고 시청 후 부활할 수 있습니다.
		
		// Start runs after Awake and before the first frame, so the panel begins hidden with
		// _isActive false until Open is called.
		this.Close();
	}
	
	public bool GetIsActive()
	{
		return this._isActive;
	}
	
	public void Open()
	{
		// The GameUIManager three levels up is found on the first Open and cached. The popup and
		// shop calls below use it, so Open must run before any button press.
		if (this._gameManager == null) 
		{
			this._gameManager = this.transform.parent.parent.parent.GetComponent<GameUIManager>();
		}
		
		// 광고를 보지 않았고 광고지원 디바이스이면서, 광고를 받을 수 있는 상태임.
		if (!this._isAlreadyAd && Advertisement.isSupported && Advertisement.isReady("resurrection")) 
		{
			// With the ad offer visible, the potion offer shifts 150 units left so the two sit
			// side by side; otherwise the potion offer is centered. The resurrection placement
			// must also be ready, so an ad that is still loading hides the option.
			this._showAdObject.SetActive(true);
			this._useItemObject.transform.localPosition = new Vector3(-150f, 0f, 0f);
		} 
		else 
		{
			this._showAdObject.SetActive(false);
			this._useItemObject.transform.localPosition = Vector3.zero;
		}
		
		// Clears the game-over sprite that an earlier close may have left active.
		this._gameOverSprite.gameObject.SetActive(false);
		
		this._isActive = true;
		this.gameObject.SetActive(true);
	}
	
	public void Close()
	{
		this._isActive = false;
		this.gameObject.SetActive(false);
	}

	///////////////////////////////////////////////
	// 이벤트 처리
	///////////////////////////////////////////////
	
	private void ProcessShowAd(GameObject sender)
	{
		// 광고를 보지 않았고 광고지원 디바이스이면서, 광고를 받을 수 있는 상태임.
		if (!this._isAlreadyAd && Advertisement.isSupported && Advertisement.isReady("resurrection")) 
		{
			// Shows the ad with the game paused. Only a finished ad marks the ad as used, continues
			// the game and closes the panel.
			Advertisement.Show("resurrection", new ShowOptions()
			{
				pause = true,
				resultCallback = result =>
			    {
					Debug.Log("Advertisement resultCallback");
					
					if (ShowResult.Finished != result)
						return;
					
					// 광고를 1번 본 상태임.
					this._isAlreadyAd = true; 
					
					GameStageManager.GetSharedInstance().ContinueGame();
					this.Close();
			    }
			});
		}
	}
	
	private void ProcessUseItem(GameObject sender)
	{
		// Index 1 of the misc list holds the potion count in this class; this local copy is the
		// value decremented below.
		int potion = GameInformationStorage.GetSharedInstance().GetMiscList()[1];
		if (0 < potion) 
		{
			// Disabled while the request is pending so repeated taps cannot send more Revival
			// requests; the response handler enables it again whatever code comes back.
			this._continueButton.isEnabled = false;
			// GuestMode is compared as the string "false"; any other value takes the local-only
			// branch.
			if (DefineManager.Instance().GetDefine(DefineType.GuestMode).ToString() == "false") 
			{
				WebServerManagerInstance.Instance().AsyncProcess(
					delegate() {
						return new WebProtocol.ToServer.Revival();
					},
					delegate(WebProtocol.Response res) {
						WebProtocol.ToClient.Revival response = (WebProtocol.ToClient.Revival) res;
						
						this._continueButton.isEnabled = true;
						
						// Code 0 spends the potion, code 15 opens the same purchase popup as
						// having no potions locally, and any other code shows the connection
						// failure popup.
						if (response.code == (int)WebServerManager.ERROR_CODE.OK) 
						{
							AudioManager.GetSharedInstance().PlaySoundWithName("resurrection");

							potion--;
							
							// Rebuilds the misc list as a comma-separated string with index 1
							// replaced by the new potion count and stores it as the Potion define
							// before ReloadData runs. A list of 3, 2, 0, ... is saved as 3, 1, 0,
							// .... A separator follows only indices 0 through 8.
							string miscString = string.Empty;
							for (int i = 0; i < GameInformationStorage.GetSharedInstance().GetMiscList().Count; i++) 
							{
								if (i == 1) 
								{
									miscString += potion.ToString();
								} 
								else 
								{
									miscString += GameInformationStorage.GetSharedInstance().GetMiscList()[i].ToString();
								}
								
								if (i < 9) 
								{
									miscString += ", ";
								}
							}
							
							DefineManager.Instance().SetDefine(DefineType.Potion, miscString);
							
							GameInformationStorage.GetSharedInstance().ReloadData();
							GameStageManager.GetSharedInstance().ContinueGame();
							
							this.Close();
						} 
						else if (response.code == 15) 
						{
							this._gameManager._popupManager.SetPopupType(PopupManager.PopupType.EnoughResurrection, this.BuyResurrection, string.Empty, string.Empty, this.gameObject, null, null);
						} 
						else 
						{
							GameUIManager.GetSharedInstance()._popupManager.SetPopupType(PopupManager.PopupType.FailedToConnect, null, string.Empty, string.Empty, null, null, null);
						}
					}
				);
			} 
			else 
			{
				// Guest mode has no pending request, so the button is enabled again at once and
				// the same potion update runs locally.
				this._continueButton.isEnabled = true;
				
				AudioManager.GetSharedInstance().PlaySoundWithName("resurrection");
				
				potion--;
							
				string miscString = string.Empty;
				for (int i = 0; i < GameInformationStorage.GetSharedInstance().GetMiscList().Count; i++) 
				{
					if (i == 1) 
					{
						miscString += potion.ToString();
					} 
					else 
					{
						miscString += GameInformationStorage.GetSharedInstance().GetMiscList()[i].ToString();
					}
					
					if (i < 9) 
					{
						miscString += ", ";
					}
				}
				
				DefineManager.Instance().SetDefine(DefineType.Potion, miscString);
				
				GameInformationStorage.GetSharedInstance().ReloadData();
				GameStageManager.GetSharedInstance().ContinueGame();
				
				this.Close();
			}
		} 
		else 
		{
			// No potions left, so the popup's confirm action is BuyResurrection.
			this._gameManager._popupManager.SetPopupType(PopupManager.PopupType.EnoughResurrection, this.BuyResurrection, string.Empty, string.Empty, this.gameObject, null, null);
		}
	}
	
	/// <summary>
	/// Confirm action of the purchase popup. It needs at least 10 red souls. Online, it sends
	/// sundries index 2 with the current potion count plus one, and only on success deducts the 10
	/// souls locally. A successful purchase continues the game directly, without passing back
	/// through ProcessUseItem.
	/// </summary>
	private void BuyResurrection(System.Object sender) 
	{
		if (GameInformationStorage.GetSharedInstance().IsHaveRedSoul(10)) 
		{
			if (DefineManager.Instance().GetDefine(DefineType.GuestMode).ToString() == "false") 
			{
				WebServerManagerInstance.Instance().AsyncProcess(
					delegate() {
						WebProtocol.ToServer.BuySundries protocol = new WebProtocol.ToServer.BuySundries();
						protocol.sundries_idx 	= 2;
						protocol.upgrade 		= GameInformationStorage.GetSharedInstance().GetMiscList()[1] + 1;
						
						return protocol;
					},
					delegate(WebProtocol.Response res) {
						WebProtocol.ToClient.BuySundries response = (WebProtocol.ToClient.BuySundries) res;
						
						if (response.code == (int)WebServerManager.ERROR_CODE.OK) 
						{
							GameInformationStorage.GetSharedInstance().UseRedSoul(10);
							GameInformationStorage.GetSharedInstance().ReloadData();
							GameStageManager.GetSharedInstance().ContinueGame();
							
							this.Close();
						} 
						else 
						{
							GameUIManager.GetSharedInstance()._popupManager.SetPopupType(PopupManager.PopupType.FailedToConnect, null, string.Empty, string.Empty, null, null, null);
						}
					}
				);
			} 
			else 
			{
				GameInformationStorage.GetSharedInstance().UseRedSoul(10);
				GameInformationStorage.GetSharedInstance().ReloadData();
				GameStageManager.GetSharedInstance().ContinueGame();
				
				this.Close();
			}
		} 
		else 
		{
			Debug.Log("EnoughRedSoul");
			// Too few red souls: this popup's confirm action opens the red soul shop through
			// OpenShop.
			this._gameManager._popupManager.SetPopupType(PopupManager.PopupType.EnoughRedSoul, this.OpenShop, string.Empty, string.Empty, this.gameObject, null, null);
		}
	}
	
	private void OpenShop(System.Object sender) 
	{
		// Sets the payment flag before the in-app shop opens on its red soul page for the game
		// scene.
		GameInformationStorage.GetSharedInstance().SetPayMent(true);
		this._gameManager._inAppManager.Open(GoodsShopPanelManager.GoodsType.RedSoul, this._gameManager._popupManager, GoodsShopPanelManager.CurrentScene.GameScene);
	}
	
	private void ProcessCloseButton(GameObject sender)
	{
		// Hides the offer buttons but not the panel itself. _isActive therefore stays true, and
		// GetIsActive keeps reporting the panel as active during the game-over sequence.
		base.transform.FindChild("TweenObject").gameObject.SetActive(false);
		this._gameOverSprite.gameObject.SetActive(true);
		// Eases the game-over sprite to the panel center over 0.5 seconds.
		TweenManager.GetSharedInstance().PositionEase(this._gameOverSprite.gameObject, TweenManager.EaseType.EaseInBack, Vector3.zero, 0.5f, true, null);
		AudioManager.GetSharedInstance().PlaySoundWithName("Voice_GameOver_1");
		
		this.GameOverOn(); 
	}
	
	public void GameOverOn()
	{
		// Runs as a coroutine on this component. Deactivating this GameObject before the
		// 2.5-second wait ends stops it, and then neither branch runs.
		StartCoroutine("GameOver");
	}
	
	private IEnumerator GameOver()
	{
		yield return new WaitForSeconds(2.5f);
			
		// Wave games open the result screen through the GameUIManager cached in Open. Every other
		// game type goes back to the menu through the loading scene, and _nextScene must be set
		// before LoadScene.
		if (GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.WAVEGAME) 
		{
			this._gameManager.GetGMRM().Open(false);
		} 
		else 
		{
			SceneManager.Instance._nextScene = SceneManager.SceneType.SCENE_MENU;
			SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_LOAD);
		}
	}
}
