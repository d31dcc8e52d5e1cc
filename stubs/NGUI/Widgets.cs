// Stand-in for NGUI: widget state only (text, sprite name, size, colour, slider value), no rendering.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = Mathf.Clamp01(value); color = c; }
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	// As NGUI: null becomes the empty text.
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

// The camera that draws the achievement list; only the size the game sets is kept.
public class UIViewport : MonoBehaviour
{
	public float fullSize = 1f;
}
