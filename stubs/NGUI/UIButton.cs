// Stand-in for NGUI's UIButton and UIImageButton: the enabled state (a disabled button takes no click) and the state sprite names,
// shown on the button object's UISprite when a name is set.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public string hoverSprite = "";
	public string pressedSprite = "";
	public string disabledSprite = "";
	string mNormalSprite = "";
	bool mIsEnabled = true;

	public string normalSprite
	{
		get { return mNormalSprite; }
		set { mNormalSprite = value; if (mIsEnabled) SetSprite(value); }
	}

	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set { mIsEnabled = value; SetSprite(value ? mNormalSprite : disabledSprite); }
	}

	void SetSprite(string sp)
	{
		if (!string.IsNullOrEmpty(sp)) GetComponent<UISprite>().spriteName = sp;
	}
}

public class UIImageButton : MonoBehaviour
{
	public string normalSprite = "";
	public string hoverSprite = "";
	public string pressedSprite = "";
	public string disabledSprite = "";
	bool mIsEnabled = true;

	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			mIsEnabled = value;
			string sp = value ? normalSprite : disabledSprite;
			if (!string.IsNullOrEmpty(sp)) GetComponent<UISprite>().spriteName = sp;
		}
	}
}
