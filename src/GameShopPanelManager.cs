/*
 * Runs the shop panel that sells red soul packs. Awake builds six fixed offers and wires six buy
 * buttons to them by index. Open resets the panel to page one and raises the payment flag in
 * GameInformationStorage, and the back and next handlers swap which three buttons are visible. A
 * buy click hands the chosen offer to PopupManager. The public In_App_* callbacks take store
 * results, credit currency and report through the same PopupManager, which Open must have stored
 * first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameShopPanelManager : MonoBehaviour
{
    /// <summary>
    /// Six buttons found as children ButtonBuy0..ButtonBuy5. Index i pairs with
    /// _redSoulInformationList[i], and the pages split them into 0–2 on page one and 3–5 on page
    /// two.
    /// </summary>
    private List<UIButton> _buyButtonList;
    private UIButton _backButton;
    private UIButton _nextButton;
    private UILabel _pageLabel;

    /// <summary>
    /// Only ever 1 or 2. The page handlers and the "n / 2" label assume exactly two pages of three
    /// buttons.
    /// </summary>
    private int _currentPage = 1;

    /// <summary>
    /// Set from the clicked button's name in ProcessBuyButton and used to pick the offer passed to
    /// the popup.
    /// </summary>
    private int _selectIndex;

    /// <summary>
    /// Offers run from largest to smallest. This order must stay aligned with the ButtonBuy child
    /// numbers and with the product ids in In_App_CompleteDelegate, where index 0 pairs with
    /// bw_redsoul_000 and 1500.
    /// </summary>
    private List<GoodsInformation> _redSoulInformationList = new List<GoodsInformation>();

    private GameObject _progressObject;

    /// <summary>
    /// Stays null until Open runs, so buy clicks and store callbacks that arrive before Open would
    /// dereference null.
    /// </summary>
    private PopupManager _popupManager;

    void Awake()
    {
		_buyButtonList = new List<UIButton>();

		_redSoulInformationList.Clear();
		
		_redSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.RedSoul, 1500, GoodsInformation.Type.Cash, 99.99f, 0, 125));
		_redSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.RedSoul, 700, GoodsInformation.Type.Cash, 49.99f, 0, 120));
		_redSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.RedSoul, 390, GoodsInformation.Type.Cash, 29.99f, 0, 115));
        _redSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.RedSoul, 120, GoodsInformation.Type.Cash, 9.99f, 0, 110));
		_redSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.RedSoul, 55, GoodsInformation.Type.Cash, 5.99f, 0, 105));
		_redSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.RedSoul, 10, GoodsInformation.Type.Cash, 0.99f, 0, 100));

        // The count of 6 must match both the offer list and the ButtonBuyN children. A missing
        // child makes FindChild return null, and GetComponent then throws.
        for (int i = 0; i < 6; i++ )
        {
			_buyButtonList.Add(transform.FindChild("ButtonBuy" + i).GetComponent<UIButton>());
        }

        for(int i = 0; i < _buyButtonList.Count; i++)
        {
            // The amount uses "n0" grouping, so 1500 shows as "x1,500" under a comma culture. The
            // price text comes from label ids 120–125 rather than from Price, so the two must be
            // kept in agreement by hand.
            _buyButtonList[i].transform.FindChild("Label (Amount)").GetComponent<UILabel>().text = "x" + _redSoulInformationList[i].Quantity.ToString("n0");
			_buyButtonList[i].transform.FindChild("Label (Price)").GetComponent<UILabel>().text = "[f0ebdc]" + ScriptManager.Instance.GetLabel(120+i);
			_buyButtonList[i].transform.FindChild("Label_Buy").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(93);
			// All six buttons share one handler, which tells them apart only by object name.
			UIEventListener.Get(_buyButtonList[i].gameObject).onClick += ProcessBuyButton;
        }

		_backButton = transform.FindChild("ButtonBack").GetComponent<UIButton>();
		_nextButton = transform.FindChild("ButtonNext").GetComponent<UIButton>();
		_pageLabel = transform.FindChild("Label (ListPage)").GetComponent<UILabel>();
		_progressObject = transform.FindChild("Progress").gameObject;

		UIEventListener.Get(_backButton.gameObject).onClick += ProcessBackButton;
		UIEventListener.Get(_nextButton.gameObject).onClick += ProcessNextButton;
		UIEventListener.Get(transform.FindChild("ButtonCancel").gameObject).onClick += ProcessCancelButton;
    }

	// Use this for initialization
	void Start () {
	
	}
	

	public void Open(PopupManager popupManager)
	{
		_popupManager = popupManager;

		// Each Open restarts on page one: back is hidden, next is shown, and only buttons 0–2 are
		// active.
		_backButton.gameObject.SetActive(false);
		_nextButton.gameObject.SetActive(true);

		for (int i = 0; i < 6; i++)
		{
			if (i < 3)
			{
				_buyButtonList[i].gameObject.SetActive(true);
			}
			else
			{
				_buyButtonList[i].gameObject.SetActive(false);
			}
		}

		_currentPage = 1;
		_pageLabel.text = "[f0ebdc]" + _currentPage + " / 2";

		// The payment flag is raised while the panel is open and lowered in Close. The cancel
		// button also goes through Close.
		GameInformationStorage.GetSharedInstance().SetPayMent(true);
		gameObject.SetActive(true);
    }

	public void Close()
	{
		GameInformationStorage.GetSharedInstance().SetPayMent(false);
		gameObject.SetActive(false);
	}

    private void ProcessBackButton(GameObject sender)
    {
        // On page one the buttons are left as they are, and only the arrows below are reset.
        if(_currentPage == 2)
        {
            for (int i = 0; i < 6; i++)
            {
                if (i < 3)
                {
                    _buyButtonList[i].gameObject.SetActive(true);
                }
                else
                {
                    _buyButtonList[i].gameObject.SetActive(false);
                }
            }
            _currentPage--;
			_pageLabel.text = "[f0ebdc]1 / 2";
        }

        // Runs on both pages, so the arrows always end as back hidden and next shown.
        _backButton.gameObject.SetActive(false);
        _nextButton.gameObject.SetActive(true);
    }

    private void ProcessNextButton(GameObject sender)
    {
		// Mirror of ProcessBackButton: page two shows buttons 3–5, and the arrows always end as
		// back shown and next hidden.
		if (_currentPage == 1)
        {
            for (int i = 0; i < 6; i++)
            {
                if (i < 3)
                {
                    _buyButtonList[i].gameObject.SetActive(false);
                }
                else
                {
                    _buyButtonList[i].gameObject.SetActive(true);
                }
            }
			_currentPage++;
			_pageLabel.text = "[f0ebdc]2 / 2";
        }

        _backButton.gameObject.SetActive(true);
        _nextButton.gameObject.SetActive(false);
    }

    private void ProcessCancelButton(GameObject sender)
    {
        Close();
    }

    private void ProcessBuyButton(GameObject sender)
    {
        AudioManager.GetSharedInstance().PlaySoundWithName("button");

        // "ButtonBuy" is nine characters, so Substring(9) leaves the digit suffix: "ButtonBuy4"
        // gives 4, the 55-soul offer. A button renamed without that prefix makes int.Parse throw.
        _selectIndex = int.Parse(sender.name.Substring(9));

		// The popup gets BuyRedSoul as its callback, with the grouped quantity and a dollar price.
		// For example, index 2 passes "390" and "$ 29.99".
		_popupManager.SetPopupType(PopupManager.PopupType.BuyRedSoul, BuyRedSoul,_redSoulInformationList[_selectIndex].Quantity.ToString("n0"), "$ " + _redSoulInformationList[_selectIndex].Price.ToString());
    }

    private void BuyRedSoul(object obj)
    {

    }

	/// <summary>
	/// Each product id maps to a fixed grant, and str holds the text shown in the success popup.
	/// The amounts for bw_redsoul_000..005 repeat the list quantities at indices 0–5 and must be
	/// changed together.
	/// </summary>
	public void In_App_CompleteDelegate( string strId )
	{	
		String str = string.Empty;
		switch(strId)
		{
		case "bw_redsoul_000":
			{
				GameInformationStorage.GetSharedInstance().AddRedSoul(1500);
				str = "1500";
				break;
			}
		case "bw_redsoul_001":
			{
				GameInformationStorage.GetSharedInstance().AddRedSoul(700);
				str = "700";
				break;
			}
		case "bw_redsoul_002":
			{
				GameInformationStorage.GetSharedInstance().AddRedSoul(390);
				str = "390";
				break;
			}
		case "bw_redsoul_003":
			{
				GameInformationStorage.GetSharedInstance().AddRedSoul(120);
				str = "120";
				break;
			}
		case "bw_redsoul_004":
			{
				GameInformationStorage.GetSharedInstance().AddRedSoul(55);
				str = "55";
				break;
			}
		case "bw_redsoul_005":
			{
				GameInformationStorage.GetSharedInstance().AddRedSoul(10);
				str = "10";
				break;
			}
		// This pack grants gold, black souls and red souls in one go, and its popup shows a name
		// instead of a count.
		case "bw_sp_000":
			{
				GameInformationStorage.GetSharedInstance().AddGold(30000);
                GameInformationStorage.GetSharedInstance().AddBlackSoul(30000);
				GameInformationStorage.GetSharedInstance().AddRedSoul(250);

				str = "Begginer's Pack";
				break;
			}

		}
	
		// Runs after whichever grant applied. An id that matches no case adds nothing, yet still
		// reaches here and the popup with an empty str.
		GameInformationStorage.GetSharedInstance().ReloadData();

		// All three store callbacks hide the progress object before showing their popup.
		_progressObject.SetActive(false);
		_popupManager.SetPopupType(PopupManager.PopupType.SuccessBuyResSoul, PaymentOff, str, string.Empty, gameObject);
	}

	private void PaymentOff(System.Object sender)
	{

	}

	/// <summary>
	/// Cancellation and failure show the same FailPayment popup and do nothing else.
	/// </summary>
	private void In_App_CanceldDelegate(string str)
	{
		_progressObject.SetActive(false);
		_popupManager.SetPopupType(PopupManager.PopupType.FailPayment, PaymentOff);
	}
	
	public void In_App_FailedDelegate(string strId)
	{		
		_progressObject.SetActive(false);
		_popupManager.SetPopupType(PopupManager.PopupType.FailPayment, PaymentOff);
	}
}
