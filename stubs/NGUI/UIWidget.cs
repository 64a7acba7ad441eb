// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite): the drawn state only (colour, alpha, size, depth, text, sprite name); nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	public string text = "";
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}
