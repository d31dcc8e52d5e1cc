// Stand-in for NGUI: tweens of position, alpha, scale and colour that run over their duration (in real time).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseOut }

	public Method method = Method.Linear;
	public float duration = 1f;

	float mFactor = 0f;
	bool mForward = true;

	// Runs the tween towards 'to' (forward) or back towards 'from', from where it stands.
	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	// Back to the start of the current direction, applied at once.
	public void Reset()
	{
		mFactor = mForward ? 0f : 1f;
		Sample(mFactor);
	}

	// As NGUI, tweens run on while the game's time is frozen.
	void Update()
	{
		float delta = Time.unscaledDeltaTime;
		float step = duration > 0f ? delta / duration : 1f;
		mFactor += mForward ? step : -step;

		if (mForward ? mFactor >= 1f : mFactor <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor);
			enabled = false;
		}
		else
		{
			Sample(mFactor);
		}
	}

	void Sample(float factor)
	{
		float f = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseOut: f = Mathf.Sin(0.5f * Mathf.PI * f); break;
		}
		OnUpdate(f);
	}

	// Applies the eased factor (0 = from, 1 = to).
	protected abstract void OnUpdate(float factor);

	// Gets or adds a tween of type T on go and starts it from its current state.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mForward = true;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor) { position = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor) { scale = from * (1f - factor) + to * factor; }
}

// Fades the widget, or else the panel, of its object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) { w.alpha = value; return; }
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate(float factor) { alpha = Mathf.Lerp(from, to, factor); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color color
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			return w != null ? w.color : Color.white;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.color = value;
		}
	}

	protected override void OnUpdate(float factor) { color = Color.Lerp(from, to, factor); }

	// Tweens go's colour from what it is now to color over duration seconds.
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.OnUpdate(1f);
			comp.enabled = false;
		}
		return comp;
	}
}
