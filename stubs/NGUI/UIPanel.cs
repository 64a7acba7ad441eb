// Stand-in for NGUI's layout components UIPanel (alpha), UIAnchor, UIRoot (manualHeight) and UISlider (sliderValue): state only.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}

public class UIAnchor : MonoBehaviour { }

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
