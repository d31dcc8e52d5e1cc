// Stand-in for NGUI: clipped panels, the draggable rank list and its spring, as plain positions (no clipping is drawn).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;

	// How far the contents have been dragged past their ends (set by UIDraggablePanel).
	public Vector3 overScroll = Vector3.zero;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	// The move that would bring the contents back within the view. Plain model: the contents are taken
	// to fill the view exactly, so this is the over-scroll undone, whatever the bounds passed in.
	// Dragged down past the top gives +y; dragged up past the bottom gives -y.
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		return -overScroll;
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	bool mHasStart;
	Vector3 mStart;

	UIPanel panel { get { return GetComponent<UIPanel>(); } }

	// The contents' extent around the panel: the positions of its widgets relative to it.
	public Bounds bounds
	{
		get
		{
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
			if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
			Vector3 min = widgets[0].transform.position - transform.position;
			Vector3 max = min;
			foreach (UIWidget w in widgets)
			{
				Vector3 p = w.transform.position - transform.position;
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	internal void RememberStart()
	{
		if (mHasStart) return;
		mHasStart = true;
		mStart = transform.localPosition;
	}

	// Host: a finger drag by delta (in the panel's units) while the panel is enabled.
	public void Drag(Vector3 delta)
	{
		if (!enabled) return;
		RememberStart();
		SpringPanel spring = GetComponent<SpringPanel>();
		if (spring != null) spring.enabled = false;
		transform.localPosition += delta;
		if (panel != null) panel.overScroll += delta;
	}

	// Host: the finger lets go; the contents spring back within their ends.
	public void Release()
	{
		if (panel == null) return;
		transform.localPosition -= panel.overScroll;
		panel.overScroll = Vector3.zero;
	}

	// Back to the top of the list.
	public void ResetPosition()
	{
		RememberStart();
		transform.localPosition = mStart;
		if (panel != null) panel.overScroll = Vector3.zero;
		SpringPanel spring = GetComponent<SpringPanel>();
		if (spring != null) spring.enabled = false;
	}
}

// Moves a panel smoothly to a position (the rank list scrolling to the player's row).
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		UIDraggablePanel drag = go.GetComponent<UIDraggablePanel>();
		if (drag != null) drag.RememberStart();
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		float step = 1f - Mathf.Exp(-strength * Time.unscaledDeltaTime);
		Vector3 pos = Vector3.Lerp(transform.localPosition, target, step);
		if ((pos - target).sqrMagnitude < 0.0001f)
		{
			pos = target;
			enabled = false;
		}
		transform.localPosition = pos;
	}
}
